namespace jalleLio.Helpers
{
    /// <summary>
    /// Hands a text or an image to the phone's share sheet.
    /// </summary>
    public interface IShare
    {
        void Share(string message, string Subject);

        void ShareImage(byte[] src, string Subject);
    }
}
