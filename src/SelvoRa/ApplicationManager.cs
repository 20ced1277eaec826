/*
 * Boots the app and runs the main menu around it. Start initializes the Google ads SDK and
 * tutorial state, asks UserManager to log in, then calls StartApplication. StartApplication
 * fetches the best score and rank, starts Unity Ads, loads a top banner and shows the screen.
 * Score requests go out at once if the user is already logged in; otherwise they wait for the
 * OnLogin callback. Each score and rank handler removes itself after its first result, so each
 * request updates the screen once. BeginGame destroys the banner and hands control to GameManager.
 */
using UnityEngine;
using SelvoRa.Misc;
using SelvoRa.Colors;
using GoogleMobileAds.Api;
using SelvoRa.Score;
using SelvoRa.UI;
using SelvoRa.UI.Screen;

namespace SelvoRa
{
    public class ApplicationManager : Singleton<ApplicationManager>
    {
        private readonly string UNITY_ADS_GAME_ID = "YOUR_UNITY_ADS_GAME_ID";
        private readonly string GOOGLE_ADS_APP_ID = "YOUR_GOOGLE_ADS_APP_ID";
        private readonly string GOOGLE_ADS_UNIT_ID = "YOUR_GOOGLE_ADS_UNIT_ID";
        /// <summary>
        /// Created by InitializeAndShowGoogleAds and destroyed by CleanGoogleAds, so BeginGame
        /// expects StartApplication to have run first.
        /// </summary>
        private BannerView _bannerView = null;

        [SerializeField, Tooltip("The associated UI controller.")]
        private ApplicationScreen _applicationScreen = null;

        #region MonoBehaviour
        /// <summary>
        /// Login is requested before StartApplication because GetPlayerInformations checks IsLogged
        /// to choose between asking for scores now and waiting for login.
        /// </summary>
        private void Start()
        {
            MobileAds.Initialize(GOOGLE_ADS_APP_ID);

            Tutorial.Initialize();
            
            Singleton<UserManager>.Instance.Login();
            
            StartApplication();
        }
        #endregion

        /// <summary>
        /// Each call builds a new banner and may subscribe the score handlers again; those handlers
        /// remove themselves once they fire.
        /// </summary>
        public void StartApplication()
        {
            GetPlayerInformations();

            UnityEngine.Advertisements.Advertisement.Initialize(UNITY_ADS_GAME_ID);

            InitializeAndShowGoogleAds();

            _applicationScreen.Show();
        }

        private void InitializeAndShowGoogleAds()
        {
            _bannerView = new BannerView(GOOGLE_ADS_UNIT_ID, AdSize.Banner, AdPosition.Top);

            AdRequest request = new AdRequest.Builder().Build();
            _bannerView.LoadAd(request);
        }

        private void CleanGoogleAds()
        {
            _bannerView.Destroy();
        }

        public void BeginGame()
        {
            // Removing a handler that was never added does nothing, so this works whether or not a
            // login was still pending, and a late login cannot start score requests during play.
            Singleton<UserManager>.Instance.OnLogin -= OnLogin;

            CleanGoogleAds();

            _applicationScreen.OnBeginGame();

            Singleton<GameManager>.Instance.StartGame();
        }

        private void GetPlayerInformations()
        {
            if (Singleton<UserManager>.Instance.IsLogged)
            {
                Singleton<ScoreManager>.Instance.OnScore += OnGetBestScore;
                Singleton<ScoreManager>.Instance.OnRank += OnGetRank;

                Singleton<ScoreManager>.Instance.GetBestScore(); // Must be launched after the account login.
                Singleton<ScoreManager>.Instance.GetRank();
            }
            else
            {
                // The user is not logged in yet, so score requests are deferred until OnLogin
                // fires after this retry.
                Singleton<UserManager>.Instance.OnLogin += OnLogin;
                Singleton<UserManager>.Instance.TryNow();
            }
        }

        private void OnLogin(bool connected)
        {
            // The handler unsubscribes itself so it runs once, and it runs whatever value
            // connected carries.
            Singleton<UserManager>.Instance.OnLogin -= OnLogin;

            Singleton<ScoreManager>.Instance.OnScore += OnGetBestScore;
            Singleton<ScoreManager>.Instance.OnRank += OnGetRank;

            Singleton<ScoreManager>.Instance.GetBestScore(); // Must be launched after the account login.
            Singleton<ScoreManager>.Instance.GetRank();
        }

        public void OnGetBestScore(int bestScore)
        {
            Singleton<ScoreManager>.Instance.OnScore -= OnGetBestScore;

            _applicationScreen.SetBestScore(bestScore);
        }

        public void OnGetRank(int rank, int total)
        {
            Singleton<ScoreManager>.Instance.OnRank -= OnGetRank;

            _applicationScreen.SetRank(rank, total);
        }
    }
}
