// The rules and branches the jobs rest on: wave rules, the quality choice, grade experience and
// levels, daily caps, the continue cost, the back key's order of panels and the refusal paths.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Example;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
    public class RuleTests
    {
        const string Cam = "UI Root/Camera/", Top = Cam + "Home Container/Top Container/", Grade = Cam + "Grade Panel/";
        const string Result = Cam + "Result Container/", Gate = Cam + "Behind3D Tap Door Panel/Behind3DTapDoorBtn(Clone)#";

        static string Row(int i) { return Grade + "Scroll Panel/Grade Achievement Item(Clone)#" + i + "/"; }
        static AudioClip LastSound() { return GameDriver.Get<AudioSource>("NGUITools Sound").clip; }

        static void ClickWhenReady(GameDriver g, string path)
        {
            g.WaitUntil(() => GameDriver.Find(path).activeInHierarchy && GameDriver.Find(path).GetComponent<Collider>().enabled, 15, path);
            g.Click(path);
        }

        static void StartPlay(GameDriver g)
        {
            ClickWhenReady(g, Cam + "Home Container/Play Btn");
            g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.Play, 10, "play");
        }

        // Without a tap the first shape falls through a gate.
        static void WaitResult(GameDriver g)
        {
            g.WaitUntil(() => GameDriver.Find(Result + "Continue Btn").GetComponent<Collider>().enabled, 60, "the result screen");
        }

        class Wave { public int Shots; public float Drag, First, Last; }

        // Plays as a careful player until wave `stop` shoots: pops each special at once and raises a
        // block under every shape that nears the gates. Records each wave's shots (the private count
        // of DMPlayManager, the one the wave's end is decided on), drag and shot times.
        static Dictionary<int, Wave> PlayUntilWave(GameDriver g, int stop)
        {
            FieldInfo shots = typeof(DMPlayManager).GetField("shootRequestCountPerWave", BindingFlags.NonPublic | BindingFlags.Instance);
            Transform shapes = GameDriver.Find("3D Container/Play Falling Object Container").transform;
            var waves = new Dictionary<int, Wave>();
            DMPlayManager play = DMPlayManager.Instance;
            while (!waves.ContainsKey(stop))
            {
                Assert.False(UIResultContainer.Instance.isShown, "defeated at wave " + play.waveIndex);
                int n = (int)shots.GetValue(play);
                if (n > 0 && !waves.ContainsKey(play.waveIndex)) waves[play.waveIndex] = new Wave { Drag = play.currWaveNormalObjDrag, First = Time.time };
                if (n > 0 && waves[play.waveIndex].Shots < n) { waves[play.waveIndex].Shots = n; waves[play.waveIndex].Last = Time.time; }

                string press = null;
                var near = new int[DMPlayManager.GateCount];
                for (int i = 0; i < shapes.childCount && press == null; i++)
                {
                    GameObject go = shapes.GetChild(i).gameObject;
                    PlayFallingObject shape = go.GetComponent<PlayFallingObject>();
                    if (shape == null || shape.isBlocked || go.GetComponent<Rigidbody>().isKinematic) continue;
                    Transform tap = go.transform.Find("Falling Special Tap Collider");
                    if (tap != null && tap.GetComponent<Collider>().enabled) press = Session.PathOf(tap.gameObject);
                    else if (go.transform.position.y < DMPlayManager.GatePosY + 3f) near[Math.Clamp((int)Math.Round((4f - go.transform.position.x) / 2f), 0, 4)]++;
                }
                for (int gate = 0; gate < near.Length && press == null; gate++)
                {
                    if (play.tappableCount > 0 && play.arrBlockContainer[gate].turnOnDoorCount < Math.Min(2, near[gate])) press = Gate + gate;
                }
                if (press != null) g.Press(press); else EngineHost.Step();
            }
            return waves;
        }

        // A run defeated at its first wave, continued at `wave`, then played until wave `stop` shoots.
        static Dictionary<int, Wave> ContinueAndPlay(int wave, int stop)
        {
            using var g = new GameDriver();
            StartPlay(g);
            WaitResult(g);
            // A player far into the game (no test plays that long) is set there through the run's wave.
            if (wave > 0) typeof(DMPlayManager).GetProperty("waveIndex").SetValue(DMPlayManager.Instance, wave);
            g.Click(Result + "Continue Btn");
            return PlayUntilWave(g, stop);
        }

        static double Round(float value, double step) { return Math.Round(Math.Round(value / step) * step, 3); }

        [Fact]
        public void WavesGrowByAShotUpToFiftyAtTheirDelayWithTheDragAddedAfterAContinue()
        {
            // 5 + wave shots, at most 50; 1 s apart but 0.5 s on waves 2, 6, 10...; drag 1.5 - wave/20
            // down to 0.5, plus 0.9, 0.6 and 0.3 on the three waves from a continue.
            Dictionary<int, Wave> waves = ContinueAndPlay(0, 3);
            Assert.Equal(new[] { 5, 6, 7 }, new[] { 0, 1, 2 }.Select(w => waves[w].Shots));
            Assert.Equal(new[] { 1, 1, 0.5 }, new[] { 0, 1, 2 }.Select(w => Round((waves[w].Last - waves[w].First) / (waves[w].Shots - 1), 0.1)));
            Assert.Equal(new[] { 2.4, 2.05, 1.7, 1.35 }, new[] { 0, 1, 2, 3 }.Select(w => Round(waves[w].Drag, 0.001)));

            waves = ContinueAndPlay(46, 47);
            Assert.Equal(50, waves[46].Shots);
            Assert.Equal(0.5, Round((waves[46].Last - waves[46].First) / 49f, 0.1));
            Assert.Equal(new[] { 1.4, 1.1 }, new[] { 46, 47 }.Select(w => Round(waves[w].Drag, 0.001)));
        }

        [Fact]
        public void LevelRulesPickSpecialsOncePerWaveAndObstacleCounts()
        {
            using var g = new GameDriver();
            g.WaitUntil(() => DM3DContainer.Instance.isPlayObjCreateFinished, 10, "the play pools");
            DMLevelManager level = DMLevelManager.Instance;
            var random = new[] { FallingObjAbilityType.ScoreBomb, FallingObjAbilityType.Gravity, FallingObjAbilityType.Lightning };
            Func<int, FallingObjAbilityType[]> kinds = w => Enumerable.Range(0, 200).Select(_ => level.GetPlayNextFallingObjSpecialAbilityType(w)).Distinct().OrderBy(k => k).ToArray();

            // Index%5 == 4 gives one TapAdd, index%5 == 3 one PredictChange; the rest of those waves
            // and every other wave give ScoreBomb, Gravity or Lightning.
            Assert.Equal(FallingObjAbilityType.TapAdd, level.GetPlayNextFallingObjSpecialAbilityType(4));
            Assert.Equal(random, kinds(4));
            Assert.Equal(FallingObjAbilityType.PredictChange, level.GetPlayNextFallingObjSpecialAbilityType(3));
            Assert.Equal(random, kinds(3));
            Assert.Equal(FallingObjAbilityType.PredictChange, level.GetPlayNextFallingObjSpecialAbilityType(8));
            Assert.Equal(FallingObjAbilityType.TapAdd, level.GetPlayNextFallingObjSpecialAbilityType(9));
            foreach (int w in new[] { 0, 1, 2, 5, 10 }) Assert.Equal(random, kinds(w));
            // A new run (FinishPlayMode) gives them again on the same wave.
            level.FinishPlayMode();
            Assert.Equal(FallingObjAbilityType.TapAdd, level.GetPlayNextFallingObjSpecialAbilityType(4));
            Assert.Equal(FallingObjAbilityType.PredictChange, level.GetPlayNextFallingObjSpecialAbilityType(3));

            // Specials come more often on waves 11, 23...: the gap is drawn below 2 there, below 5 elsewhere.
            Assert.Equal(new[] { 5, 2, 5, 2 }, new[] { 10, 11, 12, 23 }.Select(level.GetPlayNextWaveMaxSpecialObjShowNum));

            // Obstacles: none on waves 6, 13, 20...; up to wave 10 from half the normal maximum, later
            // from 4, always below that maximum (80 % of the layout's 17 places).
            int max = level.MaxObsCountNormalWave;
            Assert.Equal(13, max);
            Func<int, int[]> counts = w => Enumerable.Range(0, 300).Select(_ => level.GetPlayNextObstacleObjCount(w)).Distinct().OrderBy(c => c).ToArray();
            foreach (int w in new[] { 6, 13, 20 }) Assert.Equal(new[] { 0 }, counts(w));
            Assert.Equal(Enumerable.Range(max / 2, max - max / 2), counts(10));
            Assert.Equal(Enumerable.Range(4, max - 4), counts(11));

            // Delay and drag beyond the waves the play test reaches.
            Assert.Equal(new[] { 1, 1, 0.5, 1, 1, 1, 0.5, 1, 1, 1, 0.5 }, Enumerable.Range(0, 11).Select(w => (double)level.GetPlayNextWaveFallingObjDelay(w)));
            Assert.Equal(new[] { 1.5, 1.0, 0.55, 0.5, 0.5 }, new[] { 0, 10, 19, 20, 60 }.Select(w => Math.Round(level.GetPlayNextFallingObjDrag(w), 3)));
        }

        [Fact]
        public void QualityFollowsTheDeviceAndSetsTheLightsAndHomeCubes()
        {
            using var g = new GameDriver();
            g.WaitUntil(() => DM3DContainer.Instance.isHomeFallingObjCreateFinished, 10, "the home pools");
            // The example's phone (shader 50, 2 GB, 8 cores, 720 x 1280, quality level 5) is High:
            // 4 lights pooled and 8 + 2 (tall screen) + 8 home cubes built.
            Assert.Equal(DMGameQuality.High, DMQualityManager.Instance.gameQuality);
            Assert.Equal(4, EngineHost.SceneRoots.Count(o => o.name == "FallingObjPointLight(Clone)"));
            Transform home = GameDriver.Find("3D Container/Home Falling Object Container").transform;
            Assert.Equal(18, Enumerable.Range(0, home.childCount).Count(i => home.GetChild(i).name == "HomeFallingNormalCube(Clone)"));

            // Other devices, through the choice DMGameManager.Create makes (the next boot sets the
            // example's phone again): shader level, cores, memory, quality level, screen; then
            // quality, lights, home cubes at once.
            var devices = new (int shader, int cores, int memory, int level, int w, int h, DMGameQuality quality, int lights, int cubes)[]
            {
                (50, 8, 2048, 0, 720, 1280, DMGameQuality.Lowest, 3, 10),  // capped by the quality level
                (50, 8, 2048, 2, 720, 1280, DMGameQuality.Med, 4, 15),
                (9, 3, 256, 5, 720, 1280, DMGameQuality.Low, 3, 12),       // shader < 10: 1000 x 2
                (10, 3, 256, 5, 720, 1280, DMGameQuality.Med, 4, 15),      // 1300 x 2
                (29, 2, 256, 5, 720, 1280, DMGameQuality.Med, 4, 15),      // 2000 x 1.5
                (30, 2, 256, 5, 720, 1280, DMGameQuality.High, 4, 18),     // 3000 x 1.5
                (20, 5, 256, 5, 720, 1280, DMGameQuality.Med, 4, 15),      // 2000 x 2
                (20, 6, 256, 5, 720, 1280, DMGameQuality.High, 4, 18),     // 2000 x 3
                (20, 1, 511, 5, 720, 1280, DMGameQuality.Lowest, 3, 10),   // 2000 x 0.4
                (20, 1, 512, 5, 720, 1280, DMGameQuality.Low, 3, 12),      // and x 2
                (30, 1, 128, 5, 720, 1280, DMGameQuality.Lowest, 3, 10),   // 3000 x 0.4 / 2
                (30, 1, 129, 5, 720, 1280, DMGameQuality.Low, 3, 12),
                (30, 4, 256, 5, 1440, 2560, DMGameQuality.Low, 3, 12),     // a bigger screen needs more
                (50, 8, 2048, 5, 800, 1200, DMGameQuality.High, 4, 17),    // height/width 1.5: one cube more
                (50, 8, 2048, 5, 800, 1120, DMGameQuality.High, 4, 16),    // 1.4: none
            };
            foreach (var d in devices)
            {
                SystemInfo.graphicsShaderLevel = d.shader;
                SystemInfo.processorCount = d.cores;
                SystemInfo.graphicsMemorySize = d.memory;
                QualitySettings.qualityLevel = d.level;
                Screen.width = d.w;
                Screen.height = d.h;
                DMQualityManager.Instance.Create();
                DMQualityManager q = DMQualityManager.Instance;
                Assert.Equal((d.quality, d.lights, d.cubes, d.quality != DMGameQuality.Lowest), (q.gameQuality, q.maxUsingPointLightCount, q.homeMaxFallingObjCountAtOnce, q.needToGetLightForPlaySpecial));
            }
        }

        static readonly string[] ItemKeys = { "hop", "hsp", "hcl", "pps", "ptap", "psbp", "pgp", "plp", "glu", "gcn" };

        static void OpenGradePanel(GameDriver g)
        {
            ClickWhenReady(g, Top + "Grade Btn");
            Assert.True(UIGradePanel.Instance.isShown);
        }

        [Fact]
        public void GradeExpComesFromTheItemLevelsAndRewardsAndSetsTheGrade()
        {
            using var g = new GameDriver();
            OpenGradePanel(g);
            Assert.Equal(("Exp. 0", "Exp to the next grade - 100"), (Text(Grade + "Curr Exp"), Text(Grade + "Lack Exp")));
            // A reward that is not ready: the alert, and nothing gained.
            g.Click(Row(1) + "Reward Btn");
            Assert.Equal(Localization.Get("GradeItemRewardNotReady"), Text(Cam + "Alert Panel/Box/Desc Label"));
            Assert.Same(DMSoundManager.Instance.uiClickWarningAudioClip, LastSound());
            Assert.Equal((0, 3), (DMDataGradeManager.Instance.expSum, DMDataManager.Instance.GetLifeOwnCount()));
            g.Click(Cam + "Alert Panel/Box/Ok Btn");
            g.Click(Grade + "Close Btn");

            // A post makes its reward ready: its exp (5) is added, with a life.
            ClickWhenReady(g, Top + "Post Btn");
            OpenGradePanel(g);
            Assert.Equal("Exp +5", Text(Row(1) + "Reward Btn/Exp"));
            g.Click(Row(1) + "Reward Btn");
            Assert.Equal(("Exp. 5", "Exp to the next grade - 95", 4), (Text(Grade + "Curr Exp"), Text(Grade + "Lack Exp"), DMDataManager.Instance.GetLifeOwnCount()));
            // The continue achievement shows its own description (issue 8, item 4).
            g.Click(Grade + "Tab Game Btn");
            Assert.Equal(("Never Give Up", "Continue a game after a defeat."), (Text(Row(1) + "Title"), Text(Row(1) + "Desc")));

            // At the next start the exp is summed again from the item levels (issue 8, item 1).
            g.Restart();
            OpenGradePanel(g);
            Assert.Equal("Exp. 5", Text(Grade + "Curr Exp"));

            // Saved levels giving each threshold's sides: grade icon and the exp lacking.
            var saves = new (string levels, int exp, string icon, int lack)[]
            {
                ("hop 5, gcn 2", 99, "grade_bronze_1", 1),
                ("hsp 3, glu 2", 100, "grade_bronze_2", 400),
                ("hop 9, hsp 9, hcl 8", 999, "grade_bronze_3", 1),
                ("hsp 5, glu 6, gcn 2", 1000, "grade_silver_1", 1000),
                ("hsp 5, glu 10, gcn 10", 5000, "grade_gold_1", 2000),
                ("all 10", 11537, "grade_gold_3", 463),
            };
            foreach (var save in saves)
            {
                foreach (string key in ItemKeys)
                {
                    string set = save.levels == "all 10" ? key + " 10" : Array.Find(save.levels.Split(", "), l => l.StartsWith(key + " "));
                    ObscuredPrefs.SetInt("g" + key + "ll", set == null ? 0 : int.Parse(set.Split(' ')[1]));
                }
                g.Restart();
                g.Wait(0.1f);
                Assert.Equal(save.icon, GameDriver.Get<UISprite>(Top + "Grade Btn").spriteName);
                OpenGradePanel(g);
                Assert.Equal(("Exp. " + save.exp, "Exp to the next grade - " + save.lack), (Text(Grade + "Curr Exp"), Text(Grade + "Lack Exp")));
            }

            // A claim adds the exp that the next start sums again from the levels (posts, level 2 to 3).
            foreach (string key in ItemKeys) ObscuredPrefs.SetInt("g" + key + "ll", key == "hsp" ? 2 : 0);
            ObscuredPrefs.SetInt("ghsppc", 9);
            g.Restart();
            OpenGradePanel(g);
            g.Click(Row(1) + "Reward Btn");
            Assert.Equal(("Exp. 40", "Exp +40"), (Text(Grade + "Curr Exp"), Text(Row(1) + "Reward Btn/Exp")));
            g.Restart();
            OpenGradePanel(g);
            Assert.Equal("Exp. 40", Text(Grade + "Curr Exp"));
        }

        static int Progress(string key) { return DMDataGradeManager.Instance.gradeHomeManager.lItemData.Find(d => d.key == key).progressCount; }

        // Pops n home cubes while the home UI is hidden (only then do pops count).
        static void PopHomeCubes(GameDriver g, int n)
        {
            g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.HomeNoneUI, 15, "the home UI to hide");
            Transform cubes = GameDriver.Find("3D Container/Home Falling Object Container").transform;
            for (int i = 0; i < n; i++)
            {
                Transform tap = null;
                g.WaitUntil(() => (tap = Enumerable.Range(0, cubes.childCount).Select(c => cubes.GetChild(c).Find("Falling Tap Collider"))
                    .FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy && t.GetComponent<Collider>().enabled)) != null, 10, "a cube to pop");
                g.Press(Session.PathOf(tap.gameObject));
            }
        }

        // Opens the grade panel from home, claims the ready rewards of the Home rows, closes it.
        static void ClaimHomeRewards(GameDriver g, params int[] rows)
        {
            if (DMGameManager.Instance.gameSceneState == DMGameSceneState.HomeNoneUI) g.Click(Cam + "Behind3D Home Tap Checker");
            OpenGradePanel(g);
            foreach (int row in rows) g.Click(Row(row) + "Reward Btn");
            g.Click(Grade + "Close Btn");
        }

        [Fact]
        public void HomeDailyCapsHoldAcrossARestartOnTheSameDayAndStartAgainTheNextDay()
        {
            using var g = new GameDriver();
            // Post and leaderboard count once a day, pops five times; the first counts of the day
            // make rewards ready, claimed so that the items can count on.
            ClickWhenReady(g, Top + "Post Btn");
            g.Click(Top + "Leaderboard Btn");
            PopHomeCubes(g, 3);
            ClaimHomeRewards(g, 0, 1, 2);
            g.Click(Top + "Post Btn");
            g.Click(Top + "Leaderboard Btn");
            PopHomeCubes(g, 3);
            Assert.Equal((5, 1, 1), (Progress("hop"), Progress("hsp"), Progress("hcl")));

            // The same day after a restart: still capped (issue 8, item 2).
            g.Restart();
            ClickWhenReady(g, Top + "Post Btn");
            g.Click(Top + "Leaderboard Btn");
            PopHomeCubes(g, 1);
            Assert.Equal((5, 1, 1), (Progress("hop"), Progress("hsp"), Progress("hcl")));

            // The save last seen on an earlier day: the caps start again.
            PlayerPrefs.SetString("gday", DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
            g.Restart();
            ClickWhenReady(g, Top + "Post Btn");
            g.Click(Top + "Leaderboard Btn");
            PopHomeCubes(g, 1);
            Assert.Equal((6, 2, 2), (Progress("hop"), Progress("hsp"), Progress("hcl")));
        }

        [Fact]
        public void ContinueCostsOneLifeMoreEachTimeInARunAndOneAgainAfterGivingUp()
        {
            using var g = new GameDriver();
            StartPlay(g);
            // 3 lives: continues cost 1 then 2 (2 lives are enough for 2); then 3 is refused.
            foreach (var (cost, livesAfter) in new[] { (1, 2), (2, 0), (3, 0) })
            {
                WaitResult(g);
                Assert.Equal("x " + cost, Text(Result + "Continue Btn/Life Count Label"));
                g.Click(Result + "Continue Btn");
                Assert.Equal(livesAfter, DMDataManager.Instance.GetLifeOwnCount());
            }
            Assert.True(UIResultContainer.Instance.isShown);
            Assert.Same(DMSoundManager.Instance.uiClickWarningAudioClip, LastSound());

            g.Click(Result + "Give Up Btn");
            StartPlay(g);
            WaitResult(g);
            Assert.Equal("x 1", Text(Result + "Continue Btn/Life Count Label"));
            g.Click(Result + "Continue Btn");
            Assert.True(UIResultContainer.Instance.isShown);
            Assert.Equal(0, DMDataManager.Instance.GetLifeOwnCount());
        }

        [Fact]
        public void WithNoTapLeftAGateTapRaisesNothingAndSoundsTheFail()
        {
            using var g = new GameDriver();
            StartPlay(g);
            g.WaitUntil(() => GameDriver.Find(Gate + 0).GetComponent<Collider>().enabled, 10, "the gates");
            PlayBlockContainer[] gates = DMPlayManager.Instance.arrBlockContainer;
            for (int gate = 0; DMPlayManager.Instance.tappableCount > 0; gate++) g.Press(Gate + gate);
            int last = Array.FindIndex(gates, c => c.turnOnDoorCount == 0);
            g.Press(Gate + last);
            Assert.Equal((0, "0"), (gates[last].turnOnDoorCount, Text(Cam + "Play Container/Top Container/Tap Count Label")));
            Assert.Same(DMSoundManager.Instance.tapFailAudioClip, LastSound());
        }

        // The panels shown, in the back key's order of checks.
        static string Shown()
        {
            var shown = new List<string>();
            if (UIAlertPanel.Instance.isShown) shown.Add("alert");
            if (DMUIExitPanel.Instance.isShown) shown.Add("exit");
            if (UIPausePanel.Instance.isShown) shown.Add("pause");
            if (UICreditPanel.Instance.isShown) shown.Add("credit");
            if (UIGradePanel.Instance.isShown) shown.Add("grade");
            if (UIResultContainer.Instance.isShown) shown.Add("result");
            if (UITutoShortPanel.Instance.isShown) shown.Add("tuto");
            return string.Join(" ", shown);
        }

        static string Back(GameDriver g)
        {
            g.Do("key escape");
            return Shown();
        }

        [Fact]
        public void BackKeyClosesTheTopPanelFirstThenActsByScene()
        {
            using var g = new GameDriver();
            ClickWhenReady(g, Top + "Credit Btn");
            // The "Loading ..." alert of the more-games wall cannot be closed: back only warns.
            UIAlertPanel.Instance.Show("Loading ...", string.Empty, true, false);
            Assert.Equal("alert credit", Back(g));
            Assert.Same(DMSoundManager.Instance.uiClickWarningAudioClip, LastSound());
            DMADMoreGamesManager.Instance.DidClose();

            // Home: credits, then grade, then the exit panel, which back hides again.
            g.Click(Top + "Grade Btn");
            Assert.Equal("credit grade", Shown());
            Assert.Equal("grade", Back(g));
            Assert.Equal("", Back(g));
            Assert.Equal("exit", Back(g));
            Assert.Equal("", Back(g));

            // During the swing to play: only the exit panel.
            g.Click(Cam + "Home Container/Play Btn");
            Assert.Equal(DMGameSceneState.HomeToPlay, DMGameManager.Instance.gameSceneState);
            Assert.Equal("exit", Back(g));
            Assert.Equal("", Back(g));

            // Play: back shows the pause panel, then hides it.
            g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.Play, 10, "play");
            Assert.Equal("pause", Back(g));
            Assert.Equal("", Back(g));
            // The short tutorial's button takes taps on a collider sized like the pause button's
            // (issue 8, item 3); back hides its panel.
            float size = DMGameManager.TopContainerHeightNormal * 1.5f;
            BoxCollider tuto = GameDriver.Get<BoxCollider>(Cam + "Play Container/Top Container/Tutorial Short Btn");
            Assert.Equal((size, size), (tuto.size.x, tuto.size.y));
            g.Click(Cam + "Play Container/Top Container/Tutorial Short Btn");
            Assert.Equal("tuto", Shown());
            Assert.Equal("", Back(g));
            // The result screen: the exit panel over it.
            g.WaitUntil(() => UIResultContainer.Instance.isShown, 60, "the result screen");
            Assert.Equal("exit result", Back(g));
            Assert.Equal("result", Back(g));
        }
    }
}
