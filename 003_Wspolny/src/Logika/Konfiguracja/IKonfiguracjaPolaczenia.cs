/*
 * Read-only pair of strings: a connection string and NHibernateCfgXml.
 */
namespace Wspolny.Logika.Konfiguracja
{
    public interface IKonfiguracjaPolaczenia
    {
        string ConnectionString { get; }
        string NHibernateCfgXml { get; }
    }
}
