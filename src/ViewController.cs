using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens views on their objects and keeps the open ones on a stack; the close event closes the
/// newest. One controller per view is created here and reused for every open.
/// </summary>
public class ViewController
{
	private Dictionary<Views, BaseController> controllers;
	private Stack<BaseController> openViews;

	public ViewController()
	{
		controllers = new Dictionary<Views, BaseController>();
		controllers.Add(Views.MainMenu, new MainMenuController());
		controllers.Add(Views.Settings, new SettingsController());
		controllers.Add(Views.Pause, new GamePauseController());
		controllers.Add(Views.Reward, new RewardController());
		controllers.Add(Views.RateUs, new RateUsController());
		controllers.Add(Views.ConfirmationDialog, new ConfirmationDialogViewController());
		openViews = new Stack<BaseController>();
		InitializeEvents();
	}

	#region _INIT_...
	private void InitializeEvents()
	{
		EventManager.OnOpenView += OpenView;
		EventManager.OnCloseView += CloseView;
	}
	#endregion

	#region _VIEWS_...
	public void OpenView(Views view, object model = null)
	{
		BaseController controller = controllers[view];
		controller.Open(GetViewObject(view), model);
		openViews.Push(controller);
	}

	/// <summary>
	/// Closes the view opened last; does nothing when none is open.
	/// </summary>
	public void CloseView()
	{
		if (openViews.Count > 0)
		{
			openViews.Pop().Close();
		}
	}

	public void CloseAllViews()
	{
		while (openViews.Count > 0)
		{
			openViews.Pop().Close();
		}
	}

	private GameObject GetViewObject(Views view)
	{
		ViewRefs refs = Singleton<GameRefs>.Instance.viewRefs;
		switch (view)
		{
			case Views.MainMenu:
				return refs.mainMenu;
			case Views.Settings:
				return refs.settings;
			case Views.Pause:
				return refs.pause;
			case Views.Reward:
				return refs.reward;
			case Views.RateUs:
				return refs.rateUs;
			default:
				return refs.confirmationDialog;
		}
	}
	#endregion
}
