using PlayFab;
using PlayFab.ClientModels;
using SelvoRa.Misc;
using UnityEngine;

namespace SelvoRa
{
    /// <summary>
    /// Logs the player in to PlayFab with the device's id, creating the account when missing.
    /// </summary>
    public class UserManager : Singleton<UserManager>
    {
        /// <summary>
        /// A LoginEvent delegate.
        /// </summary>
        /// <param name="connected">Whether the player is logged in.</param>
        public delegate void LoginEvent(bool connected);

        /// <summary>
        /// Raised when a login attempt completes, with or without success.
        /// </summary>
        public LoginEvent OnLogin;

        private bool _isLogged = false;
        private bool _isLogging = false;

        public bool IsLogged => _isLogged;

        public void Login()
        {
            _isLogging = true;

            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest
            {
                CustomId = SystemInfo.deviceUniqueIdentifier,
                CreateAccount = true,
            },
            OnLoginSuccess,
            OnLoginFailure);
        }

        /// <summary>
        /// Starts a login attempt now, unless logged in or one is under way; OnLogin is raised
        /// when it completes.
        /// </summary>
        public void TryNow()
        {
            if (_isLogged || _isLogging)
            {
                return;
            }

            Login();
        }

        private void OnLoginSuccess(LoginResult result)
        {
            _isLogged = true;
            EndLogin();
        }

        private void OnLoginFailure(PlayFabError error)
        {
            EndLogin();
        }

        private void EndLogin()
        {
            _isLogging = false;
            OnLogin?.Invoke(_isLogged);
        }
    }
}
