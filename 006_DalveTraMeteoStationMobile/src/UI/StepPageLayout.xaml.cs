/*
 * Shared layout for step pages: every button handler finds the StepPage that hosts the tapped
 * button and passes the matching action to it. Children added to the nested container take the
 * binding context of this layout's parent. The prompt slider button's call to action runs when the
 * prompt view becomes visible.
 */
using System;
using System.ComponentModel;
using DalveTra.MeteoStation.Mobile.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StepPageLayout : Grid
    {
        public StepPageLayout()
        {
            InitializeComponent();
        }

        protected void nestedContainer_ChildAdded(object sender, ElementEventArgs e)
        {
            // Added content binds to the same model as the surrounding page rather than to this
            // layout.
            e.Element.BindingContext = Parent.BindingContext;
        }

        private void BtnBack_Clicked(object sender, EventArgs e)
        {
            GetParentStepPage(sender)?.InvokeBack();
        }

        private void BtnNext_Clicked(object sender, EventArgs e)
        {
            GetParentStepPage(sender)?.InvokeNext();
        }

        private void BtnSkip_Clicked(object sender, EventArgs e)
        {
            GetParentStepPage(sender)?.InvokeSkip();
        }

        private void BtnFinish_Clicked(object sender, EventArgs e)
        {
            GetParentStepPage(sender)?.InvokeFinish();
        }

        private StepPage GetParentStepPage(object element)
        {
            // Yields null when the owning page is not a StepPage, so the button handlers then do
            // nothing.
            return (element as Element).GetPage() as StepPage;
        }

        private void btnSecret_Clicked(object sender, System.EventArgs e)
        {
            GetParentStepPage(sender)?.InvokeSecret();
        }

        private void PromptView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of IsVisible to true triggers the action; hiding the prompt does
            // nothing.
            if (e.PropertyName == IsVisibleProperty.PropertyName && promptView.IsVisible)
            {
                promptSliderButton.PerformCallToAction();
            }
        }
    }
}
