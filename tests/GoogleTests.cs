/*
 * Checks the Google sign-in module end to end: a test activity and settings are wired into an
 * Autofac container, and Tap drives a GoogleLoginButton through renderer creation and a click. One
 * command serves as both success and error handler and collects the outcomes in a list, so each
 * test can assert how many arrived and what they carry. StandInDevice state is static and shared
 * by all tests, so parallel runs are turned off and each Tap resets it first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Api.Internal;
using Android.Gms.Common.Apis;
using AndroidX.Fragment.App;
using Autofac;
using Belberel.Social.Abstractions.Data;
using Belberel.Social.Abstractions.Services;
using Belberel.Social.Google.XF.Droid.AppStart;
using Belberel.Social.Google.XF.Droid.Infrastructure;
using Belberel.Social.Google.XF.Droid.Services.Implementation;
using Belberel.Social.XF.Controls;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GoogleTests
{
    class TestActivity : FragmentActivity, IGoogleActivity
    {
        public GoogleApiClient GoogleSignInClient { get; set; }
        public Action<int, Result, Intent> ActivityResult { get; set; }
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) => ActivityResult(requestCode, resultCode, data);
    }

    class Settings : ISocialSettingsAdapter
    {
        public string ClientId;
        /// <summary>
        /// Only the Google config key answers, with a fresh dictionary whose ClientId is null when
        /// unset; any other key gives default(T). The cast goes through object because T is not
        /// known to be a dictionary.
        /// </summary>
        public T GetSetting<T>(string key) => key == "Authentication.External.DefaultGoogleConfig" ? (T)(object)new Dictionary<string, object> { ["ClientId"] = ClientId } : default;
    }

    static IContainer Container(string clientId)
    {
        var builder = new ContainerBuilder();
        builder.RegisterModule<BelberelSocialGoogleXfDroidModule>();
        builder.RegisterInstance(new Settings { ClientId = clientId }).As<ISocialSettingsAdapter>();
        return builder.Build();
    }

    // Shows the button on a new activity as the app does and taps it; answers what reached its commands.
    static List<SocialDataContainer> Tap(GoogleLoginButton button, string account, ConnectionResult failure = null)
    {
        // Both are set on every tap, so an account or failure left by an earlier test can't carry
        // over; a null account makes the sign-in screen cancel.
        StandInDevice.Account = account;
        StandInDevice.ConnectionFailure = failure;
        var activity = new TestActivity();
        // Makes this activity the current one, which the logout test relies on being a
        // FragmentActivity after its Tap.
        Xamarin.Essentials.Platform.Init(activity, null);
        Forms.Init(activity, null);
        var outcomes = new List<SocialDataContainer>();
        button.OnSuccessCommand = button.OnErrorCommand = new Command<SocialDataContainer>(outcomes.Add);
        Xamarin.Forms.Platform.Android.Platform.CreateRendererWithContext(button, activity);
        ((IButtonController)button).SendClicked();
        return outcomes;
    }

    [Fact]
    public void ModuleRegistersTheGoogleServicePerLifetimeScope()
    {
        var container = Container("web.client");
        var scope = container.BeginLifetimeScope();
        var service = scope.ResolveKeyed<ISocialLoginService>("Google");
        Assert.IsType<DroidGoogleLoginService>(service);
        Assert.Same(service, scope.ResolveKeyed<ISocialLoginService>("Google"));
        // Per lifetime scope: one instance within a scope, and a different one from the root
        // container.
        Assert.NotSame(service, container.ResolveKeyed<ISocialLoginService>("Google"));
    }

    [Fact]
    public void TapSignsInAndHandsOnTheToken()
    {
        var success = Assert.Single(Tap(new GoogleLoginButton { WebClientId = "web.client" }, "alice@example.com"));
        Assert.True(success.IsSuccess);
        Assert.Equal("Google", success.Data["Service"]);
        Assert.Equal("web.client:alice@example.com", success.Data["GoogleToken"]);
    }

    [Fact]
    public void CancelledSignInAndFailedConnectionReachOnErrorCommand()
    {
        var error = Assert.Single(Tap(new GoogleLoginButton { WebClientId = "web.client" }, null));
        Assert.False(error.IsSuccess);
        // 12501 is the status code GetSignInResultFromIntent sets when the result intent carries
        // no IdToken.
        Assert.Equal(12501, error.Code);
        Assert.NotNull(error.Message);
        // The account is null here too, so only the first outcome is checked; its code and message
        // come from the ConnectionResult that Build passes to the listener.
        error = Tap(new GoogleLoginButton { WebClientId = "web.client" }, null, new ConnectionResult { ErrorCode = 2, ErrorMessage = "Update Play services" })[0];
        Assert.Equal("Google", error.Data["Service"]);
        Assert.Equal(2, error.Code);
        Assert.Equal("Update Play services", error.Message);
    }

    [Fact]
    public void ButtonWithoutWebClientIdKeepsItsCommand()
    {
        var ownCommandRan = false;
        Assert.Empty(Tap(new GoogleLoginButton { Command = new Command(() => ownCommandRan = true) }, "alice@example.com"));
        Assert.True(ownCommandRan);
    }

    [Fact]
    public async Task LogoutSignsOutOnlyWithAClientIdAndAFragmentActivity()
    {
        Tap(new GoogleLoginButton { WebClientId = "web.client" }, "alice@example.com");
        Assert.False(await Container(null).ResolveKeyed<ISocialLoginService>("Google").LogoutAsync());
        Assert.Equal("alice@example.com", StandInDevice.SignedInAccount);
        var service = Container("web.client").ResolveKeyed<ISocialLoginService>("Google");
        Assert.True(await service.LogoutAsync());
        Assert.Null(StandInDevice.SignedInAccount);
        // Replaces the current activity with one that is not a FragmentActivity, so the same
        // service now answers false.
        Xamarin.Essentials.Platform.Init(new Activity(), null);
        Assert.False(await service.LogoutAsync());
    }
}
