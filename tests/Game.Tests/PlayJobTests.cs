// One test a play job (jobs 5, 6, 8-16 and 30 of the reference's job list), driven as a player drives
// the game: taps on the play button, the gates, the special shapes' tap colliders and the panels.
using System;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;
using static Game.Tests.GameDriver;

namespace Game.Tests
{
    /// <summary>
    /// Each test builds its own GameDriver in a using block and disposes of it at the end. The
    /// static helpers read game singletons through Instance, and they take the driver as a
    /// parameter wherever they must press, click or wait.
    /// </summary>
    public class PlayJobTests
    {
        const string Cam = "UI Root/Camera/";
        /// <summary>
        /// The prefix ends in '#' so a gate index can be appended. For example, Gate + 2 names the
        /// tap-door button clone for gate 2, and the tests press gates as Gate + i for i from 0 to
        /// DMPlayManager.GateCount - 1.
        /// </summary>
        const string Gate = Cam + "Behind3D Tap Door Panel/Behind3DTapDoorBtn(Clone)#";
        const string Top = Cam + "Play Container/Top Container/";
        const string Result = Cam + "Result Container/";

        /// <summary>
        /// Read on every use rather than stored, so each access gets whatever
        /// DMPlayManager.Instance holds at that moment.
        /// </summary>
        static DMPlayManager Play { get { return DMPlayManager.Instance; } }
        /// <summary>
        /// The run's score as DMDataManager reports it. Tests compare it before and after a tap
        /// because the Score Label text updates later than this number.
        /// </summary>
        static long Score { get { return DMDataManager.Instance.GetCurrScoreNum(); } }

        // How much of the widget at path is drawn: its alpha times those of the widgets and panels above it.
        static float Seen(string path)
        {
            // Starts at fully visible and multiplies by each ancestor's factors up to the root,
            // where t.parent is null. For example, a label at alpha 1 under a panel at 0.5 under a
            // root with neither component gives 1 × 0.5 × 1 = 0.5.
            float alpha = 1f;
            for (Transform t = GameDriver.Find(path).transform; t != null; t = t.parent)
            {
                UIWidget w = t.GetComponent<UIWidget>();
                UIPanel p = t.GetComponent<UIPanel>();
                // A transform with no UIWidget or UIPanel contributes a factor of 1, so plain
                // container objects in the path leave the result unchanged.
                alpha *= (w != null ? w.alpha : 1f) * (p != null ? p.alpha : 1f);
            }
            return alpha;
        }

        // Home, then the play button, until play has started.
        static GameDriver StartPlay(bool tutorialDone = true)
        {
            // tutorialDone is passed straight to the driver. Only the tutorial test passes false;
            // every other caller keeps the default true.
            GameDriver g = new GameDriver(tutorialDone);
            // Lets the home screen settle for five seconds before the play button is clicked.
            g.Wait(5);
            g.Click(Cam + "Home Container/Play Btn");
            // Fails with the message "play" if the scene has not reached Play within 10 seconds.
            g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.Play, 10, "play");
            return g;
        }

        // The shapes in play that are falling and not yet blocked.
        static PlayFallingObject[] Falling()
        {
            // GetComponentsInChildren also finds nested objects. Session.IsFalling then drops
            // shapes that are no longer falling, so a blocked shape is not returned again.
            return DM3DContainer.Instance.playFallingObjContainer.GetComponentsInChildren<PlayFallingObject>()
                .Where(Session.IsFalling).ToArray();
        }

        /// <summary>
        /// The same list narrowed to one ability type. It is recomputed on every call, so it
        /// reflects the current frame.
        /// </summary>
        static PlayFallingObject[] Falling(FallingObjAbilityType type)
        {
            return Falling().Where(f => f.abilityType == type).ToArray();
        }

        static bool NearGate(PlayFallingObject f)
        {
            // Uses gate 0's height for every shape, whatever gate it is over. With that gate at y
            // 0, a shape at y 1.2 counts as near and one at y 1.6 does not.
            return f.transform.position.y < Play.arrBlockContainer[0].transform.position.y + 1.5f;
        }

        static void TapShape(GameDriver g, PlayFallingObject f)
        {
            // The shape must have a child named "Falling Special Tap Collider". Otherwise
            // Transform.Find returns null and reading .gameObject throws.
            g.Press(Session.PathOf(f.transform.Find("Falling Special Tap Collider").gameObject));
        }

