namespace Shared.Communication3 {
  /// <summary>
  /// Accepted = 0, so an unset status reads as success. Unknown = 9999 stands apart, which leaves
  /// 10 onwards free for new codes.
  /// </summary>
  public enum AuthorizationStatus {
    /// <summary> Autoryzacja przebiegła pomyślnie </summary>
    Accepted = 0,
    /// <summary> Klucz licencyjny niepoprawny </summary>
    LicenseFail = 1,
    /// <summary> Licencja utraciła ważność </summary>
    LicenseExpiration = 2,
    /// <summary> Zbyt wiele instancji aplikacji </summary>
    TooManyCopies = 3,
    /// <summary> Brak dostępu do wskazanego modułu </summary>
    ModuleAccessFail = 4,
    /// <summary> Nieznany identyfikator klienta </summary>
    UnknownClientID = 5,
    /// <summary> Nieznany użytkownik </summary>
    UnknownUser = 6,
    /// <summary> Nieznana baza danych </summary>
    UnknownDatabase = 7,
    /// <summary> Błąd wewnętrzny serwera </summary>
    InternalError = 8,
    /// <summary> Wersja aplikacji niezgodna z wersją serwera aplikacji </summary>
    AppVersionFail = 9,
    /// <summary> Nieznany błąd </summary>
    Unknown = 9999
  }
}
