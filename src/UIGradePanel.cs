/*
 * Drives a full-screen grade panel singleton. The panel shows the player's grade icon, total exp,
 * the exp still lacking for the next grade, three tabs (Home, Play, Game) and a scroll list of
 * achievement items for the chosen tab. Start lays out every child in pixels from the screen size
 * and DMGameManager constants, then builds the scroll panel once. Show pauses the game, fades in,
 * refreshes the exp labels and selects the Home tab. Hide resumes the game, fades out and passes
 * any lives gained while open to the more-life button. The reward badge methods keep the tab
 * badges and the home top container's badge in step with the pending reward counts.
 */
using UnityEngine;
using System.Text;

public class UIGradePanel : MonoBehaviour
{
	public static UIGradePanel Instance
	{
		get { return instance; }
	}
	protected static UIGradePanel instance = null;

	/// <summary>
	/// Keeps a single instance: a second panel destroys its own GameObject and returns before
	/// claiming the static field, so Instance keeps pointing at the first.
	/// </summary>
	void Awake()
	{
		if (instance != null && instance != this)
		{
			Object.Destroy(this.gameObject);
			return;
		}

		instance = this;
	}
    
    /// <summary>
    /// Clears the static reference so Instance returns null once the application quits.
    /// </summary>
    void OnApplicationQuit()
	{
		instance = null;
	}


	/// <summary>
	/// True from Show until the end of Hide; SetGradeItemType and UpdateScrollItem read it to
	/// decide whether to skip their work.
	/// </summary>
	public bool isShown { get; private set; }
	
	private UISprite gradeIconSprite;

	private UILabel currExpLabel;
	private UILabel lackExpLabel;


	private GameObject rewardNoticeHomeObj;
	private GameObject rewardNoticePlayObj;
	private GameObject rewardNoticeGameObj;


	private UISprite scrollDragBgSprite;
	/// <summary>
	/// Scroll area tint for each tab; SetGradeItemType picks one of these three by item type.
	/// </summary>
	private Color scrollDragBgColorHome = new Color(0.203921569f, 0.662745098f, 0.690196078f);
	private Color scrollDragBgColorPlay = new Color(0.223529412f, 0.560784314f, 0.776470588f);
	private Color scrollDragBgColorGame = new Color(0.419607843f, 0.419607843f, 0.721568627f);

	private UIGradeScrollPanel scrollPanel;

	/// <summary>
	/// Tab applied by the last SetGradeItemType call; before any call it holds the enum's default
	/// value.
	/// </summary>
	private DMGradeItemType lastSelectedGradeItemType;

	/// <summary>
	/// Life count captured in Show, so Hide can work out how many lives were gained while the panel
	/// was open.
	/// </summary>
	private int lastLifeOwnCount;

	/// <summary>
	/// Created in Start and reused for both label texts in SetExp, which relies on Start having
	/// run.
	/// </summary>
	private StringBuilder sb;
	
