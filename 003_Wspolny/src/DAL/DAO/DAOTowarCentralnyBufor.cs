using System;
using NHibernate;
using NHibernate.Linq;
using Wspolny.DAL.Entities;
using Wspolny.Zasoby;
using System.Linq;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa dostępowa tabeli przechowywującej towary centralne.
    /// </summary>
    public class DAOTowarCentralnyBufor : DAOBazowa
    {
        /// <summary>
        /// Sprawdza, czy istnieje parametr o podanej nazwie.
        /// </summary>
        /// <param name="aNazwa">Nazwa parametru.</param>
        /// <returns>True - parametr istnieje, False - parametr nie istnieje.</returns>
        public bool CzyParametrIstnieje(string aNazwa)
        {
            // Count runs as SQL COUNT, so no entities are loaded.
            var c = (from p in Session.Query<EParametr>()
                     where p.IDENT.Equals(aNazwa)
                     select p).Count();

            return c > 0;
        }

        /// <summary>
        /// Zwraca parametr o podanej nazwie.
        /// </summary>
        /// <param name="aNazwa">Nazwa parametru.</param>
        /// <returns>Parametr.</returns>
        public EParametr DajParametr(string aNazwa)
        {
            // Returns null when no parameter has this name.
            return (from p in Session.Query<EParametr>()
                    where p.IDENT.Equals(aNazwa)
                    select p).FirstOrDefault();
        }

        /// <summary>
        /// Metoda zapisujaca parametr do bazy danych.
        /// </summary>
        /// <param name="aParametr">Parametr do zapisania.</param>
        /// <param name="aZewnTransakcja">Czy to dodatkowa transakcja.</param>
        public void ZapiszParametr(EParametr aParametr, bool aZewnTransakcja = false)
        {
            // With aZewnTransakcja true the caller owns the transaction, and commit and rollback
            // are left to it.
            ITransaction t = null;

            if (!aZewnTransakcja) t = Session.BeginTransaction();

            try
            {
                // SaveOrUpdate picks insert or update from the entity's identifier state.
                Session.SaveOrUpdate(aParametr);

                if (!aZewnTransakcja) t.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja) t.Rollback();
                // aParametr.IDENT is read while building the message, so a null parameter ends
                // here in a NullReferenceException.
                throw new DAOException(String.Format(Bledy.BladZapisuParametru, aParametr.IDENT), e);
            }
        }

        /// <summary>
        /// Sprawdza, czy jest w tabeli przechowywującej towary centralne towar o podanym ID.
        /// </summary>
        /// <param name="aID">Identyfikator towaru.</param>
        /// <returns>True - towar istnieje, False - towar nie istnieje.</returns>
        public bool CzyTowarIstnieje(int aID)
        {
            // Get loads the whole row; a row already in the session is served without a query.
            return Session.Get<ETowarCentralnyBufor>(aID) != null;
        }

        /// <summary>
        /// Pobiera towar z bazy danych na podstawie jego ID.
        /// </summary>
        /// <param name="aID">ID towaru.</param>
        /// <returns>Towar.</returns>
        public ETowarCentralnyBufor DajTowar(int aID)
        {
            return Session.Get<ETowarCentralnyBufor>(aID);
        }

        /// <summary>
        /// Metoda zapisujaca towar do bazy danych.
        /// </summary>
        /// <param name="aTowar">Towar do zapisania.</param>
        public void DodajTowar(ETowarCentralnyBufor aTowar, bool aZewnTransakcja = false)
        {
            ITransaction t = null;

            if (!aZewnTransakcja) t = Session.BeginTransaction();

            try
            {
                // Save always inserts; an existing ID leads to a key violation.
                Session.Save(aTowar);

                if (!aZewnTransakcja) t.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja) t.Rollback();
                throw new DAOException(Bledy.BladZapisuTowaru, e);
            }
        }

        /// <summary>
        /// Metoda zapisujaca towar do bazy danych.
        /// </summary>
        /// <param name="aTowar">Towar do zapisania.</param>
        public void ZapiszTowar(ETowarCentralnyBufor aTowar, bool aZewnTransakcja = false)
        {
            ITransaction t = null;

            if (!aZewnTransakcja) t = Session.BeginTransaction();

            try
            {
                // Update assumes the row exists.
                Session.Update(aTowar);
                if (!aZewnTransakcja) t.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja) t.Rollback();
                throw new DAOException(Bledy.BladZapisuTowaru, e);
            }
        }

        /// <summary>
        /// Removes every buffered product with ID above 0; rows with zero or negative IDs stay.
        /// </summary>
        public void WyczyscBuforCKT(bool aZewnTransakcja = false)
        {
            ITransaction t = null;

            if (!aZewnTransakcja) t = Session.BeginTransaction();

            try
            {
                // This overload loads each matching entity and deletes it one by one, so a large
                // buffer costs one statement per row.
                Session.Delete("from ETowarCentralnyBufor towar where towar.ID>0");
                if (!aZewnTransakcja) t.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja) t.Rollback();
                throw new DAOException(Bledy.BladZapisuParametru, e);
            }
        }
    }
}
