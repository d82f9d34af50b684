namespace ElteRo.GlobalConfiguration.Connections
{
    /// <summary>
    /// ReservePort is a second port beside Port. Both are plain ints, so an unset port reads as 0.
    /// </summary>
    public interface ISMTPConfiguration
    {
        /// <summary>
        /// Адрес SMTP сервера
        /// </summary>
        string Address { get; set; }

        /// <summary>
        /// Имя пользователя SMTP
        /// </summary>
        string Login { get; set; }

        /// <summary>
        /// Пароль SMTP пользователя
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Порт SMTP сервера
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Резервный порт SMTP сервера
        /// </summary>
        int ReservePort { get; set; }

        /// <summary>
        /// Обратный адрес SMTP сервера
        /// </summary>
        string ReplyAddress { get; set; }
    }
}