        static bool Tappable(PlayFallingObject f)
        {
            // Requires both an enabled tap collider and a height below 6. A special that has just
            // spawned higher up is therefore not yet tapped by Guard.
            return f.transform.Find("Falling Special Tap Collider").GetComponent<Collider>().enabled && f.transform.position.y < 6f;
        }

        // Plays as a careful player until done holds: taps the score bomb, gravity, lightning and tap-add
        // shapes once they are in view, and the gate under every other shape about to reach the gates.
        // Shapes of type keep are left alone (the caller's special).
        static void Guard(GameDriver g, Func<bool> done, float maxSeconds, string what, FallingObjAbilityType keep = FallingObjAbilityType.None)
        {
            // t counts simulated time: each pass advances the engine by 0.05 at the bottom of the
            // loop. A maxSeconds of 20 therefore allows about 400 passes.
            for (float t = 0f; ; t += 0.05f)
            {
                // Checked before done, so a defeat fails the test even when the awaited condition
                // also holds.
                Assert.False(UIResultContainer.Instance.isShown, "defeated while waiting for " + what);
                if (done())
                {
                    return;
                }
                // Checked after done, so a condition that becomes true on the last allowed pass
                // still counts as success.
                Assert.True(t < maxSeconds, "timed out waiting for " + what);
                foreach (PlayFallingObject f in Falling())
                {
                    // Every type ordered at or after ScoreBomb in the enum counts as a special.
                    // PredictChange is excluded because tapping it clears the falling shapes and
                    // the taps, as the predict test shows.
                    if (f.abilityType >= FallingObjAbilityType.ScoreBomb && f.abilityType != keep
                        && f.abilityType != FallingObjAbilityType.PredictChange && Tappable(f))
                    {
                        TapShape(g, f);
                    }
                }
                // Recomputed after the special taps, so shapes those taps took out of falling are
                // not guarded. Shapes of the kept type are never guarded either.
                PlayFallingObject[] near = Falling().Where(f => f.abilityType != keep && NearGate(f)).ToArray();
                for (int i = 0; i < DMPlayManager.GateCount; i++)
                {
                    // Raises doors at a gate until their count reaches the number of near shapes
                    // over it, capped at 2, with at most one press per gate per pass. For example,
                    // three shapes over gate 2 with one door on give 1 < 2, so the gate is
                    // pressed. tappableCount is re-read for each gate, so once the last tap is
                    // spent the remaining gates are skipped.
                    if (Play.arrBlockContainer[i].turnOnDoorCount < Math.Min(2, near.Count(f => Session.GateOf(f) == i)) && Play.tappableCount > 0)
                    {
                        g.Press(Gate + i);
                    }
                }
                // Must match the 0.05 added to t so that maxSeconds stays in simulated seconds.
                EngineHost.Run(0.05f);
            }
        }

        // Guards play until a shape of the type is in view with its tap collider on.
        static PlayFallingObject PlayUntilSpecial(GameDriver g, FallingObjAbilityType type, float maxSeconds)
        {
            // Passing type as keep stops Guard from popping the awaited special or guarding under
            // it before the caller gets to it.
            Guard(g, () => Falling(type).Any(Tappable), maxSeconds, "a " + type + " shape", type);
            // No engine step runs between the done check and this query, so the shape that ended
            // Guard is still there and First cannot fail.
            return Falling(type).First(Tappable);
        }

        // Lets every shape fall through until the result screen is up.
        static void LoseRound(GameDriver g)
        {
            // Nothing is tapped, so shapes reach the gates until the result screen appears, within
            // 40 seconds. The extra second lets that screen finish appearing.
            g.WaitUntil(() => UIResultContainer.Instance.isShown, 40, "defeat");
            g.Wait(1);
        }

