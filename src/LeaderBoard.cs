using UnityEngine;

/// <summary>
/// The menu's leaderboards: the story mode's and the endless mode's best times.
/// </summary>
public class LeaderBoard : MonoBehaviour {

	public const string STORY_BOARD = "BestTimeStoryMode";
	public const string ENDLESS_BOARD = "BestTimeRevenge";

	public void SubmitScoreToStoryMode(int time){
		Social.ReportScore(time, STORY_BOARD, OnReported);
	}

	public void SubmitScoreToEndlessMode(int time){
		Social.ReportScore(time, ENDLESS_BOARD, OnReported);
	}

	void OnReported(bool success){
		Debug.Log("Score reported: " + success);
	}

	public void ShowLeaderBoard(){
		Social.ShowLeaderboardUI();
	}
}
