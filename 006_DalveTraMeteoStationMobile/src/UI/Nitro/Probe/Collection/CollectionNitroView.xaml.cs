/*
 * Switches between a calibration panel and a progress panel as a ProbeCollectionViewModel changes,
 * and turns each batch of probe readings into a sound, a vibration and a message.
 * OnBindingContextChanged hands the model to both child views. OnModelPropertyChanged and
 * OnModelReadingsReceived are public handlers that take the model as their sender. IsMessageError
 * and Message are written only by this view and pushed out to whatever binds them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Models.NitroTester;
using DalveTra.MeteoStation.Mobile.Platform;
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Models.Probe;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CollectionNitroView : AbsoluteLayout
    {
        /// <summary>
        /// True after a batch in which no record is valid; good and complete batches set it false.
        /// </summary>
        public bool IsMessageError
        {
            get { return (bool)GetValue(IsMessageErrorProperty); }
            set { SetValue(IsMessageErrorProperty, value); }
        }
        /// <summary>
        /// OneWayToSource sends the value from this view to the bound source, and the source never
        /// writes it back; it starts true until the first batch arrives.
        /// </summary>
        public static readonly BindableProperty IsMessageErrorProperty =
            BindableProperty.Create(nameof(IsMessageError), typeof(bool), typeof(CollectionNitroView), true, BindingMode.OneWayToSource);

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }
        public static readonly BindableProperty MessageProperty =
            BindableProperty.Create(nameof(Message), typeof(string), typeof(CollectionNitroView), string.Empty, BindingMode.OneWayToSource);

        /// <summary>
        /// Fade lengths in milliseconds, used only by the delayed calibration-ready transitions;
        /// the reverse transition leaves the fade helpers' own defaults in place.
        /// </summary>
        const int lengthFadeIn = 500;
        const int lengthFadeOut = 300;

        public CollectionNitroView ()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A cleared binding context skips all setup, and the child views keep the model they
            // had before.
            if (BindingContext != null)
            {
                // apply xaml bindings
                ApplyBindings();

                // Set view binding context and view appearance
                if (BindingContext is ProbeCollectionViewModel model)
                {
                    calibrationView.BindingContext = model;
                    progressView.BindingContext = model;
                    // Animation starts enabled; later reading batches may turn it off near the end
                    // of a collection.
                    progressView.AllowAnimation = true;
                }
            }
        }

        public void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The sender is treated as the model, and only IsCalibrationReady changes are handled.
            var model = sender as ProbeCollectionViewModel;

            switch (e.PropertyName)
            {
                case nameof(model.IsCalibrationReady):
                    // A null readiness counts as not ready.
                    if (model.IsCalibrationReady.GetValueOrDefault())
                    {
                        // Two independent timers set the timing: the calibration panel fades out
                        // at 3000 ms over 300 ms and ends at 3300 ms, then the progress panel
                        // fades in at 3500 ms.
                        ETask.Run(
                            async () =>
                            {
                                await System.Threading.Tasks.Task.Delay(3000);
                                Action action = () =>
                                {
                                    // Readiness is checked again on the main thread, so if it
                                    // turned false during the wait, the old fade is skipped.
                                    if (model.IsCalibrationReady.GetValueOrDefault())
                                    {
                                        EVisualElement.FadeOut(calibrationView, false, 16, lengthFadeOut);
                                    }
                                };
                                Device.BeginInvokeOnMainThread(action);
                            });
                        ETask.Run(
                            async () =>
                            {
                                await System.Threading.Tasks.Task.Delay(3500);
                                Action action = () =>
                                {
                                    if (model.IsCalibrationReady.GetValueOrDefault())
                                    {
                                        EVisualElement.FadeIn(progressView, false, 16, lengthFadeIn);
                                    }
                                };
                                Device.BeginInvokeOnMainThread(action);
                            });
                    }
                    else
                    {
                        // Losing readiness reverses the panels at once, with no delay.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            EVisualElement.FadeOut(progressView, false);
                            EVisualElement.FadeIn(calibrationView, false);
                        });
                    }
                    break;
            }
        }

        public void OnModelReadingsReceived(object sender, System.Collections.Generic.IEnumerable<ProbeRecord> e)
        {
            var model = sender as ProbeCollectionViewModel;

            // An empty batch changes nothing: no message, sound or vibration.
            if (e.Any()) // not empty
            {
                // Later checks override earlier ones, so complete beats bad and bad beats good.
                // For example, an all-invalid batch that finishes the collection still plays the
                // completion pattern.
                Action notifyAction = NotifyReadingGood;
                // If no probe record contains valid data
                if (e.All(x => !x.IsValid))
                {
                    notifyAction = NotifyReadingBad;
                }
                // Preview if is end of measurement
                if (model.IsCollectionComplete)
                {
                    notifyAction = NotifyReadingComplete;
                }
                else if (model.IsCollectionAlmostComplete)
                {
                    // Near completion, animation is off on iOS and on elsewhere; a completing
                    // batch leaves the flag as it was.
                    progressView.AllowAnimation = !Device.RuntimePlatform.Equals(Device.iOS);
                }
                else
                {
                    progressView.AllowAnimation = true;
                }
                // Run on UI
                Device.BeginInvokeOnMainThread(() =>
                {
                    notifyAction();
                });
            }
        }

        void NotifyReadingGood()
        {
            IsMessageError = false;
            Message = null;
            // The audio service is looked up again on every reading.
            DependencyService.Get<IAudio>().BellPass();
            Vibration.Vibrate();
        }

        void NotifyReadingBad()
        {
            IsMessageError = true;
            // A localized text that the bound source receives through Message.
            Message = Text.Nitro.PerformMeasurementLeafInvalid;
            DependencyService.Get<IAudio>().BellFail();
            // A longer two-second buzz sets a bad batch apart from the default one for a good
            // batch.
            Vibration.Vibrate(TimeSpan.FromSeconds(2));
        }

        /// <summary>
        /// Because this method is async void, it returns at its first await, and the pattern keeps
        /// playing after the caller has finished. The pattern is three groups of short-short-long
        /// buzzes at 100, 100 and 400 ms, with each group spanning 1000 ms of delays, about 3 s in
        /// all.
        /// </summary>
        async void NotifyReadingComplete()
        {
            IsMessageError = false;
            Message = null;
            DependencyService.Get<IAudio>().Bell();
            Vibration.Vibrate(100);
            await System.Threading.Tasks.Task.Delay(200);
            Vibration.Vibrate(100);
            await System.Threading.Tasks.Task.Delay(200);
            Vibration.Vibrate(400);
            await System.Threading.Tasks.Task.Delay(600);
            Vibration.Vibrate(100);
            await System.Threading.Tasks.Task.Delay(200);
            Vibration.Vibrate(100);
            await System.Threading.Tasks.Task.Delay(200);
            Vibration.Vibrate(400);
            await System.Threading.Tasks.Task.Delay(600);
            Vibration.Vibrate(100);
            await System.Threading.Tasks.Task.Delay(200);
            Vibration.Vibrate(100);
            await System.Threading.Tasks.Task.Delay(200);
            Vibration.Vibrate(400);
            await System.Threading.Tasks.Task.Delay(600);
        }
    }
}
