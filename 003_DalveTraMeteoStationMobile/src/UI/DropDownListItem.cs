namespace DalveTra.MeteoStation.Mobile.UI
{
    /// <summary>
    /// An option of a drop-down list: the text shown and the value it stands for.
    /// </summary>
    public class DropDownListItem
    {
        public string Name { get; set; }
        public string Value { get; set; }

        public override string ToString() => Name;
    }
}
