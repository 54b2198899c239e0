/*
 * A dismissable message strip: a Grid whose markup binds to its own Text and IsError properties,
 * which clears its text when the message box is tapped and stretches its middle column to fill the
 * width left by the outer two.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessageBlock : Grid
    {
        public static BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(MessageBlock),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay);

        public static BindableProperty IsErrorProperty = BindableProperty.Create(
            nameof(IsError),
            typeof(bool),
            typeof(MessageBlock),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public MessageBlock()
        {
            InitializeComponent();
            // Makes bindings in the markup resolve against this control's own properties.
            BindingContext = this;

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Tapped;
            boxMessage.GestureRecognizers.Add(tapGesture);

            Text = string.Empty;
        }

        private void Tapped(object sender, EventArgs e)
        {
            // Tapping dismisses the message by resetting Text to its default empty value.
            Text = string.Empty;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Requires at least three columns; a zero width before layout leaves them unchanged.
            if (width > 0 && ColumnDefinitions?.Count > 2)
            {
                // Example: width 300 with outer columns of 20 and 30 gives a middle column of 250.
                var columnWidth = width -
                    ColumnDefinitions[0].Width.Value -
                    ColumnDefinitions[2].Width.Value;

                // Assigning only on change avoids re-setting the width, and the layout update it
                // triggers, on every allocation.
                if(ColumnDefinitions[1].Width.Value != columnWidth)
                    ColumnDefinitions[1].Width = columnWidth;
            }
        }
    }
}
