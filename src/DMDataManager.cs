using UnityEngine;
using System.Globalization;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's saved data: score and best score, best wave, lives and the continue cost, the
/// tutorial flag, the grade reward timer and the store prices. Values worth cheating on (lives,
/// best score, best wave) go through ObscuredPrefs, the rest through PlayerPrefs.
/// </summary>
public class DMDataManager : MonoBehaviour
{
	#region Unique
	protected static DMDataManager instance = null;
	public static DMDataManager Instance { get { return instance; } }
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	void OnApplicationPause(bool pauseStatus)
	{
		// Going to the background may be the last chance to write, so everything is saved then.
		if (pauseStatus)
		{
			Save();
		}
	}
	void OnApplicationQuit()
	{
		Save();
		instance = null;
	}
	#endregion

	#region Keys
	// ObscuredPrefs
	const string KeyLifeOwnCount = "dlife";
	const string KeyBestScore = "dbscore";
	const string KeyBestWave = "dbwave";
	// PlayerPrefs
	const string KeyTutorialFinished = "dtuto";
	const string KeyGradeRewardTime = "dgrt";
	const string KeyLocalizedPrice = "dprice";	// + product index
	#endregion

	#region Common
	public const int StartLifeOwnCount = 3;			// lives of a new player
	public const int StartLifeContinueCount = 1;	// cost of the first continue in a round
	public const int AddedLifeContinueCount = 1;	// the cost rises by this after each continue
	public const int LifeCountOfProductLife_1 = 10;	// lives bought with DMIAPProduct.Life_1

	/// <summary>
	/// Remaining points to beat the best score at which a progress toast is shown, largest first.
	/// </summary>
	static readonly int[] BestScoreNoticeRemainCounts = { 50, 20, 10, 5, 3, 1 };
	/// <summary>
	/// Progress toasts for the best wave are shown only this many waves away or closer.
	/// </summary>
	const int BestWaveNoticeRemainCount = 3;

	public NumberFormatInfo numFormatInfo { get; private set; }

	/// <summary>
	/// Set by the grade code after it wrote ObscuredPrefs or PlayerPrefs, and by this class for its
	/// own values; Save writes and clears them.
	/// </summary>
	public bool needToObscuredPrefSave { get; set; }
	public bool needToPlayerPrefSave { get; set; }
	#endregion

	#region Variables
	bool _isCreated = false;

	long _currScore;
	long _bestScore;
	int _bestWave;

	int _lifeOwnCount;
	int _lifeContinueCount;

	bool _isTutorialFinished;
	int _gradeRewardTime;	// seconds of play since the last grade reward
	string[] _arrLocalizedPrice;

	// The bests as they were when the round began; the progress toasts measure against them, so a
	// defeat that raises the best does not restart them after a continue.
	long _roundBestScore;
	int _roundBestWave;
	bool _isBestScorePassedInRound;
	bool _isBestWavePassedInRound;
	int _lastNoticedWaveIndex;
	#endregion

	#region Create&Save
	public void Create()
	{
		// Create runs from DMGameManager.Awake, maybe before this Awake; others read Instance at once.
		instance = this;

		numFormatInfo = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
		numFormatInfo.NumberGroupSeparator = ",";
		numFormatInfo.NumberDecimalDigits = 0;

		// ObscuredPrefs
		_lifeOwnCount = ObscuredPrefs.GetInt(KeyLifeOwnCount, StartLifeOwnCount);
		_bestScore = ObscuredPrefs.GetInt(KeyBestScore, 0);
		_bestWave = ObscuredPrefs.GetInt(KeyBestWave, 0);

		// PlayerPrefs
		_isTutorialFinished = PlayerPrefs.GetInt(KeyTutorialFinished, 0) == 1;
		_gradeRewardTime = PlayerPrefs.GetInt(KeyGradeRewardTime, 0);

		_arrLocalizedPrice = new string[(int)DMIAPProduct.End];
		for (int i = 0; i < _arrLocalizedPrice.Length; i++)
		{
			_arrLocalizedPrice[i] = PlayerPrefs.GetString(KeyLocalizedPrice + i, string.Empty);
			if (_arrLocalizedPrice[i].Length == 0)
			{
				_arrLocalizedPrice[i] = null;
			}
		}

		// A round cannot be resumed after a restart, so the score and the continue cost start over.
		_currScore = 0;
		_lifeContinueCount = StartLifeContinueCount;
		InitRound();

		needToObscuredPrefSave = needToPlayerPrefSave = false;
		_isCreated = true;

		// The grade data must exist before UIHomeTopContainer.Start and UIGradePanel.Start read it.
		DMDataGradeManager _gradeManager = DMDataGradeManager.Instance;
		if (_gradeManager == null)
		{
			_gradeManager = GetComponent<DMDataGradeManager>();
		}
		_gradeManager.Create();
	}

