/*
 * Operator booking rules such as required address, id proof, maximum seats and partial
 * cancellation, with every flag and count held as a string.
 */
namespace jalleLio.Domain.CustomEntities
{
    public class BusOperatorDetails
    {
        public string addressRequired { get; set; }

        public string alternateMobileRequired { get; set; }

        public string idProofRequired { get; set; }

        public string maxSeat { get; set; }

        public string mobileTicketAllowed { get; set; }

        public string partialCancelAllowed { get; set; }

        public string passengerDetails { get; set; }
    }
}
