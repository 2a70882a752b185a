/*
 * Integration tests for the general DAO classes, run against the test database prepared by
 * BazaTestowa. The constructor empties every table the tests touch. Each test stores its setup
 * rows through a DAO or through BazaTestowa.Zapisz, then reads them back through a new DAO
 * instance. Because of that, assertions check what was stored rather than objects still held by
 * the first DAO. The factory helpers stamp every date with the fixed cData, so the date-range
 * cases can be worked out by hand.
 */
using System;
using System.Linq;
using NHibernate.Linq;
using Wspolny.DAL.DAO;
using Wspolny.DAL.Entities;
using Wspolny.Pomocnicze;
using Xunit;

namespace Testy.Dal
{
    public class TestyDAO
    {
        /// <summary>
        /// 5 March 2024 10:00. The range test below picks its bounds around this value and around
        /// cData plus 10 days.
        /// </summary>
        private static readonly DateTime cData = new DateTime(2024, 3, 5, 10, 0, 0);

        public TestyDAO()
        {
            // xUnit builds a new instance for every test, so this cleanup runs before each one.
            // Tables are emptied in list order, and child tables (price-list positions, promotion
            // actions and conditions) come before their header tables.
            BazaTestowa.Przygotuj("EKomunikatZKolejki", "ECennikPozycja", "ECennikNaglowek", "EAkcjaPromocji",
                "EWarunekPromocji", "EPromocja", "ESprzedaz", "PTOWARY", "EInfoPunktuDetalicznego", "EWersjeModulow",
                "ECentralnaBazaDostawcow", "EGrupaVATNaglowek", "EGrupaVATPozycja", "REJESTR", "ETowarCentralnyBufor",
                "CTOWR", "PHSZ");
        }

        private static EKomunikatZKolejki Komunikat(EKierunekKolejki aKierunek, string aTresc)
        {
            // The direction is stored as an int in WejWyj, and the queue DAO counts and reads
            // entries by that int.
            return new EKomunikatZKolejki { TypKomunikatu = "Ping", WejWyj = (int)aKierunek, TrescKomunikatu = aTresc, DataWpisu = cData };
        }

        [Fact]
        public void KolejkaOddajeNajstarszyKomunikatLiczyKierunkiIUsuwa()
        {
            using (var dao = new DAOKomunikatZKolejki())
            {
                int pierwszy = dao.DodajDoKolejki(Komunikat(EKierunekKolejki.KomunikatySerwera, "A"));
                int drugi = dao.DodajDoKolejki(Komunikat(EKierunekKolejki.KomunikatySerwera, "B"));
                dao.DodajDoKolejki(Komunikat(EKierunekKolejki.KomunikatyKlienta, "C"));

                // Ids returned by DodajDoKolejki grow with insertion order.
                Assert.True(drugi > pierwszy);
                Assert.Equal(2, dao.DlugoscKolejkiSerwera);
                Assert.Equal(1, dao.DlugoscKolejkiKlienta);
                // All three entries share the same DataWpisu, so the test expects the first
                // inserted server entry, "A", to be returned.
                var najstarszy = dao.PobierzZKolejki((int)EKierunekKolejki.KomunikatySerwera);
                Assert.Equal("A", najstarszy.TrescKomunikatu);

                dao.UsunZKolejki(najstarszy);
                // UsunZKolejki is used with an entity here and with a bare id below. After "A" is
                // removed, "B" becomes the oldest server entry.
                Assert.Equal(drugi, dao.PobierzZKolejki((int)EKierunekKolejki.KomunikatySerwera).Id);
                dao.UsunZKolejki(drugi);
                Assert.Equal(0, dao.DlugoscKolejkiSerwera);
                // Emptying the server direction leaves the client entry "C" untouched.
                Assert.Equal("C", dao.PobierzZKolejki((int)EKierunekKolejki.KomunikatyKlienta).TrescKomunikatu);
            }
        }

        private static ECennikNaglowek Cennik(int aIdCentralne, int aSystem)
        {
            return new ECennikNaglowek { Nazwa = "C" + aIdCentralne, IDCennikaCentralny = aIdCentralne, IdentyfikatorSystemu = aSystem, DataUtworzenia = cData, DataModyfikacji = cData };
        }

