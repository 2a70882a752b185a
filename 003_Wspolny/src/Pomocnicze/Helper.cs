using System.IO;
using System.Linq;
using Wspolny.Logika.Konfiguracja;

namespace Wspolny.Pomocnicze
{
    /// <summary>
    /// Metody pomocnicze wspolne dla uslugi i panelu.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Identyfikator systemu, z ktorego pochodza cenniki i promocje.
        /// </summary>
        public const int cIdentyfikatorLanlaVex = 1;

        public static string DajKatalog(string aSciezkaPliku)
        {
            return Path.GetDirectoryName(aSciezkaPliku);
        }

        /// <summary>
        /// Pliki assembly (dll, exe) z katalogu.
        /// </summary>
        public static string[] DajListePlikow(string aKatalog)
        {
            return Directory.GetFiles(aKatalog, "*.dll").Concat(Directory.GetFiles(aKatalog, "*.exe")).OrderBy(p => p).ToArray();
        }

        /// <summary>
        /// Identyfikator firmy ZSA z konfiguracji uslugi.
        /// </summary>
        public static int DajIDFirmyZSA()
        {
            return int.Parse(ManagerKonfiguracji.DajInstancje().KonfigUsluga.MitariaIDZSA);
        }
    }
}
