/*
 * Grid used as LabeledContentView's control template; it traces the presenter's binding context on
 * each change.
 */
using System.Diagnostics;

namespace DalveTra.MeteoStation.Mobile.UI;

public partial class LabeledContentViewTemplate : Grid
{
	public LabeledContentViewTemplate()
	{
		this.InitializeComponent();
	}

	private void presenter_BindingContextChanged(object sender, EventArgs e)
	{
		Trace.WriteLine(presenter.BindingContext);
	}
}
