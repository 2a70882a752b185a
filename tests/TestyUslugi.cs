/*
 * Integration tests against a started test service, driven by a WCF client whose callbacks
 * OdbiorcaPanelu collects. Czekaj waits for a collected item of a given type that matches a
 * predicate. The service is shared by all tests of a class through a fixture, so tests that edit
 * its configuration put it back in finally blocks. TestyUslugiAgenta prepares database rows and
 * registers a client before each test, while TestyStartuUslugi creates, starts and stops its own
 * service instance.
 */
using System;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Testy.Dal;
using Wspolny.DAL;
using Wspolny.DAL.Entities;
using Wspolny.DAL.Entities.ZSA;
using Wspolny.Komunikaty;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.DziennikiZdarzen;
using PanelAdmin.SerwisIPC;
using Xunit;
using ZSDKlient.Logika.IPC;

namespace Testy
{
    /// <summary>
    /// The fixture starts the service in its constructor; xUnit creates it once per test class and
    /// passes it to every test of that class.
    /// </summary>
    public class UruchomionaUsluga : UslugaTestowa
    {
        public UruchomionaUsluga() { Uruchom(); }
    }

    public class TestyUslugi : IClassFixture<UruchomionaUsluga>
    {
        private readonly UruchomionaUsluga fUsluga;
        /// <summary>
        /// xUnit builds a new test class object for each test, so each test gets its own receiver
        /// and its own queue of received items.
        /// </summary>
        private readonly OdbiorcaPanelu fPanel = new OdbiorcaPanelu();

        public TestyUslugi(UruchomionaUsluga aUsluga) { fUsluga = aUsluga; }

        [Fact]
        public void ZarejestrowanyPanelDostajeStatusSerweraIWpisyDziennika()
        {
            var klient = fPanel.Klient();
            // The panel must register before it asks for a check, or the status callback has
            // nowhere to go.
            klient.Rejestruj();
            klient.SprawdzTerazSerwer();

            Assert.Equal(SerwerStatus.Udane, fPanel.Czekaj<SerwerStatus?>(s => true));
            // The log entry that mentions the server address is expected to contain the HTTP
            // status 200.
            var wpis = fPanel.Czekaj<ZdarzenieDziennika>(z => z.Tresc.Contains(UslugaTestowa.cAdresSerwera));
            Assert.Contains("200", wpis.Tresc);
            klient.Wyrejestruj();
            // Abort ends the client channel without a graceful close.
            klient.Abort();
        }

        [Fact]
        public void PingSerweraDopuszczonyINiedopuszczony()
        {
            var klient = fPanel.Klient();
            bool dopuszcza;
            string komunikat, wersja;

            // Against the configured server the ping succeeds, is allowed and reports version
            // 3.2.1.
            Assert.True(klient.SerwerPing(out komunikat, out wersja, out dopuszcza));
            Assert.True(dopuszcza);
            Assert.Equal("3.2.1", wersja);

            // With IdKlienta changed to 9 and the configuration reloaded, the ping still returns
            // true but is not allowed and its message contains 403.
            fUsluga.ZmienKonfiguracje(u => u.Element("KonfigAgent").SetAttributeValue("IdKlienta", "9"));
            klient.OdswiezKonfiguracje();
            try
            {
                Assert.True(klient.SerwerPing(out komunikat, out wersja, out dopuszcza));
                Assert.False(dopuszcza);
                Assert.Contains("403", komunikat);
            }
            finally
            {
                // IdKlienta goes back to 1 and is reloaded, because other tests share this
                // service.
                fUsluga.ZmienKonfiguracje(u => u.Element("KonfigAgent").SetAttributeValue("IdKlienta", "1"));
                klient.OdswiezKonfiguracje();
                klient.Abort();
            }
        }

        [Fact]
        public void PingNowegoPolaczeniaPrzezProxyIBezSerwera()
        {
            var klient = fPanel.Klient();
            string odpowiedz, wersja;

            // The test name says this check goes through a proxy; the server address is not
            // contacted directly, yet the expected version still comes back.
            Assert.True(klient.SerwerPingNowePolaczenie(out odpowiedz, out wersja, "http://serwer.test/", true, "http://127.0.0.1:8781/", "", ""));
            Assert.Equal("3.2.1", wersja);

            // Against port 8799 the ping fails, gives a non-empty reply text and an empty version.
            Assert.False(klient.SerwerPingNowePolaczenie(out odpowiedz, out wersja, "http://127.0.0.1:8799/", false, "", "", ""));
            Assert.False(string.IsNullOrEmpty(odpowiedz));
            Assert.Equal("", wersja);
            klient.Abort();
        }

