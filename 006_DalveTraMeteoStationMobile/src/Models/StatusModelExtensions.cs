using System.Collections.Generic;
using System.Linq;

namespace DalveTra.MeteoStation.Mobile.Models
{
    /// <summary>
    /// The counterpart of StatusModel.ToFirstOrDefault, used by the cache services.
    /// </summary>
    public static class StatusModelExtensions
    {
        /// <summary>
        /// A single-item result as a collection with the same status: one item, or none when the
        /// result has no data.
        /// </summary>
        public static StatusModel<IEnumerable<T>> ToCollection<T>(this StatusModel<T> model)
        {
            return new StatusModel<IEnumerable<T>>(model, model.Data == null ? Enumerable.Empty<T>() : new[] { model.Data });
        }
    }
}
