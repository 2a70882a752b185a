/*
 * Integration tests for the ZSA-side DAOs on the same test database. The constructor empties the
 * affected tables before every test. cFirma equals the firm id that BazaTestowa.Przygotuj writes
 * into the configuration as MitariaIDZSA, so DAO methods that filter by firm see the rows stored
 * here. Rows with no mapped entity, and direct field changes, are written through the Sql helper
 * using positional parameters.
 */
using System;
using System.Linq;
using NHibernate.Criterion;
using Wspolny.DAL.DAO;
using Wspolny.DAL.DAO.ZSA;
using Wspolny.DAL.Entities;
using Wspolny.DAL.Entities.ZSA;
using Xunit;

namespace Testy.Dal
{
    public class TestyDAOZSA
    {
        private const int cFirma = BazaTestowa.cIdFirmy;
        private static readonly DateTime cData = new DateTime(2024, 3, 5, 10, 0, 0);

        public TestyDAOZSA()
        {
            BazaTestowa.Przygotuj("EInfoZSA", "EWersjeModulow", "INT_OPH", "ELicencjeZSA", "SOPC", "SSYS", "ETowarZSA",
                "ELekiZSA", "ETowarLokalnyZSA", "EGrupaNaglowekZSA", "EGrupaPozycjaZSA", "ESCGrupTowarowychZSA");
        }

        [Fact]
        public void InfoZSABierzeWierszCentraliIWersjeBazyZModulu()
        {
            // Of the two EInfoZSA rows, DajInfo is expected to pick the one with Centrala "T". Its
            // WersjaBazy "0" is expected to be replaced by the NETPLUS.EXE module version "7.1".
            BazaTestowa.Zapisz(
                new EInfoZSA { ID = 1, Nazwa1 = "Filia", Centrala = "N" },
                new EInfoZSA { ID = 2, Nazwa1 = "Centrala", Centrala = "T", WersjaBazy = "0" },
                new EWersjeModulow { Id = 1, Modul = "NETPLUS.EXE", Wersja = "7.1" });

            using (var dao = new DAOInfoZSA())
            {
                var info = dao.DajInfo();
                Assert.Equal("Centrala", info.Nazwa1);
                Assert.Equal("7.1", info.WersjaBazy);
            }
        }

        [Fact]
        public void IntegracjaOphZakladaDomyslnyWierszACzytaIstniejacy()
        {
            using (var dao = new DAOIntegracjaOphZSA())
            {
                // On an empty INT_OPH table the DAO is expected to create a default row with ICKT
                // "0" and SYNCH 0.
                var domyslna = dao.DajIntegracjaOph();
                Assert.Equal("0", domyslna.ICKT);
                Assert.Equal(0m, domyslna.SYNCH);

                // The statement has no WHERE clause, so it changes every INT_OPH row. At this
                // point that is just the default row.
                Sql(dao, "UPDATE INT_OPH SET SYNCH = ?, IDOPH = ?, PASW = ?", 1, 8, "tajne");
                dao.AktualizujNrSekwencji(12m);
                var istniejaca = dao.DajIntegracjaOph();
                Assert.Equal(1m, istniejaca.SYNCH);
                Assert.Equal(8m, istniejaca.IDOPH);
                Assert.Equal("tajne", istniejaca.PASW);
                Assert.Equal(12m, dao.PobierzNumerSekwencji());

                dao.ZerujParametrSynch();
                Assert.Equal(0m, dao.DajIntegracjaOph().SYNCH);
                // Exactly one row must remain, so reading an existing configuration must not
                // insert another default.
                Assert.Equal(1L, Convert.ToInt64(dao.Session.CreateSQLQuery("SELECT COUNT(*) FROM INT_OPH").UniqueResult()));
            }
        }