        [Fact]
        public void OdswiezenieKonfiguracjiZmieniaSerwerAZmianaBazyWymagaRestartu()
        {
            var klient = fPanel.Klient();
            string odpowiedz, wersja;
            try
            {
                // After pointing the server address at port 8799 and reloading, the ping fails,
                // which shows that the reload applied the new address.
                fUsluga.ZmienKonfiguracje(u => u.Element("AdresSerwera").Value = "http://127.0.0.1:8799/");
                klient.OdswiezKonfiguracje();
                Assert.False(klient.SerwerPing(out odpowiedz, out wersja, out bool dopuszcza));

                // Changing the database user and then reloading makes the service respond with a
                // FaultException.
                fUsluga.ZmienKonfiguracje(u => u.Element("KonfigAgent").Descendants("User").Single().Value = "inny");
                Assert.ThrowsAny<FaultException>(() => klient.OdswiezKonfiguracje());
            }
            finally
            {
                // Both values are restored and reloaded through a new client, so the service is
                // back to its starting state for other tests.
                fUsluga.ZmienKonfiguracje(u =>
                {
                    u.Element("AdresSerwera").Value = UslugaTestowa.cAdresSerwera;
                    u.Element("KonfigAgent").Descendants("User").Single().Value = "zsd";
                });
                fPanel.Klient().OdswiezKonfiguracje();
            }
            // After the restore the original client can ping successfully again.
            Assert.True(klient.SerwerPing(out odpowiedz, out wersja, out bool znowDopuszcza));
        }
    }

    public class TestyUslugiAgenta : IClassFixture<UruchomionaUsluga>
    {
        private readonly UruchomionaUsluga fUsluga;
        private readonly OdbiorcaPanelu fPanel = new OdbiorcaPanelu();
        private readonly WCFIPCClient fKlient;

        /// <summary>
        /// Runs before each test: it prepares the three tables, writes one point-of-sale row and
        /// one module-version row, and registers the callback client.
        /// </summary>
        public TestyUslugiAgenta(UruchomionaUsluga aUsluga)
        {
            fUsluga = aUsluga;
            BazaTestowa.Przygotuj("EInfoPunktuDetalicznego", "EWersjeModulow", "EInfoZSA");
            // Id 77 and module version 4.3.1 are the values later expected as IdPD and WersjaBazy;
            // the 4.2.0 in WersjaBazyAOW is not the value reported.
            BazaTestowa.Zapisz(new EInfoPunktuDetalicznego { Id = 77, Nazwa1 = "Apteka", WersjaBazyAOW = "4.2.0" },
                new EWersjeModulow { Id = 1, Modul = "APWPLUS.EXE", Wersja = "4.3.1" });
            fKlient = fPanel.Klient();
            fKlient.Rejestruj();
        }

        [Fact]
        public void PingAgentaPrzezKatalogWymianyIInnyKatalog()
        {
            var id = Guid.NewGuid();
            // The answer is matched by call ID, so answers to other requests in the queue are
            // skipped.
            fKlient.AgentPing(id);
            var odpowiedz = fPanel.Czekaj<AgentPingOdpowiedz>(o => o.IdWywolania == id.ToString());
            Assert.Equal(77, odpowiedz.IdPD);
            Assert.Equal("4.3.1", odpowiedz.WersjaBazy);

            // A directory other than the exchange directory is created for a second ping.
            string inny = Path.Combine(fUsluga.Katalog, "inny");
            Directory.CreateDirectory(inny);
            id = Guid.NewGuid();
            fKlient.AgentPingNowePolaczenie(id, inny);
            Assert.Equal(77, fPanel.Czekaj<AgentPingOdpowiedz>(o => o.IdWywolania == id.ToString()).IdPD);
            // No files may be left in the other directory after the answer arrives.
            Assert.Empty(Directory.GetFiles(inny));
        }

        [Fact]
        public void KatalogBezZapisuDajeBladKlientKomunikat()
        {
            // W procesie testu: klient WCF pod Mono nie odczytuje bledu SOAP 1.2 z kodowania binarnego.
            var blad = Assert.Throws<FaultException<KlientKomunikatException>>(() => new SerwisIPC().AgentPingNowePolaczenie(Guid.NewGuid(), "/brak/katalogu"));
            // The fault detail names the directory that could not be used.
            Assert.Contains("/brak/katalogu", blad.Detail.Komunikat);
        }

        [Fact]
        public void RaportDiagnostycznyPodajeWersjeITypBazy()
        {
            // A server check is done and its status awaited before the report is asked for.
            fKlient.SprawdzTerazSerwer();
            fPanel.Czekaj<SerwerStatus?>(s => true);
            var id = Guid.NewGuid();
            fKlient.RaportDiagnostyczny(id);
            var raport = fPanel.Czekaj<AgentRaportDiagnostycznyOdpowiedz>(o => o.IdWywolania == id.ToString());
            Assert.Equal(77, raport.IdPD);
            Assert.Equal("4.3.1", raport.WersjaBazy);
            Assert.Equal("1.0.0.0", raport.WersjaAgenta);
            Assert.Equal("3.2.1", raport.WersjaSerwera);
            Assert.Equal("Oracle", raport.TypBazyDanych);
        }

