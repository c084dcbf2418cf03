/*
 * Turns each entry into and exit from the animator state it is attached to into a global event
 * carrying the animator that raised it.
 */
using UnityEngine;

public class AnimationBehaviour : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.DoFireAnimationEntryEvent(animator);
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        EventManager.DoFireAnimationExitEvent(animator);
    }
}
