/*
 * Shows a Xamarin.Forms label whose text color follows an alert level, optionally pulses its
 * opacity, and runs a bound command when tapped. The colors are read once from the application
 * resources and shared by every instance. A change to Level drives both the recoloring and the
 * animation. AllowAnimation is read only inside that change handler, so it must be set before
 * Level for the pulse to start.
 */
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Web.Models.Enum;
using System;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    public class AlertView : Label
    {
        #region View Tools

        /// <summary>
        /// These four static fields are filled when the type is first initialized, so the four
        /// resource keys must already be in Application.Current.Resources before any AlertView is
        /// created.
        /// </summary>
        private static readonly Color colorAttentionGood = (Color)Application.Current.Resources["colorAttentionGood"];
        private static readonly Color colorAttentionWarning = (Color)Application.Current.Resources["colorAttentionWarning"];
        private static readonly Color colorAttentionCritical = (Color)Application.Current.Resources["colorAttentionCritical"];
        private static readonly Color colorBright = (Color)Application.Current.Resources["colorBright"];

        #endregion

        #region AllowAnimation bindable property

        public static readonly BindableProperty AllowAnimationProperty = BindableProperty.Create(
            propertyName: nameof(AllowAnimation),
            returnType: typeof(bool),
            declaringType: typeof(AlertView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanging: default(BindableProperty.BindingPropertyChangingDelegate),
            propertyChanged: default(BindableProperty.BindingPropertyChangedDelegate),
            validateValue: default(BindableProperty.ValidateValueDelegate),
            coerceValue: default(BindableProperty.CoerceValueDelegate),
            defaultValueCreator: default(BindableProperty.CreateDefaultValueDelegate));
        public bool AllowAnimation
        {
            get { return (bool)GetValue(AllowAnimationProperty); }
            set { SetValue(AllowAnimationProperty, value); }
        }

        #endregion

        #region Level bindable property

        public static readonly BindableProperty LevelProperty = BindableProperty.Create(
            propertyName: nameof(Level),
            returnType: typeof(AlertLevel),
            declaringType: typeof(AlertView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanging: default(BindableProperty.BindingPropertyChangingDelegate),
            propertyChanged: LevelPropertyChanged,
            validateValue: default(BindableProperty.ValidateValueDelegate),
            coerceValue: default(BindableProperty.CoerceValueDelegate),
            defaultValueCreator: default(BindableProperty.CreateDefaultValueDelegate));
        public AlertLevel Level
        {
            get { return (AlertLevel)GetValue(LevelProperty); }
            set { SetValue(LevelProperty, value); }
        }
        /// <summary>
        /// Runs whenever Level gets a new value. It sets the color first and then, only if
        /// animation is allowed, restarts or stops the pulse.
        /// </summary>
        private static void LevelPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is AlertView alertView)
            {
                // The cast assumes the new value is an AlertLevel, which holds when the value is
                // set through the typed Level property.
                AlertLevel lvl = (AlertLevel)newValue;
                switch (lvl)
                {
                    case AlertLevel.Good:
                        alertView.TextColor = colorAttentionGood;
                        break;
                    case AlertLevel.Warning:
                        alertView.TextColor = colorAttentionWarning;
                        break;
                    case AlertLevel.Critical:
                        alertView.TextColor = colorAttentionCritical;
                        break;
                    // Any value other than the three handled levels falls back to the neutral
                    // bright color.
                    default:
                        alertView.TextColor = colorBright;
                        break;
                }

                if (alertView.AllowAnimation)
                {
                    // Stops any earlier pulse under the same handle, so that a new pulse does not
                    // run on top of an old one. For a level that is not handled below, this leaves
                    // Opacity wherever the stopped pulse left it.
                    alertView.AbortAnimation("PulseOpacity");
                    switch (lvl)
                    {
                        case AlertLevel.Good:
                            // Good starts no pulse, so full opacity is restored here to undo any
                            // fade left by an earlier Warning or Critical state.
                            alertView.Opacity = 1;
                            break;
                        case AlertLevel.Warning:
                            alertView.PulseOpacity(0, 0.7, 16, 1000, null, true, () => true);
                            break;
                        case AlertLevel.Critical:
                            // This call is the same as the Warning one except that it passes 500
                            // where Warning passes 1000.
                            alertView.PulseOpacity(0, 0.7, 16, 500, null, true, () => true);
                            break;
                    }
                }
            }
        }

        #endregion

        #region TappedCommand bindable property

        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
            propertyName: nameof(TappedCommand),
            returnType: typeof(Command),
            declaringType: typeof(AlertView),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanging: default(BindableProperty.BindingPropertyChangingDelegate),
            propertyChanged: default(BindableProperty.BindingPropertyChangedDelegate),
            validateValue: default(BindableProperty.ValidateValueDelegate),
            coerceValue: default(BindableProperty.CoerceValueDelegate),
            defaultValueCreator: default(BindableProperty.CreateDefaultValueDelegate));
        public Command TappedCommand
        {
            get { return (Command)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        #endregion

        /// <summary>
        /// Attaches the tap handler once at construction, so every instance reacts to taps even
        /// when no command is bound.
        /// </summary>
        public AlertView()
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Tapped;
            GestureRecognizers.Add(tapGestureRecognizer);
        }
        private void Tapped(object sender, EventArgs e)
        {
            // The null-conditional makes the tap do nothing when TappedCommand is unset; otherwise
            // the bound command is handed to ExecuteIfCan.
            TappedCommand?.ExecuteIfCan();
        }
    }
}
