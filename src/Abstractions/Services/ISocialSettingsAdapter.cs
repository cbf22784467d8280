namespace Belberel.Social.Abstractions.Services
{
    /// <summary>
    /// The app's settings, supplied by the app.
    /// </summary>
    public interface ISocialSettingsAdapter
    {
        T GetSetting<T>(string key);
    }
}
