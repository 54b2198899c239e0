/*
 * Response for the widget current API: an optional count, the items and an optional timestamp.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models.Widget
{
    public class CurrentResponse
    {
        #region Properties

        public int? Count { get; set; }

        public CurrentItemModel[] Items { get; set; }

        public DateTime? Timestamp { get; set; }

        #endregion
    }
}
