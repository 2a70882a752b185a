/*
 * Tests how the configuration manager's shared instance saves itself to a file in the application
 * base directory and reads it back, including the agent's database settings. They also test how
 * changes to the agent are passed on to listeners of the service settings. DajInstancje returns
 * the same object in every test, so each round-trip test deletes the file afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Wspolny.DAL;
using Wspolny.Logika.Konfiguracja;
using Xunit;

namespace Testy
{
    public class TestyKonfiguracji
    {
        [Fact]
        public void KonfiguracjaZapisanaWPlikuWracaZAgentemOracle()
        {
            // The manager is a shared instance, so the values set here stay in memory for every
            // later test that reads it.
            var manager = ManagerKonfiguracji.DajInstancje();
            manager.KonfigUsluga.AdresSerwera = "http://127.0.0.1:1/";
            manager.KonfigUsluga.WymagaProxy = "true";
            manager.KonfigPanel.RozmiarBuforaOkna = "25";
            manager.WersjaSrodowiska = "2.1.0.0";
            // The password contains a semicolon so that the round trip is shown to keep that
            // character intact.
            manager.KonfigUsluga.KonfigAgent = new KonfiguracjaAgent
            {
                IdAgenta = 7,
                IdKlienta = 42,
                TypBazyDanych = TypBazyDanychAgenta.Oracle,
                CzasOczekiwaniaNaPolaczenie = TimeSpan.FromSeconds(30),
                KonfiguracjaPolaczenia = new KonfiguracjaPolaczeniaOracle { NazwaSerwera = "baza", Schemat = "S", User = "u", Haslo = "h;x" }
            };
            manager.ZapiszKonfiguracje();
            // Changing a value after saving proves that OdczytajKonfiguracje overwrites the
            // in-memory value with the one from the file instead of leaving it as it is.
            manager.KonfigUsluga.AdresSerwera = "zmieniony";

            manager.OdczytajKonfiguracje();

            Assert.Equal("http://127.0.0.1:1/", manager.KonfigUsluga.AdresSerwera);
            Assert.True(bool.Parse(manager.KonfigUsluga.WymagaProxy));
            Assert.Equal("25", manager.KonfigPanel.RozmiarBuforaOkna);
            Assert.Equal("2.1.0.0", manager.WersjaSrodowiska);
            var agent = manager.KonfigUsluga.KonfigAgent;
            Assert.Equal(42, agent.IdKlienta);
            Assert.Equal(TimeSpan.FromSeconds(30), agent.CzasOczekiwaniaNaPolaczenie);
            // The connection object is assigned through KonfiguracjaPolaczenia but read back
            // through KonfiguracjaOracle, so the test relies on the Oracle type being restored
            // from the file.
            Assert.Equal("h;x", agent.KonfiguracjaOracle.Haslo);
            // The saved file is deleted so that later tests do not start from this configuration.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManagerKonfiguracji.cNazwaPliku));
        }

        /// <summary>
        /// Zmiana w przypisanym agencie dochodzi do sluchaczy konfiguracji uslugi, a zdarzenie
        /// przypisania widzi juz nowego agenta.
        /// </summary>
        [Fact]
        public void ZmianaAgentaDochodziDoSluchaczyUslugi()
        {
            // The handler adds " nowy" only when the KonfigAgent event fires after the property
            // already returns the new agent, which checks that assignment comes before
            // notification.
            var usluga = ManagerKonfiguracji.DajInstancje().KonfigUsluga;
            var agent = new KonfiguracjaAgent();
            var zmiany = new List<string>();
            usluga.PropertyChanged += (s, e) => zmiany.Add(e.PropertyName + (e.PropertyName == "KonfigAgent" && usluga.KonfigAgent == agent ? " nowy" : ""));

            usluga.KonfigAgent = agent;
            // The same agent is assigned a second time, and the expected list shows that this
            // still raises KonfigAgent again.
            usluga.KonfigAgent = agent;
            // A change inside the agent reaches the service's listeners under the agent's own
            // property name, IdAgenta.
            agent.IdAgenta = 3;

            Assert.Equal(new[] { "KonfigAgent nowy", "KonfigAgent nowy", "IdAgenta" }, zmiany);
        }

        [Fact]
        public void KonfiguracjaZapisanaZBazaFirebirdWracaZTymTypem()
        {
            var manager = ManagerKonfiguracji.DajInstancje();
            // Only the database type is set, so this round trip checks that Firebird is written
            // and read back on its own.
            manager.KonfigUsluga.KonfigAgent = new KonfiguracjaAgent { TypBazyDanych = TypBazyDanychAgenta.Firebird };
            manager.ZapiszKonfiguracje();

            manager.OdczytajKonfiguracje();

            Assert.Equal(TypBazyDanychAgenta.Firebird, manager.KonfigUsluga.KonfigAgent.TypBazyDanych);
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ManagerKonfiguracji.cNazwaPliku));
        }
    }
}