        [Fact]
        public void PlayButtonSwingsTheCameraAndStartsPlay()
        {
            using (GameDriver g = new GameDriver())
            {
                g.Wait(5);
                g.Click(Cam + "Home Container/Play Btn");
                // The click starts a transition rather than entering play at once.
                Assert.Equal(DMGameSceneState.HomeToPlay, DMGameManager.Instance.gameSceneState);
                g.Wait(0.5f);
                float midTurn = GameDriver.Find("Camera Container").transform.eulerAngles.y;
                // Half a second in, the camera container's yaw must be strictly between 1 and 179
                // degrees, which shows it is turning and not jumping.
                Assert.InRange(midTurn, 1f, 179f);
                g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.Play, 10, "play");
                g.Wait(1);
                // Checked to one decimal place once play has settled.
                Assert.Equal(180f, GameDriver.Find("Camera Container").transform.eulerAngles.y, 1);
                Assert.Equal(1f, Seen(Top + "Tap Count Label"), 2);
                // A run starts with two taps.
                Assert.Equal("2", Text(Top + "Tap Count Label"));
                Assert.Equal("Score : 0", Text(Top + "Score Label"));
                // The home play button is fully faded out while play is on.
                Assert.Equal(0f, Seen(Cam + "Home Container/Play Btn"), 2);
            }
        }

        [Fact]
        public void GateTapBlocksAShapeAndTheWaveAdvancesAfterItsShots()
        {
            using (GameDriver g = StartPlay())
            {
                g.WaitUntil(() => Falling().Any(NearGate), 15, "a shape near the gates");
                PlayFallingObject shape = Falling().First(NearGate);
                int gate = Session.GateOf(shape);
                g.Do("show");
                // Height of the shape above its own gate, formatted with the invariant culture
                // below so the decimal point matches what the driver prints.
                float height = shape.transform.position.y - Play.arrBlockContainer[gate].transform.position.y;
                Assert.Contains("  shape " + shape.abilityType + " over gate " + gate + ", height " + height.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture), g.Output);
                int taps = Play.tappableCount;
                g.Press(Gate + gate);
                // A gate press spends one tap, and the label shows it immediately.
                Assert.Equal((taps - 1).ToString(), Text(Top + "Tap Count Label"));
                g.Do("show");
                // The driver prints one flag per gate, 0 to 4. After one press only the pressed
                // gate reads 1.
                string[] raised = { "0", "0", "0", "0", "0" };
                raised[gate] = "1";
                Assert.Contains("blocks raised in gates 0-4: " + string.Join(" ", raised), g.Output);
                g.WaitUntil(() => shape.isBlocked, 2, "the block");
                // A block scores 1 at once, while the label needs time to catch up, hence the wait
                // before the next check.
                Assert.Equal(1, Score);
                g.Wait(1);
                Assert.Equal("Score : 1", Text(Top + "Score Label"));

                // Play continues under Guard so that later shapes do not defeat the run before
                // wave 1 begins.
                Guard(g, () => Play.waveIndex == 1, 20, "wave 1");
                // Waits until the wave banner is more than 90% visible before reading it.
                Guard(g, () => Seen(Cam + "Wave Info Container/Wave Index Label") > 0.9f, 5, "the wave banner");
                Assert.Equal("1", Text(Cam + "Wave Info Container/Wave Index Label"));
            }
        }

        [Fact]
        public void ScoreBombAddsTen()
        {
            using (GameDriver g = StartPlay())
            {
                PlayFallingObject bomb = PlayUntilSpecial(g, FallingObjAbilityType.ScoreBomb, 60);
                long before = Score;
                TapShape(g, bomb);
                // The score rises by 10 as soon as the bomb is tapped. The label is checked only
                // after 1.5 seconds.
                Assert.Equal(before + 10, Score);
                Assert.True(bomb.isBlocked);
                g.Wait(1.5f);
                Assert.Equal("Score : " + (before + 10), Text(Top + "Score Label"));
            }
        }

        [Fact]
        public void GravitySlowsTheNormalShapes()
        {
            using (GameDriver g = StartPlay())
            {
                // Both conditions must hold on the same pass. Gravity is kept so Guard does not
                // pop it first.
                Guard(g, () => Falling(FallingObjAbilityType.Gravity).Any(Tappable) && Falling(FallingObjAbilityType.Normal).Any(), 60, "gravity and a normal shape", FallingObjAbilityType.Gravity);
                PlayFallingObject[] normals = Falling(FallingObjAbilityType.Normal);
                float drag = normals[0].GetComponent<Rigidbody>().drag;
                // Before the tap, normal shapes fall with the wave's drag, compared to three
                // decimal places.
                Assert.Equal(Play.currWaveNormalObjDrag, drag, 3);
                TapShape(g, Falling(FallingObjAbilityType.Gravity).First(Tappable));
                // The shapes captured before the tap each end with a drag more than 1 above the
                // earlier value.
                Assert.All(normals, f => Assert.True(f.GetComponent<Rigidbody>().drag > drag + 1f, "drag rises"));
            }
        }

        [Fact]
        public void LightningClearsSeveralNormalShapesAndSpendsTaps()
        {
            using (GameDriver g = StartPlay())
            {
                // At least three normal shapes are required so that lightning has enough to clear
                // for the check below.
                Guard(g, () => Falling(FallingObjAbilityType.Lightning).Any(Tappable) && Falling(FallingObjAbilityType.Normal).Length >= 3, 60, "lightning and three normal shapes", FallingObjAbilityType.Lightning);
                PlayFallingObject[] normals = Falling(FallingObjAbilityType.Normal);
                long score = Score;
                int taps = Play.tappableCount;
                TapShape(g, Falling(FallingObjAbilityType.Lightning).First(Tappable));
                // Counts only among the normal shapes captured before the tap.
                int cleared = normals.Count(f => f.isBlocked);
                Assert.True(cleared >= 2, "cleared " + cleared);
                // The score gains one more than the number cleared. For example, three cleared
                // gives +4.
                Assert.Equal(score + 1 + cleared, Score);
                // Each cleared shape costs a tap. For example, 5 taps with 3 cleared leaves 2, and
                // the label must agree.
                Assert.Equal(taps - cleared, Play.tappableCount);
                Assert.Equal((taps - cleared).ToString(), Text(Top + "Tap Count Label"));
            }
        }

        [Fact]
        public void TapAddGivesATap()
        {
            using (GameDriver g = StartPlay())
            {
                PlayFallingObject cube = PlayUntilSpecial(g, FallingObjAbilityType.TapAdd, 120);
                // The first TapAdd appears at wave index 4, matching the level rule that index % 5
                // == 4 gives one TapAdd.
                Assert.Equal(4, Play.waveIndex);
                int taps = Play.tappableCount;
                TapShape(g, cube);
                Assert.Equal(taps + 1, Play.tappableCount);
                Assert.Equal((taps + 1).ToString(), Text(Top + "Tap Count Label"));
            }
        }

        [Fact]
        public void PredictModeRightGuessGivesHundredAndTheNextWave()
        {
            using (GameDriver g = StartPlay())
            {
                PlayFallingObject change = PlayUntilSpecial(g, FallingObjAbilityType.PredictChange, 90);
                int wave = Play.waveIndex;
                TapShape(g, change);
                // Tapping the change shape clears every falling shape and sets the taps to 0.
                Assert.Empty(Falling());
                Assert.Equal(0, Play.tappableCount);

                PlayFallingSpecialPredictDirectionObject cube = DM3DContainer.Instance.playFallingObjContainer.predictDirectionCube;
                // The cube holds still while tappableCount is 1, which is the single guess the
                // player gets.
                g.WaitUntil(() => Play.tappableCount == 1, 15, "the direction cube to wait");
                Vector3 waiting = cube.transform.position;
                g.Wait(1);
                // A second later the cube has not moved, so it is waiting for the guess.
                Assert.Equal(waiting, cube.transform.position);
                Assert.True(Seen(Cam + "Play Container/Predict Info Container") > 0.5f, "the hint is shown");

                long score = Score;
                // Pressing the gate under the cube is the right guess that this test covers.
                g.Press(Gate + Session.GateOf(cube));
                g.Wait(0.5f);
                Assert.True(cube.transform.position.y < waiting.y, "the cube is released");
                g.WaitUntil(() => cube.isBlocked, 30, "the cube to land");
                // A right guess scores 100, advances one wave and leaves predict mode without a
                // defeat.
                Assert.Equal(score + 100, Score);
                Assert.Equal(wave + 1, Play.waveIndex);
                Assert.False(Play.isPredictMode);
                Assert.False(UIResultContainer.Instance.isShown);
            }
        }

        [Fact]
        public void DefeatShowsTheResultAndSubmitsTheScore()
        {
            using (GameDriver g = StartPlay())
            {
                // Guard runs until the first block so that the score checked after the defeat is
                // positive.
                Guard(g, () => Score > 0, 20, "a block");
                LoseRound(g);
                long score = Score;
                Assert.True(score > 0);
                Assert.Equal(1f, Seen(Result + "Continue Btn"), 2);
                // The first continue of a run costs one life.
                Assert.Equal("x 1", Text(Result + "Continue Btn/Life Count Label"));
                Assert.Equal(score.ToString(), Text(Result + "Give Up Btn/Score Number Label"));
                // The play score label is hidden on the result screen.
                Assert.Equal(0f, Seen(Top + "Score Label"), 2);
                // The final score is submitted under the leaderboard id, checked on the last
                // submission recorded.
                Assert.Equal(("LEADERBOARD_SCORE_ID", score), SA_Singleton<GooglePlayManager>.instance.SubmittedScores.Last());
            }
        }

        [Fact]
        public void ContinueSpendsLivesAndResumesTheWaveUntilLivesRunShort()
        {
            using (GameDriver g = StartPlay())
            {
                // Reaching wave 1 first lets the test show that a continue resumes that wave
                // instead of restarting at 0.
                Guard(g, () => Play.waveIndex == 1, 20, "wave 1");
                LoseRound(g);
                Assert.Equal(1, Play.waveIndex);
                g.Click(Result + "Continue Btn");
                // Three lives minus the cost of 1 leaves 2, and the result screen closes at once.
                Assert.Equal(2, DMDataManager.Instance.GetLifeOwnCount());
                Assert.False(UIResultContainer.Instance.isShown);
                g.Wait(2);
                Assert.Equal("2", Text(Cam + "General Container/More Life Btn/Label"));
                Assert.Equal(1f, Seen(Top + "Tap Count Label"), 2);
                g.WaitUntil(() => Falling().Any(), 15, "shapes falling again");
                Assert.Equal(1, Play.waveIndex);

                LoseRound(g);
                // The second continue in the same run costs 2, which spends the two lives left.
                Assert.Equal("x 2", Text(Result + "Continue Btn/Life Count Label"));
                g.Click(Result + "Continue Btn");
                Assert.Equal(0, DMDataManager.Instance.GetLifeOwnCount());

                LoseRound(g);
                // The third costs 3 with no lives left. The click is refused, the result stays up
                // and the count stays at 0.
                Assert.Equal("x 3", Text(Result + "Continue Btn/Life Count Label"));
                g.Click(Result + "Continue Btn");
                g.Wait(1);
                Assert.True(UIResultContainer.Instance.isShown, "the continue is refused");
                Assert.Equal(0, DMDataManager.Instance.GetLifeOwnCount());
            }
        }

        [Fact]
        public void GiveUpReturnsHome()
        {
            using (GameDriver g = StartPlay())
            {
                LoseRound(g);
                g.Click(Result + "Give Up Btn");
                // Give up starts the reverse transition, and the camera swings back to yaw 0.
                Assert.Equal(DMGameSceneState.PlayToHome, DMGameManager.Instance.gameSceneState);
                g.WaitUntil(() => DMGameManager.Instance.gameSceneState == DMGameSceneState.Home, 10, "home");
                g.Wait(1);
                Assert.Equal(0f, GameDriver.Find("Camera Container").transform.eulerAngles.y, 1);
                Assert.Equal(1f, Seen(Cam + "Home Container/Play Btn"), 2);
                Assert.Equal(0f, Seen(Result + "Give Up Btn"), 2);
                // The score is reset once home is reached.
                Assert.Equal(0, Score);
            }
        }

        [Fact]
        public void PauseStopsTimeAndResumeCountsDown()
        {
            using (GameDriver g = StartPlay())
            {
                // Waits for a shape below height 12 so that its movement can be measured.
                g.WaitUntil(() => Falling().Any(f => f.transform.position.y < 12f), 10, "a falling shape");
                PlayFallingObject shape = Falling()[0];
                g.Click(Top + "Pause Btn");
                Vector3 at = shape.transform.position;
                g.Wait(1);
                // Pausing sets timeScale to 0, and the shape keeps its position.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(at, shape.transform.position);
                Assert.Equal(1f, Seen(Cam + "Pause Panel/Resume Btn"), 2);

                g.Click(Cam + "Pause Panel/Resume Btn");
                g.Wait(0.5f);
                // The countdown labels are clones indexed 2, 1, 0, showing 3, 2, 1 one second
                // apart.
                Assert.True(Seen(Cam + "Resume Panel/Resume Count Label(Clone)#2") > 0.5f, "3 is shown");
                g.Wait(1);
                Assert.True(Seen(Cam + "Resume Panel/Resume Count Label(Clone)#1") > 0.5f, "2 is shown");
                g.Wait(1);
                Assert.True(Seen(Cam + "Resume Panel/Resume Count Label(Clone)#0") > 0.5f, "1 is shown");
                // Time stays stopped during the countdown and restarts only after the 1.
                Assert.Equal(0f, Time.timeScale);
                Assert.Equal(at, shape.transform.position);
                g.Wait(1);
                Assert.Equal(1f, Time.timeScale);
                Assert.NotEqual(at, shape.transform.position);
                Assert.Equal(0f, Seen(Cam + "Pause Panel/Resume Btn"), 2);

                // Sending the app to the background and back brings up the pause panel with time
                // stopped.
                g.Do("pause", "resume");
                Assert.True(UIPausePanel.Instance.isShown, "back from the background");
                Assert.Equal(0f, Time.timeScale);
                g.Click(Cam + "Pause Panel/Resume Btn");
                // Four seconds cover the three-step countdown.
                g.Wait(4);
                Assert.Equal(1f, Time.timeScale);

                g.Do("key escape");
                Assert.True(UIPausePanel.Instance.isShown, "the back key pauses");
                Assert.Equal(0f, Time.timeScale);

                // Paused again during the countdown: the countdown stops and play stays paused.
                g.Click(Cam + "Pause Panel/Resume Btn");
                g.Wait(0.5f);
                g.Do("key escape");
                Assert.True(UIPausePanel.Instance.isShown, "the back key pauses the countdown");
                // Four seconds would cover a full countdown, yet time stays stopped because the
                // back key cancelled it.
                g.Wait(4);
                Assert.Equal(0f, Time.timeScale);
            }
        }

        [Fact]
        public void TutorialGuidesTwoBlocksThenPlaysAndShortHelpPauses()
        {
            using (GameDriver g = StartPlay(tutorialDone: false))
            {
                // The tutorial guides the first gate and then the last one, in that order.
                foreach (int gate in new[] { 0, DMPlayManager.GateCount - 1 })
                {
                    // The tutorial stops time when its shape reaches the guided gate.
                    g.WaitUntil(() => Time.timeScale == 0f, 20, "the shape to stop over gate " + gate);
                    for (int i = 0; i < DMPlayManager.GateCount; i++)
                    {
                        // Only the guided gate's collider is enabled, so no other gate can take
                        // the tap.
                        Assert.Equal(i == gate, GameDriver.Find(Gate + i).GetComponent<Collider>().enabled);
                    }
                    g.Press(Gate + gate);
                    // Each guided block scores 1, giving a score of 1 and then 2.
                    g.WaitUntil(() => Score == (gate == 0 ? 1 : 2), 10, "the block at gate " + gate);
                }
                g.WaitUntil(() => DMDataManager.Instance.IsTutorialFinished(), 15, "the end of the tutorial");
                // Once finished, the tutorial's play component is removed from the game manager.
                Assert.Null(DMGameManager.Instance.GetComponent<DMTutorialPlayManager>());
                g.WaitUntil(() => Falling().Any(), 15, "normal play");

                // The short help button takes taps on a collider the same size as the pause
                // button's.
                Assert.Equal(Get<BoxCollider>(Top + "Pause Btn").size, Get<BoxCollider>(Top + "Tutorial Short Btn").size);
                g.Click(Top + "Tutorial Short Btn");
                g.Wait(1);
                Assert.Equal(1f, Seen(Cam + "Tuto Short Panel/Title Label"), 2);
                // Opening the short help pauses time, and closing it resumes after the countdown.
                Assert.Equal(0f, Time.timeScale);
                g.Click(Cam + "Tuto Short Panel/Close Btn");
                g.Wait(4);
                Assert.Equal(1f, Time.timeScale);
                Assert.Equal(0f, Seen(Cam + "Tuto Short Panel/Title Label"), 2);

                // After a restart the tutorial is still marked finished, so the flag was saved.
                g.Restart();
                Assert.True(DMDataManager.Instance.IsTutorialFinished(), "saved as finished");
            }
        }
    }
}
