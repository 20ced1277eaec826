using SelvoRa.Misc;
using SelvoRa.Score;
using System.Globalization;
using TMPro;
using UnityEngine;
using static SelvoRa.UI.Menu.AnimatedMenu;

namespace SelvoRa.UI.Screen
{
    /// <summary>
    /// A ApplicationScreen class.
    /// </summary>
    public class ApplicationScreen : AScreen
    {
        #region Private members

        /// <summary>
        /// The mainMenu.
        /// </summary>
        [SerializeField, Tooltip("The main menu.")]
        private Menu.DefaultMenu _mainMenu = null;
        /// <summary>
        /// The rank and record menu.
        /// </summary>
        [SerializeField, Tooltip("The rank and record menu.")]
        private Menu.AnimatedMenu _rankAndRecordMenu = null;
        /// <summary>
        /// The loading menu.
        /// </summary>
        [SerializeField, Tooltip("The loading menu.")]
        private Menu.AnimatedMenu _loadingMenu = null;
        /// <summary>
        /// The ui element to show the title.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the title.")]
        private TMP_Text _titleText = null;
        /// <summary>
        /// The ui element to show the score.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the score.")]
        private TMP_Text _recordText = null;
        /// <summary>
        /// The ui element to show the rank.
        /// </summary>
        [SerializeField, Tooltip("The ui element to show the rank.")]
        private TMP_Text _rankText = null;

        #endregion

        /// <summary>
        /// Shows the loading panel alongside the main menu until rank and record arrive.
        /// </summary>
        protected override void ShowProtected()
        {
            _loadingMenu.Show();
            _mainMenu.Show();
        }

        protected override void HideProtected()
        {
            _mainMenu.Hide();
        }

        /// <summary>
        /// OnPlayButtonClick callback.
        /// </summary>
        public void OnPlayButtonClick()
        {
            Singleton<ApplicationManager>.Instance.BeginGame();
        }

        /// <summary>
        /// OnBeginGame callback.
        /// </summary>
        public void OnBeginGame()
        {

            // Clears both texts so that SetRank and SetBestScore can tell, next time, whether the
            // other result has arrived.
            _mainMenu.Hide();
            _loadingMenu.gameObject.SetActive(false);
            _rankAndRecordMenu.gameObject.SetActive(false);

            _recordText.text = string.Empty;
            _rankText.text = string.Empty;
        }


        /// <summary>
        /// Set the rank value.
        /// </summary>
        /// <param name="rank">The rank value.</param>
        /// <param name="total">The total players value.</param>
        public void SetRank(int rank, int total)
        {
            // A rank is shown only when both values are known and a best score of at least 1
            // exists.
            if (rank != ScoreManager.BAD_VALUE && total != ScoreManager.BAD_VALUE && Singleton<ScoreManager>.Instance.BestScore >= 1)
            {
                // Uses invariant formatting with a space as the thousands separator. For example
                // 12345 becomes "12 345".
                NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                numberFormat.NumberGroupSeparator = " ";

                string r = rank.ToString("#,0", numberFormat);
                string t = total.ToString("#,0", numberFormat);
                _rankText.text = $"Rank {r} of {t}";
            }
            else
            {
                _rankText.text = "Rank is not available";
            }

            // Rank and record arrive separately. Whichever arrives second swaps the loading panel
            // for the rank-and-record panel.
            if (string.IsNullOrEmpty(_recordText.text) == false)
            {
                _loadingMenu.Hide(_rankAndRecordMenu.Show);
            }
        }

        /// <summary>
        /// Set the best score value.
        /// </summary>
        /// <param name="bestScore">The best score value.</param>
        public void SetBestScore(int bestScore)
        {
            if (bestScore != ScoreManager.BAD_VALUE && bestScore != 0)
            {
                NumberFormatInfo numberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
                numberFormat.NumberGroupSeparator = " ";

                string b = bestScore.ToString("#,0", numberFormat);
                _recordText.text = $"Record {b}";
            }
            else
            {
                _recordText.text = "There's no record";
                // With no record, a known rank is replaced by the unavailable message.
                if(Singleton<ScoreManager>.Instance.Rank != ScoreManager.BAD_VALUE && Singleton<ScoreManager>.Instance.TotalPlayer != ScoreManager.BAD_VALUE)
                {
                    _rankText.text = "Rank is not available";
                }
            }

            if (string.IsNullOrEmpty(_rankText.text) == false)
            {
                _loadingMenu.Hide(_rankAndRecordMenu.Show);
            }
        }
    }
}
