/*
 * Builds the three home-category grade items and returns their combined earned experience to
 * DMDataGradeManager.Create. Unlike the play and game items, each item here keeps a per-day count
 * in plain PlayerPrefs under g{key}tac, alongside progress and level in ObscuredPrefs. On a new
 * day that count is reset to 0 and written back. Writing the key matters because
 * DMDataGradeManager.AddProgressCount saves the daily count only when the key exists. The public
 * helpers supply each item's daily cap: 5 for hop and 1 each for hsp and hcl.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class DMDataGradeHomeManager : MonoBehaviour
{
    public List<DMGradeItemData> lItemData { get; private set; }
    private Dictionary<string, DMGradeItemData> dicItemData;
    private StringBuilder sb;


    /// <summary>
    /// Must run after DMDataGradeManager has set isNewDay and filled arrStandardItemExpSum, because
    /// each item reads both. The list position before each Add becomes that item's scroll index: 0,
    /// 1 and 2.
    /// </summary>
    public int Create()
    {
        lItemData = new List<DMGradeItemData>(3);
        dicItemData = new Dictionary<string, DMGradeItemData>(3);
        sb = new StringBuilder();


        DMGradeItemType gradeItemType = DMGradeItemType.Home;

        int progressCount = 0;
        int itemLevel;
        int needProgressCount = 0;
        int hasNeedRewardItemCount = 0;

        needProgressCount = 2;
        string keyObjPop = "hop";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyObjPop);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyObjPop);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}tac", keyObjPop);
        int todayAddedCount;
        // On the same day the saved count is restored, so the cap keeps counting from where it
        // stopped. On a new day the value is zeroed and the key is also written, which creates it
        // on a first run, when no day has been saved yet.
        if (!DMDataGradeManager.Instance.isNewDay)
        {
            todayAddedCount = PlayerPrefs.GetInt(sb.ToString(), 0);
        }
        else
        {
            todayAddedCount = 0;
            PlayerPrefs.SetInt(sb.ToString(), 0);
        }

        DMGradeExpCalculateType gradeCalcExpType = DMGradeExpCalculateType.Lv1xSquare;
        int startLevel = 3;

        DMGradeItemData gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyObjPop,
                                                            lItemData.Count,
                                                            "GradeHomeObjPopTitle",
                                                            "GradeHomeObjPopDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);
        
        lItemData.Add(gradeItemData);
        dicItemData.Add(keyObjPop, gradeItemData);

        int expSum = 0;
        // Step size times the cumulative table entry at the item's level; for example, hop at
        // level 4 adds 2 * 16 = 32.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        // Items already ready for a reward at load raise the home notice count.
        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        needProgressCount = 5;
        string keySNSPost = "hsp";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keySNSPost);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keySNSPost);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}tac", keySNSPost);
        // Same daily reset rule as the first item. todayAddedCount is reused here and is
        // overwritten on both branches.
        if (!DMDataGradeManager.Instance.isNewDay)
        {
            todayAddedCount = PlayerPrefs.GetInt(sb.ToString(), 0);
        }
        else
        {
            todayAddedCount = 0;
            PlayerPrefs.SetInt(sb.ToString(), 0);
        }

        gradeCalcExpType = DMGradeExpCalculateType.Square;
        startLevel = 1;

        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keySNSPost,
                                                            lItemData.Count,
                                                            "GradeHomeSNSPostTitle",
                                                            "GradeHomeSNSPostDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);
        
        lItemData.Add(gradeItemData);
        dicItemData.Add(keySNSPost, gradeItemData);

        // For example, hsp at level 3 adds 5 * 8 = 40; at level 0 the table entry is 0, so a fresh
        // item adds nothing.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        needProgressCount = 3;
        string keyCheckLeaderboard = "hcl";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyCheckLeaderboard);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyCheckLeaderboard);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}tac", keyCheckLeaderboard);
        if (!DMDataGradeManager.Instance.isNewDay)
        {
            todayAddedCount = PlayerPrefs.GetInt(sb.ToString(), 0);
        }
        else
        {
            todayAddedCount = 0;
            PlayerPrefs.SetInt(sb.ToString(), 0);
        }

        gradeCalcExpType = DMGradeExpCalculateType.Square;
        startLevel = 1;

        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyCheckLeaderboard,
                                                            lItemData.Count,
                                                            "GradeHomeCheckLeaderboardTitle",
                                                            "GradeHomeCheckLeaderboardDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);
        
        lItemData.Add(gradeItemData);
        dicItemData.Add(keyCheckLeaderboard, gradeItemData);

        // For example, hcl at level 5 adds 3 * 27 = 81.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        // Added rather than set, since DMDataGradeManager.Create has already zeroed the counter.
        DMDataGradeManager.Instance.rewardNoticeHomeCount += hasNeedRewardItemCount;

        return expSum;
    }


    /// <summary>
    /// Passes the item found by key, and an unknown key throws KeyNotFoundException. A cap of 0 or
    /// less skips the daily check in DMDataGradeManager.AddProgressCount.
    /// </summary>
    public void AddProgressCount(string key, int maxTodayAddedCount, int addCount = 1)
    {
        DMDataGradeManager.Instance.AddProgressCount(DMGradeItemType.Home, key, maxTodayAddedCount, dicItemData[key], addCount);
    }

    public void AddProgressCountObjPop()
    {
        // Once the item's todayAddedCount reaches 5, further calls return without changing
        // anything.
        AddProgressCount("hop", 5);
    }

    public void AddProgressCountSNSPost()
    {
        // Capped at one counted post per day.
        AddProgressCount("hsp", 1);
    }

    public void AddProgressCountCheckLeaderboard()
    {
        // Capped at one counted leaderboard check per day.
        AddProgressCount("hcl", 1);
    }
}
