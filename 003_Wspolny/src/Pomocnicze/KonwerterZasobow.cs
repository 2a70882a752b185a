using System.Text.RegularExpressions;

namespace Wspolny.Pomocnicze
{
    public static class KonwerterZasobow
    {
        /// <summary>
        /// Zamienia kazdy koniec linii (LF, CR lub CR LF) na CR LF.
        /// </summary>
        public static string PoprawCRLF(string aTekst)
        {
            return Regex.Replace(aTekst, "\r\n|\r|\n", "\r\n");
        }
    }
}
