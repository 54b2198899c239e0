namespace DalveTra.MeteoStation.Mobile.UI;

/// <summary>
/// The tab strip of a page: a horizontal <see cref="ButtonBar"/> of tab buttons.
/// </summary>
public class TabBar : ButtonBar
{
    public TabBar() : base(StackOrientation.Horizontal, LayoutAlignment.Fill)
    {
    }

    /// <summary>
    /// Puts <paramref name="button"/> on the bar when <paramref name="add"/> is true, takes it off otherwise.
    /// </summary>
    public void AddOrRemove(View button, bool add)
    {
        if (button == null)
        {
            return;
        }
        if (add)
        {
            Add(button);
        }
        else if (Contains(button))
        {
            Remove(button);
        }
    }
}
