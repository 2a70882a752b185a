/*
 * Gives access to ELicencjeZSA license rows and finds the KSEWD_STRT value in the sopc table for
 * an application.
 */
using System;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using Wspolny.DAL.Entities.ZSA;

namespace Wspolny.DAL.DAO.ZSA
{
    public class DAOLicencjaZSA : DAOBazowa
    {
        public IQueryable<ELicencjeZSA> DajListeLicencji()
        {
            // Returns an unexecuted query, so filters the caller adds still run in the database.
            return Session.Query<ELicencjeZSA>();
        }

        public ELicencjeZSA DajLicencjeZSA()
        {
            const int nrAplikacji = 21;//to na pewno zawsze jest 21
            return Session.Query<ELicencjeZSA>().Where(lic => lic.NAPP == nrAplikacji).FirstOrDefault();
        }
        
        public string GetEWDPassFromSOPC(int ksid)
        {
            String pass = String.Empty;
            // The first of three lookups looks for wrnt equal to ksid as a quoted string. Each
            // later lookup runs only if the previous one returned null or whitespace, and if all
            // three fail the method returns null.
            pass = (string)Session.CreateSQLQuery(String.Format("select WART from sopc where zmie='KSEWD_STRT' and napp=999 and NSYS=(select NSYS from ssys where napp=999) and wrnt = '{0}'", ksid))
                .UniqueResult();
            
            if (!String.IsNullOrWhiteSpace(pass))
            {
                return pass;
            }
            
            // Second try: ksid is padded to six digits and appended without quotes, so 42 becomes
            // 000042.
            pass = (string)Session.CreateSQLQuery("select WART from sopc where zmie='KSEWD_STRT' and napp=999 and NSYS=(select NSYS from ssys where napp=999) and wrnt = " + ksid.ToString().PadLeft(6, '0')).UniqueResult();
            if (!String.IsNullOrWhiteSpace(pass))
            {
                return pass;
            }
            
            // Last fallback: it reads the napp 21 system's value with no wrnt filter at all.
            pass = (string)Session.CreateSQLQuery("select WART from sopc where zmie='KSEWD_STRT' and napp=21 and NSYS=(select NSYS from ssys where napp=21)").UniqueResult();
            if (!String.IsNullOrWhiteSpace(pass))
            {
                return pass;
            }


            return null;
        }
    }
}
