/*
 * On click, counts a leaderboard check toward home grade progress, then opens the leaderboard.
 */
using UnityEngine;

public class DMUIHomeLeaderboardBtn : MonoBehaviour
{
	void OnClick()
	{
		DMDataGradeManager.Instance.gradeHomeManager.AddProgressCountCheckLeaderboard();
		DMLeaderboardManager.Instance.ShowLeaderboard();
	}
}
