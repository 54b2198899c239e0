/*
 * Markup extension that looks up Text as a key in a .resx resource set and returns the localized
 * string. Class selects the resource base name and the assembly that holds it. On iOS and Android
 * the culture comes from a platform service, and an optional Converter post-processes the result.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DalveTra.MeteoStation.Mobile.Platform;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI
{
	[ContentProperty("Text")]
	public class TranslateExtension : IMarkupExtension
	{
		/// <summary>
		/// Stays null on other platforms, in which case ResourceManager uses the current UI
		/// culture.
		/// </summary>
		private readonly CultureInfo ci;
		private const string DefaultResourceNamespace = "DalveTra.MeteoStation.Mobile.Resources";
		private const string CommonResourceNamespace = "DalveTra.MeteoStation.Localization.Text";
		private string className;

        public IValueConverter Converter { get; set; }
		public string Class {
			get { return className; }
			set
			{
				// Four known names resolve to the shared localization namespace and the assembly
				// of that type. Any other name is treated as a resource class in this app's
				// Resources namespace.
				switch (value)
				{
					case nameof(DalveTra.MeteoStation.Localization.Text.CropVariety):
						className = CommonResourceNamespace + "." + value;
						Assembly = typeof(DalveTra.MeteoStation.Localization.Text.CropVariety).GetTypeInfo().Assembly;
						break;
					case nameof(DalveTra.MeteoStation.Localization.Text.Nitro):
						className = CommonResourceNamespace + "." + value;
						Assembly = typeof(DalveTra.MeteoStation.Localization.Text.Nitro).GetTypeInfo().Assembly;
						break;
					case nameof(DalveTra.MeteoStation.Localization.Text.Measurement):
						className = CommonResourceNamespace + "." + value;
						Assembly = typeof(DalveTra.MeteoStation.Localization.Text.Measurement).GetTypeInfo().Assembly;
						break;
					case nameof(DalveTra.MeteoStation.Localization.Text.Common):
						className = CommonResourceNamespace + "." + value;
						Assembly = typeof(DalveTra.MeteoStation.Localization.Text.Common).GetTypeInfo().Assembly;
						break;
					default:
						className = DefaultResourceNamespace + "." + value;
						Assembly = typeof(DalveTra.MeteoStation.Mobile.Resources.AppResources).GetTypeInfo().Assembly;
						break;
				}
			}
		}
		private Assembly Assembly { get; set; }

		public TranslateExtension()
		{
			if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
				ci = DependencyService.Get<ILocalizeService>().GetCurrentCultureInfo();
			// Setting the default through Class also sets Assembly, so ProvideValue has an
			// assembly even when the XAML gives no Class.
			Class = nameof(Resources.AppResources);
		}

		public string Text { get; set; }

		public object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Text == null)
				return "";

			// A new ResourceManager is built for each lookup, using the Class and Assembly set at
			// that moment.
			var resourceManager = new ResourceManager(Class, Assembly);
			var translation = resourceManager.GetString(Text, ci);

			// A missing key falls back to the key itself, so untranslated text is still shown.
			if (translation == null)
				translation = Text;

            if (Converter != null)
                translation = (string)Converter.Convert(translation, typeof(string), null, ci);

			return translation;
		}
	}
    
}
