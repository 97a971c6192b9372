/*
 * On click, switches the grade panel to the item type that UIGradePanel.Start assigned to this
 * tab.
 */
using UnityEngine;

public class UIGradeTabBtn : MonoBehaviour
{
	public DMGradeItemType gradeItemType
	{
		get;
		set;
	}

	void OnClick()
	{
		UIGradePanel.Instance.SetGradeItemType(gradeItemType);
	}
}
