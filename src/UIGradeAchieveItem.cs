/*
 * One row of the grade achievement list, built once and then refilled whenever the list switches
 * categories. Create must run first: it caches the child widgets, stores the row's slot index and
 * position, sizes everything, and leaves the row inactive. ChangeGradeItemType picks this row's
 * data by slot index from one of three data lists, shows the row, and calls UpdateWigets to write
 * texts, bar width and reward colours. Hide moves the row to zero and deactivates it. The reward
 * button child holds a reference back to this row.
 */
using UnityEngine;
using System.Text;

public class UIGradeAchieveItem : MonoBehaviour {
	
	private UILabel levelLabel;
	private UILabel titleLabel;
	private UILabel descLabel;
	private UISprite progressBarBgSprite;
	private UISprite progressBarFgSprite;
	private UILabel progressLabel;
	private UILabel prevLevelConditionLabel;
	private UILabel nextLevelConditionLabel;
	private UISprite rewardBtnSprite;
	private UILabel expLabel;
	private UISprite lifeIconSprite;
	private UILabel lifeCountLabel;
	
    /// <summary>
    /// Index into whichever data list ChangeGradeItemType selects, so it must be within that list's
    /// range.
    /// </summary>
    private int scrollIndex;
	/// <summary>
	/// Position restored every time the row is shown, because Hide moves it to zero.
	/// </summary>
	private Vector3 vec3Pos;
	/// <summary>
	/// One reusable buffer for the level, exp and life texts, cleared by setting its length to 0
	/// before each use.
	/// </summary>
	private StringBuilder sb;

	/// <summary>
	/// Null after Create until ChangeGradeItemType finds a matching type. UpdateWigets reads it
	/// without checking.
	/// </summary>
	public DMGradeItemData itemData { get; private set; }
	
