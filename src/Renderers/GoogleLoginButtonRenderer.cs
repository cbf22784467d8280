/*
 * Backs the Xamarin.Forms GoogleLoginButton on Android by replacing its Command with one that
 * launches Google's sign-in activity. The GoogleApiClient is stored on the current activity
 * through IGoogleActivity, is created once and is shared by later renderers. The activity's result
 * hook is pointed at this renderer, which turns the returned sign-in result into a
 * SocialDataContainer for the button's success or error command.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Common.Api.Internal;
using Xamarin.Forms.Platform.Android;
using Android.Gms.Common.Apis;
using AndroidX.Fragment.App;
using Belberel.Social.Abstractions.Data;
using Belberel.Social.Google.XF.Droid.Infrastructure;
using Belberel.Social.XF.Controls;
using Xamarin.Forms;

[assembly: ExportRenderer(typeof(GoogleLoginButton), typeof(Belberel.Social.Google.XF.Droid.Renderers.GoogleLoginButtonRenderer))]

namespace Belberel.Social.Google.XF.Droid.Renderers
{
    public class GoogleLoginButtonRenderer : ButtonRenderer, GoogleApiClient.IOnConnectionFailedListener
    {
        GoogleApiClient googleApiClient;
        private FragmentActivity fragmentActivity;
        /// <summary>
        /// The request code sent with the sign-in intent; OnActivityResult ignores results that
        /// carry any other code.
        /// </summary>
        const int rcSignIn = 9001;
        private GoogleLoginButton googleLoginButtonView;

        public GoogleLoginButtonRenderer(Context context) : base(context) {}

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            
            // There is nothing to wire when the native control isn't built yet or the element is
            // being detached.
            if (Control == null || e.NewElement == null)
            {
                return;
            }

            googleLoginButtonView = e.NewElement as GoogleLoginButton;

            // Without a web client id no ID token can be requested, so the button's Command is
            // left as it was.
            if (googleLoginButtonView != null && !string.IsNullOrEmpty(googleLoginButtonView.WebClientId))
            {
                googleLoginButtonView.Command = new Command(() => {
                    Login();
                });

                fragmentActivity = Xamarin.Essentials.Platform.CurrentActivity as FragmentActivity;
                // If the current activity isn't an IGoogleActivity, googleApiClient stays null and
                // Login silently does nothing.
                if (fragmentActivity is IGoogleActivity googleButtonActivity)
                {
                    // The client is built only once per activity, so later renderers on the same
                    // activity reuse it.
                    if (googleButtonActivity.GoogleSignInClient == null)
                    {
                        googleButtonActivity.GoogleSignInClient = CreateGoogleApiClient(googleLoginButtonView.WebClientId, fragmentActivity);
                    }

                    // This overwrites any earlier handler, so only the most recently attached
                    // button receives sign-in results.
                    googleButtonActivity.ActivityResult = OnActivityResult;
                    googleApiClient = googleButtonActivity.GoogleSignInClient;
                }
            }
        }

        void Login()
        {
            if (fragmentActivity != null && googleApiClient != null)
            {
                var signInIntent = Auth.GoogleSignInApi.GetSignInIntent(googleApiClient);
                fragmentActivity.StartActivityForResult(signInIntent, rcSignIn);
            }
        }

        void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (requestCode == rcSignIn)
            {
                var result = Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                HandleSignInResult(result);
            }
        }

        private GoogleApiClient CreateGoogleApiClient(string webClientId, FragmentActivity activity)
        {
            // Asks for an ID token issued for the given web client id, plus the user's email.
            var gso = new GoogleSignInOptions
                .Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestIdToken(webClientId)
                .RequestEmail()
                .Build();

            // Auto-management ties the connection to the activity's lifecycle and routes
            // connection failures to this renderer's OnConnectionFailed.
            return new GoogleApiClient.Builder(activity)
                .EnableAutoManage(activity, this)
                .AddApi(Auth.GOOGLE_SIGN_IN_API, gso)
                .Build();
        }

        public void HandleSignInResult(GoogleSignInResult result)
        {
            // Both outcomes carry Service=Google; only success adds GoogleToken, holding the
            // account's ID token.
            var containerData = new Dictionary<string, string>();
            containerData.Add("Service", "Google");
                        
            if (result.IsSuccess)
            {
                containerData.Add("GoogleToken", result.SignInAccount.IdToken);
                googleLoginButtonView?.OnSuccessCommand?.Execute(new SocialDataContainer(true, containerData));
                return;
            }

            // When Status is null, the error code falls back to 999 and the message is null.
            googleLoginButtonView?.OnErrorCommand?.Execute(new SocialDataContainer(false, containerData)
            {
                Code = result.Status?.StatusCode ?? 999,
                Message = result.Status?.StatusMessage
            });
        }

        /// <summary>
        /// Logs the connection failure of the auto-managed client and passes its error code and
        /// message to the button's error command.
        /// </summary>
        public void OnConnectionFailed(ConnectionResult result)
        {
            Android.Util.Log.Error("GoogleService", result.ErrorMessage);

            var containerData = new Dictionary<string, string>();
            containerData.Add("Service", "Google");

            googleLoginButtonView?.OnErrorCommand?.Execute(new SocialDataContainer(false, containerData)
            {
                Code = result?.ErrorCode ?? 999,
                Message = result?.ErrorMessage
            });
        }
    }
}
