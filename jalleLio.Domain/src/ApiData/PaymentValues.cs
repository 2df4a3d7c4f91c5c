namespace jalleLio.Domain.ApiData
{
    /// <summary>
    /// What the card terminal was asked and answered for a trade-balance top-up: the billing
    /// reference, the request sent and the terminal's response.
    /// </summary>
    public class PaymentValues<TBillingRefNum, TRequestData, TResponseData>
    {
        public PaymentValues(TBillingRefNum billingRefNum, TRequestData requestData, TResponseData responseData)
        {
            BillingRefNum = billingRefNum;
            RequestData = requestData;
            ResponseData = responseData;
        }

        public TBillingRefNum BillingRefNum { get; set; }

        public TRequestData RequestData { get; set; }

        public TResponseData ResponseData { get; set; }
    }
}
