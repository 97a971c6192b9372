/*
 * Runs the home screen's background scene. Create sizes the falling objects from the screen shape
 * and the quality tier. Start then waits for the home falling objects to finish loading before it
 * enables taps, shows the home UI and starts a loop that drops an object every few seconds. A
 * ten-second timer hides the UI and switches to gyro mode, and RecalculateHideUI restarts that
 * timer on demand.
 */
using UnityEngine;
using System.Collections;

public class DMHomeManager : MonoBehaviour
{
    #region Unique
    protected static DMHomeManager instance = null;
    public static DMHomeManager Instance { get { return instance; } }
    /// <summary>
    /// Keeps the first instance as the shared one and destroys the GameObject of any later copy.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }
    void OnApplicationQuit()
    {
        instance = null;
    }
    #endregion

    public const float GroundDepth = 5;													// 3d 공간의 벽의 두께
    public static float fallingNormalObjMinSize, fallingNormalObjMaxSize, fallingSpecialObjSize;	// 3d 공간에서 떨어지는 물체들의 size

    #region Create&Destory
    /// <summary>
    /// Reads the tier from DMQualityManager, so that manager's Create must already have run.
    /// Example: a 1080x1920 portrait screen gives a height/width of 1.78, which is above 1.5, so
    /// the max size is 3.4. At Med this becomes 2.788, with a min of 1.115 and a special size of
    /// 1.673. Lowest falls to the default case and keeps the unscaled size.
    /// </summary>
    public void Create()
    {
		float rate = (float)Screen.height / Screen.width;
		if(rate > 1.5f)
			fallingNormalObjMaxSize = 3.4f;
		else if(rate > 1.4f)
			fallingNormalObjMaxSize = 3.1999998f;
		else
			fallingNormalObjMaxSize = 3;
		
		switch(DMQualityManager.Instance.gameQuality)
		{
		case DMGameQuality.Low:
			fallingNormalObjMaxSize *= 0.9f;
			break;
		case DMGameQuality.Med:
			fallingNormalObjMaxSize *= 0.82f;
			break;
		case DMGameQuality.High:
			fallingNormalObjMaxSize *= 0.74f;
			break;
		default:
			break;
		}
		
		fallingNormalObjMinSize = fallingNormalObjMaxSize * 0.4f;
		fallingSpecialObjSize = fallingNormalObjMaxSize * 0.6f;

		InitVariables();
		StartCoroutine(EnumShowMoreGamesButton());
    }
	
	IEnumerator EnumShowMoreGamesButton()
	{
		// MoreGamesBtnAppearDelay is 120 seconds. ReadyToStart and RecalculateHideUI also show the
		// button directly once real time since startup has passed it.
		yield return new WaitForSeconds(MoreGamesBtnAppearDelay);
		UIHomeContainer.Instance.ShowMoreGames();
	}

    void Start()
    {
		StartMode();
    }
    #endregion

    #region Variables
    int _fallenCount;
    int _nextSpecialObjIndex;
    int MaxRangeNextFirstSpecialObj = 5;
    int MaxRangeNextSpecialObj = 5;
    float MinNextFallingObjDelay = 2.0f, MaxNextFallingObjDelay = 5.0f;
	float MoreGamesBtnAppearDelay = 2 * 60;	
    void InitVariables()
    {
        _fallenCount = 0;
    }

    int GetNextSpecialObjIndex(bool isFirstRequest)
    {
        return isFirstRequest ? Random.Range(0, MaxRangeNextFirstSpecialObj) : Random.Range(0, MaxRangeNextSpecialObj);
    }
    #endregion

