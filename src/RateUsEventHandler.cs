/*
 * Button handlers for the rate dialog. Both close the view, and RateUsNow also calls
 * RateApplication and records the click in GameData.
 */
using UnityEngine;

public class RateUsEventHandler : MonoBehaviour
{
    public void RateUsLater()
    {
        EventManager.DoFireCloseViewEvent();
    }

    public void RateUsNow()
    {
        RateUsLater();
        Singleton<ThirdPartyController>.Instance.supportController.RateApplication();
        GameData.RatUsClicked();
    }
}
