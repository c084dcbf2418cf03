/*
 * Creates one controller for each of the five outside services and keeps them in public fields for
 * the rest of the game to use.
 */
using UnityEngine;

/// <summary>
/// Holds one controller per outside service; they exist only after Initialize.
/// </summary>
public class ThirdPartyController : Singleton<ThirdPartyController>
{
	public PlayServicesController playServicesController;
	public LocalNotificationController localNotificationController;
	public AnalyticsController analyticsController;
	public IAppController iAppController;
	public SupportController supportController;

	#region INITIALIZATION
	/// <summary>
	/// Each call replaces all five with new instances, and before the first call every field is
	/// null.
	/// </summary>
	public void Initialize()
	{
		playServicesController = new PlayServicesController();
		localNotificationController = new LocalNotificationController();
		analyticsController = new AnalyticsController();
		iAppController = new IAppController();
		supportController = new SupportController();
	}
	#endregion
}
