/*
 * Registers the Android Google sign-in service with Autofac as the ISocialLoginService under the
 * key "Google", one instance per lifetime scope, after the base module's own registrations.
 */
using Autofac;
using Dordenor.Modules.Mobile.AppStart;
using Belberel.Social.Abstractions.Services;
using Belberel.Social.Google.XF.Droid.Services.Implementation;

namespace Belberel.Social.Google.XF.Droid.AppStart
{
    public class BelberelSocialGoogleXfDroidModule : StartupModule
    {
        public override string ModuleName => "BelberelSocialGoogleXfDroid";

        protected override void RegisterServices(ContainerBuilder builder)
        {
            base.RegisterServices(builder);
            builder.RegisterType<DroidGoogleLoginService>()
                .Keyed<ISocialLoginService>("Google")
                .InstancePerLifetimeScope();
        }
    }
}