        [Fact]
        public void CennikZapisanyZPozycjamiZnajdujeSiePoIdCentralnymISystemieIZmienia()
        {
            var cennik = Cennik(100, Helper.cIdentyfikatorLanlaVex);
            // Two positions are built: number 1 at 2.5 with BLOZ07 "0000001", and number 2 at 5.0
            // with "0000002".
            for (int i = 1; i <= 2; i++)
                cennik.ListaPozycjeCennika.Add(new ECennikPozycja { CennikNaglowek = cennik, NumerPozycji = i, CenaBrutto = 2.5 * i, BLOZ07 = "000000" + i });
            using (var dao = new DAOCennik())
            {
                // The second argument is false when saving new objects and true when saving
                // objects that were read back.
                dao.Zapisz(cennik, false);
                // Same kind of header but with a different system identifier, so the lookup by
                // central id below must not find it.
                dao.Zapisz(Cennik(101, Helper.cIdentyfikatorLanlaVex + 1), false);
            }

            using (var dao = new DAOCennik())
            {
                // Central id 101 exists only under the other system, so the test expects null.
                Assert.Null(dao.Odczytaj_DlaIdCentralne(101));
                var odczytany = dao.Odczytaj_DlaIdCentralne(100);
                Assert.Equal(2, odczytany.ListaPozycjeCennika.Count);
                var pozycja = odczytany.ListaPozycjeCennika.Single(p => p.NumerPozycji == 1);
                // The position is taken out of the collection and also deleted through the DAO
                // before the header is saved again.
                odczytany.ListaPozycjeCennika.Remove(pozycja);
                dao.UsunPozycje(pozycja);
                odczytany.Nazwa = "zmieniony";
                dao.Zapisz(odczytany, true);
            }

            using (var dao = new DAOCennik())
            {
                var odczytany = dao.Odczytaj(cennik.ID);
                Assert.Equal("zmieniony", odczytany.Nazwa);
                // Only position 2 remains, with price 2.5 * 2 = 5.0.
                Assert.Equal(5.0, Assert.Single(odczytany.ListaPozycjeCennika).CenaBrutto);
            }
        }

        private static EPromocja Promocja(int aIdCentralne)
        {
            return new EPromocja { Nazwa = "P", IDPromocjiCentralny = aIdCentralne, IdentyfikatorSystemu = Helper.cIdentyfikatorLanlaVex, DataUtworzenia = cData };
        }

        [Fact]
        public void PromocjaUsuwanaJestRazemZAkcjamiIWarunkami()
        {
            var promocja = Promocja(200);
            promocja.ListaAkcjePromocji.Add(new EAkcjaPromocji { Promocja = promocja, IDCentralneAkcji = 1 });
            promocja.ListaAkcjePromocji.Add(new EAkcjaPromocji { Promocja = promocja, IDCentralneAkcji = 2 });
            // LiczbaOd is a float, so the literal 1.5f is compared as a float on read-back.
            promocja.ListaWarunkiPromocji.Add(new EWarunekPromocji { Promocja = promocja, DataOd = cData, DataDo = cData, LiczbaOd = 1.5f });
            using (var dao = new DAOPromocja())
                dao.Zapisz(promocja, false);

            using (var dao = new DAOPromocja())
            {
                var odczytana = dao.Odczytaj_DlaIdCentralne(200);
                var akcja = odczytana.ListaAkcjePromocji.Single(a => a.IDCentralneAkcji == 1);
                odczytana.ListaAkcjePromocji.Remove(akcja);
                // As with price lists, one action is removed from the collection and deleted
                // through the DAO before the changed header is saved.
                dao.UsunAkcje(akcja);
                odczytana.Uwagi = "zmieniona";
                dao.Zapisz(odczytana, true);
            }

            using (var dao = new DAOPromocja())
            {
                var odczytana = dao.Odczytaj(promocja.ID);
                Assert.Equal("zmieniona", odczytana.Uwagi);
                Assert.Equal(2, Assert.Single(odczytana.ListaAkcjePromocji).IDCentralneAkcji);
                Assert.Equal(1.5f, Assert.Single(odczytana.ListaWarunkiPromocji).LiczbaOd);
                // Deleting the promotion is expected to also remove its remaining action and
                // condition rows, which the counts on the next lines check.
                dao.UsunPromocje(odczytana);

                Assert.Null(dao.Odczytaj_DlaIdCentralne(200));
                Assert.Equal(0, dao.Session.Query<EAkcjaPromocji>().Count());
                Assert.Equal(0, dao.Session.Query<EWarunekPromocji>().Count());
            }
        }

