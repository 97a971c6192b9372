/*
 * Builds and drives the scrollable list of achievement items in the grade panel. Create runs once
 * from UIGradePanel.Start. It instantiates enough item rows for the longest of the three grade
 * managers' item lists and stacks them downward. SetGradeItemType rebinds the leading rows to the
 * chosen type and hides the rest. UpdateScrollItem refreshes one row.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGradeScrollPanel : MonoBehaviour
{
	private UIScrollView scrollView;
	
	/// <summary>
	/// One shared set of rows for all three tabs; its length is fixed in Create to the longest item
	/// list.
	/// </summary>
	private List<UIGradeAchieveItem> lAchieveItem;
	
	public void Create(int width, int height, int fontSizeLarge, int fontSizeNormal)
	{
		scrollView = GetComponent<UIScrollView>();
		UIPanel panel = GetComponent<UIPanel>();

		GameObject me = gameObject;
		
		panel.SetRect(0, 0, width, height);
		// Soft clipping fades content over one normal font size at the top and bottom edges.
		panel.clipSoftness = new Vector2(0, fontSizeNormal);
		
		// Takes the largest count: Home 10, Play 7 and Game 12 give 12 rows.
		int itemCount = DMDataGradeManager.Instance.gradeHomeManager.lItemData.Count;

		if (itemCount < DMDataGradeManager.Instance.gradePlayManager.lItemData.Count)
			itemCount = DMDataGradeManager.Instance.gradePlayManager.lItemData.Count;

		if (itemCount < DMDataGradeManager.Instance.gradeGameManager.lItemData.Count)
			itemCount = DMDataGradeManager.Instance.gradeGameManager.lItemData.Count;

		lAchieveItem = new List<UIGradeAchieveItem>(itemCount);
		
		GameObject prefab = Resources.Load("Prefab/UI/Grade Achievement Item") as GameObject;
		UIGradeAchieveItem itemScriptComp;
		
		
		int padding = DMGameManager.DefaultPadding;
		int iconSize = (int)(fontSizeNormal * 0.7F);
		int awardBtnSize = (int)(width * 0.12F);
		int localPadding = (int)(padding * 0.5F);
		int margin = (int)(fontSizeNormal * 0.2F);
		int adjustableMarginedNormalFontSize = (fontSizeNormal + margin) * 2;
		int normalIconSize = (int)(iconSize * 1.4F);
		int scheduleProgressBarWidth = (int)((width - padding) * 0.5F);
		int scheduleProgressBarHeight = fontSizeNormal * 2;
		
		int awardExpBarWidth = padding;
		int awardItemWidth = width - padding * 2;
		// Row height is two exp-bar widths plus the large font, two margined normal lines, half a
		// padding and the progress bar height.
		int itemHeight = awardExpBarWidth * 2
			+ fontSizeLarge + adjustableMarginedNormalFontSize + localPadding + scheduleProgressBarHeight;
		
		float titleLabelPosX = -awardItemWidth * 0.5F;
		float titleLabelPosY = (itemHeight - fontSizeLarge) * 0.5F;
		float amountLabelPosY = titleLabelPosY - (fontSizeLarge + adjustableMarginedNormalFontSize) * 0.5F - localPadding;
		float scheduleProgressBarPosX = (awardItemWidth - scheduleProgressBarWidth) * 0.5F;
		float scheduleProgressBarPosY = amountLabelPosY - (adjustableMarginedNormalFontSize + scheduleProgressBarHeight) * 0.5F;
		
		// Centre of the first row, placed so its top edge is one padding below the panel top; each
		// later row moves down a full row height with no gap.
		Vector3 startPos = new Vector3(0, (height - itemHeight) * 0.5F - padding, 0);
		
		for (int i = 0; i < itemCount; i++)
		{
			itemScriptComp = NGUITools.AddChild(me, prefab).GetComponent<UIGradeAchieveItem>();
			itemScriptComp.Create(i, startPos, awardItemWidth, itemHeight, awardExpBarWidth, fontSizeLarge, fontSizeNormal, iconSize, awardBtnSize, titleLabelPosX, titleLabelPosY, margin,
				amountLabelPosY, normalIconSize, scheduleProgressBarWidth, scheduleProgressBarHeight, scheduleProgressBarPosX, scheduleProgressBarPosY);
			lAchieveItem.Add(itemScriptComp);
			
			startPos.y -= itemHeight;
		}
	}
	
	public void SetGradeItemType(DMGradeItemType gradeItemType)
	{
		int itemCount = 0;
		
		switch (gradeItemType)
		{
		case DMGradeItemType.Home:
			itemCount = DMDataGradeManager.Instance.gradeHomeManager.lItemData.Count;
			break;

		case DMGradeItemType.Play:
			itemCount = DMDataGradeManager.Instance.gradePlayManager.lItemData.Count;
			break;

		case DMGradeItemType.Game:
			itemCount = DMDataGradeManager.Instance.gradeGameManager.lItemData.Count;
			break;
		}
		
		UIGradeAchieveItem gradeAchieveItem;
		
		int i;
		// With Home at 10 items and 12 rows, rows 0 to 9 are rebound and the next loop hides rows
		// 10 and 11.
		for (i = 0; i < itemCount; i++)
		{
			gradeAchieveItem = lAchieveItem[i];
			gradeAchieveItem.ChangeGradeItemType(gradeItemType);
		}
		
		for (; i < lAchieveItem.Count; i++)
		{
			gradeAchieveItem = lAchieveItem[i];
			gradeAchieveItem.Hide();
		}
		
		// Moves the list back to its start after the content changes.
		scrollView.ResetPosition();
	}
	
	/// <summary>
	/// An index below the type's count is also below lAchieveItem.Count, because the rows were
	/// sized to the longest list.
	/// </summary>
	public void UpdateScrollItem(DMGradeItemType gradeItemType, int index)
	{
		switch (gradeItemType)
		{
		case DMGradeItemType.Home:
			if (index < DMDataGradeManager.Instance.gradeHomeManager.lItemData.Count)
			{
				lAchieveItem[index].ChangeGradeItemType(gradeItemType);
			}
			break;
			
		case DMGradeItemType.Play:
			if (index < DMDataGradeManager.Instance.gradePlayManager.lItemData.Count)
			{
				lAchieveItem[index].ChangeGradeItemType(gradeItemType);
			}
			break;
			
		case DMGradeItemType.Game:
			if (index < DMDataGradeManager.Instance.gradeGameManager.lItemData.Count)
			{
				lAchieveItem[index].ChangeGradeItemType(gradeItemType);
			}
			break;
		}
	}
}
