namespace ElteRo.GlobalConfiguration.Connections
{
    /// <summary>
    /// The client, diagnostic and command ports are set independently. Each is a plain int and
    /// reads as 0 when unset.
    /// </summary>
    public interface IServerConfiguration
    {
		/// <summary>
		/// Порт сервера для внешних клиентов
		/// </summary>
		int Port { get; set; }

		/// <summary>
		/// Сервер использует SSL для связи с внешними клиентами
		/// </summary>
		bool UsingSSL { get; set; }

		/// <summary>
		/// Порт сервера для диагностики внешних клиентов
		/// </summary>
		int DiagPort { get; set; }

		/// <summary>
		/// Порт сервера для команд
		/// </summary>
		int MMCPort { get; set; }
    }
}
