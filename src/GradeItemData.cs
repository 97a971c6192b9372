/*
 * Tracks one grade item's progress toward level thresholds capped at MaxLevel. The constructor
 * stores the settings and saved counts, then CalcLevelInfo derives the current level, previous and
 * next thresholds, progress fraction, reward flag and next level's experience from them. AddCount
 * advances progress only while no reward is pending, clamping at the next threshold and setting
 * needReward; that flag changes back only through CalcLevelInfo.
 */
using UnityEngine;

public class DMGradeItemData
{
    public const int MaxLevel = 10;

    public DMGradeItemData(DMGradeItemType _gradeItemType, string _key, int _scrollIndex, string _localTitleKey, string _localDescKey,
                           int _lastSaveLevel, int _progressCount, int _todayAddedCount, int _levelOneExp, 
                           DMGradeExpCalculateType _calculateType, int _levelOneCondition) {        
        gradeItemType   = _gradeItemType;
        key             = _key;
        scrollIndex     = _scrollIndex;
        localTitleKey   = _localTitleKey;
        localDescKey    = _localDescKey;

        progressCount   = _progressCount;
        todayAddedCount = _todayAddedCount;

        levelOneExp     = _levelOneExp;
        levelCalculateType = _calculateType;
        levelOneCondition  = _levelOneCondition;

        // Runs last because it reads progressCount, the calculation type, levelOneCondition and
        // levelOneExp assigned above.
        CalcLevelInfo(_lastSaveLevel);
    }

    public DMGradeItemType gradeItemType { get; private set; }
    public string key { get; private set; }
    public int scrollIndex { get; private set; }
    public string localTitleKey { get; private set; }
    public string localDescKey { get; private set; }

    public int progressCount { get; private set; }
    public int todayAddedCount { get; private set; }

    public int levelOneExp { get; private set; }
    public DMGradeExpCalculateType levelCalculateType { get; private set; }
    public int levelOneCondition { get; private set; }

    public int currLevel { get; private set; }    
    public float progressPercent { get; private set; }
    
    public int prevLevelCondition { get; private set; }
    public int nextLevelCondition { get; private set; }
    public int nextLevelExp { get; private set; }

    public bool needReward { get; private set; }


    /// <summary>
    /// The level times its square root is truncated before scaling: level 2 gives 2.83, so 2 times
    /// levelOneExp; level 4 gives exactly 8.
    /// </summary>
    int CalcExp(int level, int levelOneExp) {
        return (int)(level * Mathf.Sqrt(level)) * levelOneExp;
    }

    /// <summary>
    /// Square and Cube ignore levelOneCondition; an unlisted type logs and returns -1.
    /// </summary>
    int GetLevelCondition(int level) {
        switch (levelCalculateType) {
            case DMGradeExpCalculateType.Square     : return level * level;
            case DMGradeExpCalculateType.Cube       : return level * level * level;
            case DMGradeExpCalculateType.Lv1xN      : return levelOneCondition * level;
            case DMGradeExpCalculateType.Lv1xSquare : return levelOneCondition * level * level;
            case DMGradeExpCalculateType.Lv1xCube   : return levelOneCondition * level * level * level;
            default : 
                Debug.Log("DMDataGradeManager - Error!!! " + levelCalculateType.ToString() + " is not defined yet.");
                return -1;
        }
    }

    public void CalcLevelInfo(int _lastSaveLevel) {
        if (_lastSaveLevel < MaxLevel) {
            currLevel = _lastSaveLevel;
            prevLevelCondition = GetLevelCondition(_lastSaveLevel);
            nextLevelCondition = GetLevelCondition(_lastSaveLevel + 1);
            needReward = progressCount == nextLevelCondition;
            // Example: Square, saved level 2, progressCount 6 gives thresholds 4 and 9 and a
            // fraction of (6-4)/(9-4) = 0.4.
            progressPercent = (float)(progressCount - prevLevelCondition) / (float)(nextLevelCondition - prevLevelCondition);
        }
        else {
            // Saved levels at or above MaxLevel are pinned to it with the last band's thresholds
            // and a full bar.
            currLevel = MaxLevel;            
            prevLevelCondition = GetLevelCondition(MaxLevel - 1);
            nextLevelCondition = GetLevelCondition(MaxLevel);
            needReward      = false;
            progressPercent = 1.0f;
        }
        // At MaxLevel the experience is that of MaxLevel itself rather than a level past it.
        nextLevelExp = CalcExp((currLevel < MaxLevel)? currLevel + 1 : MaxLevel, levelOneExp);        
    }

    public bool AddCount(int addCount) {
        // Returns false and changes nothing at MaxLevel, with a pending reward, or once progress
        // has reached the threshold.
        if (currLevel < MaxLevel && !needReward && progressCount < nextLevelCondition) {
            
            // todayAddedCount takes the full amount even when progress is clamped below: next 9,
            // progress 7, add 5 gives progress 9 but today grows by 5.
            todayAddedCount += addCount;
            progressCount   += addCount;

            if (progressCount >= nextLevelCondition) {
                progressCount   = nextLevelCondition;
                needReward      = true;
                progressPercent = 1.0f;
            }
            else {
                progressPercent = (float)(progressCount - prevLevelCondition) / (float)(nextLevelCondition - prevLevelCondition);
            }

            return true;
        }

        return false;
    }
}
