/*
 * Tracks the player's overall grade, derived from the experience earned by every home, play and
 * game grade item. Create builds the cumulative per-level experience table and decides whether
 * today differs from the saved day. It then asks the three category managers on the same
 * GameObject to load their items and sum their experience, and maps that sum to a grade type and
 * level through arrGradeCondition. Category managers forward progress to AddProgressCount, which
 * saves it and raises reward notices. Claiming a reward goes through AchievementItemReward, which
 * adds experience and recomputes the grade.
 */
using UnityEngine;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class DMDataGradeManager : MonoBehaviour
{
    /// <summary>
    /// Each grade has three levels, which is why grade indexes are multiplied by it throughout.
    /// </summary>
    public const int MaxLevelPerGrade = 3;

    /// <summary>
    /// Experience thresholds, indexed by grade type * 3 + level. The final int.MaxValue cannot be
    /// reached, which guarantees that the search in GetGradeLevel stops.
    /// </summary>
    private int[] arrGradeCondition = { 0, 100, 500, 1000, 2000, 3000, 5000, 7000, 9000, 12000, 16000, 20000, int.MaxValue };
    /// <summary>
    /// Share of the current level's span still missing. It is set by GetGradeLevel and sent with
    /// achievement submissions.
    /// </summary>
    private float percentForNextGrade;
    private StringBuilder sb;
    /// <summary>
    /// The open reward panel, kept so ShowGradeReward does not add a second one.
    /// </summary>
    private GameObject gradeRewardPanelObj;


    protected static DMDataGradeManager instance = null;
    public static DMDataGradeManager Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Cumulative experience per item level. Entry n sums (int)(i * sqrt(i)) for i = 1 to n, giving
    /// 0, 1, 3, 8, 16, 27, 41, 59, 81, 108, 139.
    /// </summary>
    public int[] arrStandardItemExpSum { get; private set; }

    public DMGradeSumType gradeSumType { get; private set; }
    public int gradeRewardDelay { get; private set; }
    public int gradeSumLevel { get; private set; }
    public int expSum { get; private set; }
    public int lackExpForNextGrade { get; private set; }

    public DMDataGradeHomeManager gradeHomeManager { get; private set; }
    public DMDataGradePlayManager gradePlayManager { get; private set; }
    public DMDataGradeGameManager gradeGameManager { get; private set; }

    /// <summary>
    /// Number of items in each category whose reward is ready. A notice is shown when a count rises
    /// from 0.
    /// </summary>
    public int rewardNoticeHomeCount { get; set; }
    public int rewardNoticePlayCount { get; set; }
    public int rewardNoticeGameCount { get; set; }

    public bool isNewDay { get; private set; }


    /// <summary>
    /// Keeps the first instance. A later copy destroys its own GameObject before it can replace it.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    void OnApplicationQuit()
    {
        instance = null;
    }


    /// <summary>
    /// instance is set here as well, since the category managers read DMDataGradeManager.Instance
    /// while this method runs.
    /// </summary>
    public void Create()
    {
        instance = this;
        sb = new StringBuilder();


        // 기준 경험치 합 배열 생성
        arrStandardItemExpSum = new int[11];

        int standardExpSum = 0;
        // For example, i = 5 adds (int)(5 * 2.236) = 11 to the running 16, storing 27.
        for (int i = 0; i < arrStandardItemExpSum.Length; i++)
        {
            standardExpSum += (int)(i * Mathf.Sqrt(i));
            arrStandardItemExpSum[i] = standardExpSum;
        }


        // Zeroed before the category managers add the counts of items already awaiting a reward.
        rewardNoticeHomeCount = rewardNoticePlayCount = rewardNoticeGameCount = 0;

        // The daily caps start again on a new day; the day is saved with the daily counts.
        string today = System.DateTime.Today.ToString("yyyyMMdd");
        isNewDay = PlayerPrefs.GetString("gday", string.Empty) != today;
        PlayerPrefs.SetString("gday", today);

        expSum = 0;

        // The table, counters and isNewDay must be ready before these calls. Each category manager
        // must sit on this same GameObject, or GetComponent returns null.
        gradeHomeManager = GetComponent<DMDataGradeHomeManager>();
        expSum += gradeHomeManager.Create();

        gradePlayManager = GetComponent<DMDataGradePlayManager>();
        expSum += gradePlayManager.Create();

        gradeGameManager = GetComponent<DMDataGradeGameManager>();
        expSum += gradeGameManager.Create();

        GetGradeLevel();

        System.GC.Collect();
    }

    public void AddProgressCount(DMGradeItemType gradeItemType, string key, int maxTodayAddedCount, DMGradeItemData itemData, int addCount)
    {
        // A cap of 0 or less means no daily limit.
        if (maxTodayAddedCount > 0)
        {
            if (itemData.todayAddedCount >= maxTodayAddedCount)
            {
                return;
            }
        }


        // Nothing is saved, refreshed or announced unless AddCount returns true.
        if (itemData.AddCount(addCount))
        {
            // save grade
            sb.Length = 0;
            sb.AppendFormat("g{0}pc", key);
            ObscuredPrefs.SetInt(sb.ToString(), itemData.progressCount);

            sb.Length = 0;
            sb.AppendFormat("g{0}tac", key);
            // Only the home manager creates this key in its Create, so daily counts of the other
            // categories are not written here.
            if (PlayerPrefs.HasKey(sb.ToString()))
            {
                PlayerPrefs.SetInt(sb.ToString(), itemData.todayAddedCount);
            }

            // Saving is deferred: these flags ask DMDataManager to write both preference stores
            // later.
            DMDataManager.Instance.needToObscuredPrefSave = true;
            DMDataManager.Instance.needToPlayerPrefSave = true;



            UIGradePanel.Instance.UpdateScrollItem(gradeItemType, itemData.scrollIndex);

            if (itemData.needReward)
            {
                switch (gradeItemType)
                {
                    case DMGradeItemType.Home:
                        // The notice is shown only when the count changes from 0 to 1, so several
                        // ready items in one category raise it once.
                        if (rewardNoticeHomeCount == 0)
                        {
                            UIGradePanel.Instance.ShowRewardNotice(gradeItemType);
                        }
                        rewardNoticeHomeCount++;
                        break;

                    case DMGradeItemType.Play:
                        if (rewardNoticePlayCount == 0)
                        {
                            UIGradePanel.Instance.ShowRewardNotice(gradeItemType);
                        }
                        rewardNoticePlayCount++;
                        break;

                    case DMGradeItemType.Game:
                        if (rewardNoticeGameCount == 0)
                        {
                            UIGradePanel.Instance.ShowRewardNotice(gradeItemType);
                        }
                        rewardNoticeGameCount++;
                        break;

                    default:
                        // An unlisted category returns here, before ShowLevelUp.
                        return;
                }


                DMNotificationManager.Instance.ShowLevelUp();
            }
        }
    }

    /// <summary>
    /// The outer loop finds the first grade type whose starting threshold expSum has not reached;
    /// the type before it is the current one. The inner loop then walks that type's level
    /// thresholds and returns by level 3, because index type * 3 + 3 is the threshold the outer
    /// loop just failed. For example, with expSum 2500 and the loop reaching the type of value 2:
    /// index 6 (5000) fails, so the type is value 1. Index 4 (2000) passes and index 5 (3000)
    /// fails, giving level 2 and lack 500.
    /// </summary>
    void GetGradeLevel()
    {
        int conditionIndex = 0;

        for (DMGradeSumType nextGradeSumType = DMGradeSumType.Silver; nextGradeSumType <= DMGradeSumType.Count; nextGradeSumType++)
        {
            conditionIndex = (int)nextGradeSumType * MaxLevelPerGrade;

            if (expSum >= arrGradeCondition[conditionIndex])
            {
                continue;
            }

            gradeSumType = nextGradeSumType - 1;

            conditionIndex = (int)gradeSumType * MaxLevelPerGrade + 1;
            gradeSumLevel = 1;
            while (gradeSumLevel <= MaxLevelPerGrade)
            {
                if (expSum >= arrGradeCondition[conditionIndex])
                {
                    conditionIndex++;
                }
                else
                {
                    // Five plus three per overall level index, times 60. For type 1 level 2 that
                    // is (5 + 5 * 3) * 60 = 1200.
                    gradeRewardDelay = (5 + ((int)gradeSumType * MaxLevelPerGrade + gradeSumLevel) * 3)* 60;
                    lackExpForNextGrade = arrGradeCondition[conditionIndex] - expSum;
                    // The lacking share of the level's span, for example 500 / (3000 - 2000) =
                    // 0.5.
                    percentForNextGrade = (float)lackExpForNextGrade / (arrGradeCondition[conditionIndex] - arrGradeCondition[conditionIndex - 1]);
                    return;
                }

                gradeSumLevel++;
            }
        }
    }

    /// <summary>
    /// Experience is added first so GetGradeLevel sees the new total. Lives are granted from the
    /// level before CalcLevelInfo raises it, so an item at level 2 grants 3. The new level is then
    /// stored under g{key}ll.
    /// </summary>
    public void AchievementItemReward(DMGradeItemData itemData)
    {
        DMGradeSumType oldGradeSumType = gradeSumType;
        int oldGradeSumLevel = gradeSumLevel;



        expSum += itemData.nextLevelExp;

        GetGradeLevel();

        AddRewardLife(itemData.currLevel + 1); // 라이프

        itemData.CalcLevelInfo(itemData.currLevel + 1);

        sb.Length = 0;
        sb.AppendFormat("g{0}ll", itemData.key);
        ObscuredPrefs.SetInt(sb.ToString(), itemData.currLevel);
        DMDataManager.Instance.needToObscuredPrefSave = true;

        switch (itemData.gradeItemType)
        {
            case DMGradeItemType.Home:
                // Balances the increment made when the item became ready, either at load or in
                // AddProgressCount.
                rewardNoticeHomeCount--;
                break;

            case DMGradeItemType.Play:
                rewardNoticePlayCount--;
                break;

            case DMGradeItemType.Game:
                rewardNoticeGameCount--;
                break;
        }

        UIGradePanel.Instance.HideRewardNotice(itemData.gradeItemType);

        UIGradePanel.Instance.SetExp();


        // A changed level reports the finished old level with 1. Otherwise the current level is
        // sent with the share still lacking.
        if (oldGradeSumLevel != gradeSumLevel)
        {
            UIGradeLvUpPanel.Instance.Show();
            DMAchievementManager.Instance.SubmitAchievementGrade(oldGradeSumType, oldGradeSumLevel, 1);
        }
        else
        {
            DMAchievementManager.Instance.SubmitAchievementGrade(gradeSumType, gradeSumLevel, percentForNextGrade);
        }
    }

    public void AddRewardLife(int rewardLifeCount)
    {
        DMDataManager.Instance.AddLife(rewardLifeCount);
        UIGeneralContainer.Instance.moreLifeBtn.AddLifeCount(rewardLifeCount);
    }

    public void ShowGradeReward()
    {
        // Unity's null comparison is also true once the panel object has been destroyed, so a
        // closed panel can be opened again.
        if (gradeRewardPanelObj != null)
        {
            return;
        }

        gradeRewardPanelObj = NGUITools.AddChild(DMGameManager.Instance.uiCameraMainTrans.gameObject, Resources.Load("Prefab/UI/Grade Reward Panel") as GameObject);
        // The third argument is the overall level index, type * 3 + level.
        gradeRewardPanelObj.GetComponent<UIGradeRewardPanel>().Create(gradeSumType, gradeSumLevel, (int)gradeSumType * MaxLevelPerGrade + gradeSumLevel);
    }
}
