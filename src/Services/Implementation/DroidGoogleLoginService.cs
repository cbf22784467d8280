/*
 * Signs the user out of Google on Android for the social login abstraction. The constructor reads
 * the web client id from the "ClientId" entry of the Authentication.External.DefaultGoogleConfig
 * setting. LogoutAsync signs out through the activity's shared GoogleApiClient when one exists;
 * otherwise it uses a temporary auto-managed client and tears that client down afterwards.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Android.Gms.Common.Apis;
using AndroidX.Fragment.App;
using Android.Gms.Auth.Api;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Util;
using Belberel.Social.Abstractions.Services;
using Belberel.Social.Google.XF.Droid.Infrastructure;

namespace Belberel.Social.Google.XF.Droid.Services.Implementation
{
    public class DroidGoogleLoginService: Java.Lang.Object, ISocialLoginService, GoogleApiClient.IOnConnectionFailedListener
    {
        private string webClientId;

        public DroidGoogleLoginService(ISocialSettingsAdapter settingsManager)
        {
            var googleConfig = settingsManager.GetSetting<System.Collections.Generic.Dictionary<string, object>>("Authentication.External.DefaultGoogleConfig");
            if (googleConfig != null)
            {
                // A missing key or a non-string value leaves webClientId null, which makes
                // LogoutAsync return false.
                googleConfig.TryGetValue("ClientId", out var clientId);
                if (clientId is string webClientKey)
                {
                    this.webClientId = webClientKey;
                }
            }               
        }
        public async Task<bool>LogoutAsync()
        {
            try
            {
                var currentActivity = Xamarin.Essentials.Platform.CurrentActivity;
                // Returns false when the current activity isn't a FragmentActivity, which
                // EnableAutoManage requires.
                if (currentActivity is FragmentActivity activity)
                {
                    if (string.IsNullOrEmpty(webClientId))
                        return false;

                    var gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                        .RequestIdToken(webClientId)
                        .RequestEmail()
                        .Build();

                    // An activity allows one auto-managed client: reuse its sign-in button's.
                    var sharedClient = (activity as IGoogleActivity)?.GoogleSignInClient;
                    var apiClient = sharedClient ?? new GoogleApiClient.Builder(activity)
                        .EnableAutoManage(activity, this)
                        .AddApi(Auth.GOOGLE_SIGN_IN_API, gso)
                        .Build();
                   
                    // The sign-out status isn't inspected; reaching the next line counts as
                    // success.
                    await Auth.GoogleSignInApi.SignOut(apiClient);
                    // The button keeps its client for its next sign-in.
                    if (apiClient == sharedClient)
                        return true;
                    // The temporary client leaves the activity's auto-management and disconnects,
                    // so a later logout can register its own client again.
                    apiClient.StopAutoManage(activity);
                    apiClient.Disconnect();

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // Any failure, including building the client, is logged and reported as false
                // instead of being thrown.
                Log.Error("GoogleService",e.ToString());
                return false;
            }
        }

        /// <summary>
        /// This handler only logs, so connection failures of the temporary client never reach the
        /// caller.
        /// </summary>
        public void OnConnectionFailed(ConnectionResult result)
        {
            Log.Error("GoogleService", result.ErrorMessage);
        }
    }
}
