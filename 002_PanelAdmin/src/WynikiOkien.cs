/*
 * Declares two result enums: three exit choices and four save choices.
 */
using System.Xml.Serialization;

namespace PanelAdmin
{
    public enum WynikWyjscie
    {
        Zamknij,
        Mimimalizuj,
        AnulujWyjscie
    }
    
    public enum WynikZapis
    {
        Zapisz,
        NieZapisuj,
        WrocDoKonfig,
        AnulujZapis
    }
}
