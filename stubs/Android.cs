// Stand-in for Android (Mono.Android, AndroidX.Fragment) and Xamarin.Essentials' Android part, which
// need an Android workload: only the members this library, its example and its tests call.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }
}

namespace Android.Util
{
    public static class Log
    {
        public static void Error(string tag, string message) => Console.Error.WriteLine($"E/{tag}: {message}");
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
    }

    public class Intent
    {
        internal readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
        // The activity that the intent starts: it answers a result code and its result's intent.
        internal Func<Intent, (Result, Intent)> Start;
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Activity : Context
    {
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            var (resultCode, data) = intent.Start(intent);
            OnActivityResult(requestCode, resultCode, data);
        }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Activity
    {
    }
}

namespace Android.Widget
{
    public class Button : Java.Lang.Object
    {
        public Button(Context context)
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Activity CurrentActivity { get; private set; }
        public static void Init(Activity activity, Android.OS.Bundle bundle) => CurrentActivity = activity;
    }
}
