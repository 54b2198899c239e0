using System.ComponentModel;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using DalveTra.MeteoStation.Mobile.Droid.Extensions;
using DalveTra.MeteoStation.Mobile.Droid.Platform;
using DalveTra.MeteoStation.Mobile.UI;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Java.Lang;
using Xamarin.Forms.Platform.Android.FastRenderers;
using DalveTra.MeteoStation.Mobile.Droid.UI;
using System.Text.RegularExpressions;

namespace DalveTra.MeteoStation.Mobile.Droid.UI
{
	/// <summary>
	/// Native entry that can limit pasted text to the part matching a regex.
	/// </summary>
	public class TextEntry : FormsEditText
	{
		public Regex FilterPasteRegex
		{
			get;
			set;
		}

		public TextEntry(Context context) : base(context)
		{
		}

		/// <summary>
		/// With no regex set, every context menu action goes to the normal handling.
		/// </summary>
		public override bool OnTextContextMenuItem(int id)
		{
			bool handled = false;

			if (FilterPasteRegex != null)
			{
				// Short-circuit the menu actions for "Paste" and "Paste as plain text"
				if (id == Android.Resource.Id.Paste || id == Android.Resource.Id.PasteAsPlainText)
				{
					// Get the clipboard text
					var manager = Android.Text.ClipboardManager.FromContext(Context);

					if (manager.HasText)
					{
						// Get the parts of the clipboard text that are requested by the filter and continue the action only
						// for those parts.
						var match = FilterPasteRegex.Match(manager.Text);

						if (match.Success)
						{
							// Only the first match is kept, and it replaces the whole field
							// content instead of being inserted at the cursor.
							Text = match.Value;
						}
					}

					// Handled would be true and stop the popup, even if the match was not successful
					handled = true;
				}
			}

			if (!handled)
			{
				handled = base.OnTextContextMenuItem(id);
			}

			return handled;
		}

	}

	public class TextEntryRenderer : EntryRenderer
	{
		public TextEntryRenderer(Context context) : base(context)
		{
		}

		/// <summary>
		/// The stock control is replaced so paste can be intercepted.
		/// </summary>
		protected override FormsEditText CreateNativeControl()
		{
			//returns own class TextEntry (Implements FormsEditText)
			//Implements contextual menu control for paste
			return new TextEntry(Context);
		}

		GradientDrawable _normal;

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);

			if (Control != null && e.NewElement != null)
			{
				var entry = e.NewElement as Mobile.UI.TextEntry;

				Control.Typeface = ETypeface.CreateFromAsset(Context, Element.FontFamily);

				_normal = new GradientDrawable();
				_normal.SetColor(entry.BackgroundColor.ToAndroid());
				_normal.SetStroke(entry.BorderWidth, entry.BorderColor.ToAndroid());
				_normal.SetCornerRadius(entry.BorderRadius * Setup.DisplayDensity);

				Control.SetBackground(_normal);

				// Adds vertical centring and keeps any horizontal gravity already set.
				Control.Gravity |= GravityFlags.CenterVertical;
			}

			// Runs even when Control is null; the method checks both sides itself.
			UpdateFilterPasteRegex();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == Mobile.UI.TextEntry.FilterPasteRegexProperty.PropertyName)
			{
				UpdateFilterPasteRegex();
			}
		}

		void UpdateFilterPasteRegex()
		{
			Mobile.UI.TextEntry entry = Element as Mobile.UI.TextEntry;
			TextEntry textEntry = Control as TextEntry;

			if (entry != null && textEntry != null)
			{
				// The regex object is shared by reference with the Forms element.
				textEntry.FilterPasteRegex = entry.FilterPasteRegex;
			}
		}

	}
}
