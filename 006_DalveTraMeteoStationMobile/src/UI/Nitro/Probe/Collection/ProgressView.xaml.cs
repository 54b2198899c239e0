/*
 * Shows task progress with a step bar and a title and message that follow completion.
 * AllowAnimation is forwarded to stepBar, and the view's binding context is copied to it.
 * IsComplete switches the upper-cased title between the done and important texts. When incomplete,
 * the message is a measurement prompt; when complete, it is cleared.
 */
using DalveTra.MeteoStation.Localization;
using Text = DalveTra.MeteoStation.Localization.Text;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProgressView : TaskProgressLayout
    {
        public static readonly BindableProperty AllowAnimationProperty = BindableProperty.Create(
            nameof(AllowAnimation), typeof(bool), typeof(ProgressView), null,
            propertyChanged: AllowAnimationPropertyChanged
        );
        public bool AllowAnimation
        {
            get => (bool)GetValue(AllowAnimationProperty);
            set => SetValue(AllowAnimationProperty, value);
        }

        public static readonly BindableProperty IsCompleteProperty = BindableProperty.Create(
            nameof(IsComplete), typeof(bool), typeof(ProgressView), null,
            propertyChanged: IsCompletePropertyChanged
        );
        public bool IsComplete
        {
            get => (bool)GetValue(IsCompleteProperty);
            set => SetValue(IsCompleteProperty, value);
        }


        public ProgressView()
        {
            InitializeComponent();

            // The change callback does not fire for a property's default value, so it is run once
            // with false to set the initial incomplete title and message.
            IsCompletePropertyChanged(this, null, false);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Copying the context each time it changes keeps stepBar's bindings pointed at the
            // same object as this view.
            this.stepBar.BindingContext = this.BindingContext;
        }

        static void AllowAnimationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ProgressView obj)
            {
                // The new value is passed straight to stepBar, so the two stay in step.
                obj.stepBar.AllowAnimation = (bool)newValue;
            }
        }

        static void IsCompletePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is ProgressView obj)
            {
                // True shows the done title with no message; false restores the prompt.
                if ((bool)newValue)
                {
                    obj.Title = Text.Common.DoneTitle.ToUpper();
                    obj.Message = string.Empty;
                }
                else
                {
                    obj.Title = Text.Common.ImportantTitle.ToUpper();
                    obj.Message = Text.Nitro.PerformMeasurementLeafPrompt;
                }
            }
        }
    }
}
