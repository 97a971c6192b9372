/*
 * Runs a play session. Create sizes blocks and falling objects. StartMode resets counters and
 * waits for the play objects to load, and ReadyNextWave takes drag, timing and special spacing for
 * the current wave from DMLevelManager. NextFallingObj then shoots until the wave's quota is met,
 * advances waveIndex, prepares the next wave and ends, so StartAppearNextFallingObj has to be
 * called again for every wave. Taps work as a budget: each successful normal shot earns one and
 * TapGate spends one. Continues and predict wins restart a wave with extra drag for three waves.
 */
using UnityEngine;
using System.Collections;

public class DMPlayManager : MonoBehaviour
{
    #region Unique
    protected static DMPlayManager instance;
    public static DMPlayManager Instance { get { return instance; } }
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

    #region Object
    public AudioClip defeatAudioClip; // 패배할때 냈던 소리
    #endregion

    #region Common
    public const float GroundDepth = 3;	//  3d 공간의 벽의 두께
    public const int MaxFallingObjCountAtOnce = 15, MaxFallingObjCountPerShape = 6;
    public const int MaxUsingSpecialFallingObjCount = 3;
    public const int ScoreBombAmount = 10, PredictWinScoreAmount = 100;
    public const int GateCount = 5;
    public const int BlockCountPerContainer = 2;
    public const float GatePillarWidth = 0.5f, GateEdgeHeight = 0.5f, GatePosY = -4f;
    public const float BlockHeight = 0.2f;
    public const float GateAppearHeight = 4f;	// 게이트가 나타날 위치
    public const float WaveInfoShowDuration = 1.5f;

    int _currWaveMaxSpecialObjShowIndex;
    float _currWaveFallingObjDelay;

    public bool isPredictMode { get; private set; }
    public PlayBlockContainer[] arrBlockContainer { get; private set; }
    public int waveIndex { get; private set; }
    public float currWaveNormalObjDrag { get; private set; }
    public float currWaveSpecialObjDrag { get; private set; }
    public static float fallingNormalObjSize, fallingSpecialObjSize, BlockWidth;	// 3d 공간에서 떨어지는 물체들의 size
    #endregion

    #region Variables
    /// <summary>
    /// Shot requests made in the current wave, counted whether or not the shot succeeded;
    /// ChangeNextWave compares this with the wave quota.
    /// </summary>
    int shootRequestCountPerWave;
    int ShootCountAtWaveZero = 5, MaxShootCountInWave = 50;
    int _nextSpecialObjIndex;

    public static int DefaultTappableCount = 1;
    public int tappableCount { get; private set; }  // tap가능한 총 횟수
    /// <summary>
    /// Read by DMLevelManager, which allows TapAdd specials only while this is zero or more.
    /// </summary>
    public int missedTapCountCauseSpecialObj { get; set; }

    /// <summary>
    /// Waves that still get extra drag after a continue or predict win. RestartCurrentWave sets it
    /// to 3 and ReadyNextWave counts it down.
    /// </summary>
    int _waveRemnantCountSinceLastContinue;     // 계속하기 후 남은 횟수
    float DragAddedPerWaveWhenContinue = 0.3f;
    int MaxWaveCountAddedDragWhenContinue = 3;
    #endregion

    #region Create&Destroy
    public void Create()
    {
        isPredictMode = false;
        arrBlockContainer = new PlayBlockContainer[GateCount];

        // With a pillar width of 0.5 and 2 blocks per container, BlockWidth is 1.5, special
        // objects are 0.975 and normal objects are about 0.829.
        BlockWidth = GatePillarWidth * (float)(BlockCountPerContainer + 1);
        fallingSpecialObjSize = BlockWidth * 0.65f;
        fallingNormalObjSize = fallingSpecialObjSize * 0.85f;

        currWaveNormalObjDrag = currWaveSpecialObjDrag = 1.0f;
    }

    void InitVariables()
    {
        _waveRemnantCountSinceLastContinue = missedTapCountCauseSpecialObj = shootRequestCountPerWave = waveIndex = 0;
        // Players whose best score is under 10 start with 2 taps instead of 1.
        tappableCount = DefaultTappableCount;
        if (DMDataManager.Instance.GetBestScoreNum() < 10L) tappableCount += DefaultTappableCount;

        _currWaveFallingObjDelay = DMLevelManager.Instance.GetPlayNextWaveFallingObjDelay(waveIndex);
        _currWaveMaxSpecialObjShowIndex = DMLevelManager.Instance.GetPlayNextWaveMaxSpecialObjShowNum(waveIndex);
        UIPlayContainer.Instance.topContainer.SetTapCount(tappableCount);
    }
    #endregion

    #region SystemFunction
    public void StartMode()
    {
        // Counters are reset before the load wait, so the wave set up after loading starts from
        // fresh values.
        InitVariables();

        if (!DM3DContainer.Instance.isPlayObjCreateFinished)
        {
            StartCoroutine("WaitStartUntilLoadFinish");
            return;
        }
        else
        {
            UIPlayContainer.Instance.Show();
            UIPlayContainer.Instance.topContainer.SetScore(DMDataManager.Instance.GetCurrScoreNum());
            ReadyNextWave();
        }
    }
    IEnumerator WaitStartUntilLoadFinish()
    {
        while (!DM3DContainer.Instance.isPlayObjCreateFinished) yield return null;

        UIPlayContainer.Instance.Show();
        UIPlayContainer.Instance.topContainer.SetScore(DMDataManager.Instance.GetCurrScoreNum());
        ReadyNextWave();
    }

