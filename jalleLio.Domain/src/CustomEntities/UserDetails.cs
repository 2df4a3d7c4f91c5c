namespace jalleLio.Domain.CustomEntities
{
    /// <summary>
    /// Customer session kept on the device (read through FileHelpers.GetCustomerSharedPref, as JSON) and
    /// sent with the customer-side requests.
    /// </summary>
    public class UserDetails
    {
        public string CustomerId { get; set; }

        public string SessionID { get; set; }
    }
}
