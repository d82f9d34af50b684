namespace Shared.Communication3 {

  /// <summary>
  /// Only Unknown is explicit. The modules follow as 1, 2 and 3, so inserting a member renumbers
  /// the ones after it.
  /// </summary>
  public enum AggregationModules {
    Unknown = 0,
    /// <summary>
    /// Moduł EventAgregation.exe odpowiedzialny za agregację (tzn. za łączenie rekordów) transmitowanych przez urządzenia mobilne w rekordy zdarzeń.
    /// </summary>
    EventAgregation,
    /// <summary>
    /// Moduł FuelAgregation.exe odpowiedzialny za odsiewanie i obliczanie poboru paliwa dla urządzeń mobilnych.
    /// </summary>
    FuelAgregation,
    /// <summary>
    /// Moduł RFIDAggregation.exe odpowiedzialny za odsiewaniem kodów RFID od fałszywych odczytow.
    /// </summary>
    RFIDAggregation
  }

}
