/*
 * Singleton front for leaderboard calls that forwards showing the leaderboard and reporting scores
 * to a DMGooglePlayServiceManager on the same GameObject, adding one in Start if none exists.
 */
using UnityEngine;

public class DMLeaderboardManager : MonoBehaviour {
	protected static DMLeaderboardManager instance = null;

	private DMGooglePlayServiceManager googlePlayServiceManager;
	public static DMLeaderboardManager Instance 
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		// A later copy destroys its whole GameObject, so only the first instance survives.
		if (instance != null && instance != this)
		{
			Destroy(this.gameObject);
			return;
		}
		
		instance = this;
	}

	void OnApplicationQuit()
	{
		instance = null;
	}

	void Start () {
		googlePlayServiceManager = gameObject.GetComponent<DMGooglePlayServiceManager>();
		if(googlePlayServiceManager == null){
			googlePlayServiceManager = gameObject.AddComponent<DMGooglePlayServiceManager>();
		}
	}

	/// <summary>
	/// Shows the leaderboard.
	/// </summary>
	public void ShowLeaderboard(){
        // The manager is set only in Start, so a call made before Start runs does nothing.
        if(googlePlayServiceManager)
		    googlePlayServiceManager.ShowLeaderboard();
	}

	/// <summary>
	/// Reports the score.
	/// </summary>
	/// <param name="score">Score.</param>
	public void ReportScore(long score){
        if(googlePlayServiceManager)
		    googlePlayServiceManager.ReportScore(score);
	}


}
