/*
 * Builds a client log with four writers fixed at construction: text file, XML file, system event
 * log and the GUI forwarder. The writers start disabled. They write nothing until
 * OdczytajKonfiguracje applies the switches, paths and levels from the service configuration.
 * OdczytajKonfiguracje can be called again to apply changed settings.
 */
using System;
using Wspolny.Logika.Konfiguracja;

namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Dziennik klienta komunikacyjnego: plik tekstowy, plik XML, dziennik systemu i okno GUI.
    /// </summary>
    public class DziennikZdarzenKlientaKom : DziennikZdarzen
    {
        public DziennikZdarzenKlientaKom()
        {
            // Registration order is the order in which Dodaj calls the writers.
            fZapisywacze.Add(ZapisywaczTekstowy);
            fZapisywacze.Add(ZapisywaczXML);
            fZapisywacze.Add(ZapisywaczDziennikWin);
            fZapisywacze.Add(ZapisywaczKlientKomGUI);
        }

        public ZapisywaczTekstowy ZapisywaczTekstowy { get; } = new ZapisywaczTekstowy();
        public ZapisywaczXML ZapisywaczXML { get; } = new ZapisywaczXML();
        public ZapisywaczDziennikWin ZapisywaczDziennikWin { get; } = new ZapisywaczDziennikWin();
        public ZapisywaczKlientGUI ZapisywaczKlientKomGUI { get; } = new ZapisywaczKlientGUI();

        /// <summary>
        /// Przelaczniki, sciezki i poziomy z konfiguracji uslugi: PoziomLogDziennik dla plikow i
        /// dziennika systemu, PoziomLogPanelAdmin dla okna GUI.
        /// </summary>
        public void OdczytajKonfiguracje()
        {
            KonfiguracjaUsluga konfig = ManagerKonfiguracji.DajInstancje().KonfigUsluga;
            PoziomyLogowania poziomDziennik = DajPoziom(konfig.PoziomLogDziennik);

            ZapisywaczTekstowy.Sciezka = konfig.SciezkaPlikTekst;
            ZapisywaczXML.Sciezka = konfig.SciezkaPlikXML;
            Ustaw(ZapisywaczTekstowy, konfig.WlaczLogPlikTekst, poziomDziennik);
            Ustaw(ZapisywaczXML, konfig.WlaczLogPlikXML, poziomDziennik);
            Ustaw(ZapisywaczDziennikWin, konfig.WlaczLogPlikDziennikWin, poziomDziennik);
            // The GUI writer is given TrueString, so it is always enabled and only its level comes
            // from configuration.
            Ustaw(ZapisywaczKlientKomGUI, bool.TrueString, DajPoziom(konfig.PoziomLogPanelAdmin));
        }

        private static void Ustaw(Zapisywacz aZapisywacz, string aWlacz, PoziomyLogowania aPoziom)
        {
            aZapisywacz.Poziom = aPoziom;
            bool wlacz;
            // bool.TryParse ignores case. Null, empty text or any text other than true disables
            // the writer.
            if (bool.TryParse(aWlacz, out wlacz) && wlacz)
                aZapisywacz.Wlacz();
            else
                aZapisywacz.Wylacz();
        }

        /// <summary>
        /// Poziom nieustawiony lub nieznany nie ogranicza wpisow.
        /// </summary>
        private static PoziomyLogowania DajPoziom(string aPoziom)
        {
            PoziomyLogowania poziom;
            // Enum.TryParse is case-sensitive here and also accepts numeric text. Null or a name
            // that matches no member falls back to Wszystko.
            return Enum.TryParse(aPoziom, out poziom) ? poziom : PoziomyLogowania.Wszystko;
        }
    }
}
