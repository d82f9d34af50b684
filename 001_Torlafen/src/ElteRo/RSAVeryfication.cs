/*
 * Signs and checks license data with RSA over a SHA-1 hash, and wraps an XML license document that
 * must pass a signature check before its fields are read. The /Data element is the signed text and
 * /Sign holds the signature as Base64. The static helpers turn strings into UTF-16 bytes, so a
 * signature made from a string verifies only against that identical string. LicenseKey blocks the
 * plain loaders, so loading goes through LoadAndVeryfi or LoadXMLAndVeryfi. These verify with a
 * public key and only then copy the /Data children into fields, while SignAndSave uses the private
 * key to write /Sign.
 */
namespace ElteRo
{
  using System.Security.Cryptography;
  using System.Text;

  public static class RSAVeryfication
  {
    #region Public methods

    public static bool Verify(RSAParameters pubRSAKey, string data, byte[] signature)
    {
      // Convert data string to byte array using Unicode encoding.
      UnicodeEncoding encoding = new UnicodeEncoding();
      // UnicodeEncoding is UTF-16 little-endian, the same encoding Sign uses, so "ab" becomes the
      // four bytes 61 00 62 00 on both sides before hashing.
      byte[] bytesData = encoding.GetBytes(data);
      return Verify(pubRSAKey, bytesData, signature);
    }

    public static bool Verify(RSAParameters pubRSAKey, byte[] data, byte[] signature)
    {
      RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();
      RSAalg.ImportParameters(pubRSAKey);
      // VerifyData hashes data with SHA-1 and checks the PKCS#1 v1.5 signature against the
      // imported public key.
      return RSAalg.VerifyData(data, new SHA1CryptoServiceProvider(), signature);
    }

    public static byte[] Sign(RSAParameters privRSAKey, string data)
    {
      UnicodeEncoding encoding = new UnicodeEncoding();
      byte[] bytesData = encoding.GetBytes(data);
      return Sign(privRSAKey, bytesData);
    }

    public static byte[] Sign(RSAParameters privRSAKey, byte[] data)
    {
      RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();
      RSAalg.ImportParameters(privRSAKey);
      // privRSAKey must carry the private exponent, because a key imported with only public parts
      // cannot sign.
      return RSAalg.SignData(data, new SHA1CryptoServiceProvider());
    }
    #endregion
  }

  public class LicenseKey : XMLDocSupport, System.IDisposable
  {
    #region Public methods
    /// <summary>
    /// Throws so that no license can be loaded without its signature check; LoadAndVeryfi calls the
    /// base loader directly.
    /// </summary>
    public override bool LoadFromFile(string fileName)
    {
      throw new System.Exception("Please use LoadAndVeryfi method.");
    }

    public override void LoadXML(string xml)
    {
      throw new System.Exception("Please use LoadXMLAndVeryfi method.");
    }

    public bool LoadAndVeryfi(string fileName, System.Security.Cryptography.RSAParameters pubRSAKey)
    {
      if (!base.LoadFromFile(fileName)) return false;

      // FileName and the data fields are set only after a valid signature; on failure they keep
      // their earlier values.
      if (Veryfi(pubRSAKey))
      {
        this.FileNameValue = fileName;
        LoadData();

        return true;
      }
      else
        return false;
    }

    public virtual bool LoadXMLAndVeryfi(string xml, System.Security.Cryptography.RSAParameters pubRSAKey)
    {
      // Unlike LoadAndVeryfi, the base result is not checked here and FileName is left unchanged.
      base.LoadXML(xml);

      if (Veryfi(pubRSAKey))
      {
        LoadData();
        return true;
      }
      else
        return false;
    }

    public void SignAndSave(string fileName, System.Security.Cryptography.RSAParameters privRSAKey)
    {
      try
      {
        // The signed text is the /Data string as GetString returns it, the same string Veryfi
        // later checks, so /Data must not change after signing.
        string data = GetString("/Data");
        byte[] sign = RSAVeryfication.Sign(privRSAKey, data);

        PutValue("/Sign", System.Convert.ToBase64String(sign, System.Base64FormattingOptions.None));
        SaveToFile(fileName, System.Text.Encoding.ASCII);
      }
      catch (System.Exception)
      {
      }
    }

    public bool IsDiagnosticLic()
    {
      try
      {
        string data = GetString("/Data/Modules");
        // Contains is a case-sensitive substring test, so "Service,Report" qualifies but "service"
        // does not; a read error counts as not diagnostic.
        return (data.Contains("Service"));
      }
      catch (System.Exception)
      {
        return false;
      }
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Any exception, such as a missing element or a /Sign that isn't valid Base64, returns false
    /// and leaves IsVeryfied at its earlier value; only a completed check stores the result.
    /// </summary>
    private bool Veryfi(System.Security.Cryptography.RSAParameters pubRSAKey)
    {
      try
      {
        string data = GetString("/Data");
        string b64Sign = GetString("/Sign");
        byte[] sign = System.Convert.FromBase64String(b64Sign);

        bool valid = RSAVeryfication.Verify(pubRSAKey, data, sign);
        IsVeryfiedValue = valid;
        return valid;
      }
      catch (System.Exception)
      {
        return false;
      }
    }

    /// <summary>
    /// Login, Psswd, UserPrefix and ServerAddr fall back to an empty string when absent, while the
    /// other elements are read without a default; the XML names Psswd and LicenceID differ from the
    /// property names.
    /// </summary>
    private void LoadData()
    {
      LoginValue = GetValue("/Data/Login", string.Empty);
      PasswordValue = GetValue("/Data/Psswd", string.Empty);
      BaseNameValue = GetString("/Data/DataBaseName");
      ClientIDValue = GetString("/Data/ClientID");
      LicenseIDValue = GetString("/Data/LicenceID");
      ExpirationTimeValue = GetDateTime("/Data/ExpirationTime");
      UserPrefixValue = GetValue("/Data/UserPrefix", string.Empty);
      this.ServerAddressValue = GetValue("/Data/ServerAddr", string.Empty);
    }
    #endregion

    #region Propereties
    public bool IsVeryfied
    {
      get { return IsVeryfiedValue; }
    }

    public string FileName
    {
      get { return FileNameValue; }
    }

    public string Login
    {
      get { return LoginValue; }
    }

    public string Password
    {
      get { return PasswordValue; }
    }

    public string BaseName
    {
      get { return BaseNameValue; }
    }

    public string ClientID
    {
      get { return ClientIDValue; }
    }

    public string LicenseID
    {
      get { return LicenseIDValue; }
    }

    public System.DateTime ExpirationTime
    {
      get { return ExpirationTimeValue; }
    }

    public string UserPrefix
    {
      get { return this.UserPrefixValue; }
    }

    public string ServerAddress
    {
      get { return this.ServerAddressValue; }
    }
    #endregion

    #region Constructor & destructor
    public LicenseKey()
      : base("License")
    {
    }

    public void Dispose()
    {
    }
    #endregion

    #region Private fields
    bool IsVeryfiedValue = false;
    string LoginValue;
    string PasswordValue;
    string BaseNameValue;
    string ClientIDValue;
    string LicenseIDValue;
    System.DateTime ExpirationTimeValue;
    private string UserPrefixValue;
    private string ServerAddressValue;
    private string FileNameValue = "";
    #endregion
  }
}
