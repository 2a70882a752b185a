/*
 * Reads the single retail-point record through the base class session and overlays three version
 * strings taken from the module-version table by executable name; any failure surfaces as
 * DAOException.
 */
using System;
using NHibernate;
using System.Linq;
using Wspolny.DAL.Entities;
using Wspolny.DAL.DTO;
using Wspolny.Zasoby;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa DAO dla info dla punktu detalicznego.
    /// </summary>
    public class DAOInfoPunktuDetalicznego : DAOBazowa
    {
        /// <summary>
        /// Odczytuje informacje na temat punktu.
        /// </summary>
        public EInfoPunktuDetalicznego DajInfo()
        {
            try
            {
                // SetMaxResults(1) makes UniqueResult return the first row, or null on an empty
                // table, instead of throwing when several rows exist.
                var pd = Session.CreateQuery("select pd from EInfoPunktuDetalicznego as pd")
                    .SetMaxResults(1).UniqueResult<EInfoPunktuDetalicznego>();

                // Returns null when the table has no row for this module name.
                var wersjaZSA = Session.CreateQuery("select m.Wersja from EWersjeModulow as m where m.Modul =:modul")
                    .SetString("modul", "NETPLUS.EXE")
                    .SetMaxResults(1).UniqueResult<string>();

                var wersjaAOW = Session.CreateQuery("select m.Wersja from EWersjeModulow as m where m.Modul =:modul")
                    .SetString("modul", "APWPLUS.EXE")
                    .SetMaxResults(1).UniqueResult<string>();

                var wersjaApteki = Session.CreateQuery("select m.Wersja from EWersjeModulow as m where m.Modul =:modul")
                    .SetString("modul", "KSFN.EXE")
                    .SetMaxResults(1).UniqueResult<string>();

                // With no record, the three versions are read but dropped and null is returned.
                if (pd != null)
                {
                    // Null or empty versions leave the value loaded with the record in place.
                    if (!String.IsNullOrEmpty(wersjaAOW)) pd.WersjaBazyAOW = wersjaAOW;
                    if (!String.IsNullOrEmpty(wersjaZSA)) pd.WersjaBazyZSA = wersjaZSA;
                    if (!String.IsNullOrEmpty(wersjaApteki)) pd.WersjaAplikacji = wersjaApteki;
                }
                

                return pd;
            }
            catch
            {
                throw new DAOException(Bledy.BladOdczytuPunktuDetal);
            }

        }
    }
}
