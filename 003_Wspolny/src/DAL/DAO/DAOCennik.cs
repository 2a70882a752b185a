using System;
using NHibernate;
using NHibernate.Linq;
using System.Linq;
using Wspolny.DAL.Entities;
using Wspolny.DAL.DTO;
using Wspolny.Zasoby;
using Wspolny.Pomocnicze;
using Wspolny.DAL.DTO.ZSA;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa DAO dla Cennika.
    /// </summary>
    public class DAOCennik : DAOBazowa
    {
        /// <summary>
        /// Odczytuje cennik za pomocą ID centralnego.
        /// </summary>
        public ECennikNaglowek Odczytaj_DlaIdCentralne(int aIDCentralne)
        {
            // Both the central ID and the system identifier must match, so a price list from
            // another system with the same central ID is not returned; null when none matches.
            var r = (from cn in Session.Query<ECennikNaglowek>()
                     where cn.IDCennikaCentralny == aIDCentralne && cn.IdentyfikatorSystemu == Helper.cIdentyfikatorLanlaVex
                     select cn).FirstOrDefault();

            return r;
        }

        /// <summary>
        /// Odczytuje cennik za pomocą ID.
        /// </summary>
        public ECennikNaglowek Odczytaj(int aID)
        {
            // Load may hand back a proxy without hitting the database; a missing ID only fails
            // when the proxy is first used.
            return Session.Load<ECennikNaglowek>(aID);
        }

        /// <summary>
        /// Usuwa pozycje z cennika.
        /// </summary>
        /// <param name="aCennikPozycja">Pozycja do usunięcia.</param>
        public void UsunPozycje(ECennikPozycja aCennikPozycja)
        {
            // The transaction is disposed without an explicit rollback, and a failed delete
            // surfaces as an NHibernate exception rather than a DAOException.
            using (ITransaction t = Session.BeginTransaction())
            {
                Session.Delete(aCennikPozycja);
                t.Commit();
            }
        }

        /// <summary>
        /// Zapisuje cennik do bazy.
        /// </summary>
        /// <param name="aCennik">Obiekt cennika do zapisanaia.</param>
        /// <param name="aCzyUpdate">True - update, False - insert.</param>
        public void Zapisz(ECennikNaglowek aCennik, bool aCzyUpdate)
        {
            // Update attaches an existing row and Save inserts a new one, so a wrong flag leads to
            // a failed update or a duplicate insert.
            ITransaction t = Session.BeginTransaction();

            try
            {
                if (aCzyUpdate)
                {
                    Session.Update(aCennik);
                }
                else
                {
                    Session.Save(aCennik);
                }

                t.Commit();
            }
            catch (Exception e)
            {
                t.Rollback();
                // The message keeps only the inner text, not the original exception object.
                throw new DAOException(Bledy.BladZapisuCennika + "\n" + e.Message);
            }
        }

    }
}
