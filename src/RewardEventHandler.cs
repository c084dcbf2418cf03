/*
 * Claim closes the current view through the global close event; DoubleReward does nothing.
 */
using UnityEngine;

public class RewardEventHandler : MonoBehaviour
{
    public void Claim()
    {
        EventManager.DoFireCloseViewEvent();
    }

    public void DoubleReward()
    {
    }
}
