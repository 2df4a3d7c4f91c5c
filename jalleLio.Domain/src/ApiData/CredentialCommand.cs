namespace jalleLio.Domain.ApiData
{
    /// <summary>
    /// Session credentials with a command payload, sent as {"Credentials", "Command"}.
    /// </summary>
    public class CredentialCommand<TCredentials, TCommand>
    {
        public CredentialCommand(TCredentials credentials, TCommand command)
        {
            Credentials = credentials;
            Command = command;
        }

        public TCredentials Credentials { get; set; }

        public TCommand Command { get; set; }
    }
}
