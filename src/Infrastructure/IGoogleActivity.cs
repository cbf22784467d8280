using System;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;

namespace Belberel.Social.Google.XF.Droid.Infrastructure
{
    /// <summary>
    /// Implemented by the hosting activity so renderers can share one sign-in client and receive
    /// sign-in results, which Android delivers only to the activity.
    /// </summary>
    public interface IGoogleActivity
    {
        /// <summary>
        /// Gets or sets client that is to be used during authentication with Google.
        /// This holds all the information including the clientId.
        /// </summary>
        GoogleApiClient GoogleSignInClient { get; set; }

        /// <summary>
        /// Gets or sets an action that will be run in <see cref="Activity.OnActivityResult"/>.
        /// This is used for android to tell us what happened when the async task returned.
        /// </summary>
        Action<int, Result, Intent> ActivityResult { get; set; }
    }
}