	void Start()
	{
		sb = new StringBuilder();

		isShown = false;
		
		Transform trans = transform;
		// Starts fully transparent; Show tweens alpha to 1 and Hide back to 0.
		GetComponent<UIPanel>().alpha = 0f;
		
		Transform childTrans = trans.Find("Background");
		UISprite bgSprite = childTrans.GetComponent<UISprite>();
		UISpriteData bgSpriteData = bgSprite.GetAtlasSprite();
		Transform closeBtnTrans = trans.Find("Close Btn");
		
		// childTrans now holds the icon button and is used for its collider and position further
		// down, before it is reused for the tab labels.
		childTrans = trans.Find("Icon Btn");
		gradeIconSprite = childTrans.GetComponent<UISprite>();
		
		Transform currExpTrans = trans.Find("Curr Exp");
		Transform lackExpTrans = trans.Find("Lack Exp");

		Transform homeBtnTrans = trans.Find("Tab Home Btn");
		
		Transform homeRewardNoticeTrans = homeBtnTrans.Find("Reward Notice");
		rewardNoticeHomeObj = homeRewardNoticeTrans.gameObject;

		Transform playBtnTrans = trans.Find("Tab Play Btn");

		Transform playRewardNoticeTrans = playBtnTrans.Find("Reward Notice");
		rewardNoticePlayObj = playRewardNoticeTrans.gameObject;

		Transform gameBtnTrans = trans.Find("Tab Game Btn");

		Transform gameRewardNoticeTrans = gameBtnTrans.Find("Reward Notice");
		rewardNoticeGameObj = gameRewardNoticeTrans.gameObject;
		
		Transform dragBgTrans = trans.Find("Scroll Drag Bg");
		scrollDragBgSprite = dragBgTrans.GetComponent<UISprite>();
		
		Transform scrollPanelTrans = trans.Find("Scroll Panel");
		scrollPanel = scrollPanelTrans.GetComponent<UIGradeScrollPanel>();
		
		
		int padding = DMGameManager.DefaultPadding;
		int gradeIconSize = DMGameManager.TopContainerHeightNormal;
		int closeBtnSize = DMGameManager.TopContainerHeightBig;
		// Large font is half the big top height and normal font takes the rest minus padding. For
		// example, height 100 and padding 10 give 50 and 40, and each is then capped at
		// MaxFontSize.
		int fontSizeLarge = (int)(DMGameManager.TopContainerHeightBig * 0.5F);
		int fontSizeNormal = DMGameManager.TopContainerHeightBig - fontSizeLarge - padding;
		
		if (fontSizeLarge > DMGameManager.MaxFontSize)
			fontSizeLarge = DMGameManager.MaxFontSize;
		
		if (fontSizeNormal > DMGameManager.MaxFontSize)
			fontSizeNormal = DMGameManager.MaxFontSize;
		
		// Average of the two sizes, 45 in the example above; the tab labels use it, and the tab
		// row is twice this tall.
		int fontSizeNormalMore = (int)((fontSizeLarge + fontSizeNormal) * 0.5F);
		
		int expLabelWidth = Screen.width - closeBtnSize - gradeIconSize - padding * 4;

		// The three tabs share what is left of the width after four paddings and, on each side,
		// the larger of the background's left border or the padding. Width 720, padding 10 and
		// border 20 give (720 - 40 - 40) / 3 = 213.
		int tabBtnWidth = (Screen.width - padding * 4 - (bgSpriteData.borderLeft > padding ? bgSpriteData.borderLeft : padding) * 2) / 3;
		int tabBtnHeight = fontSizeNormalMore * 2;
		// The scroll background takes the height left after the tab row, the taller of the grade
		// icon and close button, and three paddings.
		int dragBgHeight = Screen.height - tabBtnHeight - (gradeIconSize > closeBtnSize ? gradeIconSize : closeBtnSize) - padding * 3;
		int scrollPanelHeight = dragBgHeight - padding * 2;
		int scrollPanelWidth = Screen.width - padding * 2;

		float scrollPanelLabelOffset = -0.1F;
		// Local positions are measured from the panel centre, so half-screen offsets reach the
		// edges. This Y places the close button padding below the top edge.
		float scrollPanelHeightHalf = (Screen.height - gradeIconSize) * 0.5F - padding;
		// Negative X near the left edge. The grade icon uses it directly, and the exp labels start
		// half a button plus padding to its right.
		float scrollPanelMarginOffset = -((Screen.width - closeBtnSize) * 0.5F - padding);

		float expButtonsPosY = (Screen.height - closeBtnSize) * 0.5F - padding;
		float expLabelOriginPosX = scrollPanelMarginOffset + closeBtnSize * 0.5F + padding;
		float expLabelOriginPosY = (Screen.height - fontSizeLarge) * 0.5F - padding;
		float currExpLabelPosY = expLabelOriginPosY;
		float lackExpLabelPosY = currExpLabelPosY - fontSizeNormal - padding;

		// Centre Y of the scroll background and scroll panel, chosen so the background's bottom
		// edge sits one padding above the screen bottom.
		float tabBtnPosYHalf = -(Screen.height - dragBgHeight) * 0.5F + padding;
		// Tab row centre: background centre plus half of each height, less one, so each tab's
		// bottom edge overlaps the background's top by one pixel.
		float scrollPanelPosY = tabBtnPosYHalf + (dragBgHeight + tabBtnHeight) * 0.5F - 1;
		
		bgSprite.width = Screen.width;
		bgSprite.height = Screen.height;
		
		UIWidget widget = closeBtnTrans.GetComponent<UIWidget>();
		// The close button is drawn at grade icon size, but its collider is 1.5 times larger to
		// widen the touch area.
		widget.height = widget.width = gradeIconSize;

		((BoxCollider)closeBtnTrans.GetComponent<Collider>()).size = new Vector3(gradeIconSize * 1.5F, gradeIconSize * 1.5F, 1);
		
		closeBtnTrans.localPosition = new Vector3((Screen.width - gradeIconSize) * 0.5F - padding, scrollPanelHeightHalf, 0);
		
		// Sprite name is "grade_", the lowercased grade type, "_" and the level, for example
		// "grade_x_3"; SetExp and the home top container build it the same way.
		gradeIconSprite.spriteName = "grade_" + DMDataGradeManager.Instance.gradeSumType.ToString().ToLower() + "_" + DMDataGradeManager.Instance.gradeSumLevel;

		DMGlobalFunctions.SetIconSize(gradeIconSprite, closeBtnSize);

		((BoxCollider)childTrans.GetComponent<Collider>()).size = new Vector3(closeBtnSize, closeBtnSize, 1);
		
		childTrans.localPosition = new Vector3(scrollPanelMarginOffset, expButtonsPosY, 0);

		currExpLabel = currExpTrans.GetComponent<UILabel>();
		currExpLabel.height = fontSizeLarge;
		currExpLabel.fontSize = fontSizeLarge;
		currExpLabel.width = expLabelWidth;
		currExpTrans.localPosition = new Vector3(expLabelOriginPosX, currExpLabelPosY, 0);

		lackExpLabel = lackExpTrans.GetComponent<UILabel>();
		lackExpLabel.height = fontSizeNormal;
		lackExpLabel.fontSize = fontSizeNormal;
		lackExpLabel.width = expLabelWidth;
		lackExpTrans.localPosition = new Vector3(currExpTrans.localPosition.x, lackExpLabelPosY, 0);
		
		

		// Each tab gets its type here so UIGradeTabBtn can pass it back to SetGradeItemType on
		// click.
		homeBtnTrans.GetComponent<UIGradeTabBtn>().gradeItemType = DMGradeItemType.Home;

		UIWidget tabWidget = homeBtnTrans.GetComponent<UIWidget>();
		tabWidget.width = tabBtnWidth;
		tabWidget.height = tabBtnHeight;

		childTrans = homeBtnTrans.Find("Label");
		// Nudges the label down by a tenth of the tab font size.
		childTrans.localPosition = new Vector3(0, scrollPanelLabelOffset * fontSizeNormalMore);
		UILabel tmpLabel = childTrans.GetComponent<UILabel>();
		tmpLabel.width = tabBtnWidth - padding * 2;
		tmpLabel.fontSize = fontSizeNormalMore;
		tmpLabel.height = fontSizeNormalMore;

		// Tabs sit at -(width + padding), 0 and +(width + padding): three equal columns with one
		// padding between them.
		homeBtnTrans.localPosition = new Vector3(-tabBtnWidth - padding, scrollPanelPosY);
		

		playBtnTrans.GetComponent<UIGradeTabBtn>().gradeItemType = DMGradeItemType.Play;

		tabWidget = playBtnTrans.GetComponent<UIWidget>();
		tabWidget.width = tabBtnWidth;
		tabWidget.height = tabBtnHeight;

		childTrans = playBtnTrans.Find("Label");
		childTrans.localPosition = new Vector3(0, scrollPanelLabelOffset * fontSizeNormalMore);
		tmpLabel = childTrans.GetComponent<UILabel>();
		tmpLabel.width = tabBtnWidth - padding * 2;
		tmpLabel.fontSize = fontSizeNormalMore;
		tmpLabel.height = fontSizeNormalMore;

		playBtnTrans.localPosition = new Vector3(0, scrollPanelPosY);
		

		gameBtnTrans.GetComponent<UIGradeTabBtn>().gradeItemType = DMGradeItemType.Game;

		tabWidget = gameBtnTrans.GetComponent<UIWidget>();
		tabWidget.width = tabBtnWidth;
		tabWidget.height = tabBtnHeight;

		childTrans = gameBtnTrans.Find("Label");
		childTrans.localPosition = new Vector3(0, scrollPanelLabelOffset * fontSizeNormalMore);
		tmpLabel = childTrans.GetComponent<UILabel>();
		tmpLabel.width = tabBtnWidth - padding * 2;
		tmpLabel.fontSize = fontSizeNormalMore;
		tmpLabel.height = fontSizeNormalMore;

		gameBtnTrans.localPosition = new Vector3(tabBtnWidth + padding, scrollPanelPosY);
		
		
		int rewardNoticeSize = fontSizeNormal;

		// All three badges share one local offset near the top-left corner of their tab, sized to
		// the normal font.
		homeRewardNoticeTrans.localPosition = playRewardNoticeTrans.localPosition = gameRewardNoticeTrans.localPosition =
			new Vector3(-(tabBtnWidth * 0.5F - rewardNoticeSize), tabBtnHeight * 0.5F, 0);

		UISprite tmpSprite = homeRewardNoticeTrans.GetComponent<UISprite>();
		tmpSprite.height = rewardNoticeSize;
		tmpSprite.width = rewardNoticeSize;

		tmpSprite = playRewardNoticeTrans.GetComponent<UISprite>();
		tmpSprite.height = rewardNoticeSize;
		tmpSprite.width = rewardNoticeSize;

		tmpSprite = gameRewardNoticeTrans.GetComponent<UISprite>();
		tmpSprite.height = rewardNoticeSize;
		tmpSprite.width = rewardNoticeSize;
		
		// Each badge starts visible only when its tab has a pending reward count above zero.
		if (DMDataGradeManager.Instance.rewardNoticeHomeCount > 0)
			rewardNoticeHomeObj.SetActive(true);
		else
			rewardNoticeHomeObj.SetActive(false);

		if (DMDataGradeManager.Instance.rewardNoticePlayCount > 0)
			rewardNoticePlayObj.SetActive(true);
		else
			rewardNoticePlayObj.SetActive(false);

		if (DMDataGradeManager.Instance.rewardNoticeGameCount > 0)
			rewardNoticeGameObj.SetActive(true);
		else
			rewardNoticeGameObj.SetActive(false);
		
		scrollDragBgSprite.width = scrollPanelWidth;
		scrollDragBgSprite.height = dragBgHeight;
		dragBgTrans.localPosition = new Vector3(0, tabBtnPosYHalf, 0);
		
		// Built last, once its size and font sizes are known; the tab font serves as the items'
		// large font.
		scrollPanel.Create(scrollPanelWidth, scrollPanelHeight, fontSizeNormalMore, fontSizeNormal);
		
		scrollPanelTrans.localPosition = new Vector3(0, tabBtnPosYHalf, 0);
	}
	