        [Fact]
        public void NieudanyZapisCennikaIPromocjiKonczySieDAOException()
        {
            var cennik = Cennik(300, Helper.cIdentyfikatorLanlaVex);
            // An ID with no stored row, saved with the "existing object" flag true, is expected to
            // make both DAOs raise DAOException.
            cennik.ID = 999999;
            using (var dao = new DAOCennik())
                Assert.Throws<DAOException>(() => dao.Zapisz(cennik, true));
            var promocja = Promocja(300);
            promocja.ID = 999999;
            using (var dao = new DAOPromocja())
                Assert.Throws<DAOException>(() => dao.Zapisz(promocja, true));
        }

        [Fact]
        public void SprzedazPromocjiPomijaWSKUS1IDatySpozaZakresu()
        {
            // Expected picks for promotion 5: row 1 (WSKUS 0) and row 2 (WSKUS 2) count, row 3 is
            // skipped for WSKUS 1, and row 4 belongs to promotion 6.
            BazaTestowa.Zapisz(
                new ESprzedaz { ID = 1, IDPRMN = 5, DATSP = cData, WSKUS = 0 },
                new ESprzedaz { ID = 2, IDPRMN = 5, DATSP = cData.AddDays(10), WSKUS = 2 },
                new ESprzedaz { ID = 3, IDPRMN = 5, DATSP = cData, WSKUS = 1 },
                new ESprzedaz { ID = 4, IDPRMN = 6, DATSP = cData, WSKUS = 0 });

            using (var dao = new DAOSprzedaz())
            {
                Assert.Equal(new[] { 1, 2 }, dao.DajListeSprzedazyDlaPromocji(5).Select(s => s.ID).OrderBy(i => i).ToArray());
                // The range runs from 1 March 12:00 to 10 March 00:00. Row 1 (5 March 10:00) falls
                // inside it and row 2 (15 March 10:00) falls outside.
                var wZakresie = dao.DajListeSprzedazyDlaPromocji(5, new DateTime(2024, 3, 1, 12, 0, 0), new DateTime(2024, 3, 10));
                Assert.Equal(1, Assert.Single(wZakresie).ID);
            }
        }

        [Fact]
        public void TowarLokalnyInfoPunktuZWersjamiModulowIDostawcy()
        {
            BazaTestowa.Zapisz(
                new ETowarLokalny { ID = 1, NRTOW = 11, IDCTOWR = 77 },
                new EInfoPunktuDetalicznego { Id = 1, Nazwa1 = "Apteka", WersjaBazyAOW = "stara", WersjaAplikacji = "stara" },
                new EWersjeModulow { Id = 1, Modul = "NETPLUS.EXE", Wersja = "1.2" },
                new EWersjeModulow { Id = 2, Modul = "KSFN.EXE", Wersja = "3.4" },
                new EWersjeModulow { Id = 3, Modul = "APWPLUS.EXE", Wersja = "" },
                new ECentralnaBazaDostawcow { ID = 1, IDFIRM = 1, NAZWA = "Hurtownia", DGAKT = cData },
                new ECentralnaBazaDostawcow { ID = 1, IDFIRM = 2, NAZWA = "Inna", DGAKT = cData },
                new EGrupaVATNaglowek { ID = 1, IDFIRM = 1, NRNIP = "123", DGAKT = cData },
                new EGrupaVATPozycja { ID = 1, IDFIRM = 1, IDGVNG = 1, KODHR = "K", DGAKT = cData });

            using (var dao = new DAOTowarLokalny())
            {
                Assert.Equal(11, dao.DajTowar_IDCTOWR(77).NRTOW);
                Assert.Null(dao.DajTowar_IDCTOWR(78));
            }
            using (var dao = new DAOInfoPunktuDetalicznego())
            {
                var info = dao.DajInfo();
                Assert.Equal("Apteka", info.Nazwa1);
                // The DAO is expected to replace the stored version fields with values from
                // EWersjeModulow: "1.2" from the NETPLUS.EXE row and "3.4" from the KSFN.EXE row.
                // WersjaBazyAOW stays "stara", since the APWPLUS.EXE row holds an empty version.
                Assert.Equal("1.2", info.WersjaBazyZSA);
                Assert.Equal("3.4", info.WersjaAplikacji);
                Assert.Equal("stara", info.WersjaBazyAOW);
            }
            using (var dao = new DAOCentralnaKartotekaDostawcow())
            {
                Assert.Equal("Inna", dao.Dostawcy.Single(d => d.IDFIRM == 2).NAZWA);
                Assert.Equal("123", dao.GrupaVATNaglowek.Single().NRNIP);
                Assert.Equal("K", dao.GrupaVATPozycja.Single(p => p.IDGVNG == 1).KODHR);
            }
        }

