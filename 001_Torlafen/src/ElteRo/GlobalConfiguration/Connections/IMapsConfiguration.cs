using System;
using System.Collections.Generic;

namespace ElteRo.GlobalConfiguration.Connections
{
    /// <summary>
    /// AlternativeMapVersion and AlternativeMapTileInCacheDaysLife are nullable, so null means not
    /// set. MapCenterPort is a plain int and reads as 0 when unset.
    /// </summary>
    public interface IMapsConfiguration
    {
        /// <summary>
        /// Основной адрес сервера карт
        /// </summary>
        string MapCenterAddress { get; set; }

        /// <summary>
        /// Основной порт сервера карт
        /// </summary>
        int MapCenterPort { get; set; }

		/// <summary>
		/// Fomat of alternative map query
		/// </summary>
		string AlternativeMapQueryFormat { get; set; }

		/// <summary>
		/// Adresses of alternative map server
		/// </summary>
		List<string> AlternativeMapServers { get; set; }

		/// <summary>
		/// Map version
		/// </summary>
		DateTime? AlternativeMapVersion { get; set; }

		/// <summary>
		/// User tile cache lifetime
		/// </summary>
		int? AlternativeMapTileInCacheDaysLife { get; set;	}

	}
}
