/*
 * Registers a renderer for Label that makes its native text view selectable, focusable and
 * long-clickable, so text can be selected and copied with a long press.
 */
using Android.Content;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(DalveTra.MeteoStation.Mobile.Droid.UI.SelectableLabelRenderer))]
namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
    public class SelectableLabelRenderer : CustomLabelRenderer
    {
        public SelectableLabelRenderer(Context context) : base(context)
        {}

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            Setup();
        }

        private void Setup()
        {
            // These settings are skipped when no native view has been created.
            if (this.Control != null)
            {
                Control.SetTextIsSelectable(true);
                Control.Focusable = true;
                Control.LongClickable = true;
            }
        }
    }
}
