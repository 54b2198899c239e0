/*
 * A summary grid with one row per schedule item: a colored symbol and a text label. It follows
 * whichever IScheduleListModel is the binding context, moving its PropertyChanged subscription
 * from the old model to the new one. The grid is rebuilt when a new model is bound or when the
 * model raises a change for Items. Each label binds to its own item, so changes to an item's
 * values show up without a rebuild.
 */
using System.ComponentModel;
using DalveTra.MeteoStation.Mobile.Models.Alarm;

namespace DalveTra.MeteoStation.Mobile.UI.Alarm;

public partial class ScheduleListSummary : SummaryList
{
    /// <summary>
    /// The model currently subscribed to. It is kept so the handler can be detached when the
    /// context changes.
    /// </summary>
    private IScheduleListModel model;

    public ScheduleListSummary()
	{
		InitializeComponent();
	}

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        var newModel = this.BindingContext as IScheduleListModel;
        // A null or non-schedule context, or the same model again, leaves the current subscription
        // and grid as they are.
        if (newModel !=null && !ReferenceEquals(newModel, model))
        {
            if (model != null)
                model.PropertyChanged -= Model_PropertyChanged;
            model = newModel;
            this.RebuildForModel(model);
            model.PropertyChanged += Model_PropertyChanged;
        }
    }

    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a change notification for the Items property triggers a rebuild; other property
        // changes are ignored.
        if (e.PropertyName == nameof(IScheduleListModel.Items) && sender is IScheduleListModel model)
        {
            this.RebuildForModel(model);
        }
    }

    private void RebuildForModel(IScheduleListModel model)
    {
        // Batching groups the clear and the re-add into a single layout update.
        this.grid.BatchBegin();

        this.grid.Children.Clear();
        this.grid.RowDefinitions.Clear();

        int row = 0;
        foreach (IScheduleListItemModel item in model.Items)
        {
            var symbolLabel = new Label();
            symbolLabel.SetBinding(Label.TextProperty, new Binding("Sign", source: item));
            // The text color is derived from the item's Code through the shared alert-level color
            // converter.
            symbolLabel.SetBinding(Label.TextColorProperty, new Binding("Code", converter: App.Current.Resources["alertLevelColorConverter"] as Microsoft.Maui.Controls.IValueConverter, source: item));
            symbolLabel.Style= Application.Current.Resources["symbolLabel"] as Style;
            symbolLabel.FontSize = 16;
            symbolLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            symbolLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            symbolLabel.HorizontalTextAlignment = TextAlignment.Center;
            symbolLabel.VerticalTextAlignment = TextAlignment.Center;

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, new Binding("Text", source: item));
            nameLabel.FontSize = 12;
            nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            nameLabel.VerticalOptions = LayoutOptions.FillAndExpand;
            nameLabel.HorizontalTextAlignment = TextAlignment.Start;
            nameLabel.VerticalTextAlignment = TextAlignment.Center;

            // Every item gets a fixed 24-unit row, with the symbol in column 0 and the text in
            // column 1.
            this.grid.RowDefinitions.Add(new() { Height = 24 });
            this.grid.Add(symbolLabel, row: row, column: 0);
            this.grid.Add(nameLabel, row: row, column: 1);

            row++;
        }
        this.grid.BatchCommit();
    }
}