	public void Show()
	{
		isShown = true;
		
		DMGameManager.Instance.Pause();
		
		// Ignoring time scale lets the fade run whatever Time.timeScale is after the pause.
		TweenAlpha tween = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1);
		tween.ignoreTimeScale = true;
		
		SetExp();

		// isShown is already true here, so the guard in SetGradeItemType never skips, and every
		// opening lands on the Home tab.
		SetGradeItemType(DMGradeItemType.Home);

		lastLifeOwnCount = DMDataManager.Instance.GetLifeOwnCount();
	}
	
	public void Hide()
	{
		DMGameManager.Instance.Resume(false);
		
		TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 0);

		// Only gains count: for example, 3 lives at Show and 5 now adds 2, while a drop adds
		// nothing.
		int changedLifeCount = DMDataManager.Instance.GetLifeOwnCount() - lastLifeOwnCount;
		if (changedLifeCount > 0)
		{
			UIGeneralContainer.Instance.moreLifeBtn.AddLifeCount(changedLifeCount);
		}
		
		isShown = false;
	}

	public void SetExp()
	{
		string tmpGradeSpriteName = "grade_" + DMDataGradeManager.Instance.gradeSumType.ToString().ToLower() + "_" + DMDataGradeManager.Instance.gradeSumLevel;

		// Updates the home top container's icon as well, so both show the same grade.
		UIHomeContainer.Instance.topContainer.gradeIconSprite.spriteName = tmpGradeSpriteName;
		gradeIconSprite.spriteName = tmpGradeSpriteName;

		sb.Length = 0;
		// Produces text such as "Exp. 1200"; the next label reads the localized "GradeLackExp"
		// text, " - " and the lacking amount.
		sb.AppendFormat("Exp. {0}", DMDataGradeManager.Instance.expSum);
		currExpLabel.text = sb.ToString();

		sb.Length = 0;
		sb.AppendFormat("{0} - {1}", Localization.Get("GradeLackExp"), DMDataGradeManager.Instance.lackExpForNextGrade);
		lackExpLabel.text = sb.ToString();
	}
	
	public void SetGradeItemType(DMGradeItemType gradeItemType)
	{
		// Skips only when the panel is hidden and the type is unchanged. While shown, choosing the
		// current tab again still rebinds the items and resets the scroll position.
		if (!isShown && gradeItemType == lastSelectedGradeItemType)
			return;
		
		lastSelectedGradeItemType = gradeItemType;
		
		// A type outside these three leaves the tint as it was but is still passed to the scroll
		// panel.
		switch (gradeItemType)
		{
		case DMGradeItemType.Home:
			scrollDragBgSprite.color = scrollDragBgColorHome;
			break;

		case DMGradeItemType.Play:
			scrollDragBgSprite.color = scrollDragBgColorPlay;
			break;

		case DMGradeItemType.Game:
			scrollDragBgSprite.color = scrollDragBgColorGame;
			break;
		}
		
		scrollPanel.SetGradeItemType(gradeItemType);
	}
	
	public void UpdateScrollItem(DMGradeItemType gradeItemType, int index)
	{
		// Same guard as SetGradeItemType. In every other case the call is forwarded, and the
		// scroll panel ignores indexes outside that type's list.
		if (!isShown && gradeItemType == lastSelectedGradeItemType)
			return;
		
		scrollPanel.UpdateScrollItem(gradeItemType, index);
	}
	
	
	/// <summary>
	/// Shows the tab's badge and the top container's badge without checking the counts.
	/// </summary>
	public void ShowRewardNotice(DMGradeItemType gradeItemType)
	{
		switch (gradeItemType)
		{
		case DMGradeItemType.Home:
			rewardNoticeHomeObj.SetActive(true);
			break;
			
		case DMGradeItemType.Play:
			rewardNoticePlayObj.SetActive(true);
			break;
			
		case DMGradeItemType.Game:
			rewardNoticeGameObj.SetActive(true);
			break;
		}
		
		UIHomeContainer.Instance.topContainer.SetActiveGradeRewardNoticeObj(true);
	}
	
	/// <summary>
	/// A tab badge hides only when that tab's count is 0 or less, and the top badge only when all
	/// three are. With Home 0 and Play 1, the Home badge hides but the top badge stays.
	/// </summary>
	public void HideRewardNotice(DMGradeItemType gradeItemType)
	{
		switch (gradeItemType)
		{
		case DMGradeItemType.Home:
			if (DMDataGradeManager.Instance.rewardNoticeHomeCount <= 0)
				rewardNoticeHomeObj.SetActive(false);
			break;
			
		case DMGradeItemType.Play:
			if (DMDataGradeManager.Instance.rewardNoticePlayCount <= 0)
				rewardNoticePlayObj.SetActive(false);
			break;
			
		case DMGradeItemType.Game:
			if (DMDataGradeManager.Instance.rewardNoticeGameCount <= 0)
				rewardNoticeGameObj.SetActive(false);
			break;
		}
		
		if (DMDataGradeManager.Instance.rewardNoticeHomeCount <= 0 && 
			DMDataGradeManager.Instance.rewardNoticePlayCount <= 0 && 
			DMDataGradeManager.Instance.rewardNoticeGameCount <= 0)
		{
			UIHomeContainer.Instance.topContainer.SetActiveGradeRewardNoticeObj(false);
		}
	}
}
