/*
 * Keeps goal models keyed by id, picks the current goal from the saved counter in GameData and
 * advances when a run's distance reaches that goal's distance. GetCurrentGoal must run before
 * CheckGoal, which reads the model it sets. GoalCompleted reports analytics, bumps both the
 * in-memory index and the saved counter, then fires the goal-completed event with the next model.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoalsController : GamePlayStateBaseController {
	private Dictionary<int, GoalsModel> goalsDict;
	private GoalsModel currentGoalsModel;
	private int currentGoalsIndex;
	public GoalsController () {
		Initialize();
	}
	#region INIT_...
	private void Initialize() {
		goalsDict = new Dictionary<int, GoalsModel>();
	}
	#endregion
	#region _CORE_METHODS_INHERITED_...
	public void StartGame() {
	}

	public void PauseGame() {

	}

	public void ResumeGame() {

	}

	public void GameOver() {

	}

	#endregion
	#region _CORE_METHODS_...
	public void AddGoalsData(GoalsModel model) {
		goalsDict.Add(model.goalId, model);
	}
	public GoalsModel GetCurrentGoal () {
		currentGoalsIndex = GameData.CurrentGoal;
		// Past the end, the key equal to the entry count is used: with ids 1 to 5 and a saved goal
		// of 9, goal 5 is returned.
		if (currentGoalsIndex > goalsDict.Count) {
			currentGoalsIndex = goalsDict.Count;
		}
		currentGoalsModel = goalsDict[currentGoalsIndex];
		return currentGoalsModel;
	}
	public void CheckGoal (float currentDistance) {
		// With 5 goals, completing goal 5 leaves the index at 6, so this check then fails and the
		// last goal is not completed again.
		if (currentGoalsModel.distance <= currentDistance && currentGoalsIndex <= goalsDict.Count)
			GoalCompleted();
	}
	public void GoalCompleted () {
		// Runs before the counter increments, so the stored flag and event text name the goal just
		// completed.
		SendGoalCompleteAnalytics();
		currentGoalsIndex += 1;
		GameData.CurrentGoal += 1;
		
		int index = (currentGoalsIndex > goalsDict.Count ? goalsDict.Count : currentGoalsIndex);
		currentGoalsModel = goalsDict[index];
		EventManager.DoFireGoalCompletedEvent(currentGoalsModel);
	}

	private void SendGoalCompleteAnalytics() {
		// The per-goal flag lets each goal send analytics only once.
		if (!DatabaseManager.GetBool("AchievementUnlocked"+GameData.CurrentGoal, false)) {
			DatabaseManager.SetBool("AchievementUnlocked"+GameData.CurrentGoal, true);
			Dictionary<string, object> _data = new Dictionary<string, object>();
			_data.Add("Level Achieved", "Achievement " + GameData.CurrentGoal);
			Debug.Log("Fire Unity Analytics");
			Singleton<ThirdPartyController>.Instance.analyticsController.SendUnityAnalyticsToServer("Level", _data);
			Debug.Log("Fire Facebook Analytics Start");
			Singleton<ThirdPartyController>.Instance.analyticsController.SendFacebookCustomEvent("Level", _data);
			Debug.Log("Fire Facebook Analytics Complete");
		}
	}
	#endregion
}

public class GoalsModel : MonoBehaviour {
	public int goalId;
	public double distance;
	public GoalsModel () {

	}
}
