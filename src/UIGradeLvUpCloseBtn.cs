/*
 * Handles a click by hiding the grade level-up panel through its shared instance.
 */
using UnityEngine;

public class UIGradeLvUpCloseBtn : MonoBehaviour {

	void OnClick()
	{
		UIGradeLvUpPanel.Instance.Hide();
	}
}
