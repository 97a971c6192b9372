/*
 * Opens the achievement list through the achievement manager on click.
 */
using UnityEngine;

public class DMUIHomeAchievementBtn : MonoBehaviour
{
	void OnClick()
	{
		DMAchievementManager.Instance.ShowAchievements();
	}
}