        [Fact]
        public void LicencjaAplikacji21IHasloSzukaneWariantemPotemZeramiPotemAplikacja()
        {
            BazaTestowa.Zapisz(new ELicencjeZSA { NLIC = 1, NAPP = 5, LICN = "inna" }, new ELicencjeZSA { NLIC = 2, NAPP = 21, LICN = "nasza" });
            using (var dao = new DAOLicencjaZSA())
            {
                Assert.Equal(2, dao.DajListeLicencji().Count());
                // Of the two licences, DajLicencjeZSA is expected to return the one with NAPP 21.
                Assert.Equal("nasza", dao.DajLicencjeZSA().LICN);

                // SSYS maps application 999 to system 3 and application 21 to system 4. The SOPC
                // rows below use those pairs.
                Sql(dao, "INSERT INTO SSYS (NAPP, NSYS) VALUES (?, ?), (?, ?)", 999, 3, 21, 4);
                var wpis = "INSERT INTO SOPC (ZMIE, NAPP, NSYS, WRNT, WART) VALUES ('KSEWD_STRT', ?, ?, ?, ?)";
                Sql(dao, wpis, 999, 3, "42", "wariant");
                Sql(dao, wpis, 999, 3, "000042", "zera");
                Sql(dao, wpis, 21, 4, "1", "aplikacja");
                // Each pass deletes the row just found, exposing the next fallback. The order is:
                // the exact variant "42" for system 3, then its six-character zero-padded form
                // "000042", then the application 21 row with variant "1".
                foreach (var haslo in new[] { "wariant", "zera", "aplikacja" })
                {
                    Assert.Equal(haslo, dao.GetEWDPassFromSOPC(42));
                    Sql(dao, "DELETE FROM SOPC WHERE WART = ?", haslo);
                }
                // With all three rows gone, the lookup is expected to return null.
                Assert.Null(dao.GetEWDPassFromSOPC(42));
            }
        }

        private static void Sql(DAOBazowa aDao, string aZapytanie, params object[] aWartosci)
        {
            var zapytanie = aDao.Session.CreateSQLQuery(aZapytanie);
            // Parameters are bound by position, so aWartosci must follow the order of the "?"
            // marks in aZapytanie.
            for (int i = 0; i < aWartosci.Length; i++)
                zapytanie.SetParameter(i, aWartosci[i]);
            zapytanie.ExecuteUpdate();
        }

        private static ETowarZSA TowarZSA(int aFirma, int aIdCentralne)
        {
            return new ETowarZSA { IDFIRM = aFirma, IDCTOWR = aIdCentralne, NRTOW = aIdCentralne, NAZWA = "T" + aIdCentralne, DGAKT = cData };
        }

        private static ELekiZSA Leki(int aFirma)
        {
            return new ELekiZSA { IDFIRM = aFirma, NAZWA = "L", SURID = "S1", LMSUR = 1.25m, DGAKT = cData };
        }

        [Fact]
        public void TowaryILekiZSADostajaIdZSekwencjiLiczaSieIStronicuja()
        {
            ETowarZSA pierwszy = TowarZSA(cFirma, 301), drugi = TowarZSA(cFirma, 302);
            ELekiZSA lekiPierwszego = Leki(cFirma), lekiDrugiego = Leki(cFirma);
            using (var dao = new DAOTowarZSA())
            {
                dao.ZapiszTowar(pierwszy, false);
                dao.ZapiszLeki(pierwszy.ID, lekiPierwszego, false);
                dao.ZapiszTowarLeki(drugi, lekiDrugiego, false);
                // This item belongs to firm cFirma + 1 and must be left out of every count and
                // lookup for cFirma below.
                dao.ZapiszTowar(TowarZSA(cFirma + 1, 303), false);
            }
            // Items and drug records are expected to take consecutive ids from their sequences.
            // Saving drugs must set IDTOWR to the owning item's id.
            Assert.Equal(pierwszy.ID + 1, drugi.ID);
            Assert.Equal(lekiPierwszego.ID + 1, lekiDrugiego.ID);
            Assert.Equal(pierwszy.ID, lekiPierwszego.IDTOWR);
            Assert.Equal(drugi.ID, lekiDrugiego.IDTOWR);

            using (var dao = new DAOTowarZSA())
            {
                Assert.Equal(2, dao.DajIloscTowarow(cFirma));
                Assert.Equal(2, dao.ZwrocTowary(cFirma).Count());
                Assert.True(dao.CzyTowarIstnieje_IDCentralny(302, cFirma));
                Assert.False(dao.CzyTowarIstnieje_IDCentralny(303, cFirma));
                Assert.Equal(drugi.ID, dao.DajTowar_IDCentralny(302, cFirma).ID);
                Assert.True(dao.CzyLekiIstnieja(pierwszy.ID, cFirma));
                var leki = dao.DajLeki(drugi.ID, cFirma);
                Assert.Equal(1.25m, leki.LMSUR);
                // Leki.Towar is expected to be filled, so the central id 302 of the second item
                // can be read through it.
                Assert.Equal(302, leki.Towar.IDCTOWR);

                var kryteria = dao.Session.CreateCriteria<ETowarZSA>().Add(Restrictions.Eq("IDFIRM", cFirma)).AddOrder(Order.Asc("NRTOW"));
                Assert.Equal(2, dao.DajIloscTowarow(kryteria));
                // The query is ordered by NRTOW (301, 302), and this call with arguments 1, 1 is
                // expected to give one row: the second item.
                Assert.Equal(drugi.ID, Assert.Single(dao.DajListeTowarow(kryteria, 1, 1)).ID);
            }
        }

