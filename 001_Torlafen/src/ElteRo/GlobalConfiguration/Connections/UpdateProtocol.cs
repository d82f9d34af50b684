/*
 * Transport used to reach an update server; Ftp is zero and so the default.
 */
namespace ElteRo.GlobalConfiguration.Connections
{
    public enum UpdateProtocol
    {
        Ftp,
        Http
    }
}
