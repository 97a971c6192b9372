/*
 * Keeps one scene-level instance reachable through Instance and forwards achievement display and
 * grade submission to a DMGooglePlayServiceManager on the same GameObject, which Start finds or
 * adds. Both forwarding calls do nothing until Start has run, because Unity's bool check on an
 * unassigned component is false.
 */
using UnityEngine;

public class DMAchievementManager : MonoBehaviour
{
	#region static instance
	protected static DMAchievementManager instance = null;
	public static DMAchievementManager Instance {
		get { return instance; }
	}
	#endregion

    DMGooglePlayServiceManager googlePlayServiceManager;

    #region override functions
	void Awake ()
	{
		// A second copy destroys its whole GameObject and returns, so the first instance stays
		// registered.
		if (instance != null && instance != this) {
			Destroy(gameObject);
			return;
		}

		instance = this;
	}	

    void OnApplicationQuit()
    {
        instance = null;
    }

    void Start()
    {
        googlePlayServiceManager = gameObject.GetComponent<DMGooglePlayServiceManager>();
        if (googlePlayServiceManager == null) {
            googlePlayServiceManager = gameObject.AddComponent<DMGooglePlayServiceManager>();
        }
    }
    #endregion

    public void ShowAchievements()
    {
        if(googlePlayServiceManager) {
            googlePlayServiceManager.ShowAchievements();
        }				
    }
    
    public void SubmitAchievementGrade(DMGradeSumType gradeSumType, int level, float percent)
    {
        if(googlePlayServiceManager) {
            googlePlayServiceManager.SubmitAchievementGrade(gradeSumType, level, percent);
        }
    }
}
