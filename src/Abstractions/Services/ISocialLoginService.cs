using System.Threading.Tasks;

namespace Belberel.Social.Abstractions.Services
{
    /// <summary>
    /// A social sign-in provider, resolved by its name.
    /// </summary>
    public interface ISocialLoginService
    {
        Task<bool> LogoutAsync();
    }
}
