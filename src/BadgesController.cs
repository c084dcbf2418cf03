using System.Collections.Generic;

/// <summary>
/// Holds the badges in the order the meta data lists them, which is rising distance, and fires
/// the badge event once for each one the player passes in a round.
/// </summary>
public class BadgesController : GamePlayStateBaseController {
	private List<BadgeModel> badgesList;
	private int nextBadgeIndex;

	public BadgesController () {
		Initialize();
	}

	#region INIT_...
	private void Initialize() {
		badgesList = new List<BadgeModel>();
	}
	#endregion

	#region _CORE_METHODS_INHERITED_...
	/// <summary>
	/// A new round starts again from the first badge.
	/// </summary>
	public void StartGame() {
		nextBadgeIndex = 0;
	}

	public void PauseGame() {

	}

	public void ResumeGame() {

	}

	public void GameOver() {

	}
	#endregion

	#region _CORE_METHODS_...
	public void AddBadgesData(BadgeModel model) {
		badgesList.Add(model);
	}

	/// <summary>
	/// Fires the event for every badge not yet reached this round whose distance is at or below
	/// the current distance.
	/// </summary>
	public void CheckBadgeArea(double currentDistance) {
		while (nextBadgeIndex < badgesList.Count && badgesList[nextBadgeIndex].distance <= currentDistance) {
			EventManager.DoFireBadgeDistanceReachedEvent(badgesList[nextBadgeIndex]);
			nextBadgeIndex++;
		}
	}
	#endregion
}
