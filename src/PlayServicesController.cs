using GameServices;

/// <summary>
/// Sign-in and cloud save. Answers arrive on a later frame as ThirdPartyEventManager events.
/// </summary>
public class PlayServicesController
{
	#region SIGN IN
	public void SignInUser()
	{
		GameServicesClient.SignIn(OnSignIn);
	}

	void OnSignIn(bool success, string playerId)
	{
		if (success)
			ThirdPartyEventManager.DoFireSignInCompleteEvent();
	}
	#endregion

	#region CLOUD SAVE
	public void SaveDataOnCloud(string data, string key)
	{
		GameServicesClient.Save(key, data);
	}

	/// <summary>
	/// A key never saved loads as the empty string.
	/// </summary>
	public void LoadCloudData(string key)
	{
		GameServicesClient.Load(key, ThirdPartyEventManager.DoFireLoadCloudDataEvent);
	}
	#endregion
}