	/// <summary>
	/// Writes what the flags ask for, then flushes PlayerPrefs (which also holds ObscuredPrefs) to
	/// storage.
	/// </summary>
	public void Save()
	{
		if (!_isCreated)
		{
			return;
		}

		if (needToObscuredPrefSave)
		{
			ObscuredPrefs.SetInt(KeyLifeOwnCount, _lifeOwnCount);
			ObscuredPrefs.SetInt(KeyBestScore, (int)_bestScore);
			ObscuredPrefs.SetInt(KeyBestWave, _bestWave);
		}

		if (needToPlayerPrefSave)
		{
			PlayerPrefs.SetInt(KeyTutorialFinished, _isTutorialFinished ? 1 : 0);
			PlayerPrefs.SetInt(KeyGradeRewardTime, _gradeRewardTime);
			for (int i = 0; i < _arrLocalizedPrice.Length; i++)
			{
				if (_arrLocalizedPrice[i] != null)
				{
					PlayerPrefs.SetString(KeyLocalizedPrice + i, _arrLocalizedPrice[i]);
				}
			}
		}

		PlayerPrefs.Save();

		needToObscuredPrefSave = needToPlayerPrefSave = false;
	}

	void InitRound()
	{
		_roundBestScore = _bestScore;
		_roundBestWave = _bestWave;
		_isBestScorePassedInRound = _isBestWavePassedInRound = false;
		_lastNoticedWaveIndex = -1;
	}
	#endregion

	#region Score
	public void AddCurrScore(int amount)
	{
		long _lastScore = _currScore;
		_currScore += amount;

		// No toast on a first play: there is no best to measure against yet.
		if (_roundBestScore <= 0 || _isBestScorePassedInRound || DMNotificationManager.Instance == null)
		{
			return;
		}

		// diff is what DMNotificationManager expects: best minus current, negative once passed; it
		// shows diff+1, the points still needed to beat the best.
		long diff = _roundBestScore - _currScore;
		if (diff < 0)
		{
			_isBestScorePassedInRound = true;
			DMNotificationManager.Instance.ShowBestScoreProgress(-1);
			return;
		}

		// One toast each time the remaining points cross one of the fixed distances.
		long _lastRemain = _roundBestScore - _lastScore + 1;
		long _remain = diff + 1;
		for (int i = BestScoreNoticeRemainCounts.Length - 1; i >= 0; i--)
		{
			int count = BestScoreNoticeRemainCounts[i];
			if (_lastRemain > count && _remain <= count)
			{
				DMNotificationManager.Instance.ShowBestScoreProgress((int)diff);
				break;
			}
		}
	}

	public long GetCurrScoreNum()
	{
		return _currScore;
	}

	public long GetBestScoreNum()
	{
		return _bestScore;
	}

	/// <summary>
	/// Called as each wave gets ready (and again for the same wave after a continue).
	/// </summary>
	public void CheckBestNormalWave(int waveIndex)
	{
		if (waveIndex > _bestWave)
		{
			_bestWave = waveIndex;
			needToObscuredPrefSave = true;
		}

		if (_roundBestWave <= 0 || _isBestWavePassedInRound || DMNotificationManager.Instance == null)
		{
			return;
		}

		int diff = _roundBestWave - waveIndex;
		if (diff < 0)
		{
			_isBestWavePassedInRound = true;
			DMNotificationManager.Instance.ShowBestWaveProgress(-1);
		}
		else if (diff + 1 <= BestWaveNoticeRemainCount && waveIndex > _lastNoticedWaveIndex)
		{
			_lastNoticedWaveIndex = waveIndex;
			DMNotificationManager.Instance.ShowBestWaveProgress(diff);
		}
	}
	#endregion

	#region PlayMode
	/// <summary>
	/// The player was defeated: the bests are kept and the score goes to the leaderboard. The round
	/// may still go on with a continue.
	/// </summary>
	public void DefeatPlayMode(int waveIndex)
	{
		KeepBests(waveIndex);

		if (_currScore > 0 && DMLeaderboardManager.Instance != null)
		{
			DMLeaderboardManager.Instance.ReportScore(_currScore);
		}
	}

