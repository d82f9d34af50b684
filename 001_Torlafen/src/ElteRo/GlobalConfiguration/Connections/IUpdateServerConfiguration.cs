namespace ElteRo.GlobalConfiguration.Connections
{
    /// <summary>
    /// Carries a login and password, unlike IUpdateHttpServerConfiguration, which holds only an
    /// address.
    /// </summary>
    public interface IUpdateServerConfiguration
    {
		/// <summary>
		/// Адрес сервера обновлений
		/// </summary>
		string Address { get; set; } 

		/// <summary>
		/// Имя пользователя сервера обновлений
		/// </summary>
		string Login { get; set; } 

		/// <summary>
		/// Пароль пользователя сервера обновлений
		/// </summary>
		string Password { get; set; } 
    }
}
