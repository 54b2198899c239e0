// Stand-in for the Android host: it creates the app's [Application] class and starts the MainLauncher activity with its intent.
using System;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Runtime;
using Microsoft.Maui.Dispatching;

namespace Android.Launcher
{
    /// <summary>
    /// dotnet run --project stubs/Android/Launcher [meteobot://...] [--extra key=value]...
    /// A link is passed as the data of a VIEW intent; extras ride on the MAIN intent, as a tapped
    /// notification's do.
    /// </summary>
    static class Program
    {
        const string AppAssembly = "DalveTra.MeteoStation.Mobile.Droid";

        static int Main(string[] args)
        {
            var intent = CreateIntent(args);
            if (intent == null)
            {
                Console.Error.WriteLine("usage: Launcher [scheme://link] [--extra key=value]...");
                return 2;
            }

            // The process's main thread is the UI thread, as on Android.
            UiLoop.Prepare();

            var types = LoadTypes(Assembly.Load(AppAssembly));
            var applicationType = types.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
            var activityType = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            if (applicationType == null || activityType == null)
            {
                Console.Error.WriteLine($"!! {AppAssembly} has no {(applicationType == null ? "[Application] class" : "MainLauncher activity")}");
                return 1;
            }

            try
            {
                var application = (Android.App.Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();

                ActivityHost.LauncherActivityType = activityType;
                Console.WriteLine($"(started {applicationType.Name}; launching {activityType.Name} with {intent.Action}{(intent.Data != null ? " " + intent.Data : "")})");
                ActivityHost.Launch(activityType, intent);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("!! start failed: " + e.InnerException);
                return 1;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("!! start failed: " + e);
                return 1;
            }

            return new Screen().Run();
        }

        static Intent CreateIntent(string[] args)
        {
            var intent = new Intent(Intent.ActionMain);
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--extra" && i + 1 < args.Length && args[i + 1].Contains('='))
                {
                    var pair = args[++i];
                    int eq = pair.IndexOf('=');
                    intent.PutExtra(pair.Substring(0, eq), pair.Substring(eq + 1));
                }
                else if (args[i].Contains("://"))
                {
                    intent.SetAction(Intent.ActionView);
                    intent.SetData(Android.Net.Uri.Parse(args[i]));
                }
                else
                {
                    return null;
                }
            }
            // Started from the home screen's icon unless a link started it.
            if (intent.Action == Intent.ActionMain)
                intent.AddCategory(Intent.CategoryLauncher);
            return intent;
        }

        static Type[] LoadTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