    void RestartCurrentWave()
    {
        // Unlike InitVariables, this keeps waveIndex and grants only DefaultTappableCount taps,
        // without the bonus for low scores.
        _waveRemnantCountSinceLastContinue = MaxWaveCountAddedDragWhenContinue;
        shootRequestCountPerWave = missedTapCountCauseSpecialObj = 0;
        tappableCount = DefaultTappableCount;

        _currWaveFallingObjDelay = DMLevelManager.Instance.GetPlayNextWaveFallingObjDelay(waveIndex);
        _currWaveMaxSpecialObjShowIndex = DMLevelManager.Instance.GetPlayNextWaveMaxSpecialObjShowNum(waveIndex);
        UIPlayContainer.Instance.topContainer.SetTapCount(tappableCount);
        ReadyNextWave();
    }

    int GetNextSpecialObjIndex()
    {
        // The int overload excludes its upper bound: with a max of 5 this returns 1 to 4, and with
        // a max of 2 it always returns 1.
        return Random.Range(1, _currWaveMaxSpecialObjShowIndex);
    }

    void ReadyNextWave()
    {
        // 일반 물체에 대한 설정
        currWaveNormalObjDrag = DMLevelManager.Instance.GetPlayNextFallingObjDrag(waveIndex);

        // After a restart the bonus shrinks wave by wave: 3 * 0.3 = 0.9 on the restarted wave,
        // then 0.6, then 0.3. Special drag then follows as (normal + 0.2) * 1.2, so wave 0's 1.5
        // gives 2.04.
        if (_waveRemnantCountSinceLastContinue > 0)
        {
            currWaveNormalObjDrag += (_waveRemnantCountSinceLastContinue * DragAddedPerWaveWhenContinue);
            _waveRemnantCountSinceLastContinue--;
        }

        // 특수물체에 대한 설정
        currWaveSpecialObjDrag = (currWaveNormalObjDrag + BlockHeight) * 1.2f;

        // Wave에 따라 떨어지는 물체 간격에 대한 설정
        _currWaveFallingObjDelay = DMLevelManager.Instance.GetPlayNextWaveFallingObjDelay(waveIndex);

        // 새로운 wave정보를 UI로 보내줌
        // 0번째 wave는 바로 보여줌
        if (waveIndex > 0) UIWaveInfoContainer.Instance.Show(waveIndex, true);

        _currWaveMaxSpecialObjShowIndex = DMLevelManager.Instance.GetPlayNextWaveMaxSpecialObjShowNum(waveIndex);
        // The first special of a wave comes at shot 1 or later, so shot 0 is always normal.
        _nextSpecialObjIndex = GetNextSpecialObjIndex();

        DM3DContainer.Instance.ReadyNextWave();
        DMDataManager.Instance.CheckBestNormalWave(waveIndex);

        System.GC.Collect();
    }
    #endregion

    #region Interface
    public void StartAppearNextFallingObj()
    {
        System.GC.Collect();
        // Started by name so that Defeat and ReadyPredictMode can stop it with StopCoroutine.
        StartCoroutine("NextFallingObj");
    }
    IEnumerator NextFallingObj()
    {
        while (true)
        {
            yield return new WaitForSeconds(_currWaveFallingObjDelay);

            // The wave ends here, before shooting, once its quota is reached. After a 2 second
            // pause the next wave is prepared and this coroutine stops, leaving the next start to
            // StartAppearNextFallingObj.
            if (ChangeNextWave())   // Wave가 넘어가야 한다.
            {
                waveIndex++;
                shootRequestCountPerWave = 0;

                yield return new WaitForSeconds(2f);
                ReadyNextWave();
                yield break;
            }

            FallingObjAbilityType abilityType;
            if (shootRequestCountPerWave < _nextSpecialObjIndex)
            {
                abilityType = FallingObjAbilityType.Normal;
            }
            else
            {
                // The next special is pushed 2 to 5 shots further with a max of 5, or exactly 2
                // with a max of 2. If three special lights are already in use, this slot becomes a
                // normal shot.
                _nextSpecialObjIndex++;
                _nextSpecialObjIndex += GetNextSpecialObjIndex();

                if (DMGameManager.Instance.UsingSpecialFallingObjLightCount() >= MaxUsingSpecialFallingObjCount)
                {
                    abilityType = FallingObjAbilityType.Normal;
                }
                else
                {
                    abilityType = DMLevelManager.Instance.GetPlayNextFallingObjSpecialAbilityType(waveIndex);
                }
            }

            // Only a successful normal shot earns a tap. When Shoot fails, the request still
            // counts toward the quota.
            if (DM3DContainer.Instance.playFallingObjContainer.Shoot(waveIndex, abilityType))
            {
                // Normal Shoot일 경우에만 TapCount증가
                if (abilityType == FallingObjAbilityType.Normal) AddTapCount();
            }

            shootRequestCountPerWave++;
            System.GC.Collect();
        }
    }
    /// <summary>
    /// The wave quota is 5 + waveIndex shots, capped at MaxShootCountInWave. Wave 0 needs 5, wave
    /// 10 needs 15, and wave 45 and later need 50.
    /// </summary>
    bool ChangeNextWave()
    {
        if (shootRequestCountPerWave >= MaxShootCountInWave)
        {
            return true;
        }

        if (shootRequestCountPerWave >= (ShootCountAtWaveZero + waveIndex))
        {
            return true;
        }
        return false;
    }
    #endregion

