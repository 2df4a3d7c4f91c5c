namespace jalleLio.Domain.Interface
{
    /// <summary>
    /// Session credentials with a request payload, sent as {"Credentials", "Request"}.
    /// </summary>
    public class CompleteRequest<TCredentials, TRequest>
    {
        public CompleteRequest(TCredentials credentials, TRequest request)
        {
            Credentials = credentials;
            Request = request;
        }

        public TCredentials Credentials { get; set; }

        public TRequest Request { get; set; }
    }
}
