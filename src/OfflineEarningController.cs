/*
 * Tracks the player's offline-earning upgrade level against an ordered list of levels, charges
 * cash for each step up, and computes cash earned while the app was paused. Level data must be
 * added with AddOfflineEarningUpgradeData, in level order, before LoadData restores the saved
 * index and sets the current model and next cost. ApplicationPause stores the pause time.
 * ApplicationResume multiplies the current level's per-minute earning by the whole minutes since
 * then and restarts the clock.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OfflineEarningController
{
	private List<OfflineEarningUpgradeModel> offlineEarningUpgradeList;
	private OfflineEarningUpgradeModel currentOfflineEarningModel;
	/// <summary>
	/// Zero-based position in offlineEarningUpgradeList; the level shown to the player is this
	/// value plus one.
	/// </summary>
	private int currentofflineEarningUpgradeIndex;
	private double totalOfflineEarning;
	/// <summary>
	/// Cost of the next level, or 0 once the last level is reached.
	/// </summary>
	private double upgradeCost;

	public OfflineEarningController()
	{
		this.Initialize();
	}

	public double UpgradeCost
	{
		get { return this.upgradeCost; }
	}

	public double TotalOfflineEarning
	{
		get { return this.totalOfflineEarning; }
	}

	private void Initialize()
	{
		this.InitializeLists();
	}

	private void InitializeLists()
	{
		this.offlineEarningUpgradeList = new List<OfflineEarningUpgradeModel>();
	}

	public bool UpgradeOfflineEarning()
	{
		// Both checks run before any change, so at the last level or with too little cash nothing
		// is deducted or saved and false is returned. On an empty list Count - 1 is -1, so this
		// also returns false.
		if (this.currentofflineEarningUpgradeIndex < this.offlineEarningUpgradeList.Count - 1 &&
		    PlayerData.Cash >= this.offlineEarningUpgradeList[this.currentofflineEarningUpgradeIndex + 1].upgradeCost)
		{
			this.currentofflineEarningUpgradeIndex += 1;
			this.currentOfflineEarningModel = this.offlineEarningUpgradeList[this.currentofflineEarningUpgradeIndex];
			PlayerData.DeductCash(this.currentOfflineEarningModel.upgradeCost);
			PlayerData.UpdateOfflineEarning(this.currentOfflineEarningModel.offlineEarning);
			this.SetUpgradeCost();
			this.SaveState();
			return true;
		}

		return false;
	}

	public OfflineEarningUpgradeModel GetCurrentUpgradeModel()
	{
		return this.currentOfflineEarningModel;
	}

	public bool isOfflineEarningMaxUpgraded()
	{
		return this.currentofflineEarningUpgradeIndex >= this.offlineEarningUpgradeList.Count - 1;
	}

	public int GetLevel()
	{
		return this.currentofflineEarningUpgradeIndex + 1;
	}

	public int GetUpgradePercentage()
	{
		// Current earning as a percentage of level one's, computed in double before truncation;
		// for example, a base of 5 and a current value of 12 give 240.
		return (int)((double)this.offlineEarningUpgradeList[this.currentofflineEarningUpgradeIndex].offlineEarning / this.offlineEarningUpgradeList[0].offlineEarning * 100);
	}

	public void LoadData()
	{
		// The saved index is used without a range check, so all level data must be added before
		// this call.
		this.currentofflineEarningUpgradeIndex = DatabaseManager.GetInt("currentOfflineEarningUpgradeIndex", 0);
		this.currentOfflineEarningModel = this.offlineEarningUpgradeList[this.currentofflineEarningUpgradeIndex];
		this.SetUpgradeCost();
	}

	public void SaveState()
	{
		DatabaseManager.SetInt("currentOfflineEarningUpgradeIndex", this.currentofflineEarningUpgradeIndex);
	}

	private void SetUpgradeCost()
	{
		if (this.isOfflineEarningMaxUpgraded())
		{
			this.upgradeCost = 0;
		}
		else
		{
			this.upgradeCost = this.offlineEarningUpgradeList[this.currentofflineEarningUpgradeIndex + 1].upgradeCost;
		}
	}

	public void AddOfflineEarningUpgradeData(OfflineEarningUpgradeModel offlineEarningUpgradeModel)
	{
		this.offlineEarningUpgradeList.Add(offlineEarningUpgradeModel);
	}

	public void ApplicationPause()
	{
		DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now);
	}

	public void ApplicationResume()
	{
		long userAwayTimeInMinutes = this.GetUserAwayTime();

		// Per-minute earning times whole minutes, so 3 per minute over 90 minutes gives 270. The
		// pause time is then reset to now, so a second resume without a pause counts only the time
		// since this one.
		this.totalOfflineEarning = this.currentOfflineEarningModel.offlineEarning * userAwayTimeInMinutes;
		DatabaseManager.SetTime("ApplicationPauseTime", DateTime.Now);
	}

	private long GetUserAwayTime()
	{
		// With no saved pause time the default is now, which gives zero minutes.
		DateTime startTime = DatabaseManager.GetTime("ApplicationPauseTime", DateTime.Now);
		TimeSpan timeDifference = DateTime.Now.Subtract(startTime);
		// Every whole minute away counts, days included, so 1 day 2 h 5 min 40 s gives 1565.
		return (long)timeDifference.TotalMinutes;
	}
}
