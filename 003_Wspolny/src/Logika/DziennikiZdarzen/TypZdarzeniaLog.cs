namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Typ zdarzenia jakie zostanie zapisane w dzienniku
    /// </summary>
    public enum TypZdarzeniaLog
    {
        /// <summary>
        /// Starts at 1 so the values match the same names in PoziomyLogowania.
        /// </summary>
        BladKrytyczny = 1,
        Blad,
        Ostrzezenie,
        Informacja,
        Debug
    }
}
