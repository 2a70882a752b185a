/*
 * Holds the process-wide configuration as one lazily created instance, which loads
 * Konfiguracja.xml from the program's base directory when it is created. KonfigUsluga, KonfigPanel
 * and WersjaSrodowiska read and write only the in-memory object. Only ZapiszKonfiguracje writes
 * the file, and only OdczytajKonfiguracje reloads it.
 */
using System;
using System.IO;
using Wspolny.Pomocnicze;

namespace Wspolny.Logika.Konfiguracja
{
    /// <summary>
    /// Jedna konfiguracja procesu, odczytywana i zapisywana w pliku Konfiguracja.xml w katalogu
    /// uruchomionego programu (usluga i panel dziela ten plik).
    /// </summary>
    public class ManagerKonfiguracji
    {
        public const string cNazwaPliku = "Konfiguracja.xml";

        private static readonly Object fBlokada = new Object();
        private static ManagerKonfiguracji fInstancja;
        private Konfiguracja fKonfiguracja = new Konfiguracja();

        private ManagerKonfiguracji()
        {
            OdczytajKonfiguracje();
        }

        public static ManagerKonfiguracji DajInstancje()
        {
            lock (fBlokada)
            {
                if (fInstancja == null)
                    fInstancja = new ManagerKonfiguracji();
                return fInstancja;
            }
        }

        private string SciezkaPliku
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cNazwaPliku); }
        }

        public KonfiguracjaUsluga KonfigUsluga
        {
            get { return fKonfiguracja.KonfigUsluga; }
            set { fKonfiguracja.KonfigUsluga = value; }
        }

        public KonfiguracjaPanel KonfigPanel
        {
            get { return fKonfiguracja.KonfigPanel; }
            set { fKonfiguracja.KonfigPanel = value; }
        }

        public string WersjaSrodowiska
        {
            get { return fKonfiguracja.WersjaSrodowiska; }
            set { fKonfiguracja.WersjaSrodowiska = value; }
        }

        /// <summary>
        /// Bez pliku zostaje konfiguracja domyslna.
        /// </summary>
        public void OdczytajKonfiguracje()
        {
            if (File.Exists(SciezkaPliku))
                fKonfiguracja = SerializacjaXML.Odserializuj<Konfiguracja>(File.ReadAllText(SciezkaPliku));
        }

        public void ZapiszKonfiguracje()
        {
            // Writes every section held in memory, including those this process never changed.
            File.WriteAllText(SciezkaPliku, SerializacjaXML.Serializuj(fKonfiguracja));
        }
    }
}