    #region PredictMode
    // 예측 모드 시작
    public void StartPredictMode()
    {
        // The UI shows one tap while tappableCount stays at the 0 set by ReadyPredictMode; a real
        // tap becomes available only through UnlockTapPredictMode.
        DM3DContainer.Instance.playFallingObjContainer.Shoot(waveIndex, FallingObjAbilityType.PredictDirection);
        UIPlayContainer.Instance.topContainer.SetTapCount(1);
        UIPlayContainer.Instance.topContainer.AddTapCount();
    }

    public void UnlockTapPredictMode()
    {
        tappableCount++;
    }
    #endregion


    #region InGameFunction
    public bool TapGate(int index)
    {
        // With no taps left, the count is clamped to 0 and the UI refreshed, and nothing is spent.
        if (tappableCount <= 0)
        {
            tappableCount = 0;
            UIPlayContainer.Instance.topContainer.SetTapCount(0);
            return false;
        }
        // A block container that refuses to turn on costs no tap.
        if (!arrBlockContainer[index].TurnOn())
        {
            return false;
        }

        // In predict mode the tap starts the direction cube's position check and hides the predict
        // hint.
        if (isPredictMode)
        {
            DM3DContainer.Instance.playFallingObjContainer.predictDirectionCube.StartCheckPos();
            UIPlayContainer.Instance.predictInfoContainer.Hide();
        }
        SubTapCount(1);
        return true;
    }

    public void AddTapCount()
    {
        tappableCount++;
        UIPlayContainer.Instance.topContainer.SetTapCount(tappableCount);
        UIPlayContainer.Instance.topContainer.AddTapCount();
    }

    public void SubTapCount(int count)
    {
        tappableCount -= count;
        UIPlayContainer.Instance.topContainer.SetTapCount(tappableCount);
        UIPlayContainer.Instance.topContainer.SubtractTapCount();
    }
    #endregion

    #region FSM related
    #region Defeat
    /// <summary>
    /// The falling loop stops first and the defeat wave is recorded. Then 3D play stops and every
    /// block container is reset before the result UI replaces the play UI.
    /// </summary>
    public void Defeat()
    {
        StopCoroutine("NextFallingObj");

        isPredictMode = false;

        DMDataManager.Instance.DefeatPlayMode(waveIndex);

        // Defeat 효과음 재생
        NGUITools.PlaySound(defeatAudioClip);

        DM3DContainer.Instance.StopPlayMode();
        for (int index = 0; index < arrBlockContainer.Length; ++index)
        {
            arrBlockContainer[index].Init();
        }

        UIPlayContainer.Instance.Hide();
        UIResultContainer.Instance.Show();
        UIGeneralContainer.Instance.Show(true);
        UINotificationContainer.Instance.ClearAll(0);
    }
    #endregion

    #region Predict Mode Related
    public void ReadyPredictMode()
    {
        // Stops the wave loop and zeroes taps, so nothing falls and no gate accepts a tap until
        // predict mode grants one.
        StopCoroutine("NextFallingObj");

        isPredictMode = true;
        DM3DContainer.Instance.ReadyPredictMode();

        for (int index = 0; index < arrBlockContainer.Length; ++index)
        {
            arrBlockContainer[index].Init();
        }

        UINotificationContainer.Instance.ClearAll(1);

        tappableCount = 0;
        UIPlayContainer.Instance.topContainer.SetTapCount(0);
    }
    public void WinPredictMode()
    {
        // A predict win moves to the next wave and restarts it the way a continue does, including
        // the extra drag.
        isPredictMode = false;

        waveIndex++;
        RestartCurrentWave();
    }
    #endregion

    #region Continue
    public void ContinuousByUsingLife()
    {
        // The cost is captured before ContinuePlayMode runs and is then passed to the life
        // button's display.
        int continueCostLifeCount = DMDataManager.Instance.GetLifeContinueCount();
        DMDataManager.Instance.ContinuePlayMode();

        UIPlayContainer.Instance.Show();
        UIResultContainer.Instance.Hide();
        UIGeneralContainer.Instance.Hide();
        UIGeneralContainer.Instance.moreLifeBtn.SubtractLifeCount(continueCostLifeCount);

        // The same wave restarts, because waveIndex is not advanced here.
        RestartCurrentWave();
    }
    #endregion


    public void FinishMode()
    {
        DMDataManager.Instance.FinishPlayMode(waveIndex);
    }
    #endregion
}
