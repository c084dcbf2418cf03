/*
 * Relays animation milestones to EventManager events. UpdateCharacterAnimation sends the name of
 * the selected enum value as text, with 0f as the second argument.
 */
using UnityEngine;

public class CharacterAnimtaionComplete : MonoBehaviour
{
    public CharacterAnimations animation;

    public void UpdateCharacterAnimation()
    {
        // ToString gives the enum member name, so the receiver gets a name and not a number.
        EventManager.DoFireChangeCharacterAnimationEvent(animation.ToString(), 0f);
    }

    public void FirstThrowAnimationComplete()
    {
        EventManager.DoFireFirstThrowAnimationCompleteEvent();
    }

    public void GameOverAnimationComplete()
    {
        EventManager.DoFireGameOverAnimationCompleteEvent();
    }
}
