using Xamarin.Forms.Maps;

namespace jalleLio.Domain.CustomEntities
{
    /// <summary>
    /// Custom pin.
    /// </summary>
    public class CustomPin : Pin
    {
        public string Url { get; set; }

        public string AgentCompanyName { get; set; }

        public string AgentName { get; set; }

        /// <summary>
        /// This Name is separate from Pin.Label.
        /// </summary>
        public string Name { get; set; }

        public string AgentPhoneNumber { get; set; }

        public string AgentAddress { get; set; }

        public string Distance { get; set; }

        /// <summary>
        /// Agent (EBO) id that a request from this pin is sent to.
        /// </summary>
        public string EboId { get; set; }

        public string CustomerName { get; set; }

        public string MobileNo { get; set; }
    }
}
