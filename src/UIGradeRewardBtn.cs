/*
 * Hides the grade reward panel given to Create when clicked; Create must run first.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class UIGradeRewardBtn : MonoBehaviour {
	
	#region Components
	private UIGradeRewardPanel gradeRewardPanel;
	#endregion
	
	public void Create( UIGradeRewardPanel _gradeRewardPanel )
	{
		gradeRewardPanel = _gradeRewardPanel;
	}
	
	void OnClick()
	{
		gradeRewardPanel.Hide();
	}
}
