/*
 * A Grid control that shows a status either as a running activity indicator or as a glyph whose
 * text and color depend on that status. Changing the bindable State runs StateChanged, which takes
 * the glyph from Icons and a resource key from Colors, then resolves that key to a color in the
 * application's resources. The constructor applies Checking directly so the control has a
 * consistent look before any binding sets State.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StateIconIndicator : Grid
    {
        public enum StateType
        {
            Checking,
            Ok,
            Warning,
            Disabled,
            Denied,
            NotAvailable
        }

        /// <summary>
        /// Checking is the enum's first member, so it is also the default State; setting State to
        /// Checking at startup would not raise this callback.
        /// </summary>
        public static BindableProperty StateProperty = BindableProperty.Create(
            nameof(State), typeof(StateType), typeof(StateIconIndicator), propertyChanged: StateChanged);

        public StateType State
        {
            get => (StateType)GetValue(StateProperty);
            set => SetValue(StateProperty, value);
        }

        public static BindableProperty SymbolProperty = BindableProperty.Create(
            nameof(Symbol), typeof(string), typeof(StateIconIndicator));

        public string Symbol
        {
            get => (string)GetValue(SymbolProperty);
            set => SetValue(SymbolProperty, value);
        }

        /// <summary>
        /// Disabled and NotAvailable map to the same glyph.
        /// </summary>
        internal static readonly IReadOnlyDictionary<StateType, string> Icons =
            new ReadOnlyDictionary<StateType, string>(new Dictionary<StateType, string>
            {
                { StateType.Checking, "\uF059" },
                { StateType.Ok, "\uF058" },
                { StateType.Warning, "\uF06A" },
                { StateType.Disabled, "\uF057" },
                { StateType.Denied, "\uF056" },
                { StateType.NotAvailable, "\uF057" }
            });

        /// <summary>
        /// Values are resource keys, resolved to colors only in GetColor.
        /// </summary>
        internal static readonly IReadOnlyDictionary<StateType, string> Colors =
            new ReadOnlyDictionary<StateType, string>(new Dictionary<StateType, string>
            {
                { StateType.Checking, "colorBright" },
                { StateType.Ok, "colorAttentionGood" },
                { StateType.Warning, "colorAttentionWarning" },
                { StateType.Disabled, "colorBright" },
                { StateType.Denied, "colorAttentionCritical" },
                { StateType.NotAvailable, "colorBright" }
            });

        public StateIconIndicator()
        {
            InitializeComponent();
            // Without this call the indicator would not start and the icon would keep its XAML
            // defaults until State changes.
            StateChanged(this, null, StateType.Checking);
        }

        private static void StateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is StateIconIndicator self)
            {
                var state = (StateType)newValue;
                self.activityIndicator.IsRunning = state == StateType.Checking;
                // Checking shows only the spinner, while Disabled and NotAvailable show nothing,
                // even though they have glyph and color entries.
                self.stateIcon.IsVisible = state == StateType.Ok ||
                                            state == StateType.Warning ||
                                            state == StateType.Denied;

                self.stateIcon.Text = GetIcon(state);
                self.stateIcon.TextColor = GetColor(state);
            }
        }

        /// <summary>
        /// A state with no entry, such as an integer cast to StateType, gives an empty glyph.
        /// </summary>
        internal static string GetIcon(StateType value) =>
            Icons.ContainsKey(value) ? Icons[value] : string.Empty;

        /// <summary>
        /// Needs Application.Current with the key defined, since the resource indexer throws on a
        /// missing key.
        /// </summary>
        internal static Color GetColor(StateType value) =>
            Colors.ContainsKey(value) ? (Color)Application.Current.Resources[Colors[value]] : Color.Default;
    }
}
