using UnityEngine;

/// <summary>
/// Alert box singleton: a title, a message and, on alerts the player may close, an OK button.
/// Show(title, desc, isModal, isClosable):
///   isModal    - a full-screen background blocks taps on everything underneath while it shows;
///   isClosable - the player may close it with the OK button or the back key. A "Loading ..."
///                alert is not: only the code that opened it hides it, with Hide(false, ...).
/// It does not pause the game, but its fades ignore time scale so it also works over paused panels.
/// </summary>
public class UIAlertPanel : MonoBehaviour {

	private GameObject bgObj;
	private GameObject okBtnObj;
	private UILabel titleLabel;
	private UILabel descLabel;

	#region Singleton
	/////
	// Singleton
	/////
	protected static UIAlertPanel instance = null;
	public static UIAlertPanel Instance { get { return UIAlertPanel.instance; } }

	void Awake()
	{
		// A second copy destroys itself so Instance keeps pointing to the first panel.
		if (UIAlertPanel.instance != null && UIAlertPanel.instance != this)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		UIAlertPanel.instance = this;
	}

	void OnApplicationQuit()
	{
		UIAlertPanel.instance = null;
	}
	#endregion

	public bool isShown { get; private set; }

	public bool isClosable { get; private set; }

	void Start()
	{
		// Transform *
		Transform tr = transform;
		// Hidden at start; Show fades it in.
		GetComponent<UIPanel>().alpha = 0f;

		Transform t00_bg = tr.Find("Background");
		Transform t01_box = tr.Find("Box");
		Transform t02_title = t01_box.Find("Title Label");
		Transform t03_desc = t01_box.Find("Desc Label");
		Transform t04_okBtn = t01_box.Find("Ok Btn");
		Transform t05_okLabel = t04_okBtn.Find("Label");
		bgObj = t00_bg.gameObject;
		okBtnObj = t04_okBtn.gameObject;
		titleLabel = t02_title.GetComponent<UILabel>();
		descLabel = t03_desc.GetComponent<UILabel>();

		// Sizes *
		int boxWidth = (int)(Screen.width * 0.8f);
		int boxPadding = (int)(boxWidth * 0.05f);
		int contentWidth = boxWidth - boxPadding * 2;
		int titleHeight = DMGameManager.TopContainerHeightNormal;
		int descFontSize = (int)(titleHeight * 0.6f);
		// Room for three lines of message.
		int descHeight = descFontSize * 4;
		int okBtnHeight = DMGameManager.BtmBtnHeightNormal;
		int okBtnWidth = (int)(boxWidth * 0.5f);
		// Title, message and button stack downward inside the box, padding between them.
		int boxHeight = boxPadding * 4 + titleHeight + descHeight + okBtnHeight;
		Vector3 pos = Vector3.zero;

		// Background: full screen, so its collider keeps taps off everything underneath.
		UISprite uiSprite = t00_bg.GetComponent<UISprite>();
		uiSprite.width = Screen.width;
		uiSprite.height = Screen.height;
		((BoxCollider)t00_bg.GetComponent<Collider>()).size = new Vector3(Screen.width, Screen.height, 1);

		// Box
		uiSprite = t01_box.GetComponent<UISprite>();
		uiSprite.width = boxWidth;
		uiSprite.height = boxHeight;

		// Title
		titleLabel.width = contentWidth;
		titleLabel.height = titleLabel.fontSize = titleHeight;
		pos.y = (boxHeight - titleHeight) * 0.5f - boxPadding;
		t02_title.localPosition = pos;

		// Desc
		descLabel.width = contentWidth;
		descLabel.height = descHeight;
		descLabel.fontSize = descFontSize;
		pos.y -= (titleHeight + descHeight) * 0.5f + boxPadding;
		t03_desc.localPosition = pos;

		// Ok Btn
		uiSprite = t04_okBtn.GetComponent<UISprite>();
		uiSprite.width = okBtnWidth;
		uiSprite.height = okBtnHeight;
		((BoxCollider)t04_okBtn.GetComponent<Collider>()).size = new Vector3(okBtnWidth, okBtnHeight, 1);
		pos.y -= (descHeight + okBtnHeight) * 0.5f + boxPadding;
		t04_okBtn.localPosition = pos;

		UILabel okLabel = t05_okLabel.GetComponent<UILabel>();
		okLabel.width = okBtnWidth;
		okLabel.height = okLabel.fontSize = (int)(okBtnHeight * 0.5f);
		okLabel.text = Localization.Get("AlertOk");

		// Nothing of the alert takes taps until it is shown.
		bgObj.SetActive(false);
		okBtnObj.SetActive(false);
	}

	/// <summary>
	/// A second Show while one is up replaces its texts and flags.
	/// </summary>
	public void Show(string title, string desc, bool isModal, bool isClosable)
	{
		isShown = true;
		this.isClosable = isClosable;

		titleLabel.text = title;
		descLabel.text = desc;

		bgObj.SetActive(isModal);
		okBtnObj.SetActive(isClosable);

		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1f); ta.ignoreTimeScale = true;
	}

	/// <summary>
	/// byPlayer is true for the back key and the OK button; the player is refused (false is
	/// returned) on an alert that is not closable. withFade false hides it at once, e.g. when the
	/// more-games wall that covered the loading alert closes.
	/// </summary>
	public bool Hide(bool byPlayer, bool withFade)
	{
		if (!isShown) return true;
		if (byPlayer && !isClosable) return false;

		isShown = false;

		bgObj.SetActive(false);
		okBtnObj.SetActive(false);

		TweenAlpha ta = TweenAlpha.Begin(gameObject, withFade ? DMGameManager.UIFadeAniDurationNormal : 0.01f, 0f); ta.ignoreTimeScale = true;
		EventDelegate.Add(ta.onFinished, FinishAlphaHideAnimation, true);
		return true;
	}

	/// <summary>
	/// The texts are cleared once the alert is invisible, unless another Show came meanwhile.
	/// </summary>
	public void FinishAlphaHideAnimation()
	{
		if (isShown) return;
		titleLabel.text = string.Empty;
		descLabel.text = string.Empty;
	}

	/// <summary>
	/// Billing could not be set up, so the purchase that was asked for never starts: the tap
	/// blocker put up for it is taken down, as after a failed transaction.
	/// </summary>
	public void ShowIAPErrorInit()
	{
		Show(Localization.Get("AlertIAPErrorInitTitle"), Localization.Get("AlertIAPErrorInitDesc"), true, true);

		if (UIGeneralContainer.Instance != null)
		{
			UIGeneralContainer.Instance.HideBlockerOnly();
		}
	}
}
