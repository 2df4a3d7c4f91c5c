namespace jalleLio.Domain.Interface
{
    /// <summary>
    /// Request for a whole list that needs only the session, sent as {"Credentials"}.
    /// </summary>
    public class ItemListRequest<TCredentials>
    {
        public ItemListRequest(TCredentials credentials)
        {
            Credentials = credentials;
        }

        public TCredentials Credentials { get; set; }
    }
}
