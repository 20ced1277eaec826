/*
 * Runs the game's features end to end, each test from GameTest's fresh state: cleared prefs, an
 * emptied server, finished videos and a fixed random seed. Each test drives the Host with text
 * commands (frames, click, toggle, tap, drag) and then reads the open menus, named texts, the
 * screen's line for an effect, the live circles and the singleton managers. In an effect line the
 * dots count the uses left, one fewer after each spent use, then on or off. Place and
 * MoveCirclesAway put circles at known points so that a tap's result doesn't depend on where a
 * wave spawned them.
 */
using System.Linq;
using PlayFab;
using SelvoRa;
using SelvoRa.Colors;
using SelvoRa.Effects;
using SelvoRa.Properties;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
    /// <summary> The game's jobs, each from the program's start. </summary>
    public class JobTests : GameTest
    {
        [Fact]
        public void StartLogsInThenShowsRecordAndRankOnTheMenu()
        {
            Start();
            // Right after start, before any frame, the main menu shows with its loading panel.
            Assert.True(IsOpen("main") && IsOpen("loading"));

            // Five frames later the login has finished; with no saved score and an empty server,
            // the record and rank show their empty texts.
            Run("frames 5");

            Assert.True(UserManager.Instance.IsLogged);
            Assert.True(IsOpen("rank and record") && !IsOpen("loading"));
            Assert.Equal("There's no record", Text("record"));
            Assert.Equal("Rank is not available", Text("rank"));
        }

        [Fact]
        public void PlayShowsTheWaveBannerThenItsCirclesAndSupplies()
        {
            Start();
            Run("frames 5", "click play");

            Assert.True(IsOpen("game") && IsOpen("wave") && !IsOpen("main"));
            Assert.Equal("Wave 1", Text("game wave"));
            // Clicking play opens the wave banner first; no circle exists until two frames later.
            Assert.Empty(Circles);

            Run("frames 2");

            // The first wave spawns three to five circles, and the bar starts with two explosions
            // and one gravity.
            Assert.InRange(Circles.Count, 3, 5);
            Assert.Equal("explosion: [. .] off", Effect("explosion"));
            Assert.Equal("gravity: [.] off", Effect("gravity"));
        }

        [Fact]
        public void CirclesMoveAtTheirSpeedAndBounceInsideTheScreenLessTheMargins()
        {
            Play();
            // The play area is the screen less its margins: x from -7.5 to 6.5 and y from -4 to 5.
            Assert.Equal((-7.5f, 6.5f, -4f, 5f), (BlockerManager.Instance.Left, BlockerManager.Instance.Right, BlockerManager.Instance.Bottom, BlockerManager.Instance.Top));
            Circle free = Circles[0];
            Circle bouncing = Circles[1];
            free.transform.position = Vector3.zero;
            free.Direction = new Vector2(0f, 1f);
            bouncing.transform.position = new Vector3(6f, 0f, 0f);
            bouncing.Direction = new Vector2(1f, 0f);
            float fixedTime = Time.fixedTime;

            Run("frames 30");

            // The free circle starts at 0 heading up, so after a fixed time t its y is t times
            // CircleSpeed, to three decimals.
            Assert.Equal((Time.fixedTime - fixedTime) * PropertiesManager.Instance.GameProperties.CircleSpeed, free.transform.position.y, 3);
            // Starting 0.5 inside the right side and heading right, this circle turns back within
            // 30 frames and ends left of x = 6.
            Assert.True(bouncing.Direction.x < 0f && bouncing.transform.position.x < 6f);

            Run("frames 600");
            // After 600 more frames every circle is still inside the area, allowing 0.1 of slack.
            Assert.All(Circles, c => Assert.True(c.transform.position.x > -7.6f && c.transform.position.x < 6.6f && c.transform.position.y > -4.1f && c.transform.position.y < 5.1f));
        }

        [Fact]
        public void ExplosionGrowsAndExplodesEveryCircleItTouchesInTurn()
        {
            Play();
            MoveCirclesAway();
            // Two still circles 1.3 apart; every other circle is far off at the bottom right.
            Circle first = Place(Circles[0], 0f, 0f);
            Circle second = Place(Circles[1], 1.3f, 0f);

            // Selecting the explosion spends nothing and explodes nothing.
            Run("toggle explosion", "frames 10");
            Assert.True(first.gameObject.activeSelf);
            Assert.Equal("0", Text("game current score"));

            // The tap is 1 from the first circle and 2.3 from the second. After 30 frames both are
            // gone, the score counts one per circle, and one of the two explosions is left.
            Run("tap -1 0", "frames 30");

            Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
            Assert.Equal("2", Text("game current score"));
            Assert.Equal("explosion: [.] on", Effect("explosion"));
        }

        [Fact]
        public void AttractorPullsAndDeflectorPushesTheCirclesHeading()
        {
            Play();
            MoveCirclesAway();
            Circle circle = Circles[0];
            // One circle at (-4, 0) and one at (4, 0), both heading straight up.
            circle.transform.position = new Vector3(-4f, 0f, 0f);
            circle.Direction = new Vector2(0f, 1f);
            Circle other = Circles[1];
            other.transform.position = new Vector3(4f, 0f, 0f);
            other.Direction = new Vector2(0f, 1f);

            // The attractor lands left of the first circle and the deflector right of the second.
            // After 20 frames both headings have turned left, toward the attractor and away from
            // the deflector.
            Run("toggle attractor", "tap -5.5 0", "toggle deflector", "tap 5.5 0", "frames 20");

            Assert.True(circle.Direction.x < -0.05f);
            Assert.True(other.Direction.x < -0.05f);
            // Placing the single attractor spends it, leaving its button off and not interactable.
            Assert.Equal("attractor: [] off, not interactable", Effect("attractor"));
        }

        [Fact]
        public void GravityIsAimedByADragAndLastsItsLife()
        {
            Play();

            // The tap only arms the gravity: the global gravity stays zero and the use is not
            // spent yet.
            Run("toggle gravity", "tap 1 1");
            Assert.Equal(Vector2.zero, Physics2D.gravity);
            Assert.Equal("gravity: [.] on", Effect("gravity"));

            // Dragging from (0, 0) to (0, -2) aims gravity down, here at a strength of 3 for a
            // drag of 2, and spends the use.
            Run("drag 0 0 0 -2");
            Assert.Equal(new Vector2(0f, -3f), Physics2D.gravity);
            Assert.Equal("gravity: [] off, not interactable", Effect("gravity"));

            // After 200 frames the gravity's life is over and the global gravity is zero again.
            Run("frames 200");
            Assert.Equal(Vector2.zero, Physics2D.gravity);
        }

        [Fact]
        public void PointExplodesTheCircleUnderTheTapAndAMissStillCosts()
        {
            Play();
            MoveCirclesAway();
            Circle circle = Place(Circles[0], 0f, 0f);

            // A tap 0.1 from the circle's centre explodes it and scores 1, leaving one of two
            // points.
            Run("toggle point", "tap 0.1 0");
            Assert.False(circle.gameObject.activeSelf);
            Assert.Equal("1", Text("game current score"));
            Assert.Equal("point: [.] on", Effect("point"));

            // A tap with no circle under it still spends the last point.
            Run("tap -5 3");
            Assert.Equal("point: [] off, not interactable", Effect("point"));
        }

        [Fact]
        public void ToolBarSelectsOneEffectAtATime()
        {
            Play();

            // Selecting a second effect deselects the first; only the attractor is selected and
            // equipped, and nothing is spent.
            Run("toggle explosion", "toggle attractor");

            Assert.Equal("explosion: [. .] off", Effect("explosion"));
            Assert.Equal("attractor: [.] on", Effect("attractor"));
            Assert.IsType<Attractor>(EffectsManager.Instance.Selected);
            Assert.Null(ExplosionManager.Instance.Equiped);
            Assert.NotNull(AttractorManager.Instance.Equiped);
        }

        [Fact]
        public void FirstSelectionPausesAndShowsItsTutorialOnce()
        {
            // With tutorials on, the Tutorial pref is not preset, so each first selection can show
            // one.
            Play(tutorials: true);

            // The first selection opens the deflector's tutorial and stops time.
            Run("toggle deflector");
            Assert.True(IsOpen("deflector tutorial"));
            Assert.Equal(0f, Time.timeScale);

            // After closing it, selecting the deflector again, twice, opens no tutorial, and time
            // runs at normal speed.
            Run("click close", "toggle deflector", "toggle deflector");
            Assert.False(IsOpen("deflector tutorial"));
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal((int)Tutorial.Type.Deflector, PlayerPrefs.GetInt("Tutorial"));
        }

        [Fact]
        public void ClearingTheRegularCirclesStartsTheNextWave()
        {
            Play();

            // Exploding every circle directly, with no effect and no frame run, ends the wave at
            // once.
            Circles.ForEach(c => c.Explode(false));
            Assert.True(IsOpen("wave"));
            Assert.Equal("Wave 2", Text("game wave"));

            Run("frames 2");
            // Wave 2 spawns five to seven circles that are not corrupted, and the bar refills to
            // four explosions.
            Assert.InRange(Circles.Count(c => !c.Corrupted), 5, 7);
            Assert.Equal("explosion: [. . . .] off", Effect("explosion"));
        }

        [Fact]
        public void LosingShowsTheScoreThePointsBeforeRecordThenTheRank()
        {
            Play();
            MoveCirclesAway();

            // With both explosions spent far from the circles, 90 frames later the game is still
            // on.
            Run("toggle explosion", "tap -5 3", "tap -5 3", "frames 90");
            Assert.False(IsOpen("end"));

            // Spending the second point, the last use left, ends the game.
            Run("toggle point", "tap -5 3", "tap -5 3");
            Assert.True(IsOpen("end"));
            Assert.Equal("Score 0", Text("game score"));
            Assert.Equal("1 point before record", Text("game high score"));

            // The end screen's rank has loaded five frames later.
            Run("frames 5");
            Assert.True(IsOpen("game rank") && !IsOpen("game loading"));
        }

        [Fact]
        public void RecordIsKeptLocallyAndOnTheServerAndShownAfterExit()
        {
            Play();
            MoveCirclesAway();
            // One point on a circle scores 1 before losing, which beats the empty record.
            Place(Circles[0], 0f, 0f);
            Run("toggle point", "tap 0 0");
            Lose();
            Assert.Equal("New record !", Text("game high score"));

            // Back on the menu, the server ranks this lone player first.
            Run("click pause", "click exit", "frames 5");
            Assert.Equal("Record 1", Text("record"));
            Assert.Equal("Rank 1 of 1", Text("rank"));
            Assert.True(PlayerPrefs.HasKey("Score"));

            // With local prefs wiped and a new Host, the record returns from the server, whose
            // state persists across Start.
            PlayerPrefs.DeleteAll();
            Start();
            Run("frames 5");
            Assert.Equal("Record 1", Text("record"));
        }

        [Fact]
        public void RankComesFromTheServerOnTheMenuAndTheEndScreen()
        {
            // Three players hold 9, 2 and 4 on the server; this device's id is PLAYER, so its
            // record is 4, second of three.
            OtherPlayer("first", 9);
            OtherPlayer("third", 2);
            OtherPlayer(PLAYER, 4);
            Start();
            Run("frames 5");
            Assert.Equal("Record 4", Text("record"));
            Assert.Equal("Rank 2 of 3", Text("rank"));

            Run("click play", "frames 3");
            // The end screen shows the same rank, 2 of 3.
            Lose();
            Assert.Equal("Rank 2 of 3", Text("game rank"));
        }

        [Fact]
        public void ContinueShowsTheVideoThenTheBonusWave()
        {
            Play();
            Lose();
            // This is the number of circles left when the game was lost.
            int circles = Circles.Count;

            // Continue opens the video panel; with the default Finished result, the bonus wave
            // starts one frame later.
            Run("click continue");
            Assert.True(IsOpen("ads"));

            Run("frames 1");
            Assert.Equal("Bonus Wave", Text("game wave"));
            Assert.False(IsOpen("ads"));

            // The bonus wave brings back as many circles as were left, with two explosions and two
            // points.
            Run("frames 5");
            Assert.Equal(circles, Circles.Count);
            Assert.Equal("explosion: [. .] off", Effect("explosion"));
            Assert.Equal("point: [. .] off", Effect("point"));
        }

        [Fact]
        public void ASkippedVideoGivesNoBonusWaveAndTheEndScreenShowsAgain()
        {
            Play();
            Lose();
            Run("frames 5");
            // With the video skipped, continue returns to the end screen, and the lost game's wave
            // and score are unchanged.
            Advertisement.Result = ShowResult.Skipped;

            Run("click continue", "frames 5");
            Assert.True(IsOpen("end") && !IsOpen("ads"));
            Assert.Equal("Wave 1", Text("game wave"));
            Assert.Equal("Score 0", Text("game score"));
        }

        [Fact]
        public void RestartStartsANewGame()
        {
            Play();
            MoveCirclesAway();
            Place(Circles[0], 0f, 0f);
            Run("toggle point", "tap 0 0");
            Lose();

            // Restart clears the score and the circles at once; a fresh first wave comes two
            // frames later with two points again.
            Run("click restart");
            Assert.Equal("0", Text("game current score"));
            Assert.Equal("Wave 1", Text("game wave"));
            Assert.Empty(Circles);

            Run("frames 2");
            Assert.InRange(Circles.Count, 3, 5);
            Assert.Equal("point: [. .] off", Effect("point"));
        }

        [Fact]
        public void PauseStopsTheGameUnderABlurAndResumeGoesOn()
        {
            Play();
            Vector3 position = Circles[0].transform.position;

            // Pausing with an effect selected blurs the camera, and the circles hold still through
            // 30 frames.
            Run("toggle explosion", "click pause", "frames 30");
            Assert.True(IsOpen("pause"));
            Assert.True(Host.Scene.Camera.GetComponent<SuperBlur.SuperBlur>().enabled);
            Assert.Equal(position, Circles[0].transform.position);
            string explosion = Effect("explosion");
            // A tap while paused is reported as under the pause menu and spends nothing.
            Assert.Equal("under the pause menu: tap 0 0\n", Run("tap 0 0"));
            Assert.Equal(explosion, Effect("explosion"));

            // Resuming removes the blur, and the circles move again.
            Run("click resume", "frames 30");
            Assert.False(IsOpen("pause") || Host.Scene.Camera.GetComponent<SuperBlur.SuperBlur>().enabled);
            Assert.NotEqual(position, Circles[0].transform.position);
        }

        [Fact]
        public void ExitGoesBackToTheMainMenu()
        {
            Play();

            // Exiting from the pause closes the game, removes every circle and puts the time scale
            // back to 1.
            Run("click pause", "click exit");
            Assert.True(IsOpen("main") && !IsOpen("game") && !IsOpen("pause"));
            Assert.Empty(Circles);
            Assert.Equal(1f, Time.timeScale);

            // As at start, the rank and record appear after five frames.
            Run("frames 5");
            Assert.True(IsOpen("rank and record"));
        }

        [Fact]
        public void WithoutServerTheLocalRecordShowsAndNoRank()
        {
            // The server is unavailable, and a record of 7 is saved in ScoreManager's format.
            PlayFabClientAPI.Unavailable = true;
            PlayerPrefs.SetString("Score", Encoded(7));
            Start();

            Run("frames 5");

            // The login fails, yet the local record still shows.
            Assert.False(UserManager.Instance.IsLogged);
            Assert.Equal("Record 7", Text("record"));
            Assert.Equal("Rank is not available", Text("rank"));
        }

        [Fact]
        public void OneShadeColoursTheCirclesExplosionsImagesAndBackground()
        {
            Play();
            // The palette's three colours must match the first three colours of one configured
            // shade.
            Color[] shade = { Palette.PrimaryColor, Palette.SecondaryColor, Palette.ThirdColor };

            Assert.Contains(PropertiesManager.Instance.ColorProperties.Shades, s => s.Colors.Take(3).SequenceEqual(shade));
            Assert.Equal(Palette.PrimaryColor, Host.Scene.BackgroundMaterial.GetColor("_Black"));
            Assert.Equal(Palette.SecondaryColor, Host.Scene.BackgroundMaterial.GetColor("_White"));
            // Circles and the single ImageColor image are only compared loosely, within 0.5 of the
            // third colour.
            Assert.All(Circles, c => Assert.True(Distance(c.GetComponent<SpriteRenderer>().color, Palette.ThirdColor) < 0.5f));
            Assert.True(Distance(Engine.Components<ImageColor>().Single().GetComponent<UnityEngine.UI.Image>().color, Palette.ThirdColor) < 0.5f);

            MoveCirclesAway();
            Run("toggle explosion", "tap -5 3");
            Color explosion = Engine.Components<Explosion>().Single(e => e.IsSpawned).GetComponent<SpriteRenderer>().color;
            // A spawned explosion takes the third colour at an alpha of 0.75.
            Assert.True(Distance(explosion, Palette.ThirdColor) < 0.5f && explosion.a == 0.75f);
        }

        /// <summary>
        /// This sums the absolute red, green and blue differences and ignores alpha; for example,
        /// (1, 0, 0) against (0.8, 0.1, 0) gives 0.3.
        /// </summary>
        private static float Distance(Color a, Color b) => Mathf.Abs(a.r - b.r) + Mathf.Abs(a.g - b.g) + Mathf.Abs(a.b - b.b);
    }
}
