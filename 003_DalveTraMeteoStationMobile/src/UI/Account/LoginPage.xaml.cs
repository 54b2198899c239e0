/*
 * Code-behind for a login step page derived from StepView; it only loads its XAML-defined layout.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DalveTra.MeteoStation.Web.Models;
using DalveTra.MeteoStation.Mobile.UI;

namespace DalveTra.MeteoStation.Mobile.UI.Account
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : StepView
    {
        public LoginPage()
        {
            // Builds the controls declared in the page's XAML, which the attribute above compiles
            // at build time.
            InitializeComponent();
        }
    }
}
