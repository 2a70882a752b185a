namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Urzadzenie, na ktorym powstalo zdarzenie (kod zdarzenia w dzienniku).
    /// </summary>
    public enum TypUrzadzeniaLog
    {
        StacjaRoboczaVC = 1
    }
}
