// Stand-in for the Android device and its OS (Mono.Android), which cannot run here.
// Only the members that the app calls: activities start one another, the display has a fixed size,
// the network can be switched off by the device stand-in, and KillProcess ends this program.
using System;
using System.Collections.Generic;

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        /// <summary>
        /// Fixed at 1080 by 1920 pixels and density 2.625, unlike Android, which reports the actual
        /// display.
        /// </summary>
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 2.625f;
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        /// <summary>
        /// The pid is ignored: this program exits whatever id is given, unlike Android, which kills
        /// only the named process.
        /// </summary>
        public static void KillProcess(int pid)
        {
            Console.WriteLine("process killed");
            Console.Out.Flush();
            Environment.Exit(0);
        }
    }
}

namespace Android.Net
{
    public class ConnectivityManager
    {
        /// <summary>The device's network; the device stand-in switches it off and on.</summary>
        public static bool NetworkOn { get; set; } = true;

        public NetworkInfo ActiveNetworkInfo => NetworkOn ? new NetworkInfo() : null;
    }

    public class NetworkInfo
    {
        /// <summary>
        /// Always true, whereas Android reports whether the network is actually connected.
        /// </summary>
        public bool IsConnected => true;
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Res.Resources Resources { get; } = new Res.Resources();

        public object GetSystemService(string name)
        {
            // Any service but connectivity gives null here; Android serves many more.
            return name == Android.App.Application.ConnectivityService ? new Android.Net.ConnectivityManager() : null;
        }

        public void StartActivity(Type activityType)
        {
            Android.App.Activity.Start(activityType, this as Android.App.Activity);
        }

        /// <summary>
        /// Broadcasts go nowhere in this stub, unlike Android, which delivers them to matching
        /// receivers.
        /// </summary>
        public void SendBroadcast(Intent intent)
        {
        }
    }

    public class Intent
    {
        public Intent()
        {
        }

        public Intent(Context context, Type type)
        {
            Type = type;
        }

        public Type Type { get; }
        public string Action { get; private set; }
        public Dictionary<string, object> Extras { get; } = new Dictionary<string, object>();

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent PutExtra(string name, object value)
        {
            Extras[name] = value;
            return this;
        }

        public class ShortcutIconResource
        {
            public int ResourceId { get; private set; }

            public static ShortcutIconResource FromContext(Context context, int resourceId)
            {
                return new ShortcutIconResource { ResourceId = resourceId };
            }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public static class Application
    {
        public const string ConnectivityService = "connectivity";

        public static Android.Content.Context Context { get; } = new Android.Content.Context();
    }

    public class Activity : Android.Content.Context
    {
        /// <summary>The activities that are open, the one on top last.</summary>
        public static List<Activity> BackStack { get; } = new List<Activity>();

        /// <summary>Starts the activity as Android does: created, put on top, then OnCreate.</summary>
        public static Activity Start(Type activityType, Activity from = null)
        {
            var activity = (Activity)System.Activator.CreateInstance(activityType);
            if (from != null && ((ActivityAttribute)Attribute.GetCustomAttribute(from.GetType(), typeof(ActivityAttribute)))?.NoHistory == true)
            {
                BackStack.Remove(from);
            }
            BackStack.Add(activity);
            activity.OnCreate(null);
            return activity;
        }

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            BackStack.Remove(this);
            if (BackStack.Count == 0)
            {
                Console.WriteLine("app closed");
                Console.Out.Flush();
                Environment.Exit(0);
            }
        }
    }
}

namespace Android.Gms.Ads
{
    public class AdSize
    {
        private AdSize(string name)
        {
            Name = name;
        }

        public static AdSize Banner { get; } = new AdSize("BANNER");

        public string Name { get; }
    }

    public class AdRequest
    {
        public IList<string> TestDevices { get; } = new List<string>();

        public class Builder
        {
            private readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId)
            {
                request.TestDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build() => request;
        }
    }

    public class AdView : Java.Lang.Object
    {
        public AdView(Android.Content.Context context)
        {
        }

        public AdSize AdSize { get; set; }
        public string AdUnitId { get; set; }
        public AdRequest LoadedRequest { get; private set; }

        /// <summary>
        /// Only records the request. No ad is fetched, unlike the Google Mobile Ads SDK, which
        /// requests one over the network.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            LoadedRequest = request;
        }
    }
}
