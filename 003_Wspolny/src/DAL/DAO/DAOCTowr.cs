using System;
using System.Linq;
using Wspolny.DAL.DAO.ZSA;
using Wspolny.DAL.Entities;
using Wspolny.Zasoby;
using NHibernate;
using NHibernate.Linq;
using Wspolny.DAL.DTO.ZSA;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa dostępowa lokalnej tabeli towarowej - CTowr.
    /// </summary>
    public class DAOCTowr : DAOBazowaZSA
    {
        /// <summary>
        /// Bezparametryczny konstruktor. Ustawia domyślny stan sesji.
        /// </summary>
        public DAOCTowr()
            : base()
        {
        }

        /// <summary>
        /// Konstruktor z parametrem - przypisuje aktualnie używaną sesję.
        /// </summary>
        /// <param name="aSesja">Sesja używana nadrzędnie.</param>
        public DAOCTowr(ISession aSesja)
            : base()
        {
            // Replaces the session opened by the base constructor with the caller's, so both DAOs
            // share one unit of work.
            Session = aSesja;
        }

        /// <summary>
        /// Sprawdza, czy jest w tabeli CTowr towar o podanym ID.
        /// </summary>
        /// <param name="aID">Identyfikator towaru.</param>
        /// <returns>True - towar istnieje, False - towar nie istnieje.</returns>
        public bool CzyTowarIstnieje(int aID)
        {
            // Fetches the whole entity only to test existence; FirstOrDefault yields null when no
            // row matches.
            var r = (from t in Session.Query<ECTowr>()
                     where t.ID == aID
                     select t).FirstOrDefault();
            return r != null;
        }

        public ECTowr DajTowar(int aID)
        {
            // Get returns null for a missing ID, unlike Load, which returns a proxy.
            return Session.Get<ECTowr>(aID);
        }

        /// <summary>
        /// Sprawdza, czy jest w tabeli CTowr towar o podanym Bloz7.
        /// </summary>
        /// <param name="aBloz7">Bloz7 towaru.</param>
        /// <returns>True - towar istnieje, False - towar nie istnieje.</returns>
        public bool CzyTowarIstnieje_Bloz7(string aBloz7)
        {
            // A null aBloz7 compares through NHibernate's null handling, not through SQL equality.
            var r = (from t in Session.Query<ECTowr>()
                     where t.BLOZ07 == aBloz7
                     select t).FirstOrDefault();
            return r != null;
        }

        /// <summary>
        /// Zwraca towar z tabeli CTowr, który ma podany Bloz7.
        /// </summary>
        /// <param name="aBloz7">Bloz7 towaru.</param>
        /// <returns>Gdy znajdzie towar - towar. Gdy nie znajdzie - null.</returns>
        public ECTowr DajTowar_Bloz7(string aBloz7)
        {
            // When several rows share a BLOZ07, whichever row the database returns first is used.
            var r = (from t in Session.Query<ECTowr>()
                     where t.BLOZ07 == aBloz7
                     select t).FirstOrDefault();
            return r;
        }

        /// <summary>
        /// Sprawdza, czy jest w tabeli CTowr towar o podanym ID centralnym.
        /// </summary>
        /// <param name="aIDCentralny">ID centralne towaru.</param>
        /// <returns>True - towar istnieje, False - towar nie istnieje.</returns>
        public bool CzyTowarIstnieje_IDCentralny(int aIDCentralny)
        {
            // Matches on IDTWDS, the column holding the central ID.
            var r = (from t in Session.Query<ECTowr>()
                     where t.IDTWDS == aIDCentralny
                     select t).FirstOrDefault();
            return r != null;
        }

        /// <summary>
        /// Zwraca towar z tabeli CTowr, który ma podane ID centralne.
        /// </summary>
        /// <param name="aIDCentralny">ID towaru centralne.</param>
        /// <returns>Gdy znajdzie towar - towar. Gdy nie znajdzie - null.</returns>
        public ECTowr DajTowar_IDCentralny(int aIDCentralny)
        {
            var r = (from t in Session.Query<ECTowr>()
                     where t.IDTWDS == aIDCentralny
                     select t).FirstOrDefault();
            return r;
        }

        /// <summary>
        /// Zwraca towar z tabeli CTowr, który ma podane NRTOW.
        /// </summary>
        /// <param name="aNRTOW">NRTOW do wyszukania towaru.</param>
        /// <returns>Gdy znajdzie towar - towar. Gdy nie znajdzie - null.</returns>
        public ECTowr DajTowar_NRTOW(int aNRTOW)
        {
            // Returns the first match only; NRTOW is not enforced as unique here.
            var r = (from t in Session.Query<ECTowr>()
                     where t.NRTOW == aNRTOW
                     select t).FirstOrDefault();
            return r;
        }

        /// <summary>
        /// Metoda zapisujaca towar do bazy danych.
        /// </summary>
        /// <param name="aTowar">Towar do zapisania.</param>
        /// <param name="aCzyAktualizacja">Rodzaj zapisu (Save or Update)</param>
        public void ZapiszTowar(ECTowr aTowar, bool aCzyAktualizacja = false)
        {
            // The default false inserts, so callers updating an existing product must pass true.
            ITransaction t = Session.BeginTransaction();

            try
            {
                if (aCzyAktualizacja)
                {
                    Session.Update(aTowar);
                }
                else
                {
                    Session.Save(aTowar);
                }
                    t.Commit();
            }
            catch (Exception e)
            {
                t.Rollback();
                // Keeps the original exception as the inner exception.
                throw new DAOException(Bledy.BladZapisuTowaru, e);
            }
        }

        /// <summary>
        /// Metoda blokuje baze do zapisu, aby umozliwic zapisanie towaru
        /// i nie tworzyc transakcji ale za to zwiekszyc predkosc dzialania
        /// operacji.
        /// </summary>
        /// <returns>Wartosc sekwencji potrzebna do odblokowania bazy.</returns>
        public int StartZapiszTowar()
        {
            // The sequence value gives this lock row its own IDOPER so the matching delete removes
            // only it.
            int seqVal = DajWartoscSekwencjiOracle("ID_HSZM");

            // Runs outside any transaction here, so the row is written at once in the session's
            // connection.
            ISQLQuery query = this.Session.CreateSQLQuery(
                string.Format("INSERT INTO PHSZ(IDOPER, IDUSER, MCHZ) VALUES({0}, 0, 16)", seqVal));

            query.ExecuteUpdate();

            // The caller must pass this value to StopZapiszTowar, or the row stays in PHSZ.
            return seqVal;
        }

        /// <summary>
        /// Metoda odblokowuje baze po operacji zapisu towaru w celu 
        /// zwiekszenia predkosci operacji.
        /// </summary>
        public void StopZapiszTowar(int seqVal)
        {
            // Deletes only the row whose IDOPER matches the value from StartZapiszTowar.
            ISQLQuery query = this.Session.CreateSQLQuery(
                string.Format("DELETE FROM PHSZ WHERE IDOPER = {0}", seqVal));

            query.ExecuteUpdate();
        }

    }
}
