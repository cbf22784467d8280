// Stand-in for Google Play services sign-in (Xamarin.GooglePlayServices.Auth and .Base), a sign-in
// service that can't be had here: a plain stand-in device whose sign-in screen signs in its account.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common;
using Android.Gms.Common.Api.Internal;
using Android.Gms.Common.Apis;
using AndroidX.Fragment.App;

namespace Android.Gms.Common.Api.Internal
{
    public static class StandInDevice
    {
        // The device's Google account; none means the user backs out of the sign-in screen.
        public static string Account { get; set; }
        // Set where the device's Play services can't be reached.
        public static ConnectionResult ConnectionFailure { get; set; }
        public static string SignedInAccount { get; internal set; }
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult
    {
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api
    {
    }

    public class Statuses
    {
        public int StatusCode { get; internal set; }
        public string StatusMessage { get; internal set; }
    }

    public class GoogleApiClient
    {
        internal string WebClientId;
        static readonly HashSet<FragmentActivity> AutoManaged = new HashSet<FragmentActivity>();

        public interface IOnConnectionFailedListener
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        public class Builder
        {
            readonly GoogleApiClient client = new GoogleApiClient();
            IOnConnectionFailedListener listener;
            FragmentActivity activity;
            public Builder(Context context)
            {
            }
            public Builder EnableAutoManage(FragmentActivity activity, IOnConnectionFailedListener listener)
            {
                this.activity = activity;
                this.listener = listener;
                return this;
            }
            public Builder AddApi(Api api, GoogleSignInOptions options)
            {
                client.WebClientId = options.WebClientId;
                return this;
            }
            public GoogleApiClient Build()
            {
                if (activity != null && !AutoManaged.Add(activity))
                {
                    throw new InvalidOperationException("Already managing a client");
                }
                // A set connection failure reaches the listener at once inside Build, unlike Play
                // services, where failures are reported after the client starts connecting.
                if (listener != null && StandInDevice.ConnectionFailure != null)
                {
                    listener.OnConnectionFailed(StandInDevice.ConnectionFailure);
                }
                return client;
            }
        }

        public void StopAutoManage(FragmentActivity activity) => AutoManaged.Remove(activity);

        /// <summary>
        /// Disconnect does nothing in this stub, unlike Play services, where it closes the client's
        /// connection.
        /// </summary>
        public void Disconnect()
        {
        }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions
    {
        public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions();
        internal string WebClientId;

        public class Builder
        {
            readonly GoogleSignInOptions options = new GoogleSignInOptions();
            /// <summary>
            /// Copies only the web client id from the given options, unlike Play services, whose
            /// builder copies all of them.
            /// </summary>
            public Builder(GoogleSignInOptions options) => this.options.WebClientId = options.WebClientId;
            public Builder RequestIdToken(string webClientId)
            {
                options.WebClientId = webClientId;
                return this;
            }
            /// <summary>
            /// RequestEmail adds nothing to the options here, unlike Play services, which asks for
            /// the account's email address.
            /// </summary>
            public Builder RequestEmail() => this;
            public GoogleSignInOptions Build() => options;
        }
    }

    public class GoogleSignInAccount
    {
        public string IdToken { get; internal set; }
    }

    public class GoogleSignInResult
    {
        public bool IsSuccess => SignInAccount != null;
        public GoogleSignInAccount SignInAccount { get; internal set; }
        public Statuses Status { get; internal set; }
    }

    public class GoogleSignInApi
    {
        public Intent GetSignInIntent(GoogleApiClient client)
        {
            var intent = new Intent { Start = SignInScreen };
            intent.Extras["ClientId"] = client.WebClientId;
            return intent;
        }

        static (Result, Intent) SignInScreen(Intent intent)
        {
            var data = new Intent();
            if (StandInDevice.Account == null)
            {
                return (Result.Canceled, data);
            }
            StandInDevice.SignedInAccount = StandInDevice.Account;
            data.Extras["IdToken"] = intent.Extras["ClientId"] + ":" + StandInDevice.Account;
            return (Result.Ok, data);
        }

        public GoogleSignInResult GetSignInResultFromIntent(Intent data) => data.Extras.TryGetValue("IdToken", out var idToken)
            ? new GoogleSignInResult { SignInAccount = new GoogleSignInAccount { IdToken = idToken } }
            : new GoogleSignInResult { Status = new Statuses { StatusCode = 12501, StatusMessage = "SIGN_IN_CANCELLED" } };

        public Task<Statuses> SignOut(GoogleApiClient client)
        {
            StandInDevice.SignedInAccount = null;
            return Task.FromResult(new Statuses());
        }
    }
}

namespace Android.Gms.Auth.Api
{
    public static class Auth
    {
        public static readonly Common.Apis.Api GOOGLE_SIGN_IN_API = new Common.Apis.Api();
        public static readonly GoogleSignInApi GoogleSignInApi = new GoogleSignInApi();
    }
}
