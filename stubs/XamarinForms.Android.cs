// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android.dll), which needs
// Mono.Android: renderer registration and creation over the served Xamarin.Forms Core.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        /// <summary>
        /// Init ignores both arguments here and only registers the renderers that loaded assemblies
        /// export, unlike Xamarin.Forms, which also sets up the platform for the given activity.
        /// </summary>
        public static void Init(Context activity, Bundle bundle) =>
            Registrar.RegisterRenderers(AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>()).ToArray());
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public TElement OldElement { get; internal set; }
        public TElement NewElement { get; internal set; }
    }

    public class ButtonRenderer : IRegisterable
    {
        readonly Context context;
        public ButtonRenderer(Context context) => this.context = context;
        public Button Element { get; private set; }
        public global::Android.Widget.Button Control { get; private set; }
        public void SetElement(VisualElement element)
        {
            var e = new ElementChangedEventArgs<Button> { OldElement = Element, NewElement = (Button)element };
            Element = e.NewElement;
            OnElementChanged(e);
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (Control == null && e.NewElement != null)
            {
                Control = new global::Android.Widget.Button(context);
            }
        }
    }

    public static class Platform
    {
        public static ButtonRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var renderer = Registrar.Registered.GetHandlerForObject<ButtonRenderer>(element, context);
            renderer.SetElement(element);
            return renderer;
        }
    }
}
