/*
 * Declares a Xamarin.Forms button with three bindable properties: a web client id and success and
 * error commands, each kept in the bindable-property store through GetValue and SetValue so they
 * can be data-bound. The tests show that with a WebClientId a tap hands its SocialDataContainer
 * outcome to OnSuccessCommand or OnErrorCommand, and without one the inherited Command runs.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace Belberel.Social.XF.Controls
{
    /// <summary>
    /// A button that signs in with Google; the platform's renderer does the sign-in.
    /// </summary>
    public class GoogleLoginButton : Button
    {
        /// <summary>
        /// No default value is given, so WebClientId reads as null until it is set.
        /// </summary>
        public static readonly BindableProperty WebClientIdProperty = BindableProperty.Create(nameof(WebClientId), typeof(string), typeof(GoogleLoginButton));
        public static readonly BindableProperty OnSuccessCommandProperty = BindableProperty.Create(nameof(OnSuccessCommand), typeof(ICommand), typeof(GoogleLoginButton));
        public static readonly BindableProperty OnErrorCommandProperty = BindableProperty.Create(nameof(OnErrorCommand), typeof(ICommand), typeof(GoogleLoginButton));

        public string WebClientId
        {
            get => (string)GetValue(WebClientIdProperty);
            set => SetValue(WebClientIdProperty, value);
        }

        public ICommand OnSuccessCommand
        {
            get => (ICommand)GetValue(OnSuccessCommandProperty);
            set => SetValue(OnSuccessCommandProperty, value);
        }

        public ICommand OnErrorCommand
        {
            get => (ICommand)GetValue(OnErrorCommandProperty);
            set => SetValue(OnErrorCommandProperty, value);
        }
    }
}
