/*
 * Holds one notification record: its text, image and link fields, an integer type, an optional
 * client or client-user scope, a ValidFrom to ValidTo window and its registration time, with no
 * logic of its own.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models
{
    public class Notification
    {
        #region Properties

        public int ID { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public string Image { get; set; }

        public int Type { get; set; }

        public int? ValidForClientID { get; set; }

        public int? ValidForClientUserID { get; set; }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public DateTime Registered { get; set; }

        public string Url { get; set; }

        public string UrlTitle { get; set; }

        public string Button { get; set; }

        #endregion
    }
}
