/*
 * Tests the admin panel logic without a running service. Diagnostyka writes an HTML report in
 * which every section fails and carries its advice, and a reply from the agent is fed in by hand
 * through the private message list. The tests also check that the service contract and the panel
 * proxy declare the same fault descriptions, that the service monitor reports state again after
 * being turned off and on, and that a server certificate import rejects other files.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Description;
using System.Threading;
using PanelAdmin.Logika.Certyfikaty;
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
            // An empty handler is attached so that the agent status event has a subscriber while
            // the diagnostics run.
            diagnostyka.OnAgentStatusChange += aStatus => { };
            string plik = Path.Combine(Path.GetTempPath(), "RaportDiagnostyka.html");

            diagnostyka.UruchomDiagnostyke();
            diagnostyka.ZapiszDoPliku(plik);

            string raport = File.ReadAllText(plik);
            File.Delete(plik);
            // The report must contain these fragments in this order: a section header with its
            // verdict, then its check text, description and advice.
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
            // Each search starts where the previous match ended, so a fragment found only earlier
            // in the report fails the assert even if it is present. For example, if a header ends
            // at offset 40, the next fragment is looked for from offset 40 onward.
            int pozycja = 0;
            foreach (string fragment in oczekiwane)
            {
                int i = raport.IndexOf(fragment, pozycja);
                Assert.True(i >= 0, fragment);
                pozycja = i + fragment.Length;
            }
            // Because the service is treated as not installed, the check for whether it is running
            // must never appear.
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
            // The private message list is read through reflection so the test can find the
            // question that the diagnostics thread sent and is waiting on.
            var komunikaty = (IList)typeof(Diagnostyka).GetField("fListaKomunikatow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(diagnostyka);
            string plik = Path.Combine(Path.GetTempPath(), "RaportBezWersjiBazy.html");

            diagnostyka.UruchomDiagnostyke();
            object pytanie = null;
            // Polls for up to 2000 ms until an AgentRaportDiagn message appears in the list; the
            // assignment inside the lambda keeps the message that was found.
            Assert.True(SpinWait.SpinUntil(() => (pytanie = komunikaty.Cast<object>().FirstOrDefault(k => k?.GetType().Name == "AgentRaportDiagn")) != null, 2000));
            // The question's IDKomunikatu becomes the IdWywolania of the reply, which is how the
            // waiting thread matches the answer to its question.
            Guid id = (Guid)pytanie.GetType().GetProperty("IDKomunikatu").GetValue(pytanie);
            // Odpowiedz na obcy ping nie zwalnia watku czekajacego na raport.
            diagnostyka.PotwierdzOdebraniePinga(new AgentPingOdpowiedz { IdWywolania = Guid.NewGuid().ToString(), IdPD = 55 });
            // The pause gives the diagnostics thread time to react to the unrelated ping before
            // the matching report arrives.
            Thread.Sleep(300);
            // WersjaBazy is empty, so the agent section is expected to fail with the text saying
            // the database could not be read.
            diagnostyka.PotwierdzOdebranieRaportuDiagn(new AgentRaportDiagnostycznyOdpowiedz { IdWywolania = id.ToString(), IdPD = 55, WersjaBazy = "", WersjaAgenta = "1.0.0.0", WersjaSerwera = "3.2.1", TypBazyDanych = "Oracle" });
            diagnostyka.ZapiszDoPliku(plik);

            string raport = File.ReadAllText(plik);
            File.Delete(plik);
            int agent = raport.IndexOf("Połaczenie z agentem (Niepoprawny)");
            Assert.True(agent >= 0);
            // The text must appear after the agent section header, not merely somewhere in the
            // report.
            Assert.True(raport.IndexOf(Teksty.NieOdczytalBD, agent) > agent);
        }

        /// <summary>
        /// Panel rozpoznaje blad uslugi po akcji, nazwie i przestrzeni nazw z wlasnego proxy.
        /// </summary>
        [Fact]
        public void BledyKontraktuUslugiZgadzajaSieZProxyPanelu()
        {
            // Both contract descriptions are built from types: the service interface and the
            // panel's proxy class.
            var usluga = ContractDescription.GetContract(typeof(IWCFIPC));
            var panel = ContractDescription.GetContract(typeof(WCFIPC));
            foreach (string operacja in new[] { "RaportDiagnostyczny", "AgentPingNowePolaczenie" })
            {
                // Single requires each operation to declare exactly one fault on each side; no
                // fault or several faults fail the test.
                FaultDescription bladUslugi = usluga.Operations.Find(operacja).Faults.Single();
                FaultDescription bladPanelu = panel.Operations.Find(operacja).Faults.Single();
                // A fault is matched by action, name, namespace and detail type, so all four must
                // agree.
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
            // The monitor is obtained through its private static factory method, called by
            // reflection.
            var monitor = (MonitorUslugi)typeof(MonitorUslugi).GetMethod("DajMonitorUslugi", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            int zgloszenia = 0;
            // Interlocked is used because the handler runs on the monitor's polling thread while
            // the test thread reads the counter.
            MonitorUslugi.UslugaStatusHandler liczZgloszenia = (s, a) => Interlocked.Increment(ref zgloszenia);
            // A 50 ms interval lets a report arrive well within the 2000 ms wait.
            monitor.InterwalOdpytywania = 50;
            monitor.OnUslugaStatusChange += liczZgloszenia;
            try
            {
                monitor.WlaczMonitorUslugi();
                Assert.True(SpinWait.SpinUntil(() => zgloszenia > 0, 2000));
                monitor.WylaczMonitorUslugi();
                // The pause lets polls that are already running finish before the counter is
                // reset, so a late report from before the switch-off is not counted.
                Thread.Sleep(200);
                zgloszenia = 0;

                monitor.WlaczMonitorUslugi();

                // A report after switching the monitor on again shows that polling restarted.
                Assert.True(SpinWait.SpinUntil(() => zgloszenia > 0, 2000));
            }
            finally
            {
                // Cleanup stops the monitor, removes the handler and sets the interval back to
                // 1000 so that other users of the shared monitor are not affected.
                monitor.WylaczMonitorUslugi();
                monitor.OnUslugaStatusChange -= liczZgloszenia;
                monitor.InterwalOdpytywania = 1000;
            }
        }

        /// <summary>
        /// Plik, ktory nie jest certyfikatem serwera, nie usuwa zainstalowanego certyfikatu serwera.
        /// </summary>
        [Fact]
        public void ImportZlegoPlikuZostawiaCertyfikatSerwera()
        {
            // Three temporary files: the server certificate, a different certificate and a text
            // file that is not a certificate.
            string serwer = Path.GetTempFileName(), inny = Path.GetTempFileName(), uszkodzony = Path.GetTempFileName();
            File.WriteAllBytes(serwer, Convert.FromBase64String(cCertyfikatSerwera));
            File.WriteAllBytes(inny, Convert.FromBase64String(cCertyfikatInny));
            File.WriteAllText(uszkodzony, "to nie certyfikat");
            // The store is opened for writing up front so the finally block can remove whatever
            // the import installed.
            var magazyn = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            magazyn.Open(OpenFlags.ReadWrite);
            try
            {
                // Importing the real server certificate must succeed first, so that the later
                // imports have an installed certificate they could disturb.
                Assert.True(ManagerCert.ZaimportujSerwerCert(serwer));

                // Both bad files must be rejected with false.
                Assert.False(ManagerCert.ZaimportujSerwerCert(inny));
                Assert.False(ManagerCert.ZaimportujSerwerCert(uszkodzony));

                var zainstalowane = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                zainstalowane.Open(OpenFlags.ReadOnly);
                // Exactly one certificate with the server subject must remain, and its thumbprint
                // must equal the one in the imported file.
                Assert.Equal(new X509Certificate2(serwer).Thumbprint, Assert.Single(zainstalowane.Certificates.Find(X509FindType.FindBySubjectName, "MITARIA S.A.", false).Cast<X509Certificate2>()).Thumbprint);
                // The other certificate must not have been installed.
                Assert.Empty(zainstalowane.Certificates.Find(X509FindType.FindBySubjectName, "Inny", false));
                zainstalowane.Close();
            }
            finally
            {
                // Every certificate with the server subject is removed, even if the asserts
                // failed.
                foreach (X509Certificate2 c in magazyn.Certificates.Find(X509FindType.FindBySubjectName, "MITARIA S.A.", false))
                    magazyn.Remove(c);
                magazyn.Close();
                File.Delete(serwer);
                File.Delete(inny);
                File.Delete(uszkodzony);
            }
        }

        /// <summary>
        /// Base64 certificate data that the import test writes to temporary files.
        /// </summary>
        private const string cCertyfikatSerwera = "MIIBhDCCASugAwIBAgIUXuI5pQeQYOThBiv+xxk8BVuecoAwCgYIKoZIzj0EAwIwFzEVMBMGA1UEAwwMTUlUQVJJQSBTLkEuMCAXDTI2MTIxMzIzNTM1MFoYDzIxMjYxMTE5MjM1MzUwWjAXMRUwEwYDVQQDDAxNSVRBUklBIFMuQS4wWTATBgcqhkjOPQIBBggqhkjOPQMBBwNCAATB0CdmUrIcVo+gnbh2EY5wLvlIOT0UNZ0Hi2ojMeGYOivfiFV/8vRoMStUGoapok+EuCPJVOuqtfqxtWIrcsW/o1MwUTAdBgNVHQ4EFgQUB6UPZ930KQ4YQ94BXLmdFhOSNxYwHwYDVR0jBBgwFoAUB6UPZ930KQ4YQ94BXLmdFhOSNxYwDwYDVR0TAQH/BAUwAwEB/zAKBggqhkjOPQQDAgNHADBEAiANDA6RlHxUMK7UjOMl/I1dbQcd4UrY44Tk/fxj/hItRgIgIAArWtENTddHqogaIMIjhHVkO7Qk2tEIKv6S+azvzTU=";
        private const string cCertyfikatInny = "MIIBdjCCARugAwIBAgIUNd6JLXuj5phZ6ApszyJMFDXmRiwwCgYIKoZIzj0EAwIwDzENMAsGA1UEAwwESW5ueTAgFw0yNjEyMTMyMzUzNTBaGA8yMTI2MTExOTIzNTM1MFowDzENMAsGA1UEAwwESW5ueTBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABE5Kdy63j98C+Y0NOxBDikEAPR+6+pUtH3HAYrsgv0iq5IdLbq4rzx9KGYxrRk808YH9VI2T6w6vLugpqlpTVHGjUzBRMB0GA1UdDgQWBBQyHyu8qU85CfQ4XWCbqq1rVJF6FDAfBgNVHSMEGDAWgBQyHyu8qU85CfQ4XWCbqq1rVJF6FDAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0kAMEYCIQDJW77beS2NOFXU4oW/6VUXuqj6QEaQxltUClHzDn6ogQIhAPc0S7h9JF+UlTbwN9sbfxtRF7Lh8Soal4CyqHqhFB+J";

        /// <summary>
        /// Builds the HTML fragment the report places around a description, so the order check can
        /// find it.
        /// </summary>
        private static string Opis(string aTekst)
        {
            return "Opis błędu: </font>" + aTekst + "</p>";
        }

        private static string Porada(string aTekst)
        {
            // Turns CRLF line breaks into <br/> as the report does, so "a\r\nb" becomes "Porada:
            // </font>a<br/>b</p>".
            return "Porada: </font>" + aTekst.Replace("\r\n", "<br/>") + "</p>";
        }
    }
}