    #region SystemFunction
    public void StartMode()
    {
        if (!DM3DContainer.Instance.isHomeFallingObjCreateFinished)
        {
            StartCoroutine("WaitStartUntilLoadFinish");
            return;
        }
        else
        {
            ReadyToStart();
        }
    }
    /// <summary>
    /// Polls the load flag once per frame until the home objects exist.
    /// </summary>
    IEnumerator WaitStartUntilLoadFinish()
    {
        while (!DM3DContainer.Instance.isHomeFallingObjCreateFinished) yield return null;
        ReadyToStart();
    }
    void ReadyToStart()
    {
        Behind3DHomeTapChecker.Instance.Enable();

		UIHomeContainer.Instance.Show();
        UIGeneralContainer.Instance.Show(false);

		if(Time.realtimeSinceStartup > MoreGamesBtnAppearDelay)
		{
			UIHomeContainer.Instance.ShowMoreGames();
		}

        if (DMDataManager.Instance.isReadyGradeReward)
        {
			DMDataGradeManager.Instance.ShowGradeReward();
        }

        // Hides the home and general UI after 10 seconds and then starts gyro mode.
        StartCoroutine("EnumHideUI");

        // The int overload of Random.Range excludes its upper bound, so the first special drop
        // lands at a drop count from 0 to 4.
        _nextSpecialObjIndex = GetNextSpecialObjIndex(true);
        StartCoroutine("NextFallingObj", 3.0f);  // 시작 3초하고 떨어지기 시작한다.
    }

    public void StopMode()
    {
        // StopCoroutine with a string stops only coroutines that were started with that same
        // string, which is why these loops are started by name.
        StopCoroutine("NextFallingObj");
        StopCoroutine("WaitStartUntilLoadFinish");
        StopCoroutine("EnumHideUI");

        Behind3DHomeTapChecker.Instance.Disable();
        UIHomeContainer.Instance.Hide();
        UIGeneralContainer.Instance.Hide();
    }

    public void RecalculateHideUI()
    {
        // Does nothing outside the two home states. Stopping and then restarting EnumHideUI pushes
        // the hide back to a full 10 seconds.
        if (DMGameManager.Instance.gameSceneState != DMGameSceneState.Home &&
            DMGameManager.Instance.gameSceneState != DMGameSceneState.HomeNoneUI) return;
        StopCoroutine("EnumHideUI");
        StartCoroutine("EnumHideUI");

        UIHomeContainer.Instance.Show();
        UIGeneralContainer.Instance.Show(false);

		if(Time.realtimeSinceStartup > MoreGamesBtnAppearDelay)
		{
			UIHomeContainer.Instance.ShowMoreGames();
		}

        DMGameManager.Instance.StopGyroMode();
    }



    IEnumerator EnumHideUI()
    {
        yield return new WaitForSeconds(10.0f);

        UIHomeContainer.Instance.Hide();
        UIGeneralContainer.Instance.Hide();

        DMGameManager.Instance.StartGyroMode();
    }

    IEnumerator NextFallingObj(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);

            // A drop is special when the number of completed drops equals _nextSpecialObjIndex.
            // The next index then moves 1 to 5 further on: a special at 2 gives a next index from
            // 3 to 7.
            FallingObjAbilityType abilityType = (_fallenCount == _nextSpecialObjIndex) ? FallingObjAbilityType.OnlyLight : FallingObjAbilityType.Normal;
            if (abilityType == FallingObjAbilityType.OnlyLight)
            {
                _nextSpecialObjIndex++;
                _nextSpecialObjIndex += GetNextSpecialObjIndex(false);

                // A skipped drop returns to the loop top without counting or re-rolling the delay,
                // so the previous delay repeats. Because the special index has already moved, the
                // next drop is normal.
                if (!DM3DContainer.Instance.homeFallingObjContainer.HasUnusedSpecialObjects()) continue;
                if (DMGameManager.Instance.UsingSpecialFallingObjLightCount() >= DMQualityManager.Instance.maxUsingPointLightCount) continue;
            }
            else
            {
                if (!DM3DContainer.Instance.homeFallingObjContainer.HasUnusedNormalObjects()) continue;
            }

            DM3DContainer.Instance.homeFallingObjContainer.Shoot(abilityType);

            _fallenCount++;
            // The float overload of Random.Range includes both ends, so the wait is 2 to 5
            // seconds.
            delay = Random.Range(MinNextFallingObjDelay, MaxNextFallingObjDelay);

            System.GC.Collect();
        }
    }

    /// <summary>
    /// Resets only the drop count; the next ReadyToStart re-rolls the special index.
    /// </summary>
    public void FinishMode()
    {
        InitVariables();
    }
    #endregion
}