        private static ETowarCentralnyBufor TowarBufora(int aId)
        {
            return new ETowarCentralnyBufor { ID = aId, NAZWA = "T" + aId, DGAKT = cData };
        }

        [Fact]
        public void BuforCentralnyZapisujeParametryITowaryACzyszczenieZostawiaIdDoZera()
        {
            using (var dao = new DAOTowarCentralnyBufor())
            {
                Assert.False(dao.CzyParametrIstnieje("OSTATNI_IMPORT"));
                // The parameter is first saved while absent and then changed through an object
                // loaded from the same DAO. The change must reach the database, as the read in the
                // third DAO shows.
                dao.ZapiszParametr(new EParametr { IDENT = "OSTATNI_IMPORT", WARTP = "1", DNBIN = new byte[] { 1, 2 }, DGAKT = cData });
                var parametr = dao.DajParametr("OSTATNI_IMPORT");
                parametr.WARTP = "2";
                dao.ZapiszParametr(parametr);

                dao.DodajTowar(TowarBufora(1));
                // Item 0 is stored next to item 1 so that the clearing step below can be checked
                // against it.
                dao.DodajTowar(TowarBufora(0));
                var towar = dao.DajTowar(1);
                towar.LIMIT = 4.5;
                dao.ZapiszTowar(towar);
            }
            using (var dao = new DAOTowarCentralnyBufor())
            {
                // Adding an item whose ID already exists, from a new DAO, must end in
                // DAOException.
                Assert.Throws<DAOException>(() => dao.DodajTowar(TowarBufora(1)));
            }
            using (var dao = new DAOTowarCentralnyBufor())
            {
                Assert.True(dao.CzyParametrIstnieje("OSTATNI_IMPORT"));
                Assert.Equal("2", dao.DajParametr("OSTATNI_IMPORT").WARTP);
                Assert.Equal(4.5, dao.DajTowar(1).LIMIT);
                // Clearing the buffer is expected to remove item 1 but keep the row with ID 0.
                dao.WyczyscBuforCKT();
                Assert.False(dao.CzyTowarIstnieje(1));
                Assert.True(dao.CzyTowarIstnieje(0));
            }
        }

        [Fact]
        public void TowarCTOWRZapisanyZIdZSekwencjiZnajdujeSiePoKluczach()
        {
            int id;
            using (var dao = new DAOCTowr())
            {
                var towar = new ECTowr { NRTOW = 9, BLOZ07 = "1234567", IDTWDS = 55, NAZWA = "stara", DGAKT = cData };
                // The key comes from the database sequence ID_CTOWR before the first save. The
                // second save below, with true, is expected to update the same row.
                towar.ID = id = dao.DajWartoscSekwencjiOracle("ID_CTOWR");
                dao.ZapiszTowar(towar);
                towar.NAZWA = "nowa";
                dao.ZapiszTowar(towar, true);

                // StartZapiszTowar returns an operation id and is expected to leave exactly one
                // PHSZ row with that IDOPER. StopZapiszTowar removes it.
                int blokada = dao.StartZapiszTowar();
                Assert.Equal(1, LiczbaBlokad(dao, blokada));
                dao.StopZapiszTowar(blokada);
                Assert.Equal(0, LiczbaBlokad(dao, blokada));
            }
            using (var dao = new DAOCTowr())
            {
                Assert.True(dao.CzyTowarIstnieje(id));
                Assert.False(dao.CzyTowarIstnieje(id + 1));
                Assert.Equal("nowa", dao.DajTowar(id).NAZWA);
                // The same row must be found by BLOZ07, by IDTWDS (the central id) and by NRTOW,
                // while a non-existent NRTOW gives null.
                Assert.True(dao.CzyTowarIstnieje_Bloz7("1234567"));
                Assert.Equal(id, dao.DajTowar_Bloz7("1234567").ID);
                Assert.True(dao.CzyTowarIstnieje_IDCentralny(55));
                Assert.Equal(id, dao.DajTowar_IDCentralny(55).ID);
                Assert.Equal(id, dao.DajTowar_NRTOW(9).ID);
                Assert.Null(dao.DajTowar_NRTOW(10));
            }
        }

        private static int LiczbaBlokad(DAOCTowr aDao, int aIdOperacji)
        {
            // COUNT(*) comes back as a provider-specific numeric type, so Convert.ToInt32 is used
            // instead of a cast.
            return Convert.ToInt32(aDao.Session.CreateSQLQuery("SELECT COUNT(*) FROM PHSZ WHERE IDOPER = :id")
                .SetInt32("id", aIdOperacji).UniqueResult());
        }
    }
}