        [Fact]
        public void NieznanyPlikWKatalogu()
        {
            // A file that is not a known message is put in the exchange directory.
            string plik = Path.Combine(fUsluga.KatalogWymiany, "smieci.xml");
            File.WriteAllText(plik, "<Cos><IdWywolania>x1</IdWywolania></Cos>");
            var wpis = fPanel.Czekaj<ZdarzenieDziennika>(z => z.Tresc.Contains("smieci.xml"));
            // The service logs it as a warning and removes the file.
            Assert.Equal(TypZdarzeniaLog.Ostrzezenie, wpis.TypZdarzenia);
            Assert.False(File.Exists(plik));
        }

        [Fact]
        public void TestBazyZPodanymiUstawieniami()
        {
            // These settings are sent with the request, independent of the configuration the
            // service holds.
            var agent = new KonfiguracjaAgent
            {
                TypBazyDanych = TypBazyDanychAgenta.Oracle,
                CzasOczekiwaniaNaPolaczenie = TimeSpan.FromSeconds(10),
                KonfiguracjaPolaczenia = new KonfiguracjaPolaczeniaOracle { NazwaSerwera = "127.0.0.1", User = "zsd", NHibernateCfgXml = File.ReadAllText(Path.Combine(UslugaTestowa.KatalogRepo, "stubs", "baza", "hibernate.mysql.cfg.xml")) }
            };
            fKlient.SprawdzTerazBaze(agent);
            Assert.Equal(BazaStatus.OdpowiedzPolaczenieZBaza, fPanel.Czekaj<BazaStatus?>(s => true));

            // The queue is emptied so that only statuses from the next two requests are counted.
            while (fPanel.Odebrane.TryDequeue(out object _)) { }
            agent.KonfiguracjaOracle.User = "nikt";
            fKlient.SprawdzTerazBaze(agent);
            // Both a wrong user and a null agent are expected to report a failed connection, in
            // that order.
            fKlient.SprawdzTerazBaze(null);
            Assert.Equal(new BazaStatus?[] { BazaStatus.OdbpowiedzPolaczenieZBazaNieudane, BazaStatus.OdbpowiedzPolaczenieZBazaNieudane },
                fPanel.Odebrane.OfType<BazaStatus?>().ToArray());
        }

        [Fact]
        public void IdentyfikatorZSAZBazyLubMinusJeden()
        {
            // The EInfoZSA table is empty after the constructor, so the expected answer is -1.
            fKlient.SprawdzMitariaIDZSA();
            Assert.Equal(-1, fPanel.Czekaj<int?>(i => true));

            // Once a row with ID 12 is written, the same request returns 12.
            BazaTestowa.Zapisz(new EInfoZSA { ID = 12, Centrala = "T" });
            while (fPanel.Odebrane.TryDequeue(out object _)) { }
            fKlient.SprawdzMitariaIDZSA();
            Assert.Equal(12, fPanel.Czekaj<int?>(i => true));
        }

        [Fact]
        public void WersjePlikowUslugi()
        {
            fKlient.SprawdzWersjeSrodowiskaKlienckiego();
            var wersje = fPanel.Czekaj<WersjaPlikowSrodowiska>(w => true).WykazAssembly;
            Assert.Equal("1.0.0.0", wersje.Single(w => w.Nazwa == "ZSDUsluga.exe").WersjaPliku);
            Assert.Contains(wersje, w => w.Nazwa == "NHibernate.dll");
        }
    }

    /// <summary>
    /// These tests make and dispose their own service, separate from the shared fixture.
    /// </summary>
    public class TestyStartuUslugi
    {
        [Fact]
        public void UslugaStartujeIZatrzymujeSie()
        {
            using (var usluga = new UslugaTestowa())
            {
                usluga.Uruchom();
                // Stopping starts only after the log shows the client started, so both log lines
                // can be checked.
                UslugaTestowa.Czekaj(() => usluga.Log.Contains("Klient uruchomiony"), "start klienta");
                usluga.Zatrzymaj();
                // After stopping, the IPC port must be closed.
                Assert.False(UslugaTestowa.PortOtwarty);
                Assert.Contains("Klient uruchomiony", usluga.Log);
                Assert.Contains("Klient zatrzymany", usluga.Log);
            }
        }

        [Fact]
        public void ZlyInterwalSerweraZatrzymujeStart()
        {
            using (var usluga = new UslugaTestowa())
            {
                // An interval value that is not a number makes startup fail: the log has an error
                // with its location, the IPC host closes and the client never starts.
                usluga.ZmienKonfiguracje(u => u.Element("InterOdpytSerwer").Value = "co minute");
                usluga.Uruchom();
                // Stop() pod mono-service wykonuje OnStop (host IPC zamkniety), proces konczy dopiero sygnal.
                UslugaTestowa.Czekaj(() => !UslugaTestowa.PortOtwarty, "zatrzymanie hosta IPC");
                Assert.Contains("[Blad]", usluga.Log);
                Assert.Contains("Lokalizacja:", usluga.Log);
                Assert.DoesNotContain("Klient uruchomiony", usluga.Log);
            }
        }
    }
}
