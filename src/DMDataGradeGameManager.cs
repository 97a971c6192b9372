/*
 * Builds the two game-category grade items and returns the experience they have already earned,
 * which DMDataGradeManager.Create adds to the overall total. Each item's progress count and level
 * are restored from ObscuredPrefs keys of the form g{key}pc and g{key}ll. Items are kept in a
 * list, whose position becomes each item's scroll index, and in a dictionary by key.
 * AddProgressCount uses that dictionary to find the item before passing the update to
 * DMDataGradeManager, so Create must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class DMDataGradeGameManager : MonoBehaviour
{
    public List<DMGradeItemData> lItemData { get; private set; }
    private Dictionary<string, DMGradeItemData> dicItemData;
    private StringBuilder sb;


    /// <summary>
    /// Needs DMDataGradeManager.Instance with arrStandardItemExpSum already filled. Each item's
    /// currLevel indexes that 11-entry table, so it has to stay within 0 to 10.
    /// </summary>
    public int Create()
    {
        lItemData = new List<DMGradeItemData>(1);
        dicItemData = new Dictionary<string, DMGradeItemData>(1);
        sb = new StringBuilder();


        DMGradeItemType gradeItemType = DMGradeItemType.Game;

        int progressCount = 0;
        int itemLevel;
        int needProgressCount = 0;
        int hasNeedRewardItemCount = 0;

        // glu : Game Life Use
        needProgressCount = 20;
        string keyLifeUse = "glu";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyLifeUse);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyLifeUse);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        // Game items read no stored daily count, and no g{key}tac key is created here.
        // DMDataGradeManager.AddProgressCount therefore finds no such key and does not store their
        // daily count.
        int todayAddedCount = 0;
        DMGradeExpCalculateType gradeCalcExpType = DMGradeExpCalculateType.Lv1xCube;
        int startLevel = 2;


        DMGradeItemData gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyLifeUse,
                                                            lItemData.Count,
                                                            "GradeGameLifeUseTitle",
                                                            "GradeGameLifeUseDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);

        lItemData.Add(gradeItemData);
        dicItemData.Add(keyLifeUse, gradeItemData);

        int expSum = 0;
        // Earned experience is the step size times the cumulative table entry for the item's
        // current level. For example, glu at level 2 gives 20 * 3 = 60.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        // Items that can already claim a reward at load are counted, so the category's notice
        // count matches them.
        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        // gcn
        needProgressCount = 15;
        string keyContinue = "gcn";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyContinue);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyContinue);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        todayAddedCount = 0;
        gradeCalcExpType = DMGradeExpCalculateType.Lv1xSquare;
        startLevel = 5;


        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyContinue,
                                                            lItemData.Count,
                                                            "GradeGameContinueTitle",
                                                            "GradeGameContinueDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);
        lItemData.Add(gradeItemData);
        dicItemData.Add(keyContinue, gradeItemData);

        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        // The count is added rather than assigned, because DMDataGradeManager.Create zeroes it
        // before calling the category managers.
        DMDataGradeManager.Instance.rewardNoticeGameCount += hasNeedRewardItemCount;

        return expSum;
    }


    /// <summary>
    /// An unknown key throws KeyNotFoundException from the dictionary. A maxTodayAddedCount of 0
    /// turns off the daily cap check.
    /// </summary>
    public void AddProgressCount(string key, int maxTodayAddedCount, int addCount = 1)
    {
        DMDataGradeManager.Instance.AddProgressCount(DMGradeItemType.Game, key, maxTodayAddedCount, dicItemData[key], addCount);
    }

    /// <summary>
    /// Both game items advance together: glu by the number of lives used and gcn by one, with
    /// neither capped per day. The data manager is then saved immediately, rather than relying only
    /// on the save flags that AddProgressCount sets.
    /// </summary>
    public void AddProgressCountContinueLifeUse(int lifeUseCount)
    {
        AddProgressCount("glu", 0, lifeUseCount);
        AddProgressCount("gcn", 0, 1);

        DMDataManager.Instance.Save();
    }

}
