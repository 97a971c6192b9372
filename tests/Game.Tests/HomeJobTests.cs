// One short test a home job (jobs.md A/B: 1, 3-4, 17, 19, 21-29, 31), driven through typed input.
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
    /// <summary>
    /// Drives the game's home screen through typed input and checks what a player would see. Each
    /// test builds a GameDriver, which is a fresh save file and a booted main scene, and usually
    /// waits for the home UI. It then clicks, presses or waits, and reads back label text, visible
    /// alpha, collider state, time scale, save data and the driver's log. The helpers below turn
    /// scene paths into visible alpha, tappability, falling-cube lists and grade rows, so most
    /// checks go through the hierarchy rather than internal fields. Tests that need a special save
    /// write it and then call Restart, so the new boot reads it.
    /// </summary>
    public class HomeJobTests
    {
        /// <summary>
        /// Paths are slash-separated names from the scene root; each constant builds on the one
        /// before, so every widget path starts at the UI camera, and the trailing slash lets a
        /// child name be appended directly.
        /// </summary>
        const string Cam = "UI Root/Camera/";
        const string Home = Cam + "Home Container/";
        const string Top = Home + "Top Container/";
        const string Lives = Cam + "General Container/More Life Btn/Label";
        const string Grade = Cam + "Grade Panel/";
        const string Alert = Cam + "Alert Panel/Box/";

        // The home UI comes up once the 3D pools are loaded (about a second after the start).
        static void WaitForHomeUi(GameDriver g) { g.WaitUntil(() => UIHomeContainer.Instance.isShown, 3, "the home UI"); }


        /// <summary>
        /// Picks the i-th cloned achievement row in the grade panel's list with the "#index" form
        /// used for same-named clones; callers that need the row object itself trim the trailing
        /// slash.
        /// </summary>
        static string Row(int i) { return Grade + "Scroll Panel/Grade Achievement Item(Clone)#" + i + "/"; }

        /// <summary>
        /// Reads the stored life count instead of the label, so a test can check the value at once,
        /// while the label is checked only after a Wait has let it update.
        /// </summary>
        static int LifeCount { get { return DMDataManager.Instance.GetLifeOwnCount(); } }

        // What the player sees of a widget: its alpha times the alphas above it.
        static float Alpha(string path)
        {
            // Starts at full opacity and multiplies in every UIWidget and UIPanel alpha from the
            // widget up to the root. For example, a label at 1 under a panel faded to 0.5 gives
            // 0.5, and any ancestor at 0 gives 0, which is how the tests tell that a panel is
            // hidden.
            float a = 1f;
            for (Transform t = GameDriver.Find(path).transform; t != null; t = t.parent)
            {
                if (t.GetComponent<UIWidget>() != null) a *= t.GetComponent<UIWidget>().alpha;
                if (t.GetComponent<UIPanel>() != null) a *= t.GetComponent<UIPanel>().alpha;
            }
            return a;
        }

        /// <summary>
        /// A widget counts as tappable when its Collider is enabled; the tests expect hidden
        /// buttons to turn their collider off as well as fading out.
        /// </summary>
        static bool Tappable(string path) { return GameDriver.Find(path).GetComponent<Collider>().enabled; }

        static HomeFallingObject[] FallingCubes()
        {
            // Only cubes whose Rigidbody is not kinematic are counted, so pooled or popped cubes
            // drop out of the list and only those in play remain.
            return GameDriver.Find("3D Container/Home Falling Object Container").GetComponentsInChildren<HomeFallingObject>()
                .Where(c => !c.GetComponent<Rigidbody>().isKinematic).ToArray();
        }

        [Fact]
        public void StartApp_BringsUpHomeWithQualityLivesAndTutorialFlag()
        {
            // This save has no tutorial flag, so the game manager is expected to carry a tutorial
            // play component; the driver is disposed before the next one boots, keeping one game
            // at a time.
            using (var fresh = new GameDriver(tutorialDone: false))
            {
                Assert.NotNull(DMGameManager.Instance.GetComponent<DMTutorialPlayManager>());
            }
            using (var g = new GameDriver())
            {
                // The default driver writes the tutorial flag before booting, so the same
                // component must be absent.
                Assert.Null(DMGameManager.Instance.GetComponent<DMTutorialPlayManager>());
                WaitForHomeUi(g);
                // Checked just as the home UI shows: the home screen must not wait for the play
                // pools to finish.
                Assert.False(DM3DContainer.Instance.isPlayObjCreateFinished, "home waits for its own cubes only");
                g.Wait(2);
                Assert.Equal(DMGameSceneState.Home, DMGameManager.Instance.gameSceneState);
                // 8 cores, 2 GB, shader level 50, quality level 5: the top quality and its limits.
                Assert.Equal(DMGameQuality.High, DMQualityManager.Instance.gameQuality);
                Assert.Equal(4, DMQualityManager.Instance.maxUsingPointLightCount);
                Assert.Equal(18, DMQualityManager.Instance.homeMaxFallingObjCountAtOnce);
                Assert.Equal(1f, Alpha(Home + "Play Btn"));
                Assert.Equal("PLAY", Text(Home + "Play Btn/Label"));
                // A fresh save starts with three lives. Later tests count up from this baseline: 4
                // after one claimed reward, and 13 after a paid purchase.
                Assert.Equal("3", Text(Lives));
            }
        }

        [Fact]
        public void HomeCubes_FallAndLandOnTheGlass_AndATapPopsOne()
        {
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                // At 2.9 s after the home UI no cube is falling, and by 3.1 s exactly one is,
                // which brackets the first drop at about three seconds.
                g.Wait(2.9f);
                Assert.Empty(FallingCubes());
                g.Wait(0.2f);
                HomeFallingObject cube = FallingCubes().Single();
                Rigidbody body = cube.GetComponent<Rigidbody>();
                // A speed under 0.01 is taken as at rest; the 5 s bound fails the test if the cube
                // keeps bouncing or sliding.
                g.WaitUntil(() => body.velocity.magnitude < 0.01f, 5, "the cube to come to rest");
                Assert.InRange(cube.transform.position.y, -7f, -4f); // on the glass, whose top is at y -7
                // The landing is expected to leave at least one crack object with its renderer on.
                Assert.Contains(GameDriver.Find("3D Container/Crack Container").GetComponentsInChildren<CrackTPObject>(),
                    c => c.GetComponent<Renderer>().enabled);

                // The tap goes to the cube's child tap collider, found by name and turned into a
                // scene path with Session.PathOf.
                g.Press(Session.PathOf(cube.transform.Find("Falling Tap Collider").gameObject));
                Assert.False(cube.GetComponent<Renderer>().enabled);
                Assert.DoesNotContain(cube, FallingCubes());
                g.Wait(1.5f); // after the pop's clip the cube is back in the pool, at its start
                // A local position of exactly zero means the cube is back at its container's
                // origin, the pool's start point.
                Assert.Equal(0f, cube.transform.localPosition.magnitude);

                // A cube popped just before play is taken back by the turn to play and not pooled twice.
                g.WaitUntil(() => FallingCubes().Length > 0, 5, "a falling cube");
                g.Press(Session.PathOf(FallingCubes()[0].transform.Find("Falling Tap Collider").gameObject));
                g.Click(Home + "Play Btn");
                g.Wait(2);
                // Reads the container's private unused-cube list by reflection; if the field is
                // renamed, GetField returns null and GetValue throws. Equal Count and Distinct
                // count mean that no cube was put back twice when both the pop and the turn to
                // play returned it.
                var pool = (System.Collections.Generic.List<FallingObject>)typeof(HomeFallingObjectContainer)
                    .GetField("_lUnusedNormalCube", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .GetValue(DM3DContainer.Instance.homeFallingObjContainer);
                Assert.Equal(pool.Count, pool.Distinct().Count());
            }
        }

        [Fact]
        public void HomeUi_HidesAfterTenIdleSeconds_TiltsWithThePhone_AndATapBringsItBack()
        {
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                // Alpha is still 1 at 9.8 s and the state is HomeNoneUI by 10.4 s, which brackets
                // the ten-second idle timeout with the fade included.
                g.Wait(9.8f);
                Assert.Equal(1f, Alpha(Home + "Play Btn"));
                g.Wait(0.6f);
                Assert.Equal(DMGameSceneState.HomeNoneUI, DMGameManager.Instance.gameSceneState);
                Assert.Equal(0f, Alpha(Home + "Play Btn"));
                // Once hidden, the play button must also stop taking taps, not just be invisible.
                Assert.False(Tappable(Home + "Play Btn"));

                Transform view = GameDriver.Find("Camera Container").transform;
                Quaternion tilt = Quaternion.identity;
                tilt.eulerAngles = new Vector3(0f, 20f, 0f);
                Input.gyro.attitude = tilt; // the player turns the phone 20 degrees
                g.Wait(3);
                // The range 15 to 21 allows the view to still be easing toward the 20-degree tilt
                // after three seconds.
                Assert.InRange(view.eulerAngles.y, 15f, 21f);

                // A tap on the area behind the UI is what brings the home UI back.
                g.Click(Cam + "Behind3D Home Tap Checker");
                g.Wait(5);
                Assert.Equal(DMGameSceneState.Home, DMGameManager.Instance.gameSceneState);
                Assert.Equal(1f, Alpha(Home + "Play Btn"));
                Assert.True(Tappable(Home + "Play Btn"));
                // eulerAngles.y wraps into 0 to 360, so "turned back to zero" is checked as either
                // under 1 or over 359.
                Assert.True(view.eulerAngles.y < 1f || view.eulerAngles.y > 359f, "the view turns back, y = " + view.eulerAngles.y);
            }
        }

        [Fact]
        public void GradePanel_OpensWithTabs_ClaimsAReadyReward_AndRefusesOneNotReady()
        {
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                g.Click(Top + "Post Btn"); // one share makes "Spread the Word" (Home row 1) ready
                g.Click(Top + "Grade Btn");
                g.Wait(0.5f);
                Assert.Equal(1f, Alpha(Grade + "Curr Exp"));
                // Opening the grade panel pauses the game; the close at the end checks that the
                // time scale returns to 1.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("Exp. 0", Text(Grade + "Curr Exp"));

                g.Click(Grade + "Tab Game Btn");
                // Titles are compared with the localization table rather than literal text, so the
                // checks follow whatever language is loaded.
                Assert.Equal(Localization.Get("GradeGameLifeUseTitle"), Text(Row(0) + "Title"));
                // An inactive third row means the Game tab shows fewer rows than the other tabs.
                Assert.False(GameDriver.Find(Row(2).TrimEnd('/')).activeInHierarchy);
                g.Click(Grade + "Tab Play Btn");
                Assert.Equal(Localization.Get("GradePlayPredictSuccessTitle"), Text(Row(0) + "Title"));
                g.Click(Grade + "Tab Home Btn");
                Assert.Equal(Localization.Get("GradeHomeSNSPostTitle"), Text(Row(1) + "Title"));

                // Claiming the ready share reward takes lives from 3 to 4 and experience from 0 to
                // 5, and raises that item to Lv 1.
                g.Click(Row(1) + "Reward Btn");
                Assert.Equal(4, LifeCount);
                Assert.Equal("Exp. 5", Text(Grade + "Curr Exp"));
                Assert.Equal("Lv 1", Text(Row(1) + "Level"));

                // Row 0 is not ready, so its button opens the not-ready alert and the life count
                // stays at 4.
                g.Click(Row(0) + "Reward Btn");
                Assert.True(UIAlertPanel.Instance.isShown);
                Assert.Equal(Localization.Get("GradeItemRewardNotReady"), Text(Alert + "Desc Label"));
                Assert.Equal(4, LifeCount);

                g.Click(Alert + "Ok Btn");
                g.Click(Grade + "Close Btn");
                // The one-second wait lets the panel fade out and the lives label catch up to the
                // stored 4.
                g.Wait(1);
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(0f, Alpha(Grade + "Curr Exp"));
                Assert.Equal("4", Text(Lives));
            }
        }

        [Fact]
        public void GradeLevelUp_ShowsTheLevelUpPanel_AndUnlocksTheAchievement()
        {
            using (var g = new GameDriver())
            {
                // A save one reward short of Bronze 2 (99 exp): items "glu" and "pps" at level 2; no play
                // in a short test earns 100 exp (every level-1 reward together gives 83).
                ObscuredPrefs.SetInt("gglull", 2);
                // Both values are written and PlayerPrefs.Save flushes them to the driver's file,
                // so the Restart boot loads this save.
                ObscuredPrefs.SetInt("gppsll", 2);
                PlayerPrefs.Save();
                g.Restart();
                WaitForHomeUi(g);
                g.Click(Top + "Post Btn");
                g.Click(Top + "Grade Btn");
                // From 99 experience, the share reward's 5 gives 104, which passes the 100 needed
                // for Bronze 2 and triggers the level-up.
                Assert.Equal("Exp. 99", Text(Grade + "Curr Exp"));
                g.Click(Row(1) + "Reward Btn");
                g.Wait(0.5f);
                Assert.Equal(1f, Alpha(Cam + "Grade Lv Up Panel/Celebration Box/Grade Icon"));
                Assert.Equal("grade_bronze_2", GameDriver.Get<UISprite>(Cam + "Grade Lv Up Panel/Celebration Box/Grade Icon").spriteName);
                // The log is expected to record an increment of the achievement id named BRONZE_1
                // on reaching Bronze 2.
                Assert.Contains("[Google Play] achievement ACHIEVEMENT_BRONZE_1_ID +1", g.Output);
                g.Click(Cam + "Grade Lv Up Panel/Celebration Box/Close Btn");
                g.Wait(0.5f);
                Assert.Equal(0f, Alpha(Cam + "Grade Lv Up Panel/Celebration Box/Grade Icon"));
            }
        }

        [Fact]
        public void FreeLife_PopsUpOnReturningHomeAfterTheRewardDelay_AndItsButtonGivesLives()
        {
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                // The reward popup is a clone made on demand, so it is absent before any play.
                Assert.Null(GameDriver.Find("UI Root/Camera").transform.Find("Grade Reward Panel(Clone)"));
                g.Click(Home + "Play Btn");
                // After Play, with no further input, the run is expected to end in defeat within
                // 60 s.
                g.WaitUntil(() => UIResultContainer.Instance.isShown, 60, "the defeat");
                g.WaitUntil(() => DMDataManager.Instance.isReadyGradeReward, 500, "the grade reward delay");
                // The reward timer is checked against game time: for this save it must not be
                // ready before 480 s, and 500 s is the upper bound given to the wait.
                Assert.True(Time.time >= 480f, "a Bronze 1 player waits 8 minutes, not " + Time.time);
                g.Click(Cam + "Result Container/Give Up Btn");
                g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.Home, 5, "home");

                const string Popup = Cam + "Grade Reward Panel(Clone)/Celebration Box/Reward Btn";
                g.Wait(0.5f);
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal("+ 1", Text(Popup + "/Amount"));
                g.Click(Popup);
                Assert.Equal(4, LifeCount);
                // The first tap takes lives from 3 to 4; the second tap, made while the popup
                // fades, must not grant again, and the ready flag must clear.
                g.Click(Popup); // a second tap during the fade-out
                Assert.Equal(4, LifeCount);
                Assert.Equal(1f, Time.timeScale);
                Assert.False(DMDataManager.Instance.isReadyGradeReward);
                g.Wait(1);
                Assert.Null(GameDriver.Find("UI Root/Camera").transform.Find("Grade Reward Panel(Clone)"));
                Assert.Equal("4", Text(Lives));
            }
        }

        const string BuyBtn = Cam + "General Container/More Life Btn/Buy Life Btn";

        /// <summary>
        /// Tapping the lives button reveals the buy button, which needs one second to fade in
        /// before its price and alpha are checked.
        /// </summary>
        static void OpenBuyButton(GameDriver g)
        {
            WaitForHomeUi(g);
            g.Click(Cam + "General Container/More Life Btn");
            g.Wait(1);
            Assert.Equal("$0.99", Text(BuyBtn + "/Price Label"));
            Assert.Equal(1f, Alpha(BuyBtn));
        }

        [Fact]
        public void BuyLife_Unpaid_ShowsTheFailureAlert_AndTakesTheBlockerDown()
        {
            using (var g = new GameDriver())
            {
                OpenBuyButton(g);
                g.Click(BuyBtn);
                // No payment is set, so the purchase log line reports it unpaid; the failure alert
                // follows, the tap blocker's collider is off again, and lives stay at 3.
                Assert.Contains("[Billing] purchase life_01: not paid", g.Output);
                Assert.True(UIAlertPanel.Instance.isShown);
                Assert.Equal("Transaction Failed", Text(Alert + "Title Label"));
                Assert.False(Tappable(Cam + "General Container/Tap Blocker"));
                Assert.Equal(3, LifeCount);
                g.Click(Alert + "Ok Btn");
                Assert.False(UIAlertPanel.Instance.isShown);
            }
        }

        [Fact]
        public void BuyLife_Paid_AddsTheProductsLives()
        {
            using (var g = new GameDriver())
            {
                OpenBuyButton(g);
                // The paid switch is static state, so it is reset in finally; otherwise later
                // tests would buy for free, even when the click fails.
                AndroidInAppPurchaseManager.SetPaidForTest(true);
                try
                {
                    g.Click(BuyBtn);
                }
                finally
                {
                    AndroidInAppPurchaseManager.SetPaidForTest(false);
                }
                Assert.Contains("[Billing] consume life_01: consumed", g.Output);
                // 3 + 10 = 13, so the product adds ten lives. The stored count is checked at once,
                // and the label only after the one-second wait.
                Assert.Equal(13, LifeCount);
                Assert.False(UIAlertPanel.Instance.isShown);
                Assert.False(Tappable(Cam + "General Container/Tap Blocker"));
                g.Wait(1);
                Assert.Equal("13", Text(Lives));
            }
        }

        [Fact]
        public void Share_OpensTheShareSheet_AndCountsTowardTheGrade()
        {
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                // The share request list is static; clearing it first lets Single() prove that one
                // tap makes exactly one request.
                AndroidSocialGate.ShareRequests.Clear();
                g.Click(Top + "Post Btn");
                var share = AndroidSocialGate.ShareRequests.Single();
                Assert.Equal(DMGameManager.AppName, share.caption);
                Assert.Contains(DMGameManager.AppHashTag, share.message);
                Assert.Contains("market://details?id=" + DMGameManager.ThisAppBundleID, share.message);
                // After the share, the grade button's reward notice must be active, showing a
                // reward ready to claim.
                Assert.True(GameDriver.Find(Top + "Grade Btn/Reward Notice").activeInHierarchy);
            }
        }

        [Fact]
        public void Leaderboard_ButtonShowsTheLeaderboard_AndCountsTowardTheGrade()
        {
            // A defeat's score reaching the leaderboard: PlayJobTests.DefeatShowsTheResultAndSubmitsTheScore.
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                g.Click(Top + "Leaderboard Btn");
                Assert.Contains("[Google Play] would show leaderboard LEADERBOARD_SCORE_ID", g.Output);
                // As with sharing, opening the leaderboard is expected to make a grade reward
                // ready.
                Assert.True(GameDriver.Find(Top + "Grade Btn/Reward Notice").activeInHierarchy);
            }
        }

        [Fact]
        public void Achievements_SignInAtStart_AndTheButtonShowsThem()
        {
            // Unlocking one on a grade level-up: GradeLevelUp_ShowsTheLevelUpPanel_AndUnlocksTheAchievement.
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                // Sign-in and the achievement load must appear in the log by the time the home UI
                // is up, without any tap.
                Assert.Contains("[Google Play] connect: signed in", g.Output);
                Assert.Contains("[Google Play] achievements loaded", g.Output);
                g.Click(Top + "Achievement Btn");
                Assert.Contains("[Google Play] would show the achievements screen", g.Output);
            }
        }

        [Fact]
        public void Credits_OpenPaused_EveryLinkOpensItsUrl_AndCloseResumes()
        {
            const string Credit = Cam + "Credit Panel/";
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                g.Click(Top + "Credit Btn");
                g.Wait(0.5f);
                Assert.Equal(1f, Alpha(Credit + "Title Label"));
                Assert.Equal(0f, Time.timeScale);
                foreach (string link in new[] { "ZALNOVEX Url Btn", "ZALNOVEX FB Page Btn", "Scroll Panel/incompetech Url Btn", "Scroll Panel/Licensed Url Btn" })
                {
                    g.Click(Credit + link);
                }
                // Each link tap is recorded in Application.OpenedUrls, and the list must match in
                // tap order.
                Assert.Equal(new[] { "http://www.zalnovex.example", "https://www.facebook.com/dmongslab",
                    "http://www.incompetech.com", "http://creativecommons.org/licenses/by/3.0/" }, Application.OpenedUrls);
                g.Click(Credit + "Close Btn");
                g.Wait(0.5f);
                Assert.Equal(0f, Alpha(Credit + "Title Label"));
                Assert.Equal(1f, Time.timeScale);
            }
        }

        [Fact]
        public void MoreGames_ButtonShowsAfterTwoMinutes_AndItsTapOpensTheWallAndClosesLoading()
        {
            const string MoreGames = Home + "More Games Btn";
            using (var g = new GameDriver())
            {
                // This test does not wait for the home UI first: 119 s pass from boot, then a
                // background tap brings the UI back. The button is still hidden and untappable
                // half a second later and visible one second after that, which brackets the
                // two-minute mark.
                g.Wait(119);
                g.Click(Cam + "Behind3D Home Tap Checker");
                g.Wait(0.5f);
                Assert.Equal(0f, Alpha(MoreGames));
                Assert.False(Tappable(MoreGames));
                g.Wait(1);
                Assert.Equal(1f, Alpha(MoreGames));
                g.Click(MoreGames);
                // The tap is expected to log the more-apps call and leave no alert open.
                Assert.Contains("[Chartboost] showMoreApps(Default)", g.Output);
                Assert.False(UIAlertPanel.Instance.isShown);
            }
        }

        [Fact]
        public void Toast_ShowsTheLevelUpNotice_LowersTheTopBar_AndGoes()
        {
            const string Toast = Cam + "Notification Container/Label";
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                Transform bar = GameDriver.Find(Top.TrimEnd('/')).transform;
                // The bar's resting height is recorded first, so the test can check that it moves
                // down while the toast shows and returns exactly afterwards.
                float barY = bar.localPosition.y;
                g.Click(Top + "Post Btn");
                g.Wait(0.5f);
                // The share is expected to raise the toast with the localized level-up notice.
                Assert.Equal(Localization.Get("NotifLevelUp"), Text(Toast));
                Assert.Equal(1f, Alpha(Toast));
                Assert.True(bar.localPosition.y < barY, "the top bar moves down out of the way");
                g.Wait(3);
                // After three more seconds the toast is gone and the bar is back at its recorded
                // height.
                Assert.Equal(0f, Alpha(Toast));
                Assert.Equal(barY, bar.localPosition.y);
            }
        }

        [Fact]
        public void Sound_BgmStartsAfterThreeSeconds_MovesToTheNextTrack_AndButtonsClick()
        {
            string[] tracks = { "Perspectives", "Avec Soin", "Peace of Mind" };
            using (var g = new GameDriver())
            {
                AudioSource bgm = GameDriver.Get<AudioSource>("Sound Manager");
                // No wait for the home UI here, so the window of 2.9 to 3.1 s counts from boot.
                g.Wait(2.9f);
                Assert.False(bgm.isPlaying);
                g.Wait(0.2f);
                Assert.True(bgm.isPlaying);

                g.Click(Top + "Post Btn");
                // The button click is expected to play the named clip on the "NGUITools Sound"
                // source.
                AudioSource click = GameDriver.Get<AudioSource>("NGUITools Sound");
                Assert.Equal("8BIT RETRO Beep Smooth Sine (mono)", click.clip.name);
                Assert.True(click.isPlaying);

                AudioClip first = bgm.clip;
                // The timeout covers the whole first track plus three seconds of slack.
                g.WaitUntil(() => bgm.clip != first, first.length + 3, "the next track");
                Assert.True(bgm.isPlaying);
                // The next track follows list order and wraps around: from "Peace of Mind" (index
                // 2), (2 + 1) % 3 = 0 gives "Perspectives".
                Assert.Equal(tracks[(System.Array.IndexOf(tracks, first.name) + 1) % 3], bgm.clip.name);
            }
        }

        [Fact]
        public void BackKey_OpensAndClosesTheExitPanel_CancelCloses_AndExitSavesAndQuits()
        {
            const string Exit = Cam + "Exit Panel/";
            using (var g = new GameDriver())
            {
                WaitForHomeUi(g);
                // The back key toggles the exit panel: the first press opens it and pauses the
                // game, and the second closes it and resumes.
                g.Do("key escape");
                g.Wait(0.5f);
                Assert.Equal(1f, Alpha(Exit + "Question Label"));
                Assert.Equal(0f, Time.timeScale);
                g.Do("key escape");
                g.Wait(0.5f);
                Assert.Equal(0f, Alpha(Exit + "Question Label"));
                Assert.Equal(1f, Time.timeScale);

                g.Do("key escape");
                g.Click(Exit + "Cancel Btn");
                Assert.False(DMUIExitPanel.Instance.isShown);
                Assert.Equal(1f, Time.timeScale);

                g.Do("key escape");
                // Before the exit, the save file has no "dgrt" entry; it is checked again after
                // quitting.
                Assert.DoesNotContain("dgrt", System.IO.File.ReadAllText(g.PrefsPath));
                g.Click(Exit + "Exit Btn");
                // Exit must request the quit, stop the driver reading input and clear the game
                // manager instance.
                Assert.True(Application.QuitRequested);
                Assert.True(g.HasQuit, "the start reads no more input");
                Assert.Null(DMGameManager.Instance); // its OnApplicationQuit ran
                Assert.Contains("dgrt", System.IO.File.ReadAllText(g.PrefsPath)); // the reward timer, saved
            }
        }

        [Fact]
        public void SaveAndLoad_LivesBestScoreGradeAndTutorialSurviveARestart()
        {
            using (var g = new GameDriver(tutorialDone: false))
            {
                WaitForHomeUi(g);
                g.Click(Top + "Post Btn");
                g.Click(Top + "Grade Btn");
                g.Click(Row(1) + "Reward Btn");
                g.Click(Grade + "Close Btn");
                g.Click(Home + "Play Btn");
                // The tutorial pauses the game over each taught gate; for the first and the last
                // gate, the loop waits for that pause, presses the gate's door button, and gives
                // it a second.
                foreach (int gate in new[] { 0, DMPlayManager.GateCount - 1 })
                {
                    g.WaitUntil(() => Time.timeScale == 0f, 20, "the tutorial shape over gate " + gate);
                    g.Press(Cam + "Behind3D Tap Door Panel/Behind3DTapDoorBtn(Clone)#" + gate);
                    g.Wait(1);
                }
                g.WaitUntil(() => UIResultContainer.Instance.isShown, 60, "the defeat");
                long best = DMDataManager.Instance.GetBestScoreNum();
                // Two blocks taught in the tutorial are expected to score at least 2 before the
                // defeat.
                Assert.True(best >= 2, "the tutorial's two blocks score");

                g.Restart();
                // 3 lives plus the claimed reward gives 4; the tutorial run is expected to leave
                // the count unchanged.
                Assert.Equal(4, LifeCount);
                Assert.Equal(best, DMDataManager.Instance.GetBestScoreNum());
                Assert.True(DMDataManager.Instance.IsTutorialFinished());
                // The tutorial was finished, so the new boot must not add the tutorial component.
                Assert.Null(DMGameManager.Instance.GetComponent<DMTutorialPlayManager>());
                WaitForHomeUi(g);
                g.Click(Top + "Grade Btn");
                // Experience 5, Lv 1 and a progress of "1" for the share item must all come back
                // from the save file after the restart.
                Assert.Equal("Exp. 5", Text(Grade + "Curr Exp"));
                Assert.Equal("Lv 1", Text(Row(1) + "Level"));
                Assert.Equal("1", Text(Row(1) + "Progress Bar/Label"));
            }
        }
    }
}
