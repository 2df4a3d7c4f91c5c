namespace Zendabex.Entity
{
    /// <summary>
    /// Envelope of every server reply: Status (1 = done), the server's Message, and what went
    /// wrong on this side when the call itself failed.
    /// </summary>
    public class ZendabexObjectResult
    {
        public int Status { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Message of the exception that stopped the call on this side.
        /// </summary>
        public string ExceptionInfo { get; set; }

        /// <summary>
        /// Extra text of the reply, shown by ZendabexMessage.ShowResourceResult.
        /// </summary>
        public string AdditionalInfo { get; set; }
    }

    /// <summary>
    /// Reply whose Result carries the payload; a null Result means the call failed.
    /// </summary>
    public class ZendabexObjectResult<T> : ZendabexObjectResult
    {
        public T Result { get; set; }
    }
}
