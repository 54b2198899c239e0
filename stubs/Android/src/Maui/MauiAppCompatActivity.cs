// Stand-in for MAUI's Android base class Microsoft.Maui.MauiAppCompatActivity (the Android build of Microsoft.Maui).
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Android.OS;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui
{
    /// <summary>
    /// The activity that shows a MAUI app: on create it asks the app for its window; with no
    /// screen here the window has no handler, and its page is what the launcher prints.
    /// </summary>
    public class MauiAppCompatActivity : AndroidX.AppCompat.App.AppCompatActivity
    {
        IWindow mauiWindow;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            var application = MauiApplication.Current.Application;
            var context = new MauiContext(MauiApplication.Current.Services);
            mauiWindow = application.CreateWindow(new ActivationState(context));
            if (mauiWindow is Microsoft.Maui.Controls.Window window)
            {
                RouteDialogs(window);
                // A new page drops the window's alert subscription (after this event); it is given
                // again once the change is done.
                window.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(window.Page))
                        UiLoop.Post(() => RouteDialogs(window));
                };
            }
            mauiWindow.Created();
            // Android resumes the activity once OnCreate has returned; the window activates then
            // and its page appears.
            UiLoop.Post(() =>
            {
                mauiWindow.Activated();
                mauiWindow.Resumed();
            });
        }

        /// <summary>
        /// MAUI's Android side shows DisplayAlert/ActionSheet/Prompt as dialogs; with no handler
        /// the window's alert manager gets no subscription, so it is given one that asks
        /// <see cref="PlatformStandIns"/>.
        /// </summary>
        static void RouteDialogs(Microsoft.Maui.Controls.Window window)
        {
            var controls = typeof(Microsoft.Maui.Controls.Window).Assembly;
            var subscriptionType = controls.GetType("Microsoft.Maui.Controls.Platform.IAlertManagerSubscription", true);
            var fallbackType = controls.GetType("Microsoft.Maui.Controls.Platform.AlertManager+AlertRequestHelper", true);
            var fallback = Expression.Lambda(typeof(Func<>).MakeGenericType(subscriptionType),
                Expression.Convert(Expression.New(fallbackType), subscriptionType)).Compile();
            var subscription = Activator.CreateInstance(controls.GetType("Microsoft.Maui.Controls.Platform.DelegateAlertSubscription", true),
                (Func<Page, AlertArguments, Task<bool>>)((page, args) => PlatformStandIns.ShowAlert(page, args)),
                (Func<Page, ActionSheetArguments, Task<string>>)((page, args) => PlatformStandIns.ShowActionSheet(page, args)),
                (Func<Page, PromptArguments, Task<string>>)((page, args) => PlatformStandIns.ShowPrompt(page, args)),
                fallback);
            var manager = typeof(Microsoft.Maui.Controls.Window).GetProperty("AlertManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
            manager.GetType().GetField("_subscription", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, subscription);
        }
    }
}
