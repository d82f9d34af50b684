namespace ElteRo.GlobalConfiguration.Connections
{
    public interface IWebAPIConfiguration
    {
        /// <summary>
        /// Адрес WebAPI сервера
        /// </summary>
        string MainAddress { get; set; }

        /// <summary>
        /// A second address, set independently of MainAddress.
        /// </summary>
        string AdditionalAddress { get; set; }

    }
}
