/*
 * Tracks the player's first-throw upgrade level as an index into a list of upgrade entries that is
 * filled by AddFirstThrowUpgradeData before LoadData runs. LoadData restores the saved index and
 * caches that entry and the next level's price. UpgradeFirstThrow spends cash, pushes the new
 * distance to PlayerData, refreshes the price and saves the index.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstThrowController{
	List<FirstThrowUpgradeModel> firstThrowUpgradeList;
	FirstThrowUpgradeModel currentFirstThrowUpgradeModel;

	int currentFirstThrowUpgradeIndex;
	double upgradeCost;

	public double UpgradeCost{ get { return upgradeCost;} }

	#region INITIALIZE
	public FirstThrowController(){
		Initialize ();
	}

	void Initialize(){
		InitializeLists ();
	}

	void InitializeLists(){
		firstThrowUpgradeList = new List<FirstThrowUpgradeModel> ();
	}

	#endregion

	#region LOGIC
	public bool UpgradeFirstThrow(){
		// Both the next entry's existence and its cost are checked before anything changes, so a
		// failed purchase leaves index, cash and cost untouched.
		if(currentFirstThrowUpgradeIndex < firstThrowUpgradeList.Count - 1 && PlayerData.Cash >= firstThrowUpgradeList[(currentFirstThrowUpgradeIndex + 1)].upgradeCost){
			currentFirstThrowUpgradeIndex++;
			currentFirstThrowUpgradeModel = firstThrowUpgradeList [currentFirstThrowUpgradeIndex];
			PlayerData.DeductCash (currentFirstThrowUpgradeModel.upgradeCost);
			PlayerData.UpdateFirstThrow (currentFirstThrowUpgradeModel.distance);
			SetUpgradeCost ();
			SaveState ();
			return true;
		}
		return false;
	}

	public FirstThrowUpgradeModel GetCurrentUpgradeModel(){
		return currentFirstThrowUpgradeModel;
	}

	/// <summary>
	/// With an empty list Count - 1 is -1, so any index counts as maxed.
	/// </summary>
	public bool IsFirstThrowMaxUpgraded(){
		return currentFirstThrowUpgradeIndex >= firstThrowUpgradeList.Count - 1;
	}
	/// <summary>
	/// Index 0 is the base entry, so it is reported as level 1.
	/// </summary>
	public int GetLevel(){
		return currentFirstThrowUpgradeIndex + 1;
	}
	/// <summary>
	/// Current distance over base distance, truncated: base 10 and current 15 give 150.
	/// </summary>
	public int GetUpgradePercentage(){
		return (int) ((firstThrowUpgradeList [currentFirstThrowUpgradeIndex].distance / firstThrowUpgradeList [0].distance) * 100f);
	}

	public void SaveState(){
		DatabaseManager.SetInt ("currentDepthUpgradeIndex", currentFirstThrowUpgradeIndex);
	}
	public void LoadData(){
		// The list must already hold the entry at the stored index, or this lookup throws.
		currentFirstThrowUpgradeIndex = DatabaseManager.GetInt ("currentDepthUpgradeIndex", 0);
		currentFirstThrowUpgradeModel = firstThrowUpgradeList [currentFirstThrowUpgradeIndex];
		SetUpgradeCost();
	}

	/// <summary>
	/// With costs [0, 100, 250], index 0 gives 100, index 1 gives 250, and index 2 is max, giving
	/// 0.
	/// </summary>
	void SetUpgradeCost(){
		if (IsFirstThrowMaxUpgraded()) {
			upgradeCost = 0;
			return;
		}
		upgradeCost = firstThrowUpgradeList [currentFirstThrowUpgradeIndex + 1].upgradeCost;
	}
	#endregion
	public void AddFirstThrowUpgradeData(FirstThrowUpgradeModel firstThrowUpgradeModel){
		firstThrowUpgradeList.Add(firstThrowUpgradeModel);
	}
}