	/// <summary>
	/// Pays the cost of this continue; the next one in the round costs more.
	/// </summary>
	public void ContinuePlayMode()
	{
		_lifeOwnCount -= _lifeContinueCount;
		if (_lifeOwnCount < 0)
		{
			_lifeOwnCount = 0;
		}
		_lifeContinueCount += AddedLifeContinueCount;

		needToObscuredPrefSave = true;
	}

	/// <summary>
	/// The round is over (given up): the bests are kept, the score and the continue cost start over.
	/// </summary>
	public void FinishPlayMode(int waveIndex)
	{
		KeepBests(waveIndex);

		_currScore = 0;
		_lifeContinueCount = StartLifeContinueCount;
		InitRound();

		Save();
	}

	void KeepBests(int waveIndex)
	{
		if (_currScore > _bestScore)
		{
			_bestScore = _currScore;
			needToObscuredPrefSave = true;
		}
		if (waveIndex > _bestWave)
		{
			_bestWave = waveIndex;
			needToObscuredPrefSave = true;
		}
	}
	#endregion

	#region Life
	public int GetLifeContinueCount()
	{
		return _lifeContinueCount;
	}

	public string GetStrLifeContinueCount()
	{
		return "x " + _lifeContinueCount.ToString(numFormatInfo);
	}

	public bool HasEnoughLifeToContinue()
	{
		return _lifeOwnCount >= _lifeContinueCount;
	}

	public int GetLifeOwnCount()
	{
		return _lifeOwnCount;
	}

	/// <summary>
	/// Lives given as rewards; saved at once.
	/// </summary>
	public void AddLife(int count)
	{
		_lifeOwnCount += count;
		needToObscuredPrefSave = true;
		Save();
	}

	/// <summary>
	/// Lives bought in the store; saved at once. Returns how many were added.
	/// </summary>
	public int PurchasedLife(DMIAPProduct product)
	{
		int count = GetLifeCountOfProduct(product);
		AddLife(count);
		return count;
	}

	public static int GetLifeCountOfProduct(DMIAPProduct product)
	{
		switch (product)
		{
			case DMIAPProduct.Life_1:
				return LifeCountOfProductLife_1;
		}
		return 0;
	}
	#endregion

	#region IAP
	/// <summary>
	/// Keeps the store's price (shown again at the next start, before the store answers) and
	/// passes it on to the buy-life buttons.
	/// </summary>
	public void SetLocalizedPrice(DMIAPProduct product, string localizedPrice)
	{
		if (product <= DMIAPProduct.None || product >= DMIAPProduct.End)
		{
			return;
		}

		_arrLocalizedPrice[(int)product] = localizedPrice;
		needToPlayerPrefSave = true;

		if (UIGeneralContainer.Instance != null && UIGeneralContainer.Instance.moreLifeBtn != null)
		{
			UIGeneralContainer.Instance.moreLifeBtn.SetLocalizedPrice();
		}
	}

	/// <summary>
	/// The last price the store gave, or null if it never answered.
	/// </summary>
	public string GetLocalizedPrice(DMIAPProduct product)
	{
		if (product <= DMIAPProduct.None || product >= DMIAPProduct.End)
		{
			return null;
		}
		return _arrLocalizedPrice[(int)product];
	}
	#endregion

	#region GradeReward
	/// <summary>
	/// Called once a second (scaled time) by DMGameManager.
	/// </summary>
	public void AddOneSecToGradeRewardTime()
	{
		_gradeRewardTime++;
		needToPlayerPrefSave = true;
	}

	/// <summary>
	/// True once the delay of the current grade (DMDataGradeManager.gradeRewardDelay, in seconds)
	/// has passed since the last reward.
	/// </summary>
	public bool isReadyGradeReward
	{
		get
		{
			if (DMDataGradeManager.Instance == null || DMDataGradeManager.Instance.gradeRewardDelay <= 0)
			{
				return false;
			}
			return _gradeRewardTime >= DMDataGradeManager.Instance.gradeRewardDelay;
		}
	}

	public void ResetGradeRewardTime()
	{
		_gradeRewardTime = 0;
		needToPlayerPrefSave = true;
	}
	#endregion

	#region Tutorial
	public bool IsTutorialFinished()
	{
		return _isTutorialFinished;
	}

	public void FinishTutorial()
	{
		_isTutorialFinished = true;
		needToPlayerPrefSave = true;
		Save();
	}
	#endregion
}
