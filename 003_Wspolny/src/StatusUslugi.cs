/*
 * Service states: Wystartowana 0, Zatrzymana 1, Spauzowana 2.
 */
namespace Wspolny
{
    public enum StatusUslugi
    {
        Wystartowana = 0, 
        Zatrzymana = 1,
        Spauzowana = 2
    }
}
