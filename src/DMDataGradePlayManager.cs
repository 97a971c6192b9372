/*
 * Builds the five play-category grade items and returns the experience they have earned, so
 * DMDataGradeManager.Create can add it to the total. Progress and level are restored from
 * ObscuredPrefs under g{key}pc and g{key}ll. None of these items has a daily cap: each starts with
 * todayAddedCount 0, no g{key}tac key is created, and every public helper passes a cap of 0. Items
 * sit in a list, whose position is each item's scroll index in the grade panel, and in a
 * dictionary by key that routes progress through DMDataGradeManager.AddProgressCount.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class DMDataGradePlayManager : MonoBehaviour
{
    public List<DMGradeItemData> lItemData { get; private set; }
    private Dictionary<string, DMGradeItemData> dicItemData;
    private StringBuilder sb;


    /// <summary>
    /// Requires DMDataGradeManager.Instance with arrStandardItemExpSum filled. Each item's
    /// currLevel indexes that 11-entry table, so it has to stay within 0 to 10. The list and
    /// dictionary start with capacity 1 and grow as the five items are added.
    /// </summary>
    public int Create()
    {
        lItemData = new List<DMGradeItemData>(1);
        dicItemData = new Dictionary<string, DMGradeItemData>(1);
        sb = new StringBuilder();


        DMGradeItemType gradeItemType = DMGradeItemType.Play;

        int progressCount = 0;
        int itemLevel;
        int needProgressCount = 0;
        int hasNeedRewardItemCount = 0;

        needProgressCount = 13;
        string keyPS = "pps";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyPS);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyPS);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        // Play items keep no stored daily count, so this is 0 whether or not the day changed.
        int todayAddedCount = 0;
        DMGradeExpCalculateType gradeCalcExpType = DMGradeExpCalculateType.Lv1xCube;
        int startLevel = 2;


        // lItemData.Count before the Add is the item's position, 0 here, which the grade panel
        // uses as its scroll index.
        DMGradeItemData gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyPS,
                                                            lItemData.Count,
                                                            "GradePlayPredictSuccessTitle",
                                                            "GradePlayPredictSuccessDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);

        lItemData.Add(gradeItemData);
        dicItemData.Add(keyPS, gradeItemData);

        int expSum = 0;
        // Step size times the cumulative table entry at the item's level; for example, pps at
        // level 3 gives 13 * 8 = 104.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        // Counted so that rewardNoticePlayCount matches the items already awaiting a reward when
        // the game starts.
        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        // Each remaining block repeats the same steps. It sets the step size, reads the pc and ll
        // keys, builds the item at the next list position, registers it under its key, adds its
        // earned experience, and counts it if a reward is ready.
        needProgressCount = 10;
        string keyTap = "ptap";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyTap);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyTap);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        todayAddedCount = 0;
        gradeCalcExpType = DMGradeExpCalculateType.Cube;
        startLevel = 1;

        // List position 1.
        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyTap,
                                                            lItemData.Count,
                                                            "GradePlayTapAddPopTitle",
                                                            "GradePlayTapAddPopDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);

        lItemData.Add(gradeItemData);
        dicItemData.Add(keyTap, gradeItemData);

        // For example, ptap at level 2 adds 10 * 3 = 30; at level 0 the entry is 0 and nothing is
        // added.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        // The three pop items share a step size of 5, the Cube calculation type and start level 5,
        // and differ only in key and text identifiers.
        needProgressCount = 5;
        string keySB = "psbp";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keySB);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keySB);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        todayAddedCount = 0;
        gradeCalcExpType = DMGradeExpCalculateType.Cube;
        startLevel = 5;

        // List position 2.
        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keySB,
                                                            lItemData.Count,
                                                            "GradePlayScoreBombPopTitle",
                                                            "GradePlayScoreBombPopDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);

        lItemData.Add(gradeItemData);
        // Keys must differ, because Dictionary.Add throws ArgumentException on a duplicate key.
        dicItemData.Add(keySB, gradeItemData);

        // For example, psbp at level 10 adds 5 * 139 = 695.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        needProgressCount = 5;
        string keyGP = "pgp";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyGP);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyGP);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        todayAddedCount = 0;
        gradeCalcExpType = DMGradeExpCalculateType.Cube;
        startLevel = 5;

        // List position 3.
        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyGP,
                                                            lItemData.Count,
                                                            "GradePlayGravityPopTitle",
                                                            "GradePlayGravityPopDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);

        lItemData.Add(gradeItemData);
        dicItemData.Add(keyGP, gradeItemData);

        // Same calculation as the previous item; for example, at level 4, 5 * 16 = 80.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }


        needProgressCount = 5;
        string keyLP = "plp";
        sb.Length = 0;
        sb.AppendFormat("g{0}pc", keyLP);
        progressCount = ObscuredPrefs.GetInt(sb.ToString(), 0);
        sb.Length = 0;
        sb.AppendFormat("g{0}ll", keyLP);
        itemLevel = ObscuredPrefs.GetInt(sb.ToString(), 0);
        todayAddedCount = 0;
        gradeCalcExpType = DMGradeExpCalculateType.Cube;
        startLevel = 5;

        // List position 4, the last play item.
        gradeItemData = new DMGradeItemData(gradeItemType,
                                                            keyLP,
                                                            lItemData.Count,
                                                            "GradePlayLightningPopTitle",
                                                            "GradePlayLightningPopDesc",
                                                            itemLevel,
                                                            progressCount,
                                                            todayAddedCount,
                                                            needProgressCount,
                                                            gradeCalcExpType,
                                                            startLevel);

        lItemData.Add(gradeItemData);
        dicItemData.Add(keyLP, gradeItemData);

        // For example, plp at level 6 adds 5 * 41 = 205.
        expSum += needProgressCount * DMDataGradeManager.Instance.arrStandardItemExpSum[gradeItemData.currLevel];

        if (gradeItemData.needReward)
        {
            hasNeedRewardItemCount++;
        }



        // Added on top of the zero set by DMDataGradeManager.Create.
        DMDataGradeManager.Instance.rewardNoticePlayCount += hasNeedRewardItemCount;

        // The sum over the five items of step size times the table entry at each item's level.
        return expSum;
    }


    /// <summary>
    /// Throws KeyNotFoundException for a key not built in Create, or NullReferenceException if
    /// Create has not run.
    /// </summary>
    public void AddProgressCount(string key, int maxTodayAddedCount, int addCount = 1)
    {
        DMDataGradeManager.Instance.AddProgressCount(DMGradeItemType.Play, key, maxTodayAddedCount, dicItemData[key], addCount);
    }

    public void AddProgressCountPredictSuccess()
    {
        // A cap of 0 skips the daily check, so every call can advance the item.
        AddProgressCount("pps", 0);
    }

    public void AddProgressCountTapAddPop()
    {
        // Uncapped, like every play helper.
        AddProgressCount("ptap", 0);
    }

    public void AddProgressCountScoreBombPop()
    {
        // Uncapped; the progress step of 1 comes from the default addCount.
        AddProgressCount("psbp", 0);
    }

    public void AddProgressCountGravityPop()
    {
        // Uncapped.
        AddProgressCount("pgp", 0);
    }

    public void AddProgressCountLightningPop()
    {
        // Uncapped.
        AddProgressCount("plp", 0);
    }
}
