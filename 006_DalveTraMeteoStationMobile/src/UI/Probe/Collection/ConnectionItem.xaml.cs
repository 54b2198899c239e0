/*
 * A tappable Grid row that shows a connection's name, symbol and state. Setting State, through
 * binding or directly, runs UpdateState, which sets the state indicator, the chevron, the
 * localized hint and its color, then grows or shrinks the row. A tap pulses the row's opacity,
 * then raises Tapped and runs Command.
 */
using DalveTra.MeteoStation.Localization.Text;
using DalveTra.MeteoStation.Mobile.Extensions;
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Probe.Collection
{
    using Nitro = DalveTra.MeteoStation.Localization.Text.Nitro;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectionItem : Grid
    {
        /// <summary>
        /// The change callback runs only for later value changes, so the constructor calls
        /// UpdateState itself to draw the starting state.
        /// </summary>
        public static BindableProperty StateProperty = BindableProperty.Create("State", typeof(StateIconIndicator.StateType), typeof(StateIconIndicator), null, BindingMode.OneWay, null, StateChanged, null, null);
        public static BindableProperty NameProperty = BindableProperty.Create(nameof(Name), typeof(string), typeof(ConnectionItem), null, BindingMode.OneWay, null, null, null, null);
        public static BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string), typeof(ConnectionItem), null, BindingMode.OneWay, null, null, null, null);
        public static BindableProperty SymbolProperty = BindableProperty.Create(nameof(Symbol), typeof(string), typeof(ConnectionItem), null, BindingMode.OneWay, null, null, null, null);

        public StateIconIndicator.StateType State
        {
            get => (StateIconIndicator.StateType)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public string Name
        {
            get => (string)GetValue(NameProperty);
            set => SetValue(NameProperty, value);
        }

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set => SetValue(HintProperty, value);
        }

        public string Symbol
        {
            get => (string)GetValue(SymbolProperty);
            set => SetValue(SymbolProperty, value);
        }


        /// <summary>
        /// This is a plain property, not a bindable one, so a binding can't set it. It is executed
        /// with a null parameter after each tap.
        /// </summary>
        public ICommand Command { get; set; }


        public ConnectionItem()
        {
            InitializeComponent();

            // With no value given, UpdateState draws the Checking state. That expands the row,
            // because HeightRequest starts below 90.
            UpdateState(this);

            var gestureReconginizer = new TapGestureRecognizer();
            gestureReconginizer.Tapped += TappedInternal;

            tapSink.GestureRecognizers.Add(gestureReconginizer);
        }


        public void Collapse()
        {
            // The guard keeps an already collapsed row from jumping back to 90 before shrinking.
            // An unset HeightRequest is not above 50, so a row that was never sized never
            // collapses.
            if (this.HeightRequest > 50)
            {
                // The height is animated over 250 ms, with a frame about every 16 ms.
                var animation = new Animation((x) => this.HeightRequest = x, 90, 50);
                animation.Commit(this, nameof(Collapse), 16, 250);
            }
        }

        public void Expand()
        {
            if (this.HeightRequest < 90)
            {
                var animation = new Animation((x) => this.HeightRequest = x, 50, 90);
                animation.Commit(this, nameof(Collapse), 16, 250);
            }
        }

        public event EventHandler Tapped;

        async void TappedInternal(object sender, EventArgs e)
        {
            // Tapped and Command run only after the pulse animation has been awaited.
            await this.PulseOpacity();

            Tapped?.Invoke(this, EventArgs.Empty);
            Command?.Execute(null);
        }

        static void StateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Values that are not a StateType are ignored, so the row keeps its last look.
            if (bindable is ConnectionItem connectionItem && newValue is StateIconIndicator.StateType state)
            {
                UpdateState(connectionItem, state);
            }
        }

        static void UpdateState(ConnectionItem item, StateIconIndicator.StateType value = StateIconIndicator.StateType.Checking)
        {
            item.stateIndicator.State = value;
            // The chevron is shown only for Disabled.
            item.chevron.IsVisible = value == StateIconIndicator.StateType.Disabled;

            // The hint is cleared first, so every state other than Checking and Disabled shows no
            // hint text.
            item.Hint = null;
            switch (value)
            {
                case StateIconIndicator.StateType.Checking:
                case StateIconIndicator.StateType.Disabled:
                    // The resource key joins class name, enum type name and state, e.g. Disabled
                    // looks up "ConnectionItemStateTypeDisabled".
                    item.Hint = Nitro.ResourceManager.GetString($"{nameof(ConnectionItem)}{nameof(StateIconIndicator.StateType)}{value}");
                    break;
            }

            item.hint.TextColor = StateIconIndicator.GetColor(value);

            switch (value)
            {
                case StateIconIndicator.StateType.Ok: item.Collapse(); break;
                // The zero value of the enum leaves the height as it is. Ok collapses the row, and
                // every other state expands it. For example, Disabled grows the row from 50 to 90.
                case default(StateIconIndicator.StateType): break;
                default: item.Expand(); break;
            }
        }
    }
}
