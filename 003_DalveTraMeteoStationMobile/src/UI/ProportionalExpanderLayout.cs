namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// Lays its children in one row (or one column) and gives each an equal share of the length.
/// </summary>
public class ProportionalExpanderLayout : Grid
{
    public StackOrientation Orientation { get; }

    public ProportionalExpanderLayout() : this(StackOrientation.Horizontal)
    {
    }

    public ProportionalExpanderLayout(StackOrientation orientation)
    {
        Orientation = orientation;
    }

    protected override void OnChildAdded(Element child)
    {
        base.OnChildAdded(child);
        Arrange();
    }

    protected override void OnChildRemoved(Element child, int oldLogicalIndex)
    {
        base.OnChildRemoved(child, oldLogicalIndex);
        Arrange();
    }

    /// <summary>
    /// One star cell a child, in the order of Children.
    /// </summary>
    void Arrange()
    {
        ColumnDefinitions.Clear();
        RowDefinitions.Clear();
        for (int i = 0; i < Children.Count; i++)
        {
            if (Children[i] is not BindableObject child)
            {
                continue;
            }
            if (Orientation == StackOrientation.Horizontal)
            {
                ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
                Grid.SetColumn(child, i);
                Grid.SetRow(child, 0);
            }
            else
            {
                RowDefinitions.Add(new RowDefinition(GridLength.Star));
                Grid.SetRow(child, i);
                Grid.SetColumn(child, 0);
            }
        }
    }
}
