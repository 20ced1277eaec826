/*
 * Runs scripted sessions through the GameTest helpers to pin down game rules: circles per wave,
 * palette shade picks, scoring, record and rank screens when PlayFab is unavailable, screen
 * hiding, and presses off the screen or on a bar. Reflection reaches private fields and handlers
 * that have no public entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using SelvoRa;
using SelvoRa.Colors;
using SelvoRa.Effects;
using SelvoRa.Properties;
using SelvoRa.Score;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary> The slips mended in the scripts, and the rules the jobs rest on. </summary>
    public class SlipTests : GameTest
    {
        [Fact]
        public void AWaveCanHaveItsMaximumOfCircles()
        {
            Play();
            Wave wave = PropertiesManager.Instance.GameProperties.Waves[0];
            var counts = new HashSet<int>();

            // Sixty cleaned spawns give the random count room to reach every value.
            for (int i = 0; i < 60; i++)
            {
                CircleManager.Instance.Clean();
                CircleManager.Instance.Spawn(wave);
                counts.Add(CircleManager.Instance.SpawnedCircles);
            }

            // Comparing the sorted set to exactly 3, 4 and 5 fails if 5 never appears or if any
            // other count does.
            Assert.Equal(new[] { 3, 4, 5 }, counts.OrderBy(c => c));
        }

        [Fact]
        public void EveryShadeCanBePicked()
        {
            Start();
            FieldInfo[] colors = new[] { "_primaryColor", "_secondaryColor", "_thirdColor" }.Select(n => typeof(Palette).GetField(n, BindingFlags.NonPublic | BindingFlags.Static)).ToArray();
            var picked = new HashSet<Color>();

            for (int i = 0; i < 60; i++)
            {
                foreach (FieldInfo color in colors)
                {
                    // Clearing all three picked colors before reading PrimaryColor makes each
                    // round a fresh pick, relying on default meaning not yet picked.
                    color.SetValue(null, default(Color));
                }
                picked.Add(Palette.PrimaryColor);
            }

            Assert.Equal(PropertiesManager.Instance.ColorProperties.Shades.Count, picked.Count);
        }

        [Fact]
        public void TwoExplosionsTouchingACircleInOneStepScoreItOnce()
        {
            Play();
            MoveCirclesAway();
            Place(Circles[0], 0f, 0f);

            // Two explosions on the circle in the same step must score 1, not 2.
            ExplosionManager.Instance.Spawn(Vector2.zero, false, Color.white);
            ExplosionManager.Instance.Spawn(Vector2.zero, false, Color.white);
            Run("frames 5");

            Assert.Equal(1, ScoreManager.Instance.Score);
        }

        [Fact]
        public void AFailedBestScoreRequestShowsTheLocalRecord()
        {
            PlayerPrefs.SetString("Score", Encoded(7));
            Play();
            // Set after Play, so the failure hits the calls made on exit and the screen must fall
            // back to the local 7.
            PlayFabClientAPI.Unavailable = true;

            Run("click pause", "click exit", "frames 5");

            Assert.True(IsOpen("rank and record"));
            Assert.Equal("Record 7", Text("record"));
            Assert.Equal("Rank is not available", Text("rank"));
        }

        [Fact]
        public void ARankAnswerWithoutRankIsNoRank()
        {
            Start();
            MethodInfo onRank = typeof(ScoreManager).GetMethod("OnGetRankSuccess", BindingFlags.NonPublic | BindingFlags.Instance);

            // The result has a total but no rank key, which must leave Rank at BAD_VALUE.
            onRank.Invoke(ScoreManager.Instance, new object[] { new ExecuteCloudScriptResult { FunctionResult = new JsonObject { { "total", 5 } } } });

            Assert.Equal(ScoreManager.BAD_VALUE, ScoreManager.Instance.Rank);
        }

        [Fact]
        public void HidingAScreenHidesItsMenu()
        {
            Play();

            // Hiding the screens directly, not by a click, checks that each menu closes with its
            // screen.
            Host.Scene.GameScreen.Hide();
            Host.Scene.ApplicationScreen.Hide();

            Assert.False(IsOpen("game") || IsOpen("main"));
        }

        [Fact]
        public void PointsBeforeRecordCountFromAZeroScore()
        {
            PlayerPrefs.SetString("Score", Encoded(10));
            Play();

            // Losing at 0 against a record of 10 leaves 10 - 0 + 1 = 11 points to beat it.
            Lose();

            Assert.Equal("11 points before record", Text("game high score"));
        }

        [Fact]
        public void ACorruptedCircleCostsAPointButNeverBelowZero()
        {
            Play();

            // Trace: corrupted at 0 stays 0, two clean circles make 2, a corrupted one drops it to
            // 1.
            ScoreManager.Instance.RegisterCircle(true);
            Assert.Equal(0, ScoreManager.Instance.Score);

            ScoreManager.Instance.RegisterCircle(false);
            ScoreManager.Instance.RegisterCircle(false);
            ScoreManager.Instance.RegisterCircle(true);
            Assert.Equal(1, ScoreManager.Instance.Score);
        }

        [Fact]
        public void APressOffTheScreenOrOnABarReachesNothing()
        {
            Play();
            Run("toggle explosion");
            // Snapshot of the explosion effect, compared at the end to prove no press reached it.
            string explosion = Effect("explosion");

            Assert.Equal("off the screen: tap 20 20\n", Run("tap 20 20"));
            Assert.Equal("on the UI bar: tap -3 -4.5\n", Run("tap -3 -4.5"));
            Assert.Equal("on the UI bar: drag 7 0 0 0\n", Run("drag 7 0 0 0"));
            Assert.Equal(explosion, Effect("explosion"));
        }

        [Fact]
        public void ANewServerErrorLogsInAgain()
        {
            Start();
            Run("frames 5");
            PlayFabClientAPI.Unavailable = true;
            bool? connected = null;
            // Either login outcome passes; OnLogin only has to fire within three frames of the
            // failed rank request.
            UserManager.Instance.OnLogin += c => connected = c;

            ScoreManager.Instance.GetRank();
            Run("frames 3");

            Assert.NotNull(connected);
        }
    }
}
