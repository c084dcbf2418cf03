/*
 * Holds scene references set in the Inspector (curves, transforms, animators, particle systems and
 * character arrays) so other classes can reach them through one component.
 */
using UnityEngine;

public class TosserRefs : MonoBehaviour {

    public AnimationCurve currentDistanceCurve01;
    public AnimationCurve currentDistanceCurve02;
    public AnimationCurve currentDistanceCurve03;
    public AnimationCurve tapRangeCurve;

    /// <summary>
    /// TosserViewController tweens this transform and scalingContainer; no other field here is read
    /// by the code shown.
    /// </summary>
    public Transform tosserTransform;
    public Transform scalingContainer;
    public Transform buddyTransform;

    public Animator tosserAnimator;

    public ParticleSystem onFireTrail;
    public ParticleSystem onFireStarParticles;
    public ParticleSystem perfectStarParticles;
    public ParticleSystem groundPerfectParticles;
    public ParticleSystem groundGoodParticles;
    public ParticleSystem trampolineOnFireParticles;
    public ParticleSystem trampolinePerfectParticles;
    public ParticleSystem trampolineGoodParticles;
    public Animation trampolineAnimation;
    public SpriteRenderer waveImpactImg;

    public Transform characterContainer;
    public Transform trampolineCenter;
    public Transform characterStartPosition;
    public Transform ragdollCharacterSpawnPosition;
    public Transform ragdollCharacterTrampolinePosition;

    public GameObject trampoline;
    public GameObject trampolineTorn;
    public Animation trampolineTornAnimation;

    public Transform CharacterScroll;


    /// <summary>
    /// The arrays are filled in the Inspector; this class checks neither their lengths nor their
    /// order.
    /// </summary>
    public GameObject[] characters;

    public GameObject[] ragdollCharacter;
    public Animator[] charactorAnimationController;
    public Animation[] fallingOnFloorPlayerAnimation;
    public GameObject[] fallingOnFloorPlayer;
}
