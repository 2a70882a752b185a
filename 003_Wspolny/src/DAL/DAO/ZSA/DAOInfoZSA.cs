/*
 * Reads the first EInfoZSA row whose Centrala is "T", looks up the Wersja of module NETPLUS.EXE,
 * and copies that version into the row's WersjaBazy before returning it. Any failure in either
 * query surfaces as a DAOException carrying the BladOdczytuLokZSA message.
 */
using System;
using System.Linq;
using NHibernate;

using Wspolny.Zasoby;
using Wspolny.DAL.Entities.ZSA;

namespace Wspolny.DAL.DAO.ZSA
{
    public class DAOInfoZSA: DAOBazowa
    {
        public EInfoZSA DajInfo()
        {
            try
            {
                EInfoZSA info = Session.CreateQuery("select zsa from EInfoZSA as zsa where zsa.Centrala= :centrala")
                    .SetString("centrala", "T")
                    .SetMaxResults(1)
                    .UniqueResult<EInfoZSA>();
                
                String wersja = Session.CreateQuery("select m.Wersja from EWersjeModulow as m where m.Modul =:modul")
                                    .SetString("modul","NETPLUS.EXE")
                                    .SetMaxResults(1)
                                    .UniqueResult<String>();
                
                // A null info comes back unchanged, and an empty or missing version leaves
                // WersjaBazy as loaded.
                if (info != null && !string.IsNullOrEmpty(wersja))
                {
                    info.WersjaBazy = wersja;
                }

                return info;
            }
            catch (Exception ex)
            {
                throw new DAOException(Bledy.BladOdczytuLokZSA);
            }            
        }
    }
}
