using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel.Description;
using System.Threading;
using PanelAdmin.Logika.Diagnostyka;
using PanelAdmin.SerwisIPC;
using Wspolny.Komunikaty;
using Xunit;
using ZSDKlient.Logika.IPC;
using Teksty = PanelAdmin.Logika.Teksty;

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
                "Połaczenie z agentem (Niepoprawny)", Teksty.SprawdzaniePolBaza, Opis(Teksty.PolBDNiepoprawne), Porada(Teksty.PPolBDNiepoprawne),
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

        /// <summary>
        /// Odpowiedz agenta bez wersji bazy (usluga wysyla taka, gdy tabela modulow nie ma wiersza)
        /// na pytanie, na ktore watek diagnostyki czeka.
        /// </summary>
        [Fact]
        public void RaportPoOdpowiedziAgentaBezWersjiBazy()
        {
            var diagnostyka = new Diagnostyka();
            diagnostyka.OnAgentStatusChange += aStatus => { };
            var komunikaty = (IList)typeof(Diagnostyka).GetField("fListaKomunikatow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagnostyka);
            string plik = Path.Combine(Path.GetTempPath(), "RaportBezWersjiBazy.html");

            diagnostyka.UruchomDiagnostyke();
            object pytanie = null;
            Assert.True(SpinWait.SpinUntil(() => (pytanie = komunikaty.Cast<object>().FirstOrDefault(k => k?.GetType().Name == "AgentRaportDiagn")) != null, 2000));
            Guid id = (Guid)pytanie.GetType().GetProperty("IDKomunikatu").GetValue(pytanie);
            // Odpowiedz na obcy ping nie zwalnia watku czekajacego na raport.
            diagnostyka.PotwierdzOdebraniePinga(new AgentPingOdpowiedz { IdWywolania = Guid.NewGuid().ToString(), IdPD = 55 });
            Thread.Sleep(300);
            diagnostyka.PotwierdzOdebranieRaportuDiagn(new AgentRaportDiagnostycznyOdpowiedz { IdWywolania = id.ToString(), IdPD = 55, WersjaBazy = "", WersjaAgenta = "1.0.0.0", WersjaSerwera = "3.2.1", TypBazyDanych = "Oracle" });
            diagnostyka.ZapiszDoPliku(plik);

            string raport = File.ReadAllText(plik);
            File.Delete(plik);
            int agent = raport.IndexOf("Połaczenie z agentem (Niepoprawny)");
            Assert.True(agent >= 0);
            Assert.True(raport.IndexOf(Teksty.NieOdczytalBD, agent) > agent);
        }

        /// <summary>
        /// Panel rozpoznaje blad uslugi po akcji, nazwie i przestrzeni nazw z wlasnego proxy.
        /// </summary>
        [Fact]
        public void BledyKontraktuUslugiZgadzajaSieZProxyPanelu()
        {
            var usluga = ContractDescription.GetContract(typeof(IWCFIPC));
            var panel = ContractDescription.GetContract(typeof(WCFIPC));
            foreach (string operacja in new[] { "RaportDiagnostyczny", "AgentPingNowePolaczenie" })
            {
                FaultDescription bladUslugi = usluga.Operations.Find(operacja).Faults.Single();
                FaultDescription bladPanelu = panel.Operations.Find(operacja).Faults.Single();
                Assert.Equal(bladPanelu.Action, bladUslugi.Action);
                Assert.Equal(bladPanelu.Name, bladUslugi.Name);
                Assert.Equal(bladPanelu.Namespace, bladUslugi.Namespace);
                Assert.Equal(bladPanelu.DetailType, bladUslugi.DetailType);
            }
        }

        /// <summary>
        /// Monitor uslugi wylaczony przy zamykaniu i wlaczony znowu zglasza stan uslugi dalej.
        /// </summary>
        [Fact]
        public void MonitorUslugiWlaczonyPonownieZglaszaStan()
        {
            var monitor = (MonitorUslugi)typeof(MonitorUslugi).GetMethod("DajMonitorUslugi", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            int zgloszenia = 0;
            MonitorUslugi.UslugaStatusHandler liczZgloszenia = (s, a) => Interlocked.Increment(ref zgloszenia);
            monitor.InterwalOdpytywania = 50;
            monitor.OnUslugaStatusChange += liczZgloszenia;
            try
            {
                monitor.WlaczMonitorUslugi();
                Assert.True(SpinWait.SpinUntil(() => zgloszenia > 0, 2000));
                monitor.WylaczMonitorUslugi();
                Thread.Sleep(200);
                zgloszenia = 0;

                monitor.WlaczMonitorUslugi();

                Assert.True(SpinWait.SpinUntil(() => zgloszenia > 0, 2000));
            }
            finally
            {
                monitor.WylaczMonitorUslugi();
                monitor.OnUslugaStatusChange -= liczZgloszenia;
                monitor.InterwalOdpytywania = 1000;
            }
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
