/*
 * Keeps the integration state in INT_OPH, which is treated as a single row, and maps raw SQL
 * columns onto IntegracjaOphDTO through alias-to-bean transformation. DajIntegracjaOph creates
 * that row with zeroed counters when it is missing, and otherwise resets NOPRM, OPOPH and WERKL.
 * The remaining methods each read or write one column: WERKC holds a sequence number and SYNCH is
 * set back to 0. None of the updates has a WHERE clause, so each one touches every row in the
 * table.
 */
using System;
using NHibernate.Transform;

using NHibernate;
using Wspolny.DAL.DTO.ZSA;
using Wspolny.DAL.Entities.ZSA;

namespace Wspolny.DAL.DAO.ZSA
{
    public class DAOIntegracjaOphZSA: DAOBazowa
    {        
        public IntegracjaOphDTO DajIntegracjaOph()
        {
            try
            {
                IntegracjaOphDTO integracjaOph = Session.CreateSQLQuery("SELECT ICKT, ICGT, SYNCH,IDOPH,PASW FROM INT_OPH")
                    .SetResultTransformer(NHibernate.Transform.Transformers.AliasToBean<IntegracjaOphDTO>())
                    .UniqueResult<IntegracjaOphDTO>();
                if (integracjaOph == null)
                {                    
                    Session.CreateSQLQuery("INSERT INTO int_oph (ICKT,ICGT,ICKD,ICGD, NOPRU, OPOPH, WERKL) VALUES (0,0,0,0, 0, '_NO_DZNK_', 1)").ExecuteUpdate();
                    // After the insert, the re-read selects only ICKT, ICGT and SYNCH, so IDOPH
                    // and PASW keep the DTO's default values.
                    integracjaOph = Session.CreateSQLQuery("SELECT ICKT, ICGT, SYNCH FROM INT_OPH")
                    .SetResultTransformer(NHibernate.Transform.Transformers.AliasToBean<IntegracjaOphDTO>())
                    .UniqueResult<IntegracjaOphDTO>();
                }
                else
                {
                    Session.CreateSQLQuery("update int_oph set NOPRM=0, OPOPH='_NO_DZNK_', WERKL=1").ExecuteUpdate();
                }
                return integracjaOph;
            }
            catch (Exception ex)
            {
                throw new DAOException("Błąd odczytu stanu integracji LanlaVex z ZSA", ex);
            }            
        }

        public Decimal PobierzNumerSekwencji()
        {            
            IntegracjaOphDTO integracjaOph = Session.CreateSQLQuery("SELECT WERKC FROM INT_OPH")
                    .SetResultTransformer(NHibernate.Transform.Transformers.AliasToBean<IntegracjaOphDTO>())
                    .UniqueResult<IntegracjaOphDTO>();
            
            // Relies on the row existing, which DajIntegracjaOph ensures; if the table is empty,
            // the null result cannot be read.
            return integracjaOph.WERKC;
        }

        public void AktualizujNrSekwencji(Decimal numerSekwencji)
        {
            Session.CreateSQLQuery("UPDATE INT_OPH SET WERKC=:WERKC").SetDecimal("WERKC", numerSekwencji).ExecuteUpdate();
        }

        public void ZerujParametrSynch()
        {
            Session.CreateSQLQuery("UPDATE INT_OPH SET SYNCH=0").ExecuteUpdate();
        }        
    }
}
