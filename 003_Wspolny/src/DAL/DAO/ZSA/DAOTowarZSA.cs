/*
 * Reads and writes goods (ETowarZSA) and their medicine records (ELekiZSA) for one firm, and
 * counts and pages goods through NHibernate criteria. The constructor that takes a flag opens
 * either a stateless session or a regular Session. Every method other than Dispose works through
 * Session or through criteria supplied by the caller. Inserts take their IDs from
 * DajWartoscSekwencjiOracle, using sequence names such as ID_TOWR, and run inside a transaction
 * that is rolled back on error. StartZapiszTowar adds a PHSZ row and returns its ID_HSZM key;
 * StopZapiszTowar removes that row again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using Wspolny.DAL.Entities.ZSA;
using Wspolny.Logika.Bledy;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Zasoby;
using Wspolny.DAL.DTO;
using NHibernate.Criterion;

namespace Wspolny.DAL.DAO.ZSA
{
    public class DAOTowarZSA : DAOBazowaZSA
    {
        /// <summary>
        /// Set only by the constructor's stateless branch or by the property; Dispose closes it in
        /// place of Session when it is not null.
        /// </summary>
        private IStatelessSession _statelessSession;

        /// <summary>
        /// This constructor opens no session, so Session has to be provided some other way before
        /// the queries are used.
        /// </summary>
        public DAOTowarZSA() { 
        }

        public DAOTowarZSA(Boolean aSesjaBestanowa)
        {
            if (aSesjaBestanowa)
            {
                _statelessSession = NHibernateHelper.OpenStatelessSession();
            }
            else
            {
                Session = NHibernateHelper.OpenSession();
            }
        }

        public IStatelessSession StatelessSession
        {
            get { return _statelessSession; }
            set { _statelessSession = value; }
        }

        /// <summary>
        /// Returns null when there is no Session. Otherwise it returns a deferred query that skips
        /// rows whose ID or IDCTOWR is not positive.
        /// </summary>
        public IQueryable<ETowarZSA> ZwrocTowary(int idFIRM)
        {
            if (Session != null)
            {
                return Session.Query<ETowarZSA>().Where(t => t.IDFIRM == idFIRM && t.ID > 0 && t.IDCTOWR > 0);
            }
            return null;
        }

        public int DajIloscTowarow(int aIDFirmy)
        {
            // Counts every goods ID for the firm, without the positive-ID filter that ZwrocTowary
            // applies.
            ICriteria crit = Session.CreateCriteria(typeof(ETowarZSA));
            crit.Add(Restrictions.Eq("IDFIRM", aIDFirmy));
            crit.SetProjection(Projections.Count<ETowarZSA>(t => t.ID));
            return crit.UniqueResult<int>();
        }

        public int DajIloscTowarow(ICriteria aCriteria)
        {
            // Clones the criteria so the count projection is not left on the caller's criteria,
            // which can then still be paged by DajListeTowarow.
            return (int)((ICriteria)aCriteria.Clone()).SetProjection(Projections.Count<ETowarZSA>(t => t.ID)).UniqueResult();
        }

        public IList<ETowarZSA> DajListeTowarow(ICriteria aCriteria, int aIndeksPoczatkowy, int aRozmiar)
        {
            // Paging is delegated to GetPagedResult, and only its Items list is returned.
            return aCriteria.GetPagedResult<ETowarZSA>(aIndeksPoczatkowy, aRozmiar).Items;
        }

        public bool CzyTowarIstnieje_IDCentralny(int aIDCentralny, int aIDFirmy)
        {
            return Session.Query<ETowarZSA>().Where(t => t.IDCTOWR == aIDCentralny && t.IDFIRM == aIDFirmy).Select(x => x.ID).Any();
        }

        public ETowarZSA DajTowar_IDCentralny(int aIDCentralny, int aIDFirmy)
        {
            return Session.Query<ETowarZSA>().Where(t => t.IDCTOWR == aIDCentralny && t.IDFIRM == aIDFirmy).FirstOrDefault();
        }

        /// <summary>
        /// When aCzyUpdate is true, the entity is updated as it stands. When it is false, it gets a
        /// new ID_TOWR value first and is then saved.
        /// </summary>
        public void ZapiszTowar(ETowarZSA aTowar, bool aCzyUpdate)
        {
            using (ITransaction tx = Session.BeginTransaction())
            {
                try
                {
                    if (aCzyUpdate)
                    {
                        Session.Update(aTowar);
                    }
                    else
                    {
                        aTowar.ID = DajWartoscSekwencjiOracle("ID_TOWR");
                        Session.Save(aTowar);
                    }
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    throw new DAOException(Bledy.BladZapisuTowaru + "\n" + ex.Message);
                }
            }
        }

        public bool CzyLekiIstnieja(int aIDTowaru, int aIDFirmy)
        {
            ELekiZSA leki = Session.Query<ELekiZSA>().Where(l => l.IDTOWR == aIDTowaru && l.IDFIRM == aIDFirmy).FirstOrDefault();
            return leki != null;
        }

        public ELekiZSA DajLeki(int aIDTowaru, int aIDFirmy)
        {
            return Session.Query<ELekiZSA>().Where(l => l.IDTOWR == aIDTowaru && l.IDFIRM == aIDFirmy).FirstOrDefault();
        }

        /// <summary>
        /// aIDTowaru is applied only when inserting; an update keeps whatever IDTOWR aLeki already
        /// carries.
        /// </summary>
        public void ZapiszLeki(int aIDTowaru, ELekiZSA aLeki, bool aCzyUpdate)
        {
            using (ITransaction tx = Session.BeginTransaction())
            {
                try
                {
                    if (aCzyUpdate)
                    {
                        Session.Update(aLeki);
                    }
                    else
                    {
                        aLeki.IDTOWR = aIDTowaru;
                        aLeki.ID = DajWartoscSekwencjiOracle("ID_LEKI");
                        Session.Save(aLeki);
                    }
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    throw new DAOException(Bledy.BladZapisuTowaru + "\n" + ex.Message);
                }
            }
        }


        public void ZapiszTowarLeki(ETowarZSA aTowar, ELekiZSA aLeki, bool aCzyUpdate)
        {
            using (ITransaction tx = Session.BeginTransaction())
            {
                try
                {
                    if (aCzyUpdate)
                    {
                        Session.Update(aTowar);
                        Session.Update(aLeki);
                    }
                    else
                    {            
                        aTowar.ID = DajWartoscSekwencjiOracle("ID_TOWR");
                        Session.Save(aTowar);

                        // Set after the goods row is saved, so the medicine record points at the
                        // newly assigned goods ID.
                        aLeki.IDTOWR = aTowar.ID;
                        aLeki.ID = DajWartoscSekwencjiOracle("ID_LEKI");
                        Session.Save(aLeki);
                    }
                    // Runs on both the update and insert paths, inside the transaction and before
                    // the commit.
                    int centralnyId = DajWartoscSekwencjiOracle("ID_CTOWR");//pobranie seq.z centrali, nie jest uzywy ale reserwuje
                    tx.Commit();
                }
                catch (Exception ex)
                {
                    tx.Rollback();
                    // Unlike the other save methods, this one logs the exception before it is
                    // rethrown.
                    RejestracjaBledow.ZapiszWyjatekWDzienniku(ex, true, TypZdarzeniaLog.Blad, false);
                    throw new DAOException(Bledy.BladZapisuTowaru + "\n" + ex.Message);
                }
            }
        }


        /// <summary>
        /// The returned value must be passed to StopZapiszTowar to delete the same PHSZ row.
        /// Neither method opens a transaction of its own.
        /// </summary>
        public int StartZapiszTowar()
        {
            int seqVal = DajWartoscSekwencjiOracle("ID_HSZM");
            Session.CreateSQLQuery(String.Format("INSERT INTO PHSZ(IDOPER, IDUSER, MCHZ) VALUES({0}, 0, 16)", seqVal)).ExecuteUpdate();
            return seqVal;
        }

        public void StopZapiszTowar(int seqVal)
        {
            Session.CreateSQLQuery(String.Format("DELETE FROM PHSZ WHERE IDOPER = {0}", seqVal)).ExecuteUpdate();
        }

        /// <summary>
        /// This does not replace the base class's IDisposable.Dispose, so a using block or a call
        /// through a base-class reference will not run this cleanup.
        /// </summary>
        public void Dispose()
        {
            // Closes only one session: the stateless one when it exists, otherwise Session.
            if (_statelessSession != null)
            {
                _statelessSession.Close();
                _statelessSession.Dispose();
            }
            else
            {
                Session.Close();
                Session.Dispose();
            }
        }
    }
}