        [Fact]
        public void NazwaSekwencjiMusiBycIdentyfikatorem()
        {
            using (var dao = new DAOTowarZSA())
            {
                // A name with extra SQL after the identifier, and null, must both throw
                // ArgumentException. A schema-qualified name is accepted and yields a positive
                // value.
                Assert.Throws<ArgumentException>(() => dao.DajWartoscSekwencjiOracle("ID_TOWR FROM DUAL; DELETE FROM ETowarZSA --"));
                Assert.Throws<ArgumentException>(() => dao.DajWartoscSekwencjiOracle(null));
                Assert.True(dao.DajWartoscSekwencjiOracle("zsd.ID_HSZM") > 0);
            }
        }

        private static EGrupaNaglowekZSA Grupa(string aNazwa)
        {
            return new EGrupaNaglowekZSA { IDFIRM = cFirma, Nazwa = aNazwa, DGAKT = cData };
        }

        private static EGrupaPozycjaZSA Pozycja(int aIdGrupy, int aIdLokalne, int aIdCKT)
        {
            return new EGrupaPozycjaZSA { IDFIRM = cFirma, IDNaglowka = aIdGrupy, IDTowaruLokalnego = aIdLokalne, IDTowaruCKT = aIdCKT, DGAKT = cData };
        }

        [Fact]
        public void GrupaZSADodanaZapisanaZPozycjamiDodawanymiZmienianymiIUsuwanymi()
        {
            using (var dao = new DAOGrupaZSA())
            {
                var grupa = Grupa("G");
                grupa.IDSystemu = 5;
                grupa.IDZewn = 700;
                // DodajGrupe sets the new ID and returns the key "ID;firm", e.g. "15;1".
                // ZapiszGrupe below must return the same key.
                string klucz = dao.DodajGrupe(grupa);
                Assert.True(grupa.ID > 0);
                Assert.Equal(grupa.ID + ";" + cFirma, klucz);
                // For system 21 the group is found by its own ID. For system 5 it is found by
                // IDZewn 700, and system 6 finds nothing.
                Assert.True(dao.CzyGrupaIstniejeIDCentralny(grupa.ID, 21));
                Assert.True(dao.CzyGrupaIstniejeIDCentralny(700, 5));
                Assert.False(dao.CzyGrupaIstniejeIDCentralny(700, 6));

                grupa.Nazwa = "zmieniona";
                Assert.Equal(klucz, dao.ZapiszGrupe(grupa));
                // After the external id changes to 701, the header is found under 701 for system
                // 5.
                dao.AktualizujIdZewnetrzneGrupy(grupa.ID, 5, 701);
                Assert.Equal("zmieniona", dao.DajNaglowekIDCentralny(701, 5).Nazwa);

                dao.Session.Insert(new ETowarLokalnyZSA { ID = 40, IDFIRM = cFirma, IDCTOWR = 400 });
                // DajIDTowarLokalny maps the central id 400 to local id 40, and an unknown central
                // id to null.
                Assert.Equal(40, dao.DajIDTowarLokalny(400));
                Assert.Null(dao.DajIDTowarLokalny(401));

                dao.DodajPozycjeGrupy(Pozycja(grupa.ID, 40, 400));
                dao.DodajPozycjeGrupy(new[] { Pozycja(grupa.ID, 41, 401), Pozycja(grupa.ID, 42, 402) });
                // With a local id given, the position is found by it even though CKT id 999 does
                // not match. With a null local id it is found by CKT id 400.
                var pozycja = dao.DajPozycjeGrupy(grupa.ID, 40, 999);
                Assert.Equal(400, pozycja.IDTowaruCKT);
                pozycja.BLOZ07 = "7654321";
                dao.ZapiszPozycjeGrupy(pozycja);
                Assert.Equal("7654321", dao.DajPozycjeGrupy(grupa.ID, null, 400).BLOZ07);

                // Deleting by local id 40 and by CKT id 401 leaves only the position with local id
                // 42.
                dao.UsunPozycjeGrupy(grupa.ID, 40);
                dao.UsunPozycjeGrupyCKT(grupa.ID, 401);
                Assert.Equal(42, Assert.Single(dao.PobierzPozycjeGrupyDoSynchronizacji(grupa.ID, cFirma)).IDTowaruLokalnego);
            }
        }

