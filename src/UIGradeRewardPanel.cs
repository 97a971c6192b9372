/*
 * Reward popup that Create fills in with a grade icon and a life amount, then fades in while
 * pausing the game. Create also hands this panel to the reward button. The reward is granted and
 * the game resumed by Hide, which the isHiding flag limits to one run. Hide starts a fade-out
 * whose finish callback destroys the whole GameObject.
 */
using UnityEngine;

public class UIGradeRewardPanel : MonoBehaviour {

	private UISprite gradeIconSprite;
	private GameObject iconHaloGameObj;
	/// <summary>
	/// Shown as "+ n" on the button and added as lives when Hide runs.
	/// </summary>
	private int rewardLifeCount = 0;
	/// <summary>
	/// Set once by Hide and never cleared.
	/// </summary>
	private bool isHiding = false;

	public void Create(DMGradeSumType gradeSumType, int gradeSumLevel, int _rewardLifeCount)
	{
		this.rewardLifeCount = _rewardLifeCount;

		// Transform
		Transform tr = transform;
		Transform t00_bg = tr.Find("Background");
		Transform t01_celebrationBox = tr.Find("Celebration Box");
		Transform t02_desc = t01_celebrationBox.Find("Desc");
		Transform t03_iconHalo = t01_celebrationBox.Find("Icon Halo");
		this.iconHaloGameObj = t03_iconHalo.gameObject;
		Transform t04_gradeIcon = t01_celebrationBox.Find("Grade Icon");
		this.gradeIconSprite = t04_gradeIcon.GetComponent<UISprite>();
		Transform t06_rewardBtn = t01_celebrationBox.Find("Reward Btn");

		// Components
		UISprite uiSprite;
		UILabel uiLabel;

		// Sizes
		int padding = DMGameManager.DefaultPadding;
		int celebrationWidth = (int)(Screen.width * 0.7f);
		int celebrationPadHor = (int)(celebrationWidth * 0.1f);
		int celebrationPadVer = (int)(celebrationPadHor * 0.5f);
		int celebrationContentWidth = celebrationWidth - celebrationPadHor * 2;
		int descFontSize = (int)(celebrationWidth * 0.1f);
		// The description box is three font sizes tall.
		int descHeight = descFontSize * 3;
		int descSpacingY = (int)(descFontSize * 0.2f);
		int gradeIconSize = (int)(celebrationWidth * 0.6f);
		int gradeIconInnerIconSize = (int)(gradeIconSize * 0.4f);
		int rewardBtnHeightSize = (int)(Screen.width * 0.04f);
		// The button holds two rows of rewardBtnHeightSize plus 2.5 paddings. For example, a
		// screen width of 1000 with padding 10 gives 40 × 2 + 25 = 105.
		int rewardBtnHeight = (int)(rewardBtnHeightSize * 2 + padding * 2.5f);
		int rewardBtnWidth = (int)(celebrationWidth * 0.7f);
		// For example, with a box width of 700, a description of 210, an icon of 420 and a button
		// of 105, the height is 140 + 70 + 210 + 420 + 105 = 945.
		int celebrationHeight = celebrationPadHor * 2 + celebrationPadVer * 2 + descHeight + gradeIconSize + rewardBtnHeight;
		Vector3 pos = Vector3.zero;

		// Background
		uiSprite = t00_bg.GetComponent<UISprite>();
		uiSprite.width = Screen.width;
		uiSprite.height = Screen.height;

		// CelebrationBox
		uiSprite = t01_celebrationBox.GetComponent<UISprite>();
		uiSprite.width = celebrationWidth;
		uiSprite.height = celebrationHeight;

		// Desc
		uiLabel = t02_desc.GetComponent<UILabel>();
		uiLabel.width = celebrationContentWidth;
		uiLabel.height = descHeight;
		uiLabel.fontSize = descFontSize;
		uiLabel.spacingY = descSpacingY;

		// The description's centre is at (945 - 210)/2 - 70 = 297.5 in that example.
		pos.y = (celebrationHeight - descHeight) * 0.5f - celebrationPadHor;
		t02_desc.localPosition = pos;

		// Icon Halo
		uiSprite = t03_iconHalo.GetComponent<UISprite>();
		UISpriteData data = uiSprite.GetAtlasSprite();
		// The halo keeps its atlas aspect ratio at the icon height.
		uiSprite.width = (int)((float)(gradeIconSize * data.width) / data.height);
		uiSprite.height = gradeIconSize;

		pos.y -= (descHeight + gradeIconSize) * 0.5f + celebrationPadVer;
		t03_iconHalo.localPosition = pos;

		// Grade Icon
		gradeIconSprite.spriteName = "grade_" + gradeSumType.ToString().ToLower() + "_" + gradeSumLevel.ToString();
		gradeIconSprite.width = gradeIconInnerIconSize;
		gradeIconSprite.height = gradeIconInnerIconSize;

		t04_gradeIcon.localPosition = pos;

		// Reward Btn
		pos.y -= (gradeIconSize + rewardBtnHeight) * 0.5f + celebrationPadVer;
		t06_rewardBtn.localPosition = pos;
		// The button receives this panel so it can reach it later.
		t06_rewardBtn.GetComponent<UIGradeRewardBtn>().Create(this);

		// Reward Btn - Background
		uiSprite = t06_rewardBtn.GetComponent<UISprite>();
		uiSprite.width = rewardBtnWidth;
		uiSprite.height = rewardBtnHeight;

		// Reward Btn - Get Reward
		Transform t07_getReward = t06_rewardBtn.Find("Get Reward");
		UILabel rewardLabel = t07_getReward.GetComponent<UILabel>();
		uiLabel = rewardLabel;
		uiLabel.fontSize = rewardBtnHeightSize;
		uiLabel.height = rewardBtnHeightSize;
		uiLabel.width = rewardBtnWidth - padding * 2;

		// The "get reward" text fills the button's top row. In the example, its y is (105 - 40)/2
		// - 10 = 22.5.
		t07_getReward.localPosition = new Vector3(0, (rewardBtnHeight - rewardBtnHeightSize) * 0.5f - padding);

		// Reward Btn - Life Icon
		Transform t08_lifeIcon = t06_rewardBtn.Find("Life Icon");
		UISprite lifeIcon = t08_lifeIcon.GetComponent<UISprite>();
		data = lifeIcon.GetAtlasSprite();
		lifeIcon.height = rewardBtnHeightSize;
		// The life icon keeps its atlas aspect ratio at the row height.
		lifeIcon.width = (int)((float)lifeIcon.height * data.width / data.height);

		// The icon sits on the bottom row, left of centre by half its width plus one padding, at y
		// -22.5 in the example.
		t08_lifeIcon.localPosition = new Vector3(-(lifeIcon.width * 0.5f) - padding, -((rewardBtnHeight - rewardBtnHeightSize) * 0.5f - padding), 0);

		// Reward Btn - Amount
		Transform t09_amount = t06_rewardBtn.Find("Amount");
		UILabel amountLabel = t09_amount.GetComponent<UILabel>();
		uiLabel = amountLabel;
		uiLabel.width = (int)(rewardBtnWidth * 0.5f - padding);
		uiLabel.fontSize = rewardBtnHeightSize;
		uiLabel.height = rewardBtnHeightSize;
		uiLabel.text = "+ " + rewardLifeCount.ToString();

		// The amount shares the icon's row.
		t09_amount.localPosition = new Vector3(0, t08_lifeIcon.localPosition.y, 0);

		// Fade In Animation
		GetComponent<UIPanel>().alpha = 0;
		// Alpha is forced to 0 just above, so the fade always starts from invisible. The halo then
		// pulses between 1 and 0.5 until Hide.
		TweenAlpha ta = TweenAlpha.Begin(gameObject, DMGameManager.UIFadeAniDurationNormal, 1); ta.ignoreTimeScale = true;
		ta = TweenAlpha.Begin(iconHaloGameObj, 1, 1); ta.from = 1; ta.to = 0.5f; ta.ignoreTimeScale = true; ta.style = UITweener.Style.PingPong;

		// Game Pause
		DMGameManager.Instance.Pause();
	}
		
	/// <summary>
	/// Grants the life reward and resumes the game at once; the object is destroyed only after the
	/// fade-out finishes. A tap during that fade-out grants nothing more.
	/// </summary>
	public void Hide()
	{
		if (isHiding) return;
		isHiding = true;

		TweenAlpha ta;

		ta = TweenAlpha.Begin(this.gameObject, DMGameManager.UIFadeAniDurationNormal, 0f);
		// The one-shot callback destroys the panel when the fade-out completes.
		EventDelegate.Add(ta.onFinished, FinishAlphaHideAnimation, true);

		// Snaps the halo back to full alpha, replacing its pulsing tween.
		TweenAlpha.Begin(this.iconHaloGameObj, 0.01f, 1);

		DMDataManager.Instance.ResetGradeRewardTime();
		// The reward timer is reset and the lives are added immediately, not when the fade ends.
		DMDataGradeManager.Instance.AddRewardLife(this.rewardLifeCount);

		// The game resumes at once, while the panel is still fading out.
		DMGameManager.Instance.Resume(false);
	}

	public void FinishAlphaHideAnimation()
	{
		// Removes the whole panel, so each reward needs a fresh panel with Create called again.
		NGUITools.Destroy(this.gameObject);
	}
}
