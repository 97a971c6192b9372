// Stand-in for the Google Play games services of the Android Native plug-in (GooglePlayManager,
// GooglePlayResult, GPAchievement): leaderboard and achievements are not rebuilt, so this is a plain
// stand-in. Loading succeeds at once, submitted scores and achievement steps are recorded, and the
// Show calls print what would be shown.
using System;
using System.Collections.Generic;

public class GooglePlayResult
{
    public bool IsSuccess { get; private set; }

    internal GooglePlayResult(bool isSuccess)
    {
        IsSuccess = isSuccess;
    }
}

public class GPAchievement
{
    public int currentSteps { get; internal set; }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public static event Action<GooglePlayResult> ActionAchievementsLoaded;
    public static event Action<GooglePlayResult> ActionLeaderboardsLoaded;

    // Every SubmitScoreById call, in order (for the tests and the start).
    public readonly List<(string leaderboardId, long score)> SubmittedScores = new List<(string leaderboardId, long score)>();

    private readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();

    public void LoadAchievements()
    {
        StandInEvents.Print("Google Play", "achievements loaded");
        StandInEvents.Raise(ActionAchievementsLoaded, new GooglePlayResult(true));
    }

    public void LoadLeaderBoards()
    {
        StandInEvents.Print("Google Play", "leaderboards loaded");
        StandInEvents.Raise(ActionLeaderboardsLoaded, new GooglePlayResult(true));
    }

    // Any id is known; its steps start at 0. A null id has no achievement and gets a fresh one.
    public GPAchievement GetAchievement(string achievementId)
    {
        if (achievementId == null)
        {
            return new GPAchievement();
        }
        GPAchievement achievement;
        if (!achievements.TryGetValue(achievementId, out achievement))
        {
            achievement = new GPAchievement();
            achievements.Add(achievementId, achievement);
        }
        return achievement;
    }

    public void IncrementAchievementById(string achievementId, int numsteps)
    {
        if (achievementId == null)
        {
            StandInEvents.Print("Google Play", "IncrementAchievementById: no achievement id given, nothing sent");
            return;
        }
        GPAchievement achievement = GetAchievement(achievementId);
        achievement.currentSteps += numsteps;
        StandInEvents.Print("Google Play", "achievement " + achievementId + " +" + numsteps
            + " step(s), now " + achievement.currentSteps);
    }

    public void SubmitScoreById(string leaderboardId, long score)
    {
        SubmittedScores.Add((leaderboardId, score));
        StandInEvents.Print("Google Play", "score " + score + " submitted to leaderboard " + leaderboardId);
    }

    public void ShowLeaderBoardById(string leaderboardId)
    {
        StandInEvents.Print("Google Play", "would show leaderboard " + leaderboardId);
    }

    public void ShowAchievementsUI()
    {
        StandInEvents.Print("Google Play", "would show the achievements screen");
    }
}