        [Fact]
        public void KolejkaSynchronizacjiGrupWspinaSieDoKorzeniaIPomijaUsunieteGrupy()
        {
            using (var dao = new DAOGrupaZSA())
            {
                EGrupaNaglowekZSA korzen = Grupa("korzen"), drugiKorzen = Grupa("drugi korzen"), dziecko = Grupa("dziecko"), usunieta = Grupa("usunieta");
                dao.DodajGrupe(korzen);
                drugiKorzen.IDSystemu = 5;
                drugiKorzen.IDZewn = 900;
                dao.DodajGrupe(drugiKorzen);
                dziecko.IDGRPN = korzen.ID;
                dao.DodajGrupe(dziecko);
                usunieta.WSKUS = 1;
                dao.DodajGrupe(usunieta);
                int brakujaca = usunieta.ID + 100;
                int id = 0;
                // Queue entries get ID 1 to 7 and times cData plus that many minutes. Their group
                // and RDZDN pairs are: dziecko 1, korzen 1, drugiKorzen 1, dziecko 2, brakujaca 1,
                // usunieta 1, korzen 0.
                foreach (var (grupa, rodzaj) in new[] { (dziecko.ID, 1), (korzen.ID, 1), (drugiKorzen.ID, 1), (dziecko.ID, 2), (brakujaca, 1), (usunieta.ID, 1), (korzen.ID, 0) })
                    dao.Session.Insert(new ESCGrupTowarowychZSA { ID = ++id, IDFIRM = cFirma, IDGRPN = grupa, RDZDN = rodzaj, DataGodzinaAktualizacji = cData.AddMinutes(id) });
                // An eighth entry with ID 0 and time cData, giving dziecko three queue entries in
                // total.
                dao.Session.Insert(new ESCGrupTowarowychZSA { ID = 0, IDFIRM = cFirma, IDGRPN = dziecko.ID, RDZDN = 2, DataGodzinaAktualizacji = cData });

                Assert.True(dao.SprawdzCzySaElementyDoSychCentralnychGrupTowarowych());
                // Only dziecko has RDZDN 2 entries, so it is the single group returned for
                // positions.
                Assert.Equal(dziecko.ID, Assert.Single(dao.PobierzGrupyDoSynchronizacjiDlaPozycji()).ID);
                // dziecko climbs to its root korzen and is not listed itself. Each root appears
                // once, in the order korzen, drugiKorzen. usunieta (WSKUS 1) and the missing group
                // are left out.
                Assert.Equal(new[] { korzen.ID, drugiKorzen.ID }, dao.PobierzGrupyDoSynchronizacjiDlaNaglowka().Select(g => g.ID));
                Assert.Equal(usunieta.ID, Assert.Single(dao.PobierzGrupyDoSynchronizacjiUsuniete()).ID);
                // After these reads, no queue entry remains for the group id that has no header.
                Assert.Equal(0L, LiczbaWKolejce(dao, brakujaca));

                // For system 21 the group's own id clears both korzen entries. The three dziecko
                // entries stay.
                dao.UsunPozycjeDoSynchronizacji(korzen.ID, 21);
                Assert.Equal(0L, LiczbaWKolejce(dao, korzen.ID));
                Assert.Equal(3L, LiczbaWKolejce(dao, dziecko.ID));
                // Inny system podaje identyfikator zewnetrzny, a kolejka czysci sie po naglowku.
                dao.UsunPozycjeDoSynchronizacji(900, 5);
                Assert.Equal(0L, LiczbaWKolejce(dao, drugiKorzen.ID));
                Assert.Equal(3L, LiczbaWKolejce(dao, dziecko.ID));
            }
        }

        private static long LiczbaWKolejce(DAOGrupaZSA aDao, int aIdGrupy)
        {
            // Counts queue rows for one group id straight in SQL, converting the provider-specific
            // COUNT(*) type to long.
            return Convert.ToInt64(aDao.Session.CreateSQLQuery("SELECT COUNT(*) FROM ESCGrupTowarowychZSA WHERE IDGRPN = :id")
                .SetInt32("id", aIdGrupy).UniqueResult());
        }
    }
}
