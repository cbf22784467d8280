// Stand-in for Dordenor.Modules' StartupModule, a package that no registry here serves.
using Autofac;

namespace Dordenor.Modules.Mobile.AppStart
{
    public abstract class StartupModule : Module
    {
        public abstract string ModuleName { get; }

        protected override void Load(ContainerBuilder builder) => RegisterServices(builder);

        protected virtual void RegisterServices(ContainerBuilder builder)
        {
        }
    }
}
