/*
 * Connects to Google Play Games at startup unless an earlier sign-in was canceled, and keeps that
 * cancellation in PlayerPrefs. A successful connection clears the flag and loads achievements and
 * leaderboards. The leaderboard and achievement screens start a connection instead of opening when
 * not connected. Scores go to a single leaderboard, and grade results map to one achievement per
 * grade and level, submitted only at full completion.
 */
using UnityEngine;

public class DMGooglePlayServiceManager : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key that is 1 after a canceled sign-in and 0 (or absent) otherwise, so Start
	/// does not prompt again on every launch.
	/// </summary>
	private const string strSignInCanceled = "androidsic";
	private string leaderboardScoreID = "LEADERBOARD_SCORE_ID";

	private void Awake(){
		// Keeps this handler alive across scene loads after it subscribes to the connection event.
		DontDestroyOnLoad(this.gameObject);
	}
	
	void Start() {
		GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
		
		if(PlayerPrefs.GetInt(strSignInCanceled, 0) == 0){
			GooglePlayConnection.instance.connect();
		}
	}
	
	private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
		if(result.IsSuccess) {
			//siginned
			if(PlayerPrefs.GetInt(strSignInCanceled, 0) == 1){
				PlayerPrefs.SetInt(strSignInCanceled, 0);
				PlayerPrefs.Save();
			}
			// OnAchievementsLoaded unsubscribes itself, so each successful connection adds the
			// handler for one load only.
			GooglePlayManager.ActionAchievementsLoaded += OnAchievementsLoaded;
			GooglePlayManager.instance.LoadAchievements();
			GooglePlayManager.instance.LoadLeaderBoards();
		}else{
			// Only CANCELED is handled, and other failure codes leave the flag unchanged and show
			// no message.
			switch(result.code){
			case GP_ConnectionResultCode.CANCELED:
				//signin cancled
				PlayerPrefs.SetInt(strSignInCanceled, 1); 
				PlayerPrefs.Save();
				AndroidMessage.Create ("Not connected", "If you'd like to sign in, please make sure your network connection is active and try again.");
				break;
			}
			
		}
	}
	
	private void OnPlayerConnected() {
	}

	public void ShowLeaderboard() {
		// When not connected, this starts a connection and returns, so the caller has to call
		// again once connected.
		if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
			GooglePlayConnection.instance.connect();
			return;
		}
		
		GooglePlayManager.instance.ShowLeaderBoardById(leaderboardScoreID);
		
	}

	public void ReportScore(long score) {
		GooglePlayManager.instance.SubmitScoreById(leaderboardScoreID, score);

	}
    
	private void OnAchievementsLoaded(GooglePlayResult result ) {
		
		GooglePlayManager.ActionAchievementsLoaded -= OnAchievementsLoaded;
	}

	public void ShowAchievements() {
		if(GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED) {
			GooglePlayConnection.instance.connect();
			return;
		}
		
		GooglePlayManager.instance.ShowAchievementsUI();
	}

	public void SubmitAchievementGrade(DMGradeSumType gradeSumType, int level, float percent){
		// Only a fully completed grade can unlock an achievement, so a percent of 0.99 returns
		// here.
		if(percent < 1.0f){
			return;
		}

		string achievementKey = null;

		// Each of the four grades has levels 1 to 3, and any other level leaves the key null.
		switch(gradeSumType){
		case DMGradeSumType.Bronze:
			switch(level){
			case 1:
				achievementKey = "ACHIEVEMENT_BRONZE_1_ID";
				break;
			case 2:
				achievementKey = "ACHIEVEMENT_BRONZE_2_ID";
				break;
			case 3:
				achievementKey = "ACHIEVEMENT_BRONZE_3_ID";
				break;
			}
			break;
		case DMGradeSumType.Silver:
			switch(level){
			case 1:
				achievementKey = "ACHIEVEMENT_SILVER_1_ID";
				break;
			case 2:
				achievementKey = "ACHIEVEMENT_SILVER_2_ID";
				break;
			case 3:
				achievementKey = "ACHIEVEMENT_SILVER_3_ID";
				break;
			}
			break;
		case DMGradeSumType.Gold:
			switch(level){
			case 1:
				achievementKey = "ACHIEVEMENT_GOLD_1_ID";
				break;
			case 2:
				achievementKey = "ACHIEVEMENT_GOLD_2_ID";
				break;
			case 3:
				achievementKey = "ACHIEVEMENT_GOLD_3_ID";
				break;
			}
			break;
		case DMGradeSumType.Diamond:
			switch(level){
			case 1:
				achievementKey = "ACHIEVEMENT_DIAMOND_1_ID";
				break;
			case 2:
				achievementKey = "ACHIEVEMENT_DIAMOND_2_ID";
				break;
			case 3:
				achievementKey = "ACHIEVEMENT_DIAMOND_3_ID";
				break;
			}
			break;
		}

		// A grade or level with no achievement has nothing to submit.
		if(achievementKey == null){
			return;
		}

		// Steps come from the loaded achievements; one not loaded yet (before sign-in or before
		// LoadAchievements has finished) counts as not unlocked.
		GPAchievement loadedAchievement = GooglePlayManager.instance.GetAchievement(achievementKey);
		// With zero steps one increment is sent, and at one or more steps nothing is sent, so
		// repeated completions add no steps.
		if(loadedAchievement == null || loadedAchievement.currentSteps < 1){
			GooglePlayManager.instance.IncrementAchievementById(achievementKey, 1);
		}
	}

}
