using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Example;
using PlayFab;
using PlayFab.ClientModels;
using SelvoRa;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the game as the program does, on a fresh server, with no saved data.
    /// </summary>
    public abstract class GameTest
    {
        protected const string PLAYER = "player";

        protected Host Host;

        protected GameTest()
        {
            PlayerPrefs.DeleteAll();
            PlayFabClientAPI.Reset();
            Advertisement.Result = ShowResult.Finished;
            UnityEngine.Random.InitState(7);
            SystemInfo.deviceUniqueIdentifier = PLAYER;
        }

        /// <summary> Starts the program; by default the tutorials count as watched. </summary>
        protected void Start(bool tutorials = false)
        {
            if (!tutorials)
            {
                PlayerPrefs.SetInt("Tutorial", 31);
            }
            Host = new Host();
        }

        protected string Run(params string[] lines) => string.Concat(lines.Select(Host.Execute));

        protected bool IsOpen(string menu) => Host.Scene.IsOpen(menu);

        protected string Text(string name) => Host.Scene.Texts[name].text.text;

        protected string Effect(string name) => Host.Screen().Split('\n').First(l => l.StartsWith(name + ": ["));

        protected static List<Circle> Circles => Engine.Components<Circle>().ToList();

        /// <summary> Starts, waits for the menu, plays and waits for the first wave. </summary>
        protected void Play(bool tutorials = false)
        {
            Start(tutorials);
            Run("frames 5", "click play", "frames 3");
        }

        /// <summary> A circle held still at a point. </summary>
        protected static Circle Place(Circle circle, float x, float y)
        {
            circle.transform.position = new Vector3(x, y, 0f);
            circle.Direction = Vector2.zero;
            return circle;
        }

        /// <summary> Sends every circle to the bottom right, heading right, far from (-5, 3). </summary>
        protected static void MoveCirclesAway()
        {
            foreach (Circle circle in Circles)
            {
                circle.transform.position = new Vector3(5.5f, -3f, 0f);
                circle.Direction = new Vector2(1f, 0f);
            }
        }

        /// <summary> Spends every explosion, then every point, far from the circles. </summary>
        protected void Lose()
        {
            MoveCirclesAway();
            Run("toggle explosion", "tap -5 3", "tap -5 3", "frames 90");
            Run("toggle point", "tap -5 3", "tap -5 3", "frames 10");
        }

        /// <summary> Another player with a score on the server, as the game registers it. </summary>
        protected static void OtherPlayer(string id, int score)
        {
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = id, CreateAccount = true }, null, null);
            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest { FunctionName = "registerScore", FunctionParameter = Encoded(score) }, null, null);
        }

        /// <summary> A record as ScoreManager saves it: two letters, then the Base64 of the digits. </summary>
        protected static string Encoded(int score) => "QX" + Convert.ToBase64String(Encoding.UTF8.GetBytes(score.ToString()));
    }
}
