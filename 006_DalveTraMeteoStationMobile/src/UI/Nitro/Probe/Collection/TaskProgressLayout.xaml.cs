/*
 * Code-behind for a stack layout that shows a title and a message. Both are exposed as bindable
 * properties, so they can be set in XAML or data-bound.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace DalveTra.MeteoStation.Mobile.UI.Nitro.Probe.Collection
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TaskProgressLayout : StackLayout
	{
		public TaskProgressLayout ()
		{
			InitializeComponent ();
		}


		/// <summary>
		/// Registered with no default value, so Title and Message read back null until they are
		/// set.
		/// </summary>
		public static readonly BindableProperty TitleProperty =
			BindableProperty.Create(nameof(Title), typeof(string), typeof(TaskProgressLayout));

		public static readonly BindableProperty MessageProperty =
			BindableProperty.Create(nameof(Message), typeof(string), typeof(TaskProgressLayout));


		public string Title
		{
			get { return (string)GetValue(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public string Message
		{
			get { return (string)GetValue(MessageProperty); }
			set { SetValue(MessageProperty, value); }
		}
	}
}
