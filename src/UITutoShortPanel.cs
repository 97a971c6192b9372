using UnityEngine;

/// <summary>
/// Short help opened by the "?" button of the play top bar. The game is paused while it is shown,
/// and closing it resumes play through the 3-2-1 countdown, as the pause panel does.
/// </summary>
public class UITutoShortPanel : MonoBehaviour {

	private Collider[] _arrCollider;

	#region Singleton
	/////
	// Singleton
	/////
	protected static UITutoShortPanel instance = null;
	public static UITutoShortPanel Instance { get { return UITutoShortPanel.instance; } }

	void Awake()
	{
		// A second copy destroys itself so Instance keeps pointing to the first panel.
		if (UITutoShortPanel.instance != null && UITutoShortPanel.instance != this)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		UITutoShortPanel.instance = this;
	}

	void OnApplicationQuit()
	{
		UITutoShortPanel.instance = null;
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
		Transform t01_closeBtn = tr.Find("Close Btn");
		Transform t02_title = tr.Find("Title Label");
		Transform t03_desc = tr.Find("Desc Label");

		// Sizes *
		int padding = DMGameManager.DefaultPadding;
		int closeBtnSize = DMGameManager.TopContainerHeightNormal;
		int titleHeight = DMGameManager.TopContainerHeightNormal;
		int descWidth = (int)(Screen.width * 0.8f);
		int descFontSize = (int)(DMGameManager.TopContainerHeightNormal * 0.6f);
		// Rows stack downward from the top edge, as in the credits screen.
		float closeBtnPosY = (Screen.height - closeBtnSize) * 0.5f - padding;
		float titlePosY = closeBtnPosY - (titleHeight + closeBtnSize) * 0.5f - padding;
		// The description fills what remains below the title, less double padding.
		int descHeight = (int)(titlePosY + Screen.height * 0.5f - titleHeight * 0.5f - padding * 2);
		float descPosY = titlePosY - (titleHeight + descHeight) * 0.5f - padding;

		// Background: full screen, so its collider keeps taps off the play UI underneath.
		UISprite bgSprite = t00_bg.GetComponent<UISprite>();
		bgSprite.width = Screen.width;
		bgSprite.height = Screen.height;
		((BoxCollider)t00_bg.GetComponent<Collider>()).size = new Vector3(Screen.width, Screen.height, 1);

		// Close Btn
		UISprite closeSprite = t01_closeBtn.GetComponent<UISprite>();
		closeSprite.height = closeSprite.width = closeBtnSize;
		((BoxCollider)t01_closeBtn.GetComponent<Collider>()).size =
			new Vector3(closeBtnSize * 1.5f, closeBtnSize * 1.5f, 1);
		t01_closeBtn.localPosition =
			new Vector3((Screen.width - closeBtnSize) * 0.5f - padding, closeBtnPosY, 0);

		// Title Label
		UILabel titleLabel = t02_title.GetComponent<UILabel>();
		titleLabel.width = Screen.width;
		titleLabel.height = titleLabel.fontSize = titleHeight;
		titleLabel.text = Localization.Get("TutoShortTitle");
		t02_title.localPosition = new Vector3(0f, titlePosY, 0f);

		// Desc Label
		UILabel descLabel = t03_desc.GetComponent<UILabel>();
		descLabel.width = descWidth;
		descLabel.height = descHeight;
		descLabel.fontSize = descFontSize;
		descLabel.spacingY = (int)(descFontSize * 0.5f);
		descLabel.text = Localization.Get("TutoShortDesc");
		t03_desc.localPosition = new Vector3(0f, descPosY, 0f);

		// The colliders are active only while shown.
		_arrCollider = new Collider[] { t00_bg.GetComponent<Collider>(), t01_closeBtn.GetComponent<Collider>() };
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

		SetEnableColliders(true);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1f); ta.ignoreTimeScale = true;
	}

	/// <summary>
	/// The help is opened from play, so play comes back through the countdown instead of at once;
	/// time stays frozen until then, so the fade-out also ignores time scale.
	/// </summary>
	public void Hide()
	{
		if (!isShown) return;
		isShown = false;

		SetEnableColliders(false);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 0f); ta.ignoreTimeScale = true;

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
