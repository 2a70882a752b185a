using System.IO;
using PanelAdmin.Logika.Diagnostyka;
using Xunit;
using Teksty = PanelAdmin.Zasoby.Teksty;

namespace Testy
{
    public class TestyPanelu
    {
        /// <summary>
        /// Raport jak z MainWindow bez dzialajacej uslugi: ServiceController pod Mono widzi ja
        /// jako niezainstalowana, agent nie odpowiada, wiec kazda sekcja poza certyfikatami ma blad
        /// z porada.
        /// </summary>
        [Fact]
        public void RaportDiagnostycznyBezUslugi()
        {
            var diagnostyka = new Diagnostyka();
            diagnostyka.OnAgentStatusChange += aStatus => { };
            string plik = Path.Combine(Path.GetTempPath(), "RaportDiagnostyka.html");

            diagnostyka.UruchomDiagnostyke();
            diagnostyka.ZapiszDoPliku(plik);

            string raport = File.ReadAllText(plik);
            File.Delete(plik);
            string[] oczekiwane =
            {
                "Połączenie z usługą (Niepoprawny)", Teksty.SprawdzanieCzyUslugaInstal,
                Opis(Teksty.BrakInstalUsluga), Porada(Teksty.PZainstalujUsluge),
                "Połaczenie z agentem (Niepoprawny)", Opis(Teksty.PolBDNiepoprawne), Porada(Teksty.PPolBDNiepoprawne),
                "Certyfikaty (Poprawny)",
                "Połączenie z serwerem (Niepoprawny)", Opis(Teksty.BrakPolSerwerUsluga), Porada(Teksty.PBrakPolSerwerUsluga),
                "Zgodność wersji (Niepoprawny)", Opis(Teksty.BladOdczytBDBrakPol), Porada(Teksty.PBladOdczytBDBrakPol),
                "Koniec raportu"
            };
            int pozycja = 0;
            foreach (string fragment in oczekiwane)
            {
                int i = raport.IndexOf(fragment, pozycja);
                Assert.True(i >= 0, fragment);
                pozycja = i + fragment.Length;
            }
            Assert.DoesNotContain(Teksty.SprawdzanieCzyUslugaUruchom, raport);
        }

        private static string Opis(string aTekst)
        {
            return "Opis błędu: </font>" + aTekst + "</p>";
        }

        private static string Porada(string aTekst)
        {
            return "Porada: </font>" + aTekst.Replace("\r\n", "<br/>") + "</p>";
        }
    }
}