	public void Create(
		int _scrollIndex, Vector3 _vec3Pos,
		int itemWidth, int itemHeight, int itemPaddingVer,
		int fontSizeLarge, int fontSizeNormal, int fontSizeSmall,
		int levelWidth, float levelPosX, float levelPosY,
		int descSpacingY, float descPosY,
		int progressBarHeight,
		int rewardBtnWidth, int rewardBtnHeight, float rewardBtnPosX, float rewardBtnPosY)
	{
		// Transform
		Transform tr = transform;

		// data
		scrollIndex = _scrollIndex;
		vec3Pos = _vec3Pos;
		sb = new StringBuilder();
		itemData = null;

		// UIWidgets
		UIWidget uiWidget = GetComponent<UIWidget>();
		Transform t00_level = tr.Find("Level");
		levelLabel = t00_level.GetComponent<UILabel>();
		Transform t01_title = tr.Find("Title");
		titleLabel = t01_title.GetComponent<UILabel>();
		Transform t02_desc = tr.Find("Desc");
		descLabel = t02_desc.GetComponent<UILabel>();
		Transform t03_progressBar = tr.Find("Progress Bar");
		progressBarBgSprite = t03_progressBar.GetComponent<UISprite>();
		progressBarFgSprite = t03_progressBar.Find("Foreground").GetComponent<UISprite>();
		Transform t04_progress = t03_progressBar.Find("Label");
		progressLabel = t04_progress.GetComponent<UILabel>();
		Transform t05_prevLevelCond = tr.Find("Prev Level Cond");
		prevLevelConditionLabel = t05_prevLevelCond.GetComponent<UILabel>();
		Transform t06_nextLevelCond = tr.Find("Next Level Cond");
		nextLevelConditionLabel = t06_nextLevelCond.GetComponent<UILabel>();
		Transform t07_rewardBtn = tr.Find("Reward Btn");
		// Gives the reward button a back-reference to this row.
		t07_rewardBtn.GetComponent<UIGradeAchieveItemRewardBtn>().parentGradeAchieveItem = this;
		rewardBtnSprite = t07_rewardBtn.GetComponent<UISprite>();
		Transform t08_exp = t07_rewardBtn.Find("Exp");
		expLabel = t08_exp.GetComponent<UILabel>();
		Transform t09_lifeIcon = t07_rewardBtn.Find("Life Icon");
		lifeIconSprite = t09_lifeIcon.GetComponent<UISprite>();
		Transform t10_lifeCount = t07_rewardBtn.Find("Life Count");
		lifeCountLabel = t10_lifeCount.GetComponent<UILabel>();
		Transform t11_lineVertical = t07_rewardBtn.Find("Line Vertical");
		Transform t99_line = tr.Find("Line");
		
		// fields
		int padding = DMGameManager.DefaultPadding;
		// The bar takes the width left after the reward button and one padding. For example, 600 -
		// 200 - 10 = 390.
		int progressBarWidth = itemWidth - rewardBtnWidth - padding;
		
		// Initialize Level
		uiWidget.width = itemWidth;
		uiWidget.height = itemHeight;
		
		// 01.
		t00_level.localPosition = new Vector3(levelPosX, levelPosY, 0);
		
		levelLabel.width = levelWidth;
		levelLabel.fontSize = levelLabel.height = fontSizeLarge;
		
		// The title starts one padding to the right of the level label and takes the rest of the
		// row width.
		t01_title.localPosition = new Vector3(levelPosX + padding + levelWidth, levelPosY);
		
		titleLabel.width = itemWidth - padding - levelWidth;
		titleLabel.fontSize = titleLabel.height = fontSizeLarge;
		
		// 02.
		t02_desc.localPosition = new Vector3(levelPosX, descPosY, 0);
		
		descLabel.width = itemWidth;
		descLabel.fontSize = fontSizeNormal;
		descLabel.spacingY = descSpacingY;
		
		// 03.
		t03_progressBar.localPosition = new Vector3(levelPosX, rewardBtnPosY + progressBarHeight * 0.5f, 0);
		
		// The bar's y is the reward button's y raised by half the bar height, and its x lines up
		// with the level label.
		progressBarBgSprite.width = progressBarWidth;
		progressBarBgSprite.height = progressBarHeight;
		
		// Starts empty. UpdateWigets later sets the fill width from the progress value.
		progressBarFgSprite.width = 0;
		progressBarFgSprite.height = progressBarHeight;
		
		// The count text is placed at half the bar width and nudged down by 10% of the small font.
		t04_progress.localPosition = new Vector3(progressBarWidth * 0.5f, fontSizeSmall * -0.1f, 0);
		
		progressLabel.width = progressBarWidth - padding * 2;
		progressLabel.fontSize = progressLabel.height = fontSizeSmall;
		
		// 04.
		float prevLevelCondPosY = t03_progressBar.localPosition.y - (progressBarHeight + fontSizeSmall + padding) * 0.5f;
		// The condition labels sit just under the bar, lowered by half of the bar height, the
		// small font and the padding combined. For example, a bar at y 20 with height 20, font 16
		// and padding 10 puts them at 20 - 23 = -3.
		t05_prevLevelCond.localPosition = new Vector3(levelPosX, prevLevelCondPosY);
		
		prevLevelConditionLabel.width = (int)(progressBarWidth * 0.5f - padding);
		prevLevelConditionLabel.fontSize = prevLevelConditionLabel.height = fontSizeSmall;
		
		// The next-level label is anchored at the bar's far end, one bar width to the right of the
		// previous-level label.
		t06_nextLevelCond.localPosition = new Vector3(levelPosX + progressBarWidth, prevLevelCondPosY);
		
		nextLevelConditionLabel.width = (int)(progressBarWidth * 0.5f);
		nextLevelConditionLabel.fontSize = nextLevelConditionLabel.height = fontSizeSmall;
		
		// 05.
		t07_rewardBtn.localPosition = new Vector3(rewardBtnPosX, rewardBtnPosY, 0);
		
		// The collider below keeps the button width but doubles its height for tapping.
		rewardBtnSprite.width = rewardBtnWidth;
		rewardBtnSprite.height = rewardBtnHeight;
		
		((BoxCollider)t07_rewardBtn.GetComponent<Collider>()).size = new Vector3(rewardBtnWidth, rewardBtnHeight * 2f, 1);
		
		// The life count is given room for about two characters of the normal font.
		int lifeCountWidth = fontSizeNormal * 2;
		lifeCountLabel.width = lifeCountWidth;
		lifeCountLabel.fontSize = lifeCountLabel.height = fontSizeNormal;
		
		// The count sits at the button's right half-width, moved left by its own width and one
		// padding.
		t10_lifeCount.localPosition = new Vector3(rewardBtnWidth * 0.5f - lifeCountWidth - padding, 0, 0);
		
		UISpriteData lifeIconSpriteData = lifeIconSprite.GetAtlasSprite();
		lifeIconSprite.height = fontSizeNormal;
		// The icon keeps its atlas aspect ratio at the normal font height. For example, a 40×32
		// atlas sprite at font 24 becomes 30 wide.
		lifeIconSprite.width = (int)(fontSizeNormal * (float)lifeIconSpriteData.width / lifeIconSpriteData.height);
		
		t09_lifeIcon.localPosition = new Vector3(t10_lifeCount.localPosition.x - padding * 0.5f, 0, 0);
		
		// The exp text takes what remains of the button after the count, the icon and four and a
		// half paddings. For example, 200 - 48 - 30 - 45 = 77.
		expLabel.width = (int)(rewardBtnWidth - lifeCountWidth - lifeIconSprite.width - padding * 4.5f);
		expLabel.fontSize = expLabel.height = fontSizeNormal;
		
		// This puts the exp label's left edge one padding inside the button's left side. For
		// example, -((200 - 77)/2 - 10) = -51.5.
		t08_exp.localPosition = new Vector3(-((rewardBtnWidth - expLabel.width) * 0.5f - padding), 0, 0);
		
		// The widget variable is reused for the separator sprite inside the reward button.
		uiWidget = t11_lineVertical.GetComponent<UISprite>();
		uiWidget.width = 2;
		uiWidget.height = rewardBtnHeight - padding;
		
		// The separator sits one padding to the left of the life icon, offset by the icon's width.
		t11_lineVertical.localPosition = new Vector3(t09_lifeIcon.localPosition.x - lifeIconSprite.width - padding, 0, 0);
		
		// 99.
		t99_line.localPosition = new Vector3(0, -(itemHeight * 0.5f - itemPaddingVer), 0);
		
		// The bottom divider spans the row width and is raised by itemPaddingVer from the row's
		// bottom edge.
		uiWidget = t99_line.GetComponent<UISprite>();
		uiWidget.width = itemWidth;
		uiWidget.height = 2;
		
		// The row stays hidden until ChangeGradeItemType is called.
		gameObject.SetActive(false);
	}
	
