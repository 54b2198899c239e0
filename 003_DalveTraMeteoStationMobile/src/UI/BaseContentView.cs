/*
 * Base view that binds to itself, wraps its content in a BaseContentViewLayout control template,
 * and tracks a bindable IsActivityRunning flag. Derived views call BeginActivity and EndActivity,
 * and each change of the flag raises ActivityStarted or ActivityStopped.
 */
using System;

using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;

using DalveTra.MeteoStation.Mobile.Extensions;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class BaseContentView : ContentView
    {
        public event EventHandler ActivityStarted;
        public event EventHandler ActivityStopped;
        
        public static readonly BindableProperty IsActivityRunningProperty =
             BindableProperty.Create(nameof(IsActivityRunning),
                 typeof(bool),
                 typeof(BaseContentView),
                 false,
                 BindingMode.TwoWay,
                 propertyChanged: isActivityRunningChanged);
        
        public bool IsActivityRunning
        {
            get => (bool)GetValue(IsActivityRunningProperty);
            set => SetValue(IsActivityRunningProperty, value);
        }
    
        internal double OverlayOpacity { get; set; } = 0.5;
         
        public BaseContentView()
        {
            // Makes bindings in the template and content resolve against this view's own
            // properties, such as IsActivityRunning.
            this.BindingContext = this;
            this.ControlTemplate = new ControlTemplate(typeof(BaseContentViewLayout));
        }
    
        protected void BeginActivity()
        {
            this.IsActivityRunning = true;
        }
        
        protected void EndActivity()
        {
            this.IsActivityRunning = false;
        }
        
        /// <summary>
        /// MAUI calls this only when the value actually changes. Setting true twice therefore
        /// raises ActivityStarted once, and the event's sender is the view itself.
        /// </summary>
        static void isActivityRunningChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BaseContentView contentView)
            {
                if ((bool)newValue)
                {
                    contentView.ActivityStarted?.Invoke(bindable, EventArgs.Empty);
                }
                else
                {
                    contentView.ActivityStopped?.Invoke(bindable, EventArgs.Empty);
                }
            }
        }
    }
}
