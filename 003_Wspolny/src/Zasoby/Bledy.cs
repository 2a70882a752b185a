/*
 * Holds error texts as string constants. Because they are const, their values are copied into each
 * assembly that uses them when that assembly is compiled, so changing one needs those assemblies
 * rebuilt. Only BladZapisuParametru and BladOpisWyjatku contain placeholders. Passing any other
 * text to string.Format returns it unchanged, and BladOpisWyjatku puts each of its three parts on
 * its own line with CR LF.
 */
namespace Wspolny.Zasoby
{
    /// <summary>
    /// Teksty bledow zapisywane w dzienniku i przekazywane w wyjatkach DAO.
    /// </summary>
    public static class Bledy
    {
        public const string BladZapisuPozycjiGrupy = "Błąd zapisu pozycji grupy.";
        public const string BladZapisuTowaru = "Błąd zapisu towaru.";
        /// <summary>
        /// {0} - nazwa parametru
        /// </summary>
        public const string BladZapisuParametru = "Błąd zapisu parametru {0}.";
        public const string BladZapisuGrupy = "Błąd zapisu grupy.";
        public const string BladUsunieciaKomunikatuZKolejki = "Błąd usunięcia komunikatu z kolejki.";
        /// <summary>
        /// {0} - zrodlo, {1} - komunikat, {2} - stos wywolan
        /// </summary>
        public const string BladOpisWyjatku = "Źródło: {0}\r\nKomunikat: {1}\r\nStos wywołań: {2}";
        public const string BladZapisuPromocji = "Błąd zapisu promocji.";
        public const string BladZapisuKomunikatuDoKolejki = "Błąd zapisu komunikatu do kolejki.";
        public const string BladZapisuIdZewnGrupy = "Błąd zapisu identyfikatora zewnętrznego grupy.";
        public const string BladZapisuCennika = "Błąd zapisu cennika.";
        /// <summary>
        /// The only text that ends in a colon instead of a full stop, and it has no placeholder for
        /// what follows.
        /// </summary>
        public const string BladWewnetrzny = "Wyjątek wewnętrzny:";
        public const string BladUsunieciaPromocji = "Błąd usunięcia promocji.";
        public const string BladUsunieciaAkcji = "Błąd usunięcia akcji promocji.";
        public const string BladOdczytuPunktuDetal = "Błąd odczytu informacji o punkcie detalicznym.";
        public const string BladOdczytuLokZSA = "Błąd odczytu lokalizacji ZSA.";
        public const string BladOdczytuKomunikatuZKolejki = "Błąd odczytu komunikatu z kolejki.";
    }
}
