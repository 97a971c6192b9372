/*
 * On click, recalculates the home screen's hidden UI, then shows the grade panel.
 */
using UnityEngine;

public class UIHomeGradeBtn : MonoBehaviour
{
	void OnClick()
	{
		DMHomeManager.Instance.RecalculateHideUI();
		UIGradePanel.Instance.Show();
	}
}
