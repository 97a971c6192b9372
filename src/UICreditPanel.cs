/*
 * Full-screen credit panel that sizes and places its own widgets from the screen size, then fades
 * in and out over the game. Awake keeps a single shared instance that the close button uses. Start
 * stacks the widgets from the top: close button, title, two link labels, a divider line, and a
 * scroll area that fills the rest of the height. Start then hands the scroll area's height and
 * font size to the scroll panel's Create. Start leaves the panel at alpha 0, so nothing shows
 * until Show pauses the game and fades it in. Hide resumes the game and fades the panel back out.
 */
using UnityEngine;

public class UICreditPanel : MonoBehaviour {

	private GameObject _gameObject;

	#region Singleton
	/////
	// Singleton
	/////
	protected static UICreditPanel instance = null;
	/// <summary>
	/// Null until the first Awake runs, and reset to null on application quit.
	/// </summary>
	public static UICreditPanel Instance { get { return UICreditPanel.instance; } }

	void Awake()
	{
		// A second copy destroys its own GameObject and returns, so the first instance stays the
		// shared one.
		if (UICreditPanel.instance != null && UICreditPanel.instance != this)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		UICreditPanel.instance = this;
	}

	void OnApplicationQuit()
	{
		UICreditPanel.instance = null;
	}
	#endregion

	/// <summary>
	/// Set only by Show and Hide. Hide clears it right after starting the fade-out, not when the
	/// fade ends.
	/// </summary>
	public bool isShown { get; private set; }

