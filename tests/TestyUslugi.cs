using System;
using System.Linq;
using System.ServiceModel;
using Wspolny.Logika.DziennikiZdarzen;
using Xunit;
using ZSDKlient.Logika.IPC;

namespace Testy
{
    public class UruchomionaUsluga : UslugaTestowa
    {
        public UruchomionaUsluga() { Uruchom(); }
    }

    public class TestyUslugi : IClassFixture<UruchomionaUsluga>
    {
        private readonly UruchomionaUsluga fUsluga;
        private readonly OdbiorcaPanelu fPanel = new OdbiorcaPanelu();

        public TestyUslugi(UruchomionaUsluga aUsluga) { fUsluga = aUsluga; }

        [Fact]
        public void ZarejestrowanyPanelDostajeStatusSerweraIWpisyDziennika()
        {
            var klient = fPanel.Klient();
            klient.Rejestruj();
            klient.SprawdzTerazSerwer();

            Assert.Equal(SerwerStatus.Udane, fPanel.Czekaj<SerwerStatus?>(s => true));
            var wpis = fPanel.Czekaj<ZdarzenieDziennika>(z => z.Tresc.Contains(UslugaTestowa.cAdresSerwera));
            Assert.Contains("200", wpis.Tresc);
            klient.Wyrejestruj();
            klient.Abort();
        }

        [Fact]
        public void PingSerweraDopuszczonyINiedopuszczony()
        {
            var klient = fPanel.Klient();
            bool dopuszcza;
            string komunikat, wersja;

            Assert.True(klient.SerwerPing(out komunikat, out wersja, out dopuszcza));
            Assert.True(dopuszcza);
            Assert.Equal("3.2.1", wersja);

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

            Assert.True(klient.SerwerPingNowePolaczenie(out odpowiedz, out wersja, "http://serwer.test/", true, "http://127.0.0.1:8781/", "", ""));
            Assert.Equal("3.2.1", wersja);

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
                fUsluga.ZmienKonfiguracje(u => u.Element("AdresSerwera").Value = "http://127.0.0.1:8799/");
                klient.OdswiezKonfiguracje();
                Assert.False(klient.SerwerPing(out odpowiedz, out wersja, out bool dopuszcza));

                fUsluga.ZmienKonfiguracje(u => u.Element("KonfigAgent").Descendants("User").Single().Value = "inny");
                Assert.ThrowsAny<FaultException>(() => klient.OdswiezKonfiguracje());
            }
            finally
            {
                fUsluga.ZmienKonfiguracje(u =>
                {
                    u.Element("AdresSerwera").Value = UslugaTestowa.cAdresSerwera;
                    u.Element("KonfigAgent").Descendants("User").Single().Value = "zsd";
                });
                fPanel.Klient().OdswiezKonfiguracje();
            }
            Assert.True(klient.SerwerPing(out odpowiedz, out wersja, out bool znowDopuszcza));
        }
    }

    public class TestyStartuUslugi
    {
        [Fact]
        public void UslugaStartujeIZatrzymujeSie()
        {
            using (var usluga = new UslugaTestowa())
            {
                usluga.Uruchom();
                UslugaTestowa.Czekaj(() => usluga.Log.Contains("Klient uruchomiony"), "start klienta");
                usluga.Zatrzymaj();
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
