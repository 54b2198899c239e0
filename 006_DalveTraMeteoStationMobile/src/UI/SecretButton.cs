using System;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// Defines a secret button
    /// </summary>
    public class SecretButton : NavigationButton
    {
        /// <summary>
        /// Static, so taps on every SecretButton add to one shared count, never reset here.
        /// </summary>
        internal static int Counter { get; private set;}
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public SecretButton() : base()
        {
            Clicked += SecretButton_Clicked;
        }

        private void SecretButton_Clicked(object sender, EventArgs e)
        {
            Counter++;
        }
    }
}
