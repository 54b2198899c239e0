/*
 * A telemetry event that describes an exception by its type name, message and stack trace, all
 * stored as strings.
 */
using System;

namespace DalveTra.MeteoStation.Web.Models.Telemetry
{
    public class Error : Event
    {
        #region Ctor

        public Error()
        {
        }

        /// <summary>
        /// Session and Identity from the base Event are left unset here; Datestamp comes from the
        /// base initialiser.
        /// </summary>
        public Error(string type, string message, string stackTrace)
        {
            this.Type = type;
            this.Message = message;
            this.StackTrace = stackTrace;
        }

        #endregion

        #region Properties

        // Type of exception
        public string Type { get; set; }

        // Human-readable exception-message
        public string Message { get; set; }

        // Backtrace including position of error
        public string StackTrace { get; set; }
        #endregion
    }
}
