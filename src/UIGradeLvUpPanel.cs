/*
 * Level-up celebration panel with a single shared instance. It lays itself out once in Start and
 * starts invisible. Start builds a centred box 70% of the screen wide containing a title, a halo
 * with the grade icon on top, and a close button, all sized as fractions of the box width. Show
 * picks the grade icon sprite from the current grade sum type and level, fades the panel in, and
 * starts the halo pulsing. Hide fades the panel out and returns the halo to full alpha. Neither
 * method pauses or resumes the game.
 */
using UnityEngine;

public class UIGradeLvUpPanel : MonoBehaviour {

	private UISprite gradeIconSprite;
	private GameObject iconHaloGameObj;

	#region Singleton
	/////
	// Singleton
	/////
	protected static UIGradeLvUpPanel instance = null;
	public static UIGradeLvUpPanel Instance { get { return UIGradeLvUpPanel.instance; } }
	
	void Awake()
	{
		// A second copy destroys its own GameObject, so the first one stays the shared instance.
		if (UIGradeLvUpPanel.instance != null && UIGradeLvUpPanel.instance != this)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		UIGradeLvUpPanel.instance = this;
	}
	
	void OnApplicationQuit()
	{
		UIGradeLvUpPanel.instance = null;
	}
	#endregion

	void Start()
	{
		// Transform
		Transform tr = transform;
		// The panel starts at alpha 0 and only becomes visible through Show's tween.
		this.GetComponent<UIPanel>().alpha = 0;
		
		Transform t00_bg = tr.Find("Background");
		Transform t01_celebrationBox = tr.Find("Celebration Box");
		Transform t02_title = t01_celebrationBox.Find("Title Label");
		Transform t03_iconHalo = t01_celebrationBox.Find("Icon Halo");
		this.iconHaloGameObj = t03_iconHalo.gameObject;
		Transform t04_gradeIcon = t01_celebrationBox.Find("Grade Icon");
		this.gradeIconSprite = t04_gradeIcon.GetComponent<UISprite>();
		Transform t05_closeBtn = t01_celebrationBox.Find("Close Btn");
		
		// Components
		UISprite uiSprite;
		UILabel uiLabel;
		
		// Sizes
		int celebrationWidth = (int)(Screen.width * 0.7f);
		int celebrationPadHor = (int)(celebrationWidth * 0.1f);
		int celebrationPadVer = (int)(celebrationPadHor * 0.5f);
		int celebrationContentWidth = celebrationWidth - celebrationPadHor * 2;
		int titleHeight = (int)(celebrationWidth * 0.15f);
		int gradeIconSize = (int)(celebrationWidth * 0.6f);
		int gradeIconInnerIconSize = (int)(gradeIconSize * 0.4f);
		int closeBtnHeight = (int)(celebrationWidth * 0.2f);
		int closeBtnWidth = (int)(celebrationWidth * 0.7f);
		// The box height is the sum of its paddings and content rows. For example, a screen width
		// of 1000 gives a width of 700, paddings of 70 and 35, a title of 105, an icon of 420, a
		// button of 140, and a total height of 140 + 70 + 105 + 420 + 140 = 875.
		int celebrationHeight = celebrationPadHor * 2 + celebrationPadVer * 2 + titleHeight + gradeIconSize + closeBtnHeight;
		Vector3 pos = Vector3.zero;
		
		// Background
		uiSprite = t00_bg.GetComponent<UISprite>();
		uiSprite.width = Screen.width;
		uiSprite.height = Screen.height;
		
		// CelebrationBox
		uiSprite = t01_celebrationBox.GetComponent<UISprite>();
		uiSprite.width = celebrationWidth;
		uiSprite.height = celebrationHeight;
		
		// Title
		uiLabel = t02_title.GetComponent<UILabel>();
		uiLabel.width = celebrationContentWidth;
		uiLabel.height = uiLabel.fontSize = titleHeight;
		
		// With the numbers above, the title's centre is at (875 - 105)/2 - 70 = 315.
		pos.y = (celebrationHeight - titleHeight) * 0.5f - celebrationPadHor;
		t02_title.localPosition = pos;
		
		// Icon Halo
		uiSprite = t03_iconHalo.GetComponent<UISprite>();
		UISpriteData data = uiSprite.GetAtlasSprite();
		// The halo keeps its atlas aspect ratio at the icon height.
		uiSprite.width = (int)((float)(gradeIconSize * data.width) / data.height);
		uiSprite.height = gradeIconSize;
		
		// The halo's centre is at 315 - (105 + 420)/2 - 35 = 17.5.
		pos.y -= (titleHeight + gradeIconSize) * 0.5f + celebrationPadVer;
		t03_iconHalo.localPosition = pos;
		
		// Grade Icon
		gradeIconSprite.height = gradeIconSprite.width = gradeIconInnerIconSize;
		
		// The grade icon shares the halo's centre at 40% of its size, so it sits inside the halo.
		t04_gradeIcon.localPosition = pos;
		
		// Close Btn
		uiSprite = t05_closeBtn.GetComponent<UISprite>();
		uiSprite.width = closeBtnWidth;
		uiSprite.height = closeBtnHeight;
		// The button's centre is at 17.5 - (420 + 140)/2 - 35 = -297.5, which leaves a 70 gap to
		// the box bottom at -437.5.
		pos.y -= (gradeIconSize + closeBtnHeight) * 0.5f + celebrationPadVer;
		t05_closeBtn.localPosition = pos;
		
		// Close Btn - Label
		Transform t06_label = t05_closeBtn.Find("Label");
		uiLabel = t06_label.GetComponent<UILabel>();
		uiLabel.width = closeBtnWidth;
		// The button text is half the button height.
		uiLabel.height = uiLabel.fontSize = (int)(closeBtnHeight * 0.5f);
	}

	/// <summary>
	/// Sets the grade icon sprite name to "grade_", the lowercased sum type, an underscore and the
	/// level, then fades in. The fade ignores time scale.
	/// </summary>
	public void Show()
	{
		// set GradeText
		this.gradeIconSprite.spriteName =
			"grade_" + DMDataGradeManager.Instance.gradeSumType.ToString().ToLower() + "_" + DMDataGradeManager.Instance.gradeSumLevel.ToString();

		// Fade In Animation
		TweenAlpha ta = TweenAlpha.Begin(this.gameObject, DMGameManager.UIFadeAniDurationNormal, 1); ta.ignoreTimeScale = true;
		// A one-second tween on the halo is redirected to run from 1 to 0.5 in ping-pong style, so
		// it keeps pulsing until Hide overrides it.
		ta = TweenAlpha.Begin(iconHaloGameObj, 1, 1); ta.from = 1; ta.to = 0.5f; ta.ignoreTimeScale = true; ta.style = UITweener.Style.PingPong;
	}
	
	public void Hide()
	{
		TweenAlpha.Begin(this.gameObject, DMGameManager.UIFadeAniDurationNormal, 0f);
		// A near-instant tween back to alpha 1 replaces the pulsing tween on the halo.
		TweenAlpha.Begin(this.iconHaloGameObj, 0.01f, 1);
	}
}
