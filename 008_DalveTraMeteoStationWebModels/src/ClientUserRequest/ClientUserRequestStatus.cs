/*
 * Reports whether a client request is allowed, with an optional minimum date, a key and a message.
 */
namespace DalveTra.MeteoStation.Web.Models.ClientUserRequest {
    using System;

    public class ClientUserRequestStatus {
        public DateTime? MinimumDate { get; set; }
        public bool IsAllowed { get; set; }
        public string TicketKey { get; set; }
        public string Message { get; set; }
    }
}
