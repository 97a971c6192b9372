/*
 * Claims the reward of its parent achievement item on click. When the item has no pending reward,
 * it plays a warning sound and shows an alert. Otherwise it grants the reward through the grade
 * manager and refreshes the item's widgets.
 */
using UnityEngine;

public class UIGradeAchieveItemRewardBtn : MonoBehaviour
{
	public UIGradeAchieveItem parentGradeAchieveItem
	{
		get;
		set;
	}

	void OnClick()
	{
		if (!parentGradeAchieveItem.itemData.needReward)
		{
			NGUITools.PlaySound(DMSoundManager.Instance.uiClickWarningAudioClip);

			UIAlertPanel.Instance.Show(string.Empty, Localization.Get("GradeItemRewardNotReady"), false, true);
			return;
		}

		NGUITools.PlaySound(DMSoundManager.Instance.uiClickNormalAudioClip);

		DMDataGradeManager.Instance.AchievementItemReward(parentGradeAchieveItem.itemData);
		parentGradeAchieveItem.UpdateWigets();
	}
}
