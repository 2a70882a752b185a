/*
 * Works out version numbers for the installed program from files beside the executing assembly.
 * DajWersjeSrodowiska reads the file version of each file in a configured semicolon-separated list
 * and returns the highest, and DajWersjePlikowSrodowiska lists name, release and file version for
 * every file Helper.DajListePlikow returns; both rely on DajWersjeAssembly. DajWersjeKlienta keeps
 * the higher of the scanned version and the WersjaSrodowiska held by the configuration manager.
 */
using Wspolny.Komunikaty;
using Wspolny.Pomocnicze;
using Wspolny.Zasoby;
using Wspolny.Logika.Konfiguracja;
using System.ServiceProcess;
using System.Reflection;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Collections.Generic;

namespace Wspolny.Logika.Wersja
{
    public class KontrolaWersji
    {
        public static string DajWersjeSrodowiska()
        {
            string katalog = Helper.DajKatalog(Assembly.GetExecutingAssembly().Location);

            // Czytaj wersję innych assembly
            string[] plikiAssembly = KonfDomyslne.KonfigPlikiAplikacji.Split(';');
            List<Version> wersjeAssembly = new List<Version>();
            foreach (string plikAssembly in plikiAssembly)
            {
                // Names are joined to the assembly's directory and a missing file is skipped,
                // while a file version that is not dotted numbers makes Version.Parse throw.
                var daneWersja = DajWersjeAssembly(Path.Combine(katalog, plikAssembly));
                if (daneWersja != null)
                {
                    Version w = Version.Parse(daneWersja.WersjaPliku);
                    wersjeAssembly.Add(w);
                }
            }

            //Porównaj wersje
            Version najwyzszaWersja = wersjeAssembly.OrderByDescending(w => w.Major)
                                       .ThenByDescending(w => w.Minor)
                                       .ThenByDescending(w => w.Build)
                                       .ThenByDescending(w => w.Revision)
                                       .FirstOrDefault();

            // No listed file found gives no version.
            return najwyzszaWersja?.ToString();
        }

        public static WersjaPlikowSrodowiska DajWersjePlikowSrodowiska()
        {
            WersjaPlikowSrodowiska wersje = new WersjaPlikowSrodowiska();
            string[] plikiAssembly = Helper.DajListePlikow(Helper.DajKatalog(Assembly.GetExecutingAssembly().Location));
            foreach (string plikAssembly in plikiAssembly)
            {
                // Czytaj wersję Pakietu
                DaneWersjiAssembly w = DajWersjeAssembly(plikAssembly);
                wersje.WykazAssembly.Add(w);
            }
            return wersje;
        }

        private static DaneWersjiAssembly DajWersjeAssembly(string aPlikAssembly)
        {
            string wersjaPliku = string.Empty;

            if (File.Exists(aPlikAssembly))
            {
                AssemblyName assmb = AssemblyName.GetAssemblyName(aPlikAssembly);
                wersjaPliku = FileVersionInfo.GetVersionInfo(aPlikAssembly).FileVersion;
                string[] pelnaNazwa = assmb.FullName.Split(',')[1].Remove(0, 8).Split('.');
                string wersjaWydania = pelnaNazwa[pelnaNazwa.Length - 1];
                return new DaneWersjiAssembly() { Nazwa = Path.GetFileName(aPlikAssembly), NrWydania = wersjaWydania, WersjaPliku = wersjaPliku };
            }
            return null;
        }

        public static string DajWyzsza(string wersja1, string wersja2)
        {
            Version versja1 = new Version();
            // TryParse sets the result to null on failure, so a null or malformed string drops out
            // and the other wins: "1.2" against "x" gives "1.2", two bad strings give null.
            Version.TryParse(wersja1, out versja1);
            Version versja2 = new Version();
            Version.TryParse(wersja2, out versja2);
            return DajWyzsza(versja1, versja2)?.ToString();
        }

        public static Version DajWyzsza(Version wersja1, Version wersja2)
        {
            if (wersja1 == null) return wersja2;
            if (wersja2 == null) return wersja1;
            // On equal versions the first argument is returned.
            if (wersja1.CompareTo(wersja2) < 0)
                return wersja2;
            return wersja1;
        }

        public static string DajWersjeKlienta()
        {
            string wys = DajWersjeSrodowiska();
            return DajWyzsza(ManagerKonfiguracji.DajInstancje().WersjaSrodowiska, wys);
        }
    }
}
