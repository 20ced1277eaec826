// Stand-in for the PlayFab client SDK and the game's title on its server: an in-memory server
// whose answers come on a later frame, as the SDK's do. It keeps the players by custom id and runs
// the title's two cloud functions, "registerScore" and "rank".
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object>
    {
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
    }

    public class LoginResult
    {
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
        public bool? GeneratePlayStreamEvent;
    }

    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
    }

    public class GetPlayerStatisticsRequest
    {
        public List<string> StatisticNames;
    }

    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class GetPlayerStatisticsResult
    {
        public List<StatisticValue> Statistics;
    }
}

namespace PlayFab
{
    public enum PlayFabErrorCode { Success, ServiceUnavailable, NotAuthenticated, AccountNotFound }

    public class PlayFabError
    {
        public PlayFabErrorCode Error;
    }

    public static class PlayFabClientAPI
    {
        /// <summary> Each player's statistics, by custom id. </summary>
        private static readonly Dictionary<string, Dictionary<string, int>> _players = new Dictionary<string, Dictionary<string, int>>();
        private static string _player;

        /// <summary> Set by tests only: every call then answers ServiceUnavailable. </summary>
        public static bool Unavailable { get; set; }

        /// <summary> Set by tests only: a server with no player and no session. </summary>
        public static void Reset()
        {
            _players.Clear();
            _player = null;
            Unavailable = false;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (!Unavailable && !_players.ContainsKey(request.CustomId) && request.CreateAccount == true)
            {
                _players[request.CustomId] = new Dictionary<string, int>();
            }
            if (!Unavailable && _players.ContainsKey(request.CustomId))
            {
                _player = request.CustomId;
            }
            Answer(Unavailable ? PlayFabErrorCode.ServiceUnavailable : _player == request.CustomId ? PlayFabErrorCode.Success : PlayFabErrorCode.AccountNotFound,
                () => new LoginResult(), resultCallback, errorCallback, false);
        }

        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(PlayFabErrorCode.Success, () => new ExecuteCloudScriptResult { FunctionResult = Run(request) }, resultCallback, errorCallback);
        }

        public static void GetPlayerStatistics(GetPlayerStatisticsRequest request, Action<GetPlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Answer(PlayFabErrorCode.Success, () => new GetPlayerStatisticsResult
            {
                Statistics = _players[_player].Where(s => request.StatisticNames.Contains(s.Key)).Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value }).ToList(),
            }, resultCallback, errorCallback);
        }

        private static JsonObject Run(ExecuteCloudScriptRequest request)
        {
            Dictionary<string, int> statistics = _players[_player];
            if (request.FunctionName == "registerScore")
            {
                // The parameter is two letters, then the Base64 of the score's decimal digits.
                string encoded = ((string)request.FunctionParameter).Substring(2);
                int score = Convert.ToInt32(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(encoded)));
                if (!statistics.TryGetValue("Score", out int best) || score > best)
                {
                    statistics["Score"] = score;
                }
                return new JsonObject { { "score", score } };
            }
            if (request.FunctionName == "rank" && statistics.TryGetValue("Score", out int own))
            {
                List<int> scores = _players.Values.Where(p => p.ContainsKey("Score")).Select(p => p["Score"]).ToList();
                return new JsonObject { { "rank", scores.Count(s => s > own) }, { "total", scores.Count } };
            }
            return new JsonObject { { "rank", 0 }, { "total", 0 } };
        }

        /// <summary> Works out the answer now and hands it on at the next frame. </summary>
        private static void Answer<T>(PlayFabErrorCode code, Func<T> result, Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin = true)
        {
            if (Unavailable)
            {
                code = PlayFabErrorCode.ServiceUnavailable;
            }
            else if (needsLogin && _player == null)
            {
                code = PlayFabErrorCode.NotAuthenticated;
            }
            if (code != PlayFabErrorCode.Success)
            {
                Engine.NextFrame(() => errorCallback?.Invoke(new PlayFabError { Error = code }));
                return;
            }
            T answer = result();
            Engine.NextFrame(() => resultCallback?.Invoke(answer));
        }
    }
}
