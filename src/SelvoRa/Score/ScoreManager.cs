using SelvoRa.Misc;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SelvoRa.Score
{


    /// <summary>
    /// A ScoreManager class.
    /// </summary>
    public class ScoreManager : Singleton<ScoreManager>
    {
        #region Public Members

        /// <summary>
        /// The Rank Event.
        /// </summary>
        public RankEvent OnRank;
        /// <summary>
        /// The Best Score Event.
        /// </summary>
        public ScoreEvent OnScore;
        /// <summary>
        /// The Score Register Event.
        /// </summary>
        public ScoreRegisterEvent OnScoreRegister;


        #endregion

        #region Delegates

        /// <summary>
        /// A RankEvent delegate.
        /// </summary>
        /// <param name="rank">The rank.</param>
        /// <param name="total">The total players.</param>
        public delegate void RankEvent(int rank, int total);
        /// <summary>
        /// A ScoreEvent delegate.
        /// </summary>
        /// <param name="score">The score</param>
        public delegate void ScoreEvent(int score);
        /// <summary>
        /// A ScoreRegisterEvent delegate.
        /// </summary>
        public delegate void ScoreRegisterEvent();

        #endregion

        #region private members

        /// <summary>
        /// The game ui controller.
        /// </summary>
        [SerializeField, Tooltip("The game ui controller.")]
        private UI.Screen.GameScreen _gameScreen = null;
        /// <summary>
        /// The current Score.
        /// </summary>
        private int _score = 0;
        /// <summary>
        /// The current rank.
        /// </summary>
        private int _rank = BAD_VALUE;
        /// <summary>
        /// The total number of players.
        /// </summary>
        private int _totalPlayers = BAD_VALUE;
        /// <summary>
        /// The best score.
        /// </summary>
        private int _bestScore = BAD_VALUE;
        /// <summary>
        /// The high score.
        /// </summary>
        private bool _isHighScore = true;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the rank.
        /// </summary>
        public int Rank => _rank;
        /// <summary>
        /// Gets the total number of players. 
        /// </summary>
        public int TotalPlayer => _totalPlayers;
        /// <summary>
        /// Gets the best score.
        /// </summary>
        public int BestScore => _bestScore;
        /// <summary>
        /// Gets the current score.
        /// </summary>
        public int Score => _score;
        /// <summary>
        /// Gets the high score.
        /// </summary>
        public bool IsHighScore => _isHighScore;

        #endregion

        /// <summary>
        /// Update the current score with a circle.
        /// </summary>
        public void RegisterCircle(bool corrupted)
        {
            // A corrupted circle costs one point and the score is clamped so it never drops below
            // zero; a normal circle adds one.
            if (corrupted)
            {
                _score--;
                _score = Mathf.Max(0, _score);
            }
            else
            {
                _score++;
            }
            // The screen label is refreshed on every change, so _gameScreen must be assigned
            // before the first circle is registered.
            _gameScreen.UpdateScore(_score);
        }

        /// <summary>
        /// Reset the current score.
        /// </summary>
        public void ResetScore()
        {
            // Clears the running score for a new round and marks it as not a high score until
            // RegisterScore decides otherwise.
            _score = 0;
            _gameScreen.UpdateScore(_score);
            _isHighScore = false;
        }

        /// <summary>
        /// Reverses the storage format written by RegisterScore: two padding letters, then the
        /// Base64 of the score's UTF-8 digits. For example "QXMTI=" drops "QX", decodes "MTI=" to
        /// "12" and returns 12. A malformed string throws rather than returning BAD_VALUE.
        /// </summary>
        private int Extract(string encoded)
        {
            int score = BAD_VALUE;
            encoded = encoded.Substring(2);
            byte[] base64EncodedBytes = System.Convert.FromBase64String(encoded);
            encoded = System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
            score = System.Convert.ToInt32(encoded);
            return score;
        }

        /// <summary>
        /// Register the score on the game server.
        /// </summary>
        public void RegisterScore()
        {
            // A zero score, or one that does not beat the best score, is not saved, but listeners
            // are still told the registration is finished so the end screen can update. With no
            // stored record _bestScore is BAD_VALUE (-1), so any positive score counts as a new
            // record.
            if (_score <= _bestScore || _score == 0)
            {
                _isHighScore = false;
                if (OnScoreRegister != null)
                {
                    OnScoreRegister();
                }
            }
            else
            {
                _isHighScore = true;

                // The new best score is taken locally before the upload, so the end screen shows
                // it even when offline or when the upload fails.
                _bestScore = _score;

                // Encodes the score as Base64 of its decimal text. For example 12 becomes "MTI=".
                string output = _bestScore.ToString();
                var encodedBytes = System.Text.Encoding.UTF8.GetBytes(output);
                output = System.Convert.ToBase64String(encodedBytes);

                // Two random capital letters are prefixed. Extract skips exactly two characters,
                // so the prefix length must stay in step with it.
                char c = (char)('A' + UnityEngine.Random.Range(0, 26));
                output = c + output;

                c = (char)('A' + UnityEngine.Random.Range(0, 26));
                output = c + output;

                // The local copy is written before checking login, so a best score survives
                // without a server account.
                PlayerPrefs.SetString("Score", output);

                if (Singleton<UserManager>.Instance.IsLogged == false)
                {
                    if (OnScoreRegister != null)
                    {
                        OnScoreRegister();

                    }
                    return;
                }

                // The same encoded string is sent to the cloud script, which is expected to decode
                // it in the same way.
                PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
                {
                    FunctionName = "registerScore",
                    FunctionParameter = output,
                    GeneratePlayStreamEvent = true,
                },
                OnRegisterScoreSuccess,
                OnRegisterScoreFailure);
            }
        }

        /// <summary>
        /// Listeners are notified whatever the cloud script returns. The "score" value it reports
        /// is read but not used.
        /// </summary>
        private void OnRegisterScoreSuccess(ExecuteCloudScriptResult result)
        {
            JsonObject jsonResult = (JsonObject)result.FunctionResult;
            jsonResult.TryGetValue("score", out object score);
            if (OnScoreRegister != null)
            {
                OnScoreRegister();
            }
        }

        /// <summary>
        /// Listeners are notified on failure too, so the end screen never waits on a failed upload.
        /// </summary>
        private void OnRegisterScoreFailure(PlayFabError error)
        {
            GlobalErrors(error);
            if (OnScoreRegister != null)
            {
                OnScoreRegister();
            }
        }

        /// <summary>
        /// Get the best score to the game server.
        /// </summary>
        public void GetBestScore()
        {
            // When not logged in, the best score comes only from PlayerPrefs and is reported
            // synchronously.
            if (Singleton<UserManager>.Instance.IsLogged == false)
            {
                GetLocalBestScore();
                OnScore?.Invoke(_bestScore);
                return;
            }
            PlayFabClientAPI.GetPlayerStatistics(
                new GetPlayerStatisticsRequest { StatisticNames = new List<string> { "Score" } },
                OnGetBestScoreSuccess,
                OnGetBestScoreFailure);
        }

        /// <summary>
        /// An absent key leaves _bestScore at BAD_VALUE, meaning no record yet.
        /// </summary>
        private void GetLocalBestScore()
        {
            string output = PlayerPrefs.GetString("Score", string.Empty);
            if (string.IsNullOrEmpty(output))
            {
                _bestScore = BAD_VALUE;
            }
            else
            {
                _bestScore = Extract(output);
            }
        }

        /// <summary>
        /// If the server has no "Score" statistic, the local record is used instead. Otherwise the
        /// first returned statistic is taken as the score, since only that one was requested.
        /// </summary>
        private void OnGetBestScoreSuccess(GetPlayerStatisticsResult result)
        {
            if (result.Statistics == null || result.Statistics.Count == 0)
            {
                GetLocalBestScore();
            }
            else
            {
                _bestScore = result.Statistics[0].Value;
            }
            OnScore?.Invoke(_bestScore);
        }

        /// <summary>
        /// A failed best-score request falls back on the local record, as a server with no "Score"
        /// statistic does, and raises OnScore.
        /// </summary>
        private void OnGetBestScoreFailure(PlayFabError error)
        {
            GlobalErrors(error);
            GetLocalBestScore();
            OnScore?.Invoke(_bestScore);
        }

        /// <summary>
        /// Get the current player rank.
        /// </summary>
        public void GetRank()
        {
            // Rank needs a logged-in player; otherwise both values are reported as BAD_VALUE.
            if (Singleton<UserManager>.Instance.IsLogged == false)
            {
                _rank = BAD_VALUE;
                _totalPlayers = BAD_VALUE;
                OnRank?.Invoke(_rank, _totalPlayers);
                return;
            }

            PlayFabClientAPI.ExecuteCloudScript(new ExecuteCloudScriptRequest
            {
                FunctionName = "rank",
                GeneratePlayStreamEvent = true,
            },
            OnGetRankSuccess,
            OnGetRankFailure);
        }

        /// <summary>
        /// Both "rank" and "total" must be found; otherwise the rank is unknown.
        /// </summary>
        private void OnGetRankSuccess(ExecuteCloudScriptResult result)
        {
            JsonObject jsonResult = (JsonObject)result.FunctionResult;
            bool found = jsonResult.TryGetValue("rank", out object rank);
            found &= jsonResult.TryGetValue("total", out object total);

            if (found)
            {
                int r = Convert.ToInt32(rank);
                int t = Convert.ToInt32(total);
                // A rank and total of 0 and 0 are treated as no ranking data.
                if (r == 0 && t == 0)
                {
                    _rank = BAD_VALUE;
                    _totalPlayers = BAD_VALUE;
                }
                else
                {
                    // The server rank is zero-based, so it is shifted for display. For example a
                    // server rank of 0 shows as rank 1.
                    _rank = r + 1;
                    _totalPlayers = t;
                }
            }
            else
            {
                _rank = BAD_VALUE;
                _totalPlayers = BAD_VALUE;
            }


            OnRank?.Invoke(_rank, _totalPlayers);
        }

        private void OnGetRankFailure(PlayFabError error)
        {
            GlobalErrors(error);

            _rank = BAD_VALUE;
            _totalPlayers = BAD_VALUE;
            OnRank?.Invoke(BAD_VALUE, BAD_VALUE);
        }

        /// <summary>
        /// A ServiceUnavailable error triggers a fresh login attempt. Other errors are ignored
        /// here.
        /// </summary>
        private void GlobalErrors(PlayFabError error)
        {
            switch (error.Error)
            {
                case PlayFabErrorCode.ServiceUnavailable:
                    if (error.Error == PlayFabErrorCode.ServiceUnavailable)
                    {
                        Singleton<UserManager>.Instance.Login();
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The bad value for Rank, TotalPlayers and Score.
        /// </summary>
        public static readonly int BAD_VALUE = ~0;
    }
}
