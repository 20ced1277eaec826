/*
 * Drives the in-game UI: score, pause, wave, end, rank, loading, ads and tutorial menus, plus two
 * cached screen margins. Most public methods are callbacks that forward to GameManager or
 * ScoreManager, or format their values for display. Numbers are formatted with the invariant
 * culture and a space as group separator. The end of a wave runs in order: OnLooseWave shows the
 * end and loading menus, and OnGetRank later hides the loading menu and then shows the rank menu.
 * Tutorial menus are opened by type, and the open type is kept until it is closed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using SelvoRa.Misc;
using SelvoRa.Score;
using System.Globalization;
using static SelvoRa.UI.Menu.AnimatedMenu;

namespace SelvoRa.UI.Screen
{
    /// <summary>
    /// A GameScreen class.
    /// </summary>
    public class GameScreen : AScreen
    {
        #region Private members

        /// <summary>
        /// The game menu.
        /// </summary>
        [Header("Menu")]
        [SerializeField, Tooltip("The game menu.")]
        private Menu.DefaultMenu _gameMenu = null;
        /// <summary>
        /// The pauseMenu.
        /// </summary>
        [SerializeField, Tooltip("The pause menu.")]
        private Menu.DefaultMenu _pauseMenu = null;
        /// <summary>
        /// The wave menu.
        /// </summary>
        [SerializeField, Tooltip("The wave menu.")]
        private Menu.AnimatedMenu _waveMenu = null;
        /// <summary>
        /// The end menu.
        /// </summary>
        [SerializeField, Tooltip("The end menu.")]
        private Menu.AnimatedMenu _endMenu = null;
        /// <summary>
        /// The rank menu.
        /// </summary>
        [SerializeField, Tooltip("The rank menu.")]
        private Menu.AnimatedMenu _rankMenu = null;
        /// <summary>
        /// The loading menu.
        /// </summary>
        [SerializeField, Tooltip("The loading menu.")]
        private Menu.AnimatedMenu _loadingMenu = null;
        /// <summary>
        /// The ads blocking menu.
        /// </summary>
        [SerializeField, Tooltip("The ads blocking menu.")]
        private Menu.DefaultMenu _AdsMenu = null;

        /// <summary>
        /// The explosion tutorial.
        /// </summary>
        [Header("Tutorials")]
        [SerializeField, Tooltip("The explosion tutorial.")]
        private Menu.DefaultMenu _explosionTutorial = null;
        /// <summary>
        /// The attractor tutorial.
        /// </summary>
        [SerializeField, Tooltip("The attractor tutorial.")]
        private Menu.DefaultMenu _attractorTutorial = null;
        /// <summary>
        /// The gravity tutorial.
        /// </summary>
        [SerializeField, Tooltip("The gravity tutorial.")]
        private Menu.DefaultMenu _gravityTutorial = null;
        /// <summary>
        /// The point tutorial.
        /// </summary>
        [SerializeField, Tooltip("The point tutorial.")]
        private Menu.DefaultMenu _pointTutorial = null;
        /// <summary>
        /// The deflector tutorial.
        /// </summary>
        [SerializeField, Tooltip("The deflector tutorial.")]
        private Menu.DefaultMenu _deflectorTutorial = null;


        /// <summary>
        /// The RectTransform used for the bottom margin.
        /// </summary>
        [Header("UI Margin")]
        [SerializeField, Tooltip("The RectTransform used for the bottom margin.")]
        private RectTransform _bottomRectMargin = null;
        /// <summary>
        /// The RectTransform used for the right margin.
        /// </summary>
        [SerializeField, Tooltip("The RectTransform used for the right margin.")]
        private RectTransform _rightRectMargin = null;

        /// <summary>
        /// The Text used to display the wave number.
        /// </summary>
        [Header("Texts")]
        [SerializeField, Tooltip("The Text used to display the wave number.")]
        private TMP_Text _waveText = null;
        /// <summary>
        /// The ui element to show the score.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the score.")]
        private TMP_Text _currentScoreText = null;
        /// <summary>
        /// The ui element to show the score.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the score.")]
        private TMP_Text _scoreText = null;
        /// <summary>
        /// The ui element to show the rank.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the rank.")]
        private TMP_Text _rankText = null;
        /// <summary>
        /// The ui element to show the highscore.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the highscore.")]
        private TMP_Text _highScoreText = null;

        /// <summary>
        /// The ui button to continue.
        /// </summary>
        [Header("Buttons")]
        [SerializeField, Tooltip("The ui button to continue.")]
        private GameObject _continueButton = null;

        /// <summary>
        /// The effects toggle goup.
        /// </summary>
        [Header("Effects")]
        [SerializeField, Tooltip("The effects toggle group.")]
        private ToggleGroup _effectToggleGroup = null;

        /// <summary>
        /// ~0 is -1 as an int and is stored as -1f; it marks a margin not yet measured, so each
        /// property measures on first read and caches the value.
        /// </summary>
        private float _bottomMargin = ~0;
        private float _rightMargin = ~0;

        /// <summary>
        /// Holds the type of the open tutorial so OnCloseTutorialClick knows which menu to hide; it
        /// is None when none is open.
        /// </summary>
        private Tutorial.Type _tutorial;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the bottom margin of the screen space.
        /// </summary>
        public float BottomMargin
        {
            get
            {
                // Measured on first read and cached, so later changes to the margin RectTransform
                // are not seen unless the value is still -1.
                if (_bottomMargin == ~0)
                {
                    _bottomMargin = RectTransformToScreenSpace(_bottomRectMargin).height;
                }
                return _bottomMargin;
            }
        }

        /// <summary>
        /// Gets the right margin of the screen space.
        /// </summary>
        public float RightMargin
        {
            get
            {
                // Same lazy caching as BottomMargin, using the width instead of the height.
                if (_rightMargin == ~0)
                {
                    _rightMargin = RectTransformToScreenSpace(_rightRectMargin).width;
                }

                return _rightMargin;
            }
        }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// The rect's size is scaled by lossyScale and placed with the transform's position at its
        /// centre. For example, a 200×100 rect at scale 0.5 becomes 100×50, and at position (300,
        /// 400) its Rect starts at (250, 375).
        /// </summary>
        private Rect RectTransformToScreenSpace(RectTransform rectTransform)
        {
            Vector2 size = Vector2.Scale(rectTransform.rect.size, rectTransform.lossyScale);
            return new Rect((Vector2)rectTransform.position - (size * 0.5f), size);
        }

        protected override void ShowProtected()
        {
            _gameMenu.Show();
        }

        protected override void HideProtected()
        {
            _gameMenu.Hide();
        }

        /// <summary>
        /// Set the current score.
        /// </summary>
        public void UpdateScore(int score)
        {
            // With no score text assigned the score is not shown, and the method returns without
            // error.
            if (_currentScoreText != null)
            {
                // A clone is changed because the invariant culture's own NumberFormatInfo is
                // read-only; with "#,0", 12345 prints as "12 345".
                NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                numberFormat.NumberGroupSeparator = " ";

                string c = score.ToString("#,0", numberFormat);
                _currentScoreText.text = c;
            }
        }
        #endregion

        #region UI Callback

        /// <summary>
        /// OnPauseButtonClick callback.
        /// </summary>
        public void OnPauseButtonClick()
        {
            // The pause menu is shown first, then GameManager is told to pause.
            _pauseMenu.Show();
            Singleton<GameManager>.Instance.Pause();
        }

        /// <summary>
        /// OnResumeButtonClick callback.
        /// </summary>
        public void OnResumeButtonClick()
        {
            _pauseMenu.Hide();
            Singleton<GameManager>.Instance.Resume();
        }

        /// <summary>
        /// OnExitButtonClick callback.
        /// </summary>
        public void OnExitButtonClick()
        {
            Singleton<GameManager>.Instance.Exit();
        }

        /// <summary>
        /// OnExit callback.
        /// </summary>
        public void OnExit()
        {
            // Effect toggles are switched off before leaving, so the next game starts with none
            // selected.
            _effectToggleGroup.SetAllTogglesOff();
            _pauseMenu.Hide();
            _gameMenu.Hide();
        }

        public void OnWinWave(bool isBonus)
        {
            // Toggles are cleared between waves, as when exiting.
            _effectToggleGroup.SetAllTogglesOff();

            if (isBonus)
            {
                _waveText.text = "Bonus Wave";
            }
            else
            {
                // The label is GameWave + 1, so a GameWave of 2 shows "Wave 3".
                _waveText.text = "Wave " + (Singleton<GameManager>.Instance.GameWave + 1);
            }

            // StartWave is passed as the shown callback, so GameManager starts the wave only after
            // the wave menu's show finishes and OnShown runs.
            _waveMenu.Show(Singleton<GameManager>.Instance.StartWave);
        }

        /// <summary>
        /// OnStartWave callback.
        /// </summary>
        public void OnStartWave()
        {
            _waveMenu.Hide();
        }

        /// <summary>
        /// OnLooseWave callback.
        /// </summary>
        public void OnLooseWave()
        {
            // The continue button is set before the end menu appears, so it is never seen in a
            // stale state.
            SetActiveContinueButton();
            _endMenu.Show();
            // The loading menu stays up until OnGetRank hides it.
            _loadingMenu.Show();
        }

        private void SetActiveContinueButton()
        {
            // The button is shown only when Unity Ads is initialized and the placement in
            // GameManager.UNITY_ADS_PLACEMENT_ID is ready.
            _continueButton.SetActive(Advertisement.isInitialized && Advertisement.IsReady(GameManager.UNITY_ADS_PLACEMENT_ID));
        }

        /// <summary>
        /// OnScoreRegister callback.
        /// </summary>
        public void OnScoreRegister()
        {
            // Reads Score, IsHighScore and BestScore from ScoreManager, so it gives current
            // results only after RegisterScore has set them.
            NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
            numberFormat.NumberGroupSeparator = " ";

            string s = Singleton<ScoreManager>.Instance.Score.ToString("#,0", numberFormat);
            _scoreText.text = $"Score {s}";

            if (Singleton<ScoreManager>.Instance.IsHighScore)
            {
                _highScoreText.fontSize = 128f;
                _highScoreText.text = "New record !";
            }
            else
            {
                // Points still needed are best minus score plus one, since tying the record is not
                // a new record; best 10 and score 7 give "4 points before record", and a tie gives
                // "1 point before record".
                int i = Singleton<ScoreManager>.Instance.BestScore - Singleton<ScoreManager>.Instance.Score;
                i++;
                _highScoreText.fontSize = 64f;
                // Without a record (BAD_VALUE) a zero score would count 0 points, so 1 is shown.
                if (Singleton<ScoreManager>.Instance.BestScore == ScoreManager.BAD_VALUE)
                {
                    i = 1;
                }
                _highScoreText.text = $"{i} point{(i > 1 ? "s" : string.Empty)} before record";
            }
        }

        /// <summary>
        /// OnGetRank callback.
        /// </summary>
        public void OnGetRank(int rank, int total)
        {
            // If either value is BAD_VALUE the rank line is cleared and hidden instead of showing
            // a bad number.
            if (rank != ScoreManager.BAD_VALUE && total != ScoreManager.BAD_VALUE)
            {
                NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                numberFormat.NumberGroupSeparator = " ";

                string r = rank.ToString("#,0", numberFormat);
                string t = total.ToString("#,0", numberFormat);
                _rankText.text = $"Rank {r} of {t}";
                _rankText.gameObject.SetActive(true);
            }
            else
            {
                _rankText.text = string.Empty;
                _rankText.gameObject.SetActive(false);
            }

            // The rank menu's Show is passed as the hidden callback, so it opens only after the
            // loading menu finishes hiding.
            _loadingMenu.Hide(_rankMenu.Show);
        }

        public void OnContinueClick()
        {
            // GameManager continues the game first, then the end menu starts hiding.
            Singleton<GameManager>.Instance.Continue();
            _endMenu.Hide();
        }

        /// <summary>
        /// OnRestartClick callback.
        /// </summary>
        public void OnRestartClick()
        {
            Singleton<GameManager>.Instance.Restart();
            _endMenu.Hide();
        }

        /// <summary>
        /// OnShowAds callback.
        /// </summary>
        public void OnShowAds()
        {
            _AdsMenu.Show();
        }

        /// <summary>
        /// OnEndAds callback.
        /// </summary>
        public void OnEndAds()
        {
            _AdsMenu.Hide();
        }
        #endregion

        #region Tutorial Callbacks

        public void ShowTutorial(Tutorial.Type type)
        {
            // None returns at once and leaves any tutorial already stored in _tutorial unchanged.
            if (type == Tutorial.Type.None)
            {
                return;
            }

            _tutorial = type;

            // Only a single flag matches a case; a combined value such as Explosion | Gravity is
            // still stored, but no tutorial menu is shown.
            switch (_tutorial)
            {
                case Tutorial.Type.Explosion:
                    _explosionTutorial.Show();
                    break;
                case Tutorial.Type.Attractor:
                    _attractorTutorial.Show();
                    break;
                case Tutorial.Type.Gravity:
                    _gravityTutorial.Show();
                    break;
                case Tutorial.Type.Point:
                    _pointTutorial.Show();
                    break;
                case Tutorial.Type.Deflector:
                    _deflectorTutorial.Show();
                    break;
                default:
                    break;
            }
        }

        public void OnCloseTutorialClick()
        {
            switch (_tutorial)
            {
                case Tutorial.Type.Explosion:
                    _explosionTutorial.Hide();
                    break;
                case Tutorial.Type.Attractor:
                    _attractorTutorial.Hide();
                    break;
                case Tutorial.Type.Gravity:
                    _gravityTutorial.Hide();
                    break;
                case Tutorial.Type.Point:
                    _pointTutorial.Hide();
                    break;
                case Tutorial.Type.Deflector:
                    _deflectorTutorial.Hide();
                    break;
                default:
                    break;
            }

            // GameManager gets the closed type before _tutorial is reset to None, and it is called
            // even when no case matched.
            Singleton<GameManager>.Instance.OnCloseTutorial(_tutorial);
            _tutorial = Tutorial.Type.None;
        }
        #endregion
    }
}
