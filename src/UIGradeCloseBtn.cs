/*
 * Hides the grade panel singleton when clicked.
 */
using UnityEngine;

public class UIGradeCloseBtn : MonoBehaviour
{
	void OnClick()
	{
		UIGradePanel.Instance.Hide();
	}
}
