namespace ElteRo.GlobalConfiguration.Connections
{
    /// <summary>
    /// Конфигурация доступа до сервера обновления HTTP
    /// </summary>       
    public interface IUpdateHttpServerConfiguration
    {
		/// <summary>
		/// Адрес сервера обновлений HTTP
		/// </summary>
		string Address { get; set; } 
    }
}
