using System.Collections.Generic;
using SelvoRa.Effects;
using SelvoRa.Misc;
using SelvoRa.Properties;
using SelvoRa.Score;
using SelvoRa.UI.Screen;
using UnityEngine;
using UnityEngine.Advertisements;

namespace SelvoRa
{
    /// <summary>
    /// Runs a game: its waves and their end, the tutorials, pause, continue, restart and exit.
    /// </summary>
    public class GameManager : Singleton<GameManager>
    {
        /// <summary>
        /// The rewarded video placement.
        /// </summary>
        public const string UNITY_ADS_PLACEMENT_ID = "rewardedVideo";

        [SerializeField, Tooltip("The game ui controller.")]
        private GameScreen _gameScreen = null;

        /// <summary>
        /// Zero-based index of the wave in play.
        /// </summary>
        private int _gameWave = 0;
        /// <summary>
        /// Set by a watched video, so the next wave is the bonus wave.
        /// </summary>
        private bool _bonusWave = false;

        #region Getter/Setter
        public float ScreenBottomMargin => _gameScreen.BottomMargin;
        public float ScreenRightMargin => _gameScreen.RightMargin;
        public int GameWave => _gameWave;
        #endregion

        public void StartGame()
        {
            Singleton<ScoreManager>.Instance.ResetScore();
            _gameWave = 0;
            _bonusWave = false;

            Singleton<ExplosionManager>.Instance.Count = 0;
            Singleton<AttractorManager>.Instance.Count = 0;
            Singleton<DeflectorManager>.Instance.Count = 0;
            Singleton<GravityManager>.Instance.Count = 0;
            Singleton<PointManager>.Instance.Count = 0;

            _gameScreen.Show();
            // The wave starts once its banner is shown.
            _gameScreen.OnWinWave(false);
        }

        public void StartWave()
        {
            _gameScreen.OnStartWave();

            // Past the last wave, the last one is played again.
            List<Wave> waves = Singleton<PropertiesManager>.Instance.GameProperties.Waves;
            Wave wave = _bonusWave ? Singleton<PropertiesManager>.Instance.GameProperties.BonusWave : waves[Mathf.Min(_gameWave, waves.Count - 1)];
            _bonusWave = false;

            Singleton<CircleManager>.Instance.Spawn(wave);
            Singleton<ExplosionManager>.Instance.Supply(wave);
            Singleton<AttractorManager>.Instance.Supply(wave);
            Singleton<DeflectorManager>.Instance.Supply(wave);
            Singleton<GravityManager>.Instance.Supply(wave);
            Singleton<PointManager>.Instance.Supply(wave);
        }

        public void EndWave(bool won)
        {
            if (won)
            {
                // The corrupted circles left behind go with the wave.
                Singleton<CircleManager>.Instance.Clean();
                _gameWave++;
                _gameScreen.OnWinWave(false);

                return;
            }

            _gameScreen.OnLooseWave();

            Singleton<ScoreManager>.Instance.OnScoreRegister += OnScoreRegister;
            Singleton<ScoreManager>.Instance.RegisterScore();
        }

        private void OnScoreRegister()
        {
            Singleton<ScoreManager>.Instance.OnScoreRegister -= OnScoreRegister;

            _gameScreen.OnScoreRegister();

            Singleton<ScoreManager>.Instance.OnRank += OnRank;
            Singleton<ScoreManager>.Instance.GetRank();
        }

        private void OnRank(int rank, int total)
        {
            Singleton<ScoreManager>.Instance.OnRank -= OnRank;

            _gameScreen.OnGetRank(rank, total);
        }

        /// <summary>
        /// The game is lost when no explosion and no point is left, in supply or in play, while a
        /// regular circle is still in play.
        /// </summary>
        public void IsTheGameLost()
        {
            if (Singleton<ExplosionManager>.Instance.Count == 0 && Singleton<ExplosionManager>.Instance.Spawned == 0
                && Singleton<PointManager>.Instance.Count == 0 && Singleton<PointManager>.Instance.Spawned == 0
                && Singleton<CircleManager>.Instance.SpawnedCircles >= 1)
            {
                EndWave(false);
            }
        }

        #region Tutorial
        public void TriggerTutorial(Tutorial.Type type)
        {
            Pause();
            _gameScreen.ShowTutorial(type);
        }

        public void OnCloseTutorial(Tutorial.Type type)
        {
            Tutorial.Watched(type);
            Resume();
        }
        #endregion

        #region Menu
        public void Pause()
        {
            Time.timeScale = 0f;
        }

        public void Resume()
        {
            Time.timeScale = 1f;
        }

        /// <summary>
        /// Shows the rewarded video; a video watched to the end gives the bonus wave.
        /// </summary>
        public void Continue()
        {
            _gameScreen.OnShowAds();

            Advertisement.Show(UNITY_ADS_PLACEMENT_ID, new ShowOptions { resultCallback = OnAdsResult });
        }

        private void OnAdsResult(ShowResult result)
        {
            _gameScreen.OnEndAds();

            if (result == ShowResult.Finished)
            {
                // The circles in play stay for the bonus wave.
                _bonusWave = true;
                _gameScreen.OnWinWave(true);
            }
            else
            {
                EndWave(false);
            }
        }

        public void Restart()
        {
            Clean();
            StartGame();
        }

        public void Exit()
        {
            Clean();
            Resume();
            _gameScreen.OnExit();

            Singleton<ApplicationManager>.Instance.StartApplication();
        }

        private void Clean()
        {
            Singleton<CircleManager>.Instance.Clean();
            Singleton<ExplosionManager>.Instance.Clean();
            Singleton<AttractorManager>.Instance.Clean();
            Singleton<DeflectorManager>.Instance.Clean();
            Singleton<GravityManager>.Instance.Clean();
            Singleton<PointManager>.Instance.Clean();
        }
        #endregion
    }
}
