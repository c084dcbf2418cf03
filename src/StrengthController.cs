/*
 * Tracks the player's strength level as an index into an ordered list of levels, saves that index
 * through DatabaseManager and caches the cost of the next level, or 0 at the top. Levels must all
 * be added before LoadData, which indexes the list, and LoadData must run before the upgrade and
 * percentage methods. Each upgrade moves one level, deducts that level's cost from PlayerData and
 * applies its strength.
 */
using System.Collections.Generic;

public class StrengthController {
	#region COMMON...
	private List<StrengthUpgradeModel> strengthUpgradeList;
	private StrengthUpgradeModel currentStrengthUpgradeModel;
	private int currentStrengthUpgradeIndex;
	private double upgradeCost;
	#endregion

	#region GETTERS AND SETTERS...
	public double UpgradeCost {
		get { return this.upgradeCost; }
	}
	#endregion

	#region CONSTRUCTOR/DESTRUCTOR...

	public StrengthController () {
		Initialize();
		
	}
	#endregion

	#region PRIVATE_METHODS...

	private void Initialize () {
		InitializeLists();
	}
	private void InitializeLists () {
		strengthUpgradeList = new List<StrengthUpgradeModel>();
	}
	#endregion

	#region CORE_METHODS...

	public bool UpgradeStrength () {
		// Needs a next level and enough cash for it. Example: costs 0, 100 and 250, index 0, cash
		// 120: the index moves to 1, 100 is deducted and the cached cost becomes 250; at index 2
		// it returns false.
		if (currentStrengthUpgradeIndex < strengthUpgradeList.Count - 1 && PlayerData.Cash >= strengthUpgradeList[currentStrengthUpgradeIndex + 1].upgradeCost) {
			currentStrengthUpgradeIndex++;
			currentStrengthUpgradeModel = strengthUpgradeList[currentStrengthUpgradeIndex];
			PlayerData.DeductCash(currentStrengthUpgradeModel.upgradeCost);
			PlayerData.UpdateStrength(currentStrengthUpgradeModel.strength);
			SetUpgradeCost();
			SaveState();
			return true;
		}
		return false;
	}
	public StrengthUpgradeModel GetCurrentUpgradeModel () {
		return currentStrengthUpgradeModel;
	}
	public bool isStrengthMaxUpgraded () {
		return currentStrengthUpgradeIndex >= strengthUpgradeList.Count - 1;
	}
	public int GetLevel () {
		return currentStrengthUpgradeIndex + 1;
	}
	public int GetUpgradePercentage () {
		// Strength relative to level 0, truncated: base 10 and current 15 give 150.
		return (int)(((strengthUpgradeList[currentStrengthUpgradeIndex].strength / strengthUpgradeList[0].strength) * 100));
	}
	public void SaveState () {
		DatabaseManager.SetInt("currentGemCountIndex", currentStrengthUpgradeIndex);
	}
	public void LoadData() {
		// A saved index outside the list makes the next line throw.
		currentStrengthUpgradeIndex = DatabaseManager.GetInt("currentGemCountIndex", 0);
		currentStrengthUpgradeModel = strengthUpgradeList[currentStrengthUpgradeIndex];
		SetUpgradeCost();
	}
	private void SetUpgradeCost() {
		if (isStrengthMaxUpgraded()) {
			upgradeCost = 0;
			return;
		}
		upgradeCost = strengthUpgradeList[currentStrengthUpgradeIndex + 1].upgradeCost;
	}
	#endregion

	#region EVENT_HANDLERS...

	public void AddStrengthUpgradeData (StrengthUpgradeModel strengthUpgradeModel) {
		strengthUpgradeList.Add(strengthUpgradeModel);
	}
	#endregion
}

public class StrengthUpgradeModel {
	#region COMMON...
	public double upgradeCost;
	public float strength;
	#endregion

	#region CONSTRUCTOR/DESTRUCTOR...
	public StrengthUpgradeModel() {

	}
	#endregion
}
