/*
 * Lays out the home screen's top bar. Grade, achievement, leaderboard and post buttons run in a
 * row from the left edge, and a credit button sits at the right edge; each has an enlarged box
 * collider. The bar owns the grade icon sprite that UIGradePanel.SetExp also updates, the overall
 * grade reward badge, whose state hasGradeReward mirrors, and the free-life indicator. The bar can
 * be tweened down and back up by a fixed distance.
 */
using UnityEngine;

public class UIHomeTopContainer : MonoBehaviour
{
	public UISprite gradeIconSprite
	{
		get;
		private set;
	}
	
	public UIHomePointFreeLiveContainer pointFreeLifeContainer
	{
		get;
		private set;
	}
	
	private GameObject gradeRewardNoticeObj;
	
	/// <summary>
	/// Set only through SetActiveGradeRewardNoticeObj, so it always matches the badge's active
	/// state; UIHomePointFreeLiveContainer.Show reads it.
	/// </summary>
	public bool hasGradeReward
	{
		get;
		private set;
	}
	
	/// <summary>
	/// Resting position with the bar against the top edge, and a lowered position for the descend
	/// tween.
	/// </summary>
	private Vector3 vec3InitPos;
	private Vector3 vec3DescendPos;
	
	// Use this for initialization
	void Start()
	{
		Transform trans = transform;
		Transform childTrans;

		childTrans = trans.Find("Grade Btn");
		gradeIconSprite = childTrans.GetComponent<UISprite>();
		childTrans = childTrans.Find("Reward Notice");
		gradeRewardNoticeObj = childTrans.gameObject;

		pointFreeLifeContainer = trans.Find("Point Free Life").GetComponent<UIHomePointFreeLiveContainer>();

		int padding = DMGameManager.DefaultPadding;
		int topContainerHeightBig = DMGameManager.TopContainerHeightBig;
		// Icons take 0.8 of the bar height and the badge 0.45 of an icon: height 100 gives 80 and
		// 36.
		int iconSize = (int)(topContainerHeightBig * 0.8F);
		int rewardNoticeSize = (int)(iconSize * 0.45F);
		// Square collider one padding larger than the bar height, so it is bigger than the drawn
		// icon.
		Vector3 btnColliderSize = new Vector3(topContainerHeightBig + padding, topContainerHeightBig + padding, 1);
		Vector3 vec3BtnPos = new Vector3(-(Screen.width - topContainerHeightBig) * 0.5F + padding, 0, 0);
		vec3InitPos = new Vector3(0, (Screen.height - topContainerHeightBig) * 0.5F - padding, 0);
		vec3DescendPos = vec3InitPos;
		// Lowers by 12% of the screen width, not its height: 720 pixels wide gives 86.4.
		vec3DescendPos.y -= 0.12F * Screen.width;
		
		trans.localPosition = vec3InitPos;
		
		

		childTrans = trans.Find("Grade Btn");
		childTrans.localPosition = vec3BtnPos;
		gradeIconSprite.spriteName = "grade_" + DMDataGradeManager.Instance.gradeSumType.ToString().ToLower() + "_" + DMDataGradeManager.Instance.gradeSumLevel;

		DMGlobalFunctions.SetIconSize(gradeIconSprite, iconSize);
		
		((BoxCollider)childTrans.GetComponent<Collider>()).size = btnColliderSize;

		Transform rewardNoticeTrans = childTrans.Find("Reward Notice");
		UISprite rewardNoticeSprite = rewardNoticeTrans.GetComponent<UISprite>();
		rewardNoticeSprite.width = rewardNoticeSprite.height = rewardNoticeSize;
		// Puts the badge near the top-left corner of the grade button.
		rewardNoticeTrans.localPosition = new Vector3(-topContainerHeightBig * 0.5F + rewardNoticeSize * 0.35F, topContainerHeightBig * 0.5F - rewardNoticeSize * 0.5F, 0);

		// The badge starts on when any of the three pending reward counts is above zero.
		if (DMDataGradeManager.Instance.rewardNoticeHomeCount > 0 || DMDataGradeManager.Instance.rewardNoticePlayCount > 0 || DMDataGradeManager.Instance.rewardNoticeGameCount > 0)
			SetActiveGradeRewardNoticeObj(true);
		else
			SetActiveGradeRewardNoticeObj(false);
		
		
		
		// Each following button moves right by the bar height plus one padding.
		vec3BtnPos.x += topContainerHeightBig + padding;
		childTrans = trans.Find("Achievement Btn");
		childTrans.localPosition = vec3BtnPos;

		UISprite tmpSprite = childTrans.GetComponent<UISprite>();
		tmpSprite.spriteName = "achievement_android";

		DMGlobalFunctions.SetIconSize(tmpSprite, iconSize);

		((BoxCollider)childTrans.GetComponent<Collider>()).size = btnColliderSize;
		
		vec3BtnPos.x += topContainerHeightBig + padding;
		childTrans = trans.Find("Leaderboard Btn");

		childTrans.localPosition = vec3BtnPos;

		tmpSprite = childTrans.GetComponent<UISprite>();
		tmpSprite.spriteName = "leaderboard_android";

		DMGlobalFunctions.SetIconSize(tmpSprite, iconSize);

		((BoxCollider)childTrans.GetComponent<Collider>()).size = btnColliderSize;
		

		vec3BtnPos.x += topContainerHeightBig + padding;
		childTrans = trans.Find("Post Btn");
		childTrans.localPosition = vec3BtnPos;

		DMGlobalFunctions.SetIconSize(childTrans.GetComponent<UISprite>(), iconSize);
		
		((BoxCollider)childTrans.GetComponent<Collider>()).size = btnColliderSize;

		// The credit button mirrors the first button's X at the right edge, and its icon uses the
		// full bar height rather than 0.8.
		vec3BtnPos.x = ((Screen.width - topContainerHeightBig) * 0.5F - padding);
		childTrans = trans.Find("Credit Btn");
		childTrans.localPosition = vec3BtnPos;

		DMGlobalFunctions.SetIconSize(childTrans.GetComponent<UISprite>(), topContainerHeightBig);
		
		((BoxCollider)childTrans.GetComponent<Collider>()).size = btnColliderSize;
	}

	public void DescendBecauseNotification()
	{
		// Slides the whole bar to the lowered position over 0.3 seconds; AscendBecauseNotification
		// returns it the same way.
		TweenPosition.Begin(gameObject, 0.3F, vec3DescendPos);
	}

	public void AscendBecauseNotification()
	{
		TweenPosition.Begin(gameObject, 0.3F, vec3InitPos);
	}
	
	public void SetActiveGradeRewardNoticeObj(bool value)
	{
		gradeRewardNoticeObj.SetActive(value);
		hasGradeReward = value;
	}
}
