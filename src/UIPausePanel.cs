using UnityEngine;

/// <summary>
/// The one pause panel of play: the pause button, the back key and the return from the background
/// open it. Show freezes the game and lowers the music; Hide fades out and resumes through the
/// 3-2-1 countdown of UIResumePanel.
/// </summary>
public class UIPausePanel : MonoBehaviour {

	private Collider[] _arrCollider;

	#region Singleton
	/////
	// Singleton
	/////
	protected static UIPausePanel instance = null;
	public static UIPausePanel Instance { get { return UIPausePanel.instance; } }

	void Awake()
	{
		// A second copy destroys itself so Instance keeps pointing to the first panel.
		if (UIPausePanel.instance != null && UIPausePanel.instance != this)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		UIPausePanel.instance = this;
	}

	void OnApplicationQuit()
	{
		UIPausePanel.instance = null;
	}
	#endregion

	public bool isShown { get; private set; }

	void Start()
	{
		// Transform *
		Transform tr = transform;
		// Hidden at start; Show fades it in.
		GetComponent<UIPanel>().alpha = 0f;

		Transform t00_bg = tr.Find("Background");
		Transform t01_title = tr.Find("Title Label");
		Transform t02_resumeBtn = tr.Find("Resume Btn");
		Transform t03_resumeLabel = t02_resumeBtn.Find("Label");

		// Sizes *
		int padding = DMGameManager.DefaultPadding;
		int titleHeight = DMGameManager.TopContainerHeightBig;
		int btnWidth = (int)(Screen.width * 0.6f);
		int btnHeight = DMGameManager.BtmBtnHeightBig;
		// The title sits just above the centre and the button just below it.
		float titlePosY = (titleHeight + padding) * 0.5f;
		float btnPosY = -(btnHeight + padding) * 0.5f;

		// Background: full screen, so its collider keeps taps off the play UI underneath.
		UISprite bgSprite = t00_bg.GetComponent<UISprite>();
		bgSprite.width = Screen.width;
		bgSprite.height = Screen.height;
		((BoxCollider)t00_bg.GetComponent<Collider>()).size = new Vector3(Screen.width, Screen.height, 1);

		// Title Label
		UILabel titleLabel = t01_title.GetComponent<UILabel>();
		titleLabel.width = Screen.width;
		titleLabel.height = titleLabel.fontSize = titleHeight;
		titleLabel.text = Localization.Get("PauseTitle");
		t01_title.localPosition = new Vector3(0f, titlePosY, 0f);

		// Resume Btn
		UISprite btnSprite = t02_resumeBtn.GetComponent<UISprite>();
		btnSprite.width = btnWidth;
		btnSprite.height = btnHeight;
		((BoxCollider)t02_resumeBtn.GetComponent<Collider>()).size = new Vector3(btnWidth, btnHeight, 1);
		t02_resumeBtn.localPosition = new Vector3(0f, btnPosY, 0f);

		UILabel resumeLabel = t03_resumeLabel.GetComponent<UILabel>();
		resumeLabel.width = btnWidth;
		resumeLabel.height = resumeLabel.fontSize = (int)(btnHeight * 0.5f);
		resumeLabel.text = Localization.Get("PauseResume");

		// The colliders are active only while shown.
		_arrCollider = new Collider[] { t00_bg.GetComponent<Collider>(), t02_resumeBtn.GetComponent<Collider>() };
		SetEnableColliders(false);
	}

	/// <summary>
	/// Time is frozen by Pause, so the fade must ignore time scale to run.
	/// </summary>
	public void Show()
	{
		if (isShown) return;
		isShown = true;

		DMGameManager.Instance.Pause();
		DMSoundManager.Instance.ReduceBGMVolume();

		SetEnableColliders(true);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1f); ta.ignoreTimeScale = true;
	}

	/// <summary>
	/// Time stays frozen until the countdown ends, so the fade-out also ignores time scale.
	/// </summary>
	public void Hide()
	{
		if (!isShown) return;
		isShown = false;

		SetEnableColliders(false);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 0f); ta.ignoreTimeScale = true;

		DMSoundManager.Instance.ResetMaxBGMVolume();
		// During play this starts the 3-2-1 countdown, which calls Play at its end.
		DMGameManager.Instance.Resume(true);
	}

	private void SetEnableColliders(bool value)
	{
		if (_arrCollider == null) return;
		for (int i = 0; i < _arrCollider.Length; i++)
		{
			_arrCollider[i].enabled = value;
		}
	}
}
