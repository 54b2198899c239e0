/*
 * A templated content view that exposes bindable text properties and a tap command, and shows the
 * notes in an alert when the mark is tapped. The constructor installs the command and sets
 * HeaderTemplate as the control template. Each added child gets this view as its binding context,
 * so the template markup binds straight to these properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DalveTra.MeteoStation.Mobile.Extensions;
using DalveTra.MeteoStation.Mobile.Resources;
using Xamarin.Forms;

namespace DalveTra.MeteoStation.Mobile.UI.Measurement
{
	public class Header : ContentView
	{
		public string SuperTitle
		{
			get => (string)GetValue(SuperTitleProperty);
			set => SetValue(SuperTitleProperty, value);
		}

		public string Description
		{
			get => (string)GetValue(DescriptionProperty);
			set => SetValue(DescriptionProperty, value);
		}

		public string Mark
		{
			get => (string)GetValue(MarkProperty);
			set => SetValue(MarkProperty, value);
		}

		public Command MarkTapCommand
		{
			get => (Command)GetValue(MarkTapCommandProperty);
			set => SetValue(MarkTapCommandProperty, value);
		}

		public string Notes
		{
			get => (string)GetValue(NotesProperty);
			set => SetValue(NotesProperty, value);
		}

		/// <summary>
		/// Every property defaults to two-way binding. The text properties start as empty strings,
		/// and the command starts as null until the constructor assigns it.
		/// </summary>
		public static readonly BindableProperty SuperTitleProperty = BindableProperty.Create("SuperTitle", typeof(string), typeof(Header), string.Empty, BindingMode.TwoWay);
		public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description", typeof(string), typeof(Header), string.Empty, BindingMode.TwoWay);
		public static readonly BindableProperty MarkProperty = BindableProperty.Create("Mark", typeof(string), typeof(Header), string.Empty, BindingMode.TwoWay);
		public static readonly BindableProperty MarkTapCommandProperty = BindableProperty.Create("MarkTapCommand", typeof(Command), typeof(Header), null, BindingMode.TwoWay);
		public static readonly BindableProperty NotesProperty = BindableProperty.Create("Notes", typeof(string), typeof(Header), string.Empty, BindingMode.TwoWay);

		public Header()
		{
			MarkTapCommand = new Command(MarkTapped);
			ControlTemplate = new ControlTemplate(typeof(HeaderTemplate));
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
		}

		protected override void OnChildAdded(Element child)
		{
			base.OnChildAdded(child);
			// This replaces any inherited binding context, so template children bind to Header's
			// own properties instead of the page's context.
			child.BindingContext = this;
		}

		private async void MarkTapped()
		{
			// Notes that are null, empty or whitespace-only make a tap do nothing.
			if (!string.IsNullOrWhiteSpace(Notes))
			{
				// If GetPage yields null, the alert task is null and nothing is shown or awaited.
				Task alert = Parent.GetPage()?.DisplayAlert(string.Empty, Notes, AppResources.OK);
				if (alert != null)
					await alert;
			}
		}
	}
}
