namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// A group of list items of type <typeparamref name="T"/>, with its key and header flag.
    /// </summary>
    public interface IGroupItem<T> : IGroupItem
    {
    }
}
