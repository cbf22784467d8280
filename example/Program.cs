// The app's part. Usage: dotnet run --project example -- WEB_CLIENT_ID [ACCOUNT]
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Common.Api.Internal;
using Android.Gms.Common.Apis;
using Android.OS;
using AndroidX.Fragment.App;
using Autofac;
using Belberel.Social.Abstractions.Data;
using Belberel.Social.Abstractions.Services;
using Belberel.Social.Google.XF.Droid.AppStart;
using Belberel.Social.Google.XF.Droid.Infrastructure;
using Belberel.Social.XF.Controls;
using Xamarin.Forms;

// With no second argument the account stays null, which makes the sign-in screen cancel, so the
// error command runs instead of the success one.
StandInDevice.Account = args.Length > 1 ? args[1] : null;
var activity = new MainActivity();
activity.OnCreate(new Bundle());
var builder = new ContainerBuilder();
builder.RegisterModule<BelberelSocialGoogleXfDroidModule>();
// args[0] is required, and with no arguments this index throws; the same id goes to the button
// below and to the settings.
builder.RegisterInstance(new Settings(args[0])).As<ISocialSettingsAdapter>();
var container = builder.Build();

var button = new GoogleLoginButton
{
    WebClientId = args[0],
    Command = new Command(() => Console.WriteLine("The button's own command ran")),
    OnSuccessCommand = new Command<SocialDataContainer>(d => Console.WriteLine($"{d.Data["Service"]} token: {d.Data["GoogleToken"]}")),
    OnErrorCommand = new Command<SocialDataContainer>(d => Console.WriteLine($"{d.Data["Service"]} error {d.Code}: {d.Message}"))
};
Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(button, activity);
((IButtonController)button).SendClicked();
Console.WriteLine($"Signed in: {StandInDevice.SignedInAccount ?? "nobody"}");
// Resolved from the root container by the key Google; the tests show it answers true only when a
// client id is set and the current activity is a FragmentActivity.
var signedOut = await container.ResolveKeyed<ISocialLoginService>("Google").LogoutAsync();
Console.WriteLine($"Sign-out: {signedOut}; signed in: {StandInDevice.SignedInAccount ?? "nobody"}");

/// <summary>
/// The app's activity, which hosts the sign-in.
/// </summary>
class MainActivity : FragmentActivity, IGoogleActivity
{
    public GoogleApiClient GoogleSignInClient { get; set; }
    public Action<int, Result, Intent> ActivityResult { get; set; }

    public void OnCreate(Bundle bundle)
    {
        Xamarin.Essentials.Platform.Init(this, bundle);
        Forms.Init(this, bundle);
    }

    /// <summary>
    /// With no handler set on ActivityResult the result is dropped.
    /// </summary>
    protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) => ActivityResult?.Invoke(requestCode, resultCode, data);
}

/// <summary>
/// The app's settings, over a dictionary.
/// </summary>
class Settings : ISocialSettingsAdapter
{
    readonly Dictionary<string, object> settings = new Dictionary<string, object>();

    /// <summary>
    /// Stores the client id in a nested dictionary under the Google config key.
    /// </summary>
    public Settings(string webClientId) =>
        settings["Authentication.External.DefaultGoogleConfig"] = new Dictionary<string, object> { ["ClientId"] = webClientId };

    /// <summary>
    /// A missing key gives default(T); a stored value of a type other than T makes the cast throw.
    /// </summary>
    public T GetSetting<T>(string key) => settings.TryGetValue(key, out var value) ? (T)value : default;
}
