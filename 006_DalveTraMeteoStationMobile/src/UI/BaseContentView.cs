/*
 * A content view that tracks whether a long-running activity is in progress and raises
 * ActivityStarted or ActivityStopped when that flag flips. Derived views call BeginActivity and
 * EndActivity, and the static change callback turns the new bindable value into the matching
 * event. Content is shown through the BaseContentViewLayout control template, with the view as its
 * own binding context.
 */
using System;

using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI 
{
	public class BaseContentView : ContentView
	{
        #region Dependency Properties

        /// <summary>
        /// The default mode is two-way, so a bound source can drive or observe the flag. The
        /// callback runs only when the value really changes, so setting true twice raises
        /// ActivityStarted once.
        /// </summary>
        public static readonly BindableProperty IsActivityRunningProperty =
            BindableProperty.Create(
                nameof(IsActivityRunning),
                typeof(bool),
                typeof(BaseContentView),
                default(bool),
                BindingMode.TwoWay,
                propertyChanged: isActivityRunningChanged
            );

        #endregion

        #region Events

        public event EventHandler ActivityStarted;

        public event EventHandler ActivityStopped;

        #endregion

        #region Properties

        public bool IsActivityRunning
        {
            get => (bool)GetValue(IsActivityRunningProperty);
            set => SetValue(IsActivityRunningProperty, value);
        }

        /// <summary>
        /// The default is 0.5. Because it is internal, only this assembly can change it.
        /// </summary>
        internal double OverlayOpacity { get; set; } = 0.5;

        #endregion

        #region Constructors and Destructor 

        public BaseContentView()
        {
            // Bindings that have no source of their own resolve against this view itself rather
            // than an inherited context.
            BindingContext = this;
            ControlTemplate = new ControlTemplate(typeof(BaseContentViewLayout));
        }

        #endregion

        #region Methods

        protected void BeginActivity()
        {
            IsActivityRunning = true;
        }

        protected void EndActivity()
        {
            IsActivityRunning = false;
        }

        private static void isActivityRunningChanged(BindableObject bindable, Object oldValue, Object newValue)
        {
            // The callback is static, so the view is recovered from the bindable. That view is
            // also the sender of both events.
            BaseContentView self = bindable as BaseContentView;

            if (self != null)
            {
                // True raises ActivityStarted and false raises ActivityStopped. Nothing is raised
                // when no handler is attached.
                if ((bool)newValue)
                {
                    self.ActivityStarted?.Invoke(bindable, EventArgs.Empty);
                }
                else
                {
                    self.ActivityStopped?.Invoke(bindable, EventArgs.Empty);
                }
            }
        }

        #endregion
    }
}
