/*
 * Defines a reusable summary view: SummaryList is a ContentView that draws itself through a
 * SummaryLayout grid used as its control template, and holds a command, an image and a title as
 * bindable properties that data binding can set.
 */
using DalveTra.MeteoStation.Mobile.Services;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SummaryLayout : Grid
{
    public SummaryLayout()
    {
        InitializeComponent();
    }
}

public class SummaryList : ContentView
{
	public static BindableProperty ActionCommandProperty = BindableProperty.Create("ActionCommand", typeof(Command), typeof(SummaryList));
	public Command ActionCommand
	{
		get { return (Command)GetValue(ActionCommandProperty); }
		set { SetValue(ActionCommandProperty, value); }
	}

    public SummaryList()
	{
		// Each SummaryList gets its own SummaryLayout instance, created from this type when the
		// template is applied.
		ControlTemplate = new ControlTemplate(typeof(SummaryLayout));
	}

    public static BindableProperty ImageProperty = BindableProperty.Create("Image", typeof(ImageSource), typeof(SummaryList));
	public ImageSource Image
	{
		get { return (ImageSource)GetValue(ImageProperty); }
		set { SetValue(ImageProperty, value); }
	}

	public static BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(SummaryList));
	public string Title
	{
        get { return (string)GetValue(TitleProperty); }
        set { SetValue(TitleProperty, value); }
    }
}
