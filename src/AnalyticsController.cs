using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.Analytics;

public class AnalyticsController
{
	#region FACEBOOK
	/// <summary>
	/// Initialises the SDK on the first call; every call reports an app activation.
	/// </summary>
	public void ActivateFacebook()
	{
		if (FB.IsInitialized)
			FB.ActivateApp();
		else
			FB.Init(FB.ActivateApp);
	}

	public void SendFacebookCustomEvent(string eventName, Dictionary<string, object> data)
	{
		FB.LogAppEvent(eventName, null, data);
	}
	#endregion

	#region UNITY ANALYTICS
	public void SendUnityAnalyticsToServer(string eventName, Dictionary<string, object> data)
	{
		Analytics.CustomEvent(eventName, data);
	}
	#endregion
}
