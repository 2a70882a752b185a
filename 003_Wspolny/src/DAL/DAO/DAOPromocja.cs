using System;
using NHibernate;
using NHibernate.Linq;
using System.Linq;
using Wspolny.DAL.Entities;
using Wspolny.DAL.DTO;
using Wspolny.Zasoby;
using Wspolny.Pomocnicze;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa DAO dla Promocji.
    /// </summary>
    public class DAOPromocja : DAOBazowa
    {
        /// <summary>
        /// Odczytuje promocje za pomocą ID centralnego.
        /// </summary>
        public EPromocja Odczytaj_DlaIdCentralne(int aIDCentralne)
        {
            // Matches the price list lookup: both the central ID and the system identifier must
            // match.
            var r = (from p in Session.Query<EPromocja>()
                     where p.IDPromocjiCentralny == aIDCentralne && p.IdentyfikatorSystemu == Helper.cIdentyfikatorLanlaVex
                     select p).FirstOrDefault();

            return r;
        }

        /// <summary>
        /// Odczytuje promocję za pomocą ID.
        /// </summary>
        public EPromocja Odczytaj(int aID)
        {
            // A proxy from Load fails only when first touched if the ID does not exist.
            return Session.Load<EPromocja>(aID);
        }

        /// <summary>
        /// Usuwa cała promocje z Akcjami.
        /// </summary>
        /// <param name="aPromocja">Promocja do usunięcia.</param>
        public void UsunPromocje(EPromocja aPromocja)
        {
            // Deleting a promotion together with its actions relies on the cascade in the mapping.
            using (ITransaction t = Session.BeginTransaction())
            {
                try
                {
                    Session.Delete(aPromocja);
                    t.Commit();
                }
                catch (Exception ex)
                {
                    t.Rollback();
                    throw new DAOException(Bledy.BladUsunieciaPromocji + "\n" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Usuwa Akcji z Promocji.
        /// </summary>
        /// <param name="aAkcja">Akcja do usunięcia.</param>
        public void UsunAkcje(EAkcjaPromocji aAkcja)
        {
            using (ITransaction t = Session.BeginTransaction())
            {
                try
                {
                    Session.Delete(aAkcja);
                    t.Commit();
                }
                catch (Exception ex)
                {
                    t.Rollback();
                    throw new DAOException(Bledy.BladUsunieciaAkcji + "\n" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Zapisuje promocje do bazy.
        /// </summary>
        /// <param name="aPromocja">Obiekt promocji do zapisanaia.</param>
        /// <param name="aCzyUpdate">True - update, False - insert.</param>
        public void Zapisz(EPromocja aPromocja, bool aCzyUpdate)
        {
            using (ITransaction t = Session.BeginTransaction())
            {   
                // The using block disposes the transaction after the explicit rollback.
                try
                {
                    if (aCzyUpdate)
                    {
                        Session.Update(aPromocja);
                    }
                    else
                    {
                        Session.Save(aPromocja);
                    }

                    t.Commit();
                }
                catch (Exception ex)
                {
                    t.Rollback();
                    // Only the message text of the cause is kept.
                    throw new DAOException(Bledy.BladZapisuPromocji + "\n" + ex.Message);
                }
            }
        }
    }
}
