/*
 * Reports whether an operation succeeded, with an optional message; the three constructors set
 * neither field, Success only, or both.
 */
namespace DalveTra.MeteoStation.Web.Models
{
    public class Status
    {
        #region Ctor

        public Status()
        {
        }

        public Status(bool success)
        {
            this.Success = success;
        }

        public Status(bool success, string message)
        {
            this.Success = success;
            this.Message = message;            
        }

        #endregion

        #region Properties

        public bool Success { get; set; }

        public string Message { get; set; }

        #endregion
    }
}