	public void ChangeGradeItemType(DMGradeItemType gradeItemType)
	{
		gameObject.SetActive(true);
		this.transform.localPosition = this.vec3Pos;

		// On an unknown type, the method logs and returns before UpdateWigets. The row stays
		// active with its previous data and texts.
		switch (gradeItemType)
		{
		case DMGradeItemType.Home:
			this.itemData = DMDataGradeManager.Instance.gradeHomeManager.lItemData[this.scrollIndex];
			break;
		case DMGradeItemType.Play:
			this.itemData = DMDataGradeManager.Instance.gradePlayManager.lItemData[this.scrollIndex];
			break;
		case DMGradeItemType.Game:
			this.itemData = DMDataGradeManager.Instance.gradeGameManager.lItemData[this.scrollIndex];
			break;
		default:
			Debug.Log("UIGradeAchieveItem - Error!!! gradeItemType / index : " + this.scrollIndex + " is None.");
			return;
		}

		this.UpdateWigets();
	}
	
	public void UpdateWigets()
	{
		this.sb.Length = 0;
		// At the top level, "Max" is shown instead of a level number.
		if (this.itemData.currLevel == DMGradeItemData.MaxLevel)
		{
			this.sb.Append("Max");
		}
		else
		{
			this.sb.AppendFormat("Lv {0}", this.itemData.currLevel); // e.g. Lv 4
		}
		this.levelLabel.text = this.sb.ToString();
		
		this.titleLabel.text = Localization.Get(this.itemData.localTitleKey);
		this.descLabel.text = Localization.Get(this.itemData.localDescKey);
		// The fill width is the bar width scaled by the progress fraction and truncated. For
		// example, 390 × 0.5 gives 195.
		this.progressBarFgSprite.width = (int)(this.progressBarBgSprite.width * this.itemData.progressPercent);
		this.progressLabel.text = this.itemData.progressCount.ToString();
		this.prevLevelConditionLabel.text = this.itemData.prevLevelCondition.ToString();
		this.nextLevelConditionLabel.text = this.itemData.nextLevelCondition.ToString();
		
		// When a reward is pending, the button uses the accent colour and the icon stays white.
		// Otherwise, the button goes dark grey and the icon takes the accent colour.
		if (this.itemData.needReward)
		{
			this.rewardBtnSprite.color = UIGradeAchieveItem.expSpriteEnableColor;
			this.lifeIconSprite.color = Color.white;
		}
		else
		{
			this.rewardBtnSprite.color = UIGradeAchieveItem.expSpriteDisableColor;
			this.lifeIconSprite.color = UIGradeAchieveItem.expSpriteEnableColor;
		}
		
		this.sb.Length = 0;
		this.sb.AppendFormat("Exp +{0}", this.itemData.nextLevelExp);
		this.expLabel.text = this.sb.ToString();

		this.sb.Length = 0;
		// Shows the next level as the life count, capped at the top level. For example, level 4
		// shows "+5", and the top level shows the top level itself.
		this.sb.AppendFormat("+{0}",
		                     this.itemData.currLevel == DMGradeItemData.MaxLevel ? DMGradeItemData.MaxLevel : this.itemData.currLevel + 1);
		this.lifeCountLabel.text = this.sb.ToString();
	}

	public void Hide()
	{
		this.transform.localPosition = Vector3.zero;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Only recolours the button. The texts and icon keep their values until the next UpdateWigets.
	/// </summary>
	public void ChangeStateRewardEnable()
	{
		this.rewardBtnSprite.color = UIGradeAchieveItem.expSpriteEnableColor;
	}

	/// <summary>
	/// Dark grey for a button with no reward pending. The accent colour is shared by the enabled
	/// button and the idle life icon.
	/// </summary>
	private static Color expSpriteDisableColor = new Color(0.25f, 0.25f, 0.25f);
	private static Color expSpriteEnableColor = new Color(245f / 255, 95f / 255, 130f / 255);
}
