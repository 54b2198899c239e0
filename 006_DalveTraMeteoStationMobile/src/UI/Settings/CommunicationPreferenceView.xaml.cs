/*
 * Holds two bindable yes/no communication preferences on a Grid-based view, and makes the view its
 * own binding context so its XAML bindings resolve against these flags.
 */
namespace DalveTra.MeteoStation.Mobile.UI.Settings
{
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommunicationPreferenceView : Grid
	{
		/// <summary>
		/// Two-way by default, so a page binding this flag receives changes made inside the view
		/// without setting a mode.
		/// </summary>
		public static BindableProperty IsTechnicalSupportRequestedProperty = BindableProperty.Create(
		  nameof(IsTechnicalSupportRequested), typeof(bool), typeof(CommunicationPreferenceView), null, BindingMode.TwoWay);

		public bool IsTechnicalSupportRequested
		{
			get { return (bool)GetValue(CommunicationPreferenceView.IsTechnicalSupportRequestedProperty); }
			set { SetValue(CommunicationPreferenceView.IsTechnicalSupportRequestedProperty, value); }
		}

		public static BindableProperty IsProductInformationRequestedProperty = BindableProperty.Create(
		  nameof(IsProductInformationRequested), typeof(bool), typeof(CommunicationPreferenceView), null, BindingMode.TwoWay);

		public bool IsProductInformationRequested
		{
			get { return (bool)GetValue(CommunicationPreferenceView.IsProductInformationRequestedProperty); }
			set { SetValue(CommunicationPreferenceView.IsProductInformationRequestedProperty, value); }
		}

		public CommunicationPreferenceView()
		{
			// Set before InitializeComponent so bindings created during XAML loading target this
			// view, not an inherited context.
			this.BindingContext = this;
			InitializeComponent();
		}
	}
}
