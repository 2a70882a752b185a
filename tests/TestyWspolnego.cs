/*
 * Tests shared helpers: the client log, which sends each entry to a text file, an XML file and the
 * panel GUI according to per-output levels; recording of exception chains; zip compression;
 * version comparison and parsing; and wrapping of unknown messages. The log tests change the
 * shared service configuration in the constructor and reload it. Dispose turns the file outputs
 * off, reloads and deletes the temporary files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Wspolny.Komunikaty;
using Wspolny.Logika.Bledy;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Logika.Kompresja;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.Wersja;
using Wspolny.Pomocnicze;
using Xunit;

namespace Testy
{
    public class TestyDziennika : IDisposable
    {
        /// <summary>
        /// The settings object is shared with every other test, which is why Dispose switches the
        /// file outputs off again.
        /// </summary>
        private readonly KonfiguracjaUsluga fKonfig = ManagerKonfiguracji.DajInstancje().KonfigUsluga;
        private readonly DziennikZdarzenKlientaKom fDziennik = ManagerDziennikow.DajDziennikKlienta();
        private readonly List<ZdarzenieDziennika> fDoGUI = new List<ZdarzenieDziennika>();
        private readonly string fTekst = Path.GetTempFileName();
        private readonly string fXml = Path.GetTempFileName();

        public TestyDziennika()
        {
            fKonfig.SciezkaPlikTekst = fTekst;
            fKonfig.SciezkaPlikXML = fXml;
            // The text and XML files get entries at warning level and above, and the GUI gets
            // everything from Debug up.
            fKonfig.PoziomLogDziennik = "Ostrzezenie";
            fKonfig.PoziomLogPanelAdmin = "Debug";
            fKonfig.WlaczLogPlikTekst = "true";
            fKonfig.WlaczLogPlikXML = "true";
            fKonfig.WlaczRejBledow = "false";
            // The log reads its settings only when OdczytajKonfiguracje is called, so the values
            // above take effect here.
            fDziennik.OdczytajKonfiguracje();
            fDziennik.ZapisywaczKlientKomGUI.OnWyslijInfoDoGUI += DoGUI;
        }

        private void DoGUI(ZdarzenieDziennika aZdarzenie) { fDoGUI.Add(aZdarzenie); }

        public void Dispose()
        {
            fDziennik.ZapisywaczKlientKomGUI.OnWyslijInfoDoGUI -= DoGUI;
            fKonfig.WlaczLogPlikTekst = fKonfig.WlaczLogPlikXML = "false";
            fDziennik.OdczytajKonfiguracje();
            File.Delete(fTekst);
            File.Delete(fXml);
        }

        [Fact]
        public void WpisyPrzechodzaWedlugPoziomuDoWlaczonychZapisywaczy()
        {
            // The format arguments are applied, so the stored text is "blad bazy".
            fDziennik.DodajFormat(TypZdarzeniaLog.Blad, 5, "blad {0}", "bazy");
            fDziennik.Dodaj(TypZdarzeniaLog.Informacja, 0, "informacja");
            fDziennik.Dodaj(TypZdarzeniaLog.Debug, 0, "debug");

            string tekst = File.ReadAllText(fTekst);
            Assert.Contains("blad bazy", tekst);
            Assert.DoesNotContain("informacja", tekst);
            // The XML file holds entries with no root element, so they are wrapped in <w> before
            // parsing.
            var wpisyXml = XElement.Parse("<w>" + File.ReadAllText(fXml) + "</w>").Elements("ZdarzenieDziennika").ToList();
            Assert.Single(wpisyXml);
            Assert.Equal("Blad", wpisyXml[0].Element("TypZdarzenia").Value);
            // The GUI, at Debug level, gets all three entries in order, while the files keep only
            // the error.
            Assert.Equal(new[] { "blad bazy", "informacja" }, fDoGUI.Select(z => z.Tresc).Take(2));
            Assert.Equal(3, fDoGUI.Count);

            // With the text file off and the GUI level raised to Blad, a warning reaches only the
            // XML file, and the GUI count stays at 3.
            fKonfig.WlaczLogPlikTekst = "false";
            fKonfig.PoziomLogPanelAdmin = "Blad";
            fDziennik.OdczytajKonfiguracje();
            fDziennik.Dodaj(TypZdarzeniaLog.Ostrzezenie, 0, "ostrzezenie");

            Assert.DoesNotContain("ostrzezenie", File.ReadAllText(fTekst));
            Assert.Contains("ostrzezenie", File.ReadAllText(fXml));
            Assert.Equal(3, fDoGUI.Count);
        }

        [Fact]
        public void RejestracjaBledowZapisujeLancuchWyjatkowWewnetrznych()
        {
            // The message contains braces to check that it is stored as literal text, not used as
            // a format string.
            var wyjatek = new Exception("zewn {x}", new InvalidOperationException("srodek", new ArgumentException("spod")));

            // While WlaczRejBledow is "false", this call sends nothing to the GUI, but the call
            // with false below sends one entry.
            RejestracjaBledow.ZapiszWyjatekWDzienniku(wyjatek, true, TypZdarzeniaLog.Blad, true);
            Assert.Empty(fDoGUI);

            RejestracjaBledow.ZapiszWyjatekWDzienniku(wyjatek, false);
            Assert.Single(fDoGUI);
            Assert.Contains("zewn {x}", fDoGUI[0].Tresc);

            fDoGUI.Clear();
            fKonfig.WlaczRejBledow = "true";
            // With recording switched on, the chain of three exceptions gives five entries; the
            // last names the innermost exception, and all of them keep the type passed in.
            RejestracjaBledow.ZapiszWyjatekWDzienniku(wyjatek, true, TypZdarzeniaLog.Ostrzezenie, true);
            Assert.Equal(5, fDoGUI.Count);
            Assert.Contains("spod", fDoGUI[4].Tresc);
            Assert.All(fDoGUI, z => Assert.Equal(TypZdarzeniaLog.Ostrzezenie, z.TypZdarzenia));
        }
    }

    public class TestyNarzedzi
    {
        [Fact]
        public void ZipOdtwarzaDane()
        {
            // 5000 repeated characters compress well, so the zip must be smaller than the 5006
            // input bytes and unpack to the same bytes.
            byte[] dane = System.Text.Encoding.UTF8.GetBytes(new string('a', 5000) + "koniec");
            byte[] zip = ZipHelper.KompresujDoZip(dane);
            Assert.True(zip.Length < dane.Length);
            Assert.Equal(dane, ZipHelper.DekompresujZip(zip));
        }

        [Fact]
        public void KontrolaWersjiPodajeWyzszaIWersjePlikow()
        {
            // A text that is not a version loses to a valid one, and "2.0.1" ranks above "2.0".
            Assert.Equal("1.2", KontrolaWersji.DajWyzsza("nie wersja", "1.2"));
            Assert.Equal("2.0.1", KontrolaWersji.DajWyzsza("2.0.1", "2.0"));
            Assert.Equal("1.0.0.0", KontrolaWersji.DajWersjeSrodowiska());

            var pliki = KontrolaWersji.DajWersjePlikowSrodowiska().WykazAssembly;
            var wspolny = pliki.Single(p => p.Nazwa == "Wspolny.dll");
            Assert.Equal("1.0.0.0", wspolny.WersjaPliku);
            // NrWydania is reported as "0" for the shared library.
            Assert.Equal("0", wspolny.NrWydania);
        }

        [Fact]
        public void WersjaWewnetrznaZTekstu()
        {
            Assert.Equal("3.1.0.0", WersjaWewnetrzna.ZeStringa("3.1").ToString());
            Assert.True(WersjaWewnetrzna.ZeStringa("3.1.0.1") > WersjaWewnetrzna.ZeStringa("3.1"));
            Assert.True(WersjaWewnetrzna.ZeStringa("2.9.9") < WersjaWewnetrzna.ZeStringa("3"));
            // Assert.Throws requires exactly the base Exception type for a non-numeric part.
            Assert.Throws<Exception>(() => WersjaWewnetrzna.ZeStringa("3.a"));
        }

        [Fact]
        public void NieznanyKomunikatZachowujeIdentyfikatorLubTresc()
        {
            // A serialized base message gives up its call ID and original client to the
            // unknown-message wrapper.
            string tresc = SerializacjaXML.Serializuj(new BazowyKomunikat { IdWywolania = "abc", PierwotnyKlient = PierwotnyKlient.Serwer });
            var nieznany = new AgentNieznanyKomunikat(tresc);
            Assert.Equal("abc", nieznany.IdWywolaniaBlednegoKomunikatu);
            Assert.Equal(PierwotnyKlient.Serwer, nieznany.PierwotnyKlient);

            // Text that is not XML is kept in Tresc, with no call ID and no original client.
            var smieci = new AgentNieznanyKomunikat("to nie jest XML");
            Assert.Equal("to nie jest XML", smieci.Tresc);
            Assert.Null(smieci.IdWywolaniaBlednegoKomunikatu);
            Assert.Null(smieci.PierwotnyKlient);
        }
    }
}