	void Start()
	{
		// Transform *
		_gameObject = gameObject;
		Transform tr = transform;
		// The panel starts invisible, and only Show's alpha tween reveals it.
		GetComponent<UIPanel>().alpha = 0f;

		Transform t00_bg = tr.Find("Background");
		Transform t01_closeBtn = tr.Find("Close Btn");
		Transform t02_title = tr.Find("Title Label");
		Transform t03_dmonsururl = tr.Find("ZALNOVEX Url Btn");
		Transform t04_facebookBtn = tr.Find("ZALNOVEX FB Page Btn");
		Transform t05_line = tr.Find("Line");
		Transform t06_scrollDragBg = tr.Find("Scroll Drag Bg");
		Transform t07_scrollPanel = tr.Find("Scroll Panel");

		// Sizes *
		int padding = DMGameManager.DefaultPadding;
		int closeBtnSize = DMGameManager.TopContainerHeightNormal;
		int titleHeight = DMGameManager.TopContainerHeightNormal;
		int urlHeight = (int)(DMGameManager.TopContainerHeightNormal * 0.5f);
		int lineWidth = (int)((Screen.width) * 0.9f);
		// Line thickness grows with texture definition: 1 for SD, 2 for HD, 4 for any other value.
		int lineSize = DMGameManager.textureDef == TextureDefinition.SD ? 1 : DMGameManager.textureDef == TextureDefinition.HD ? 2 : 4;
		float closeBtnPosY = (Screen.height - closeBtnSize) * 0.5f - padding;
		float titlePosY = closeBtnPosY - (titleHeight + closeBtnSize) * 0.5f - padding;
		float dmonsururlPosY = titlePosY - (urlHeight + titleHeight) * 0.5f - padding;
		float facebookBtnPosY = dmonsururlPosY - urlHeight - padding;
		float linePosY = facebookBtnPosY - (lineSize + urlHeight) * 0.5f - padding;
		// The scroll height spans from one padding below the line's bottom edge to one padding
		// above the screen bottom. With the numbers above, that is 169 + 400 - 1 - 20 = 548, and
		// the scroll centre is then -(800 - 548)/2 + 10 = -116.
		int scrollHeight = (int)(linePosY + Screen.height * 0.5f - lineSize * 0.5f - padding * 2);
		float scrollPosY = -(Screen.height - scrollHeight) * 0.5f + padding;
		int scrollContentFontSize = (int)(DMGameManager.TopContainerHeightNormal * 0.6f);

		// BackgroundSprite (사이즈만 설정해주면 될 듯)
		UISprite bgSprite = t00_bg.GetComponent<UISprite>();
		bgSprite.width = Screen.width;
		bgSprite.height = Screen.height;

		// CloseBtnSprite - sizing & positioing
		UISprite closeSprite = t01_closeBtn.GetComponent<UISprite>();
		// The sprite is square, while the collider set next is 1.5 times larger, so the tap area
		// extends past the drawn button.
		closeSprite.height = closeSprite.width = closeBtnSize;

		// CloseBtn BoxCollider - sizing
		((BoxCollider)t01_closeBtn.GetComponent<Collider>()).size =
			new Vector3(closeBtnSize * 1.5f, closeBtnSize * 1.5f, 1);

		t01_closeBtn.localPosition =
			new Vector3((Screen.width - closeBtnSize) * 0.5f - padding, closeBtnPosY, 0);

		// Title Label - sizing & positioning
		UILabel titleLabel = t02_title.GetComponent<UILabel>();
		titleLabel.width = Screen.width;
		titleLabel.fontSize = titleHeight;
		titleLabel.height = titleHeight;
		titleLabel.spacingX = (int)(titleHeight * 0.15f);

		t02_title.localPosition =
			new Vector3(0f, titlePosY, 0f);

		// ZalnoVex URL Label - sizing & positioning
		UILabel urlLabel = t03_dmonsururl.GetComponent<UILabel>();
		urlLabel.width = Screen.width;
		urlLabel.fontSize = urlHeight;
		urlLabel.height = urlHeight;

		BoxCollider bc = (BoxCollider)t03_dmonsururl.GetComponent<Collider>();
		// The hit box spans the full screen width and twice the label height, giving a taller tap
		// area than the text itself.
		bc.size = new Vector3(Screen.width, urlHeight * 2, 1);

		t03_dmonsururl.localPosition = 
			new Vector3(0f, dmonsururlPosY, 0f);

		// ZalnoVex Facebook Page Btn - sizing & positioning
		UILabel facebookLabel = t04_facebookBtn.GetComponent<UILabel>();
		facebookLabel.width = Screen.width;
		facebookLabel.height = urlHeight;
		facebookLabel.fontSize = urlHeight;

		bc = (BoxCollider)t04_facebookBtn.GetComponent<Collider>();
		bc.size = new Vector3(Screen.width, urlHeight * 2, 1);

		t04_facebookBtn.localPosition = 
			new Vector3(0, facebookBtnPosY, 0f);

		// Line Sprite - sizing & positioning
		UISprite lineSprite = t05_line.GetComponent<UISprite>();
		lineSprite.width = lineWidth;
		lineSprite.height = lineSize;

		t05_line.localPosition = 
			new Vector3(0f, linePosY, 0f);

		// ScrollDragBg - sizing & positioning
		UIWidget scrollDragBgWidget = t06_scrollDragBg.GetComponent<UIWidget>();
		scrollDragBgWidget.width = Screen.width;
		scrollDragBgWidget.height = scrollHeight;

		t06_scrollDragBg.localPosition = 
			new Vector3(0f, scrollPosY, 0f);

		// Scroll Panel - sizing & positioning
		UICreditScrollPanel uiCreditScrollPanel = t07_scrollPanel.GetComponent<UICreditScrollPanel>();
		// The scroll panel is built from the height computed above. It lays out its own labels
		// relative to its centre before being moved to the scroll position.
		uiCreditScrollPanel.Create(scrollHeight, scrollContentFontSize);

		t07_scrollPanel.localPosition = 
			new Vector3(0f, scrollPosY, 0f);
	}

	/// <summary>
	/// Pauses the game, then fades in. The tween ignores time scale, so the fade runs at real-time
	/// speed regardless of the current time scale.
	/// </summary>
	public void Show()
	{
		isShown = true;
		DMGameManager.Instance.Pause();
		TweenAlpha ta = TweenAlpha.Begin(_gameObject, DMGameManager.UIFadeAniDurationNormal, 1); ta.ignoreTimeScale = true;
	}

	public void Hide()
	{
		// Resumes the game before starting the fade-out. Unlike Show, this tween does not set
		// ignoreTimeScale.
		DMGameManager.Instance.Resume(false);
		TweenAlpha.Begin(_gameObject, DMGameManager.UIFadeAniDurationNormal, 0f);
		isShown = false;
	}
}
