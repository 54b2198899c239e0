/*
 * Code-behind for a registration step page derived from StepView. It exposes two bindable string
 * properties and the contact text the user entered. The properties store their values through the
 * bindable-property system, so XAML bindings and styles can set them.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterPage : StepView
    {
        /// <summary>
        /// Registered as "LabelText" with no default value, so the getter returns null until a
        /// value is set.
        /// </summary>
        public static BindableProperty LabelTextProperty = BindableProperty.Create("LabelText", typeof(string), typeof(RegisterPage));
        public string LabelText {
            get
            {
                return (string)GetValue(LabelTextProperty);
            }

            set
            {
                SetValue(LabelTextProperty, value);
            }
        }

        public static BindableProperty TextEntryPlaceholderProperty = BindableProperty.Create("TextEntryPlaceholder", typeof(string), typeof(RegisterPage));
        public string TextEntryPlaceholder
        {
            get
            {
                return (string)GetValue(TextEntryPlaceholderProperty);
            }

            set
            {
                SetValue(TextEntryPlaceholderProperty, value);
            }
        }

        /// <summary>
        /// Reads the txtContactInfo entry's current text on each access, without keeping a copy;
        /// the entry exists only after the constructor has called InitializeComponent.
        /// </summary>
        public string? ContactInfo => txtContactInfo.Text;

        public RegisterPage()
        {
            InitializeComponent();
        }
    }
}
