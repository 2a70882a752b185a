/*
 * Stores and reads product groups for the ZSA module through an NHibernate session: group headers
 * (EGrupaNaglowekZSA), their positions (EGrupaPozycjaZSA) and a queue of groups waiting for
 * synchronization (ESCGrupTowarowychZSA). Lookups are mostly limited to one firm, usually the one
 * from Helper.DajIDFirmyZSA(), though some methods take the firm ID as a parameter. Writes share
 * one pattern: the method opens and commits its own transaction unless the caller says it is
 * already inside one. The queue is used in three steps: find the groups to send, read their
 * positions, and clear the queue rows once the work is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Criterion;
using Wspolny.DAL.Entities.ZSA;
using Wspolny.Pomocnicze;
using Wspolny.Zasoby;

namespace Wspolny.DAL.DAO.ZSA
{
    /// <summary>
    /// Data access for ZSA groups, built on DAOBazowaBezStan, which supplies Session. In every
    /// method with an aZewnTransakcja or zewnTransakcja flag, true means the caller owns the
    /// transaction: the method then does not begin, commit or roll back, and the caller must have a
    /// transaction open and must handle any failure.
    /// </summary>
    public class DAOGrupaZSA:DAOBazowaBezStan
    {
        /// <summary>
        /// Tells whether a header exists for the given ID in the current firm. When aIdSystemu is
        /// 21, aIDCentralny is matched against the header's own ID. For any other system it is
        /// matched against IDZewn together with that IDSystemu. The count projection means no
        /// entity is loaded, only the number of matches.
        /// </summary>
        public bool CzyGrupaIstniejeIDCentralny(int aIDCentralny,int aIdSystemu)
        {
            var crit = Session.CreateCriteria<EGrupaNaglowekZSA>();
            if (aIdSystemu == 21)
                crit.Add(Restrictions.Eq("ID", aIDCentralny));
            else
            {
                crit.Add(Restrictions.Eq("IDZewn", aIDCentralny));
                crit.Add(Restrictions.Eq("IDSystemu", aIdSystemu));
                crit.Add(Restrictions.Eq("IDFIRM", Helper.DajIDFirmyZSA()));
            }
            crit.Add(Restrictions.Eq("IDFIRM", Helper.DajIDFirmyZSA()));
            crit.SetProjection(Projections.Count("ID"));
            // Any count above zero returns true, so two headers matching the same external ID
            // still give true, not an error.
            return (crit.UniqueResult<int>() > 0);
            
        }

        /// <summary>
        /// Uses the same matching as CzyGrupaIstniejeIDCentralny but returns the header itself. If
        /// several rows match, the first one in list order is returned. If none match, the result
        /// is null.
        /// </summary>
        public EGrupaNaglowekZSA DajNaglowekIDCentralny(int aIDCentralny, int aIdSystemu)
        {
            var crit = Session.CreateCriteria<EGrupaNaglowekZSA>();
            if (aIdSystemu == 21)
                crit.Add(Restrictions.Eq("ID", aIDCentralny));
            else
            {
                crit.Add(Restrictions.Eq("IDZewn", aIDCentralny));
                crit.Add(Restrictions.Eq("IDSystemu", aIdSystemu));
            }
            crit.Add(Restrictions.Eq("IDFIRM", Helper.DajIDFirmyZSA()));
            return crit.List<EGrupaNaglowekZSA>().FirstOrDefault();

        }


        /// <summary>
        /// Overwrites every listed column of an existing header with the values in aGrupa, found by
        /// ID and IDFIRM, with one HQL update. No entity is loaded or merged. Columns not in the
        /// SET list keep their stored values.
        /// </summary>
        public string ZapiszGrupe(EGrupaNaglowekZSA aGrupa,bool aZewnTransakcja=false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                IQuery co = Session.CreateQuery("Update EGrupaNaglowekZSA SET Nazwa = :Nazwa, TypGrupy = :TypGrupy, IDPers = :IDPers, IDDostawcy = :IDDostawcy, CzyWspolna = :CzyWspolna, CzyRozlaczne = :CzyRozlaczne, CzyJednorazowa = :CzyJednorazowa, Kolor = :Kolor, IDDostawcyZam = :IDDostawcyZam, Marza = :Marza, IDSystemu = :IDSystemu, IDZewn = :IDZewn, WSKUS = :WSKUS, POSLP = :POSLP, GRDYN = :GRDYN, IDGRPN = :IDGRPN, CzyKorporacyjna = :CzyKorporacyjna, CzyDystrybuowana = :CzyDystrybuowana, CzySynchronizowana = :CzySynchronizowana WHERE ID = :ID AND IDFIRM = :IDFIRM");
                co.SetParameter("Nazwa",aGrupa.Nazwa);
                co.SetParameter("TypGrupy",aGrupa.TypGrupy);
                co.SetParameter("IDPers",aGrupa.IDPers);
                co.SetParameter("IDDostawcy",aGrupa.IDDostawcy);
                co.SetParameter("CzyWspolna",aGrupa.CzyWspolna);
                co.SetParameter("CzyRozlaczne",aGrupa.CzyRozlaczne);
                co.SetParameter("CzyJednorazowa",aGrupa.CzyJednorazowa);
                co.SetParameter("Kolor",aGrupa.Kolor);
                co.SetParameter("IDDostawcyZam",aGrupa.IDDostawcyZam);
                co.SetParameter("Marza",aGrupa.Marza);
                co.SetParameter("IDSystemu",aGrupa.IDSystemu);
                co.SetParameter("IDZewn",aGrupa.IDZewn);
                co.SetParameter("WSKUS",aGrupa.WSKUS);
                co.SetParameter("POSLP",aGrupa.POSLP);
                co.SetParameter("GRDYN",aGrupa.GRDYN);
                co.SetParameter("IDGRPN",aGrupa.IDGRPN);
                co.SetParameter("CzyKorporacyjna",aGrupa.CzyKorporacyjna);
                co.SetParameter("CzyDystrybuowana",aGrupa.CzyDystrybuowana);
                co.SetParameter("CzySynchronizowana",aGrupa.CzySynchronizowana);
                co.SetParameter("ID",aGrupa.ID);
                co.SetParameter("IDFIRM",aGrupa.IDFIRM);
                // If no row has this ID and IDFIRM, the update changes nothing and raises no
                // error. The method then still commits and returns the key string.
                co.ExecuteUpdate();
                if (!aZewnTransakcja)
                    transakcja.Commit();
                // Returns the key as "ID;IDFIRM". For example, ID 15 in firm 3 gives "15;3".
                // DodajGrupe returns the key in the same format.
                return aGrupa.ID + ";" + aGrupa.IDFIRM;
            }
            catch (Exception e)
            {
                if(!aZewnTransakcja)
                    transakcja.Rollback();

                // The original exception is kept as the inner exception, and callers see only the
                // BladZapisuGrupy message.
                throw new DAOException(Bledy.BladZapisuGrupy, e);
            }
        }

        /// <summary>
        /// Inserts a new header row straight through Session.Insert. The key string is built after
        /// the insert, so it carries whatever ID the entity holds once the insert has run.
        /// </summary>
        public string DodajGrupe(EGrupaNaglowekZSA aGrupa, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                Session.Insert(aGrupa);
                if (!aZewnTransakcja)
                    transakcja.Commit();
                return aGrupa.ID + ";" + aGrupa.IDFIRM;
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuGrupy, e);
            }
        }


        /// <summary>
        /// Maps a CKT product ID to the local product ID in the current firm. Only the ID column is
        /// selected.
        /// </summary>
        public int? DajIDTowarLokalny(int aIDTowarCKT)
        {
            var crit = Session.CreateCriteria<ETowarLokalnyZSA>();
            crit.Add(Restrictions.Eq("IDCTOWR", aIDTowarCKT));
            crit.Add(Restrictions.Eq("IDFIRM", Helper.DajIDFirmyZSA()));
            crit.SetProjection(Projections.Property("ID"));
            // FirstOrDefault on a list of int gives 0 when nothing matches. So 0, like any
            // non-positive ID, is turned into null, and callers cannot tell "not found" from a
            // stored ID of 0.
            var aID = crit.List<int>().FirstOrDefault();
            if (aID > 0)
                return aID;
            else
                return null;
        }

        /// <summary>
        /// Finds a group position by header plus product. With a local ID, either the local ID or
        /// the CKT ID may match, so (group 5, local 7, CKT 900) finds a row of group 5 holding
        /// local 7 or CKT 900. Without a local ID, only the CKT ID is matched. No firm filter is
        /// applied.
        /// </summary>
        public EGrupaPozycjaZSA DajPozycjeGrupy(int aIDGrupy, int? aIDTowaruLok, int aIDTowaruCKT)
        {
            // Built first because both branches below use it: alone when there is no local ID, and
            // inside the OR when there is one.
            NHibernate.Criterion.ICriterion cryteriumTowaruCKT = Restrictions.Eq("IDTowaruCKT", aIDTowaruCKT);
            NHibernate.Criterion.ICriterion cryteriumTowaru = Restrictions.Or(Restrictions.Eq("IDTowaruLokalnego", aIDTowaruLok), cryteriumTowaruCKT);
            NHibernate.Criterion.ICriterion cryteriumGrupy = Restrictions.Eq("IDNaglowka", aIDGrupy);
            ICriterion cryteriumFinal = null;
            if (aIDTowaruLok.HasValue)
                cryteriumFinal = Restrictions.And(cryteriumGrupy, cryteriumTowaru);
            else
                cryteriumFinal = Restrictions.And(cryteriumGrupy, cryteriumTowaruCKT);
            var crit = Session.CreateCriteria<EGrupaPozycjaZSA>();
            crit.Add(cryteriumFinal);
            return crit.List<EGrupaPozycjaZSA>().FirstOrDefault();
        }

        /// <summary>
        /// Updates one position found by header, local ID, CKT ID and the current firm. The WHERE
        /// clause matches the same IDLOK and IDCKT values that the SET writes, so those two columns
        /// stay as they are. In practice only BLOZ07, DGAKT and IDSystemu change.
        /// </summary>
        public void ZapiszPozycjeGrupy(EGrupaPozycjaZSA aGrupaPozycja,bool aZewnTransakcja=false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                var zapytanie = @"UPDATE EGrupaPozycjaZSA SET
                                        IDTowaruCKT = :IDCKT,
                                        BLOZ07 = :BLOZ07,
                                        IDTowaruLokalnego = :IDLOK,
                                        DGAKT = :DGAKT,
                                        IDSystemu = :IDSYS
                                WHERE IDTowaruLokalnego = :IDLOK
                                    AND IDTowaruCKT = :IDCKT
                                    AND IDNaglowka = :IDNAG
                                    AND IDFIRM = :IDFIRM";
                var update = Session.CreateQuery(zapytanie);
                update.SetParameter("IDNAG", aGrupaPozycja.IDNaglowka);
                update.SetParameter("IDCKT", aGrupaPozycja.IDTowaruCKT);
                update.SetParameter("IDLOK", aGrupaPozycja.IDTowaruLokalnego);
                update.SetParameter("BLOZ07", aGrupaPozycja.BLOZ07);
                update.SetParameter("DGAKT", aGrupaPozycja.DGAKT);
                update.SetParameter("IDSYS", aGrupaPozycja.IDSystemu);
                update.SetParameter("IDFIRM", Helper.DajIDFirmyZSA());
                update.ExecuteUpdate();
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                // Rethrows the original exception unchanged. The insert and delete methods wrap
                // theirs in DAOException, so callers must handle both kinds.
                throw;
            }
        }

        /// <summary>
        /// Batch form of the single-position update. It takes the firm from idFirm instead of the
        /// Helper, and it runs one HQL update per position. When the transaction is owned here, all
        /// updates commit or roll back together.
        /// </summary>
        public void ZapiszPozycjeGrupy(IEnumerable<EGrupaPozycjaZSA> aGrupaPozycje,int idFirm, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                // An empty sequence runs no updates, and the method still commits.
                foreach (var aGrupaPozycja in aGrupaPozycje)
                {
                    var zapytanie = @"UPDATE EGrupaPozycjaZSA SET
                                        IDTowaruCKT = :IDCKT,
                                        BLOZ07 = :BLOZ07,
                                        IDTowaruLokalnego = :IDLOK,
                                        DGAKT = :DGAKT,
                                        IDSystemu = :IDSYS
                                WHERE IDTowaruLokalnego = :IDLOK
                                    AND IDTowaruCKT = :IDCKT
                                    AND IDNaglowka = :IDNAG
                                    AND IDFIRM = :IDFIRM";
                    var update = Session.CreateQuery(zapytanie);
                    update.SetParameter("IDNAG", aGrupaPozycja.IDNaglowka);
                    update.SetParameter("IDCKT", aGrupaPozycja.IDTowaruCKT);
                    update.SetParameter("IDLOK", aGrupaPozycja.IDTowaruLokalnego);
                    update.SetParameter("BLOZ07", aGrupaPozycja.BLOZ07);
                    update.SetParameter("DGAKT", aGrupaPozycja.DGAKT);
                    update.SetParameter("IDSYS", aGrupaPozycja.IDSystemu);
                    update.SetParameter("IDFIRM", idFirm);
                    update.ExecuteUpdate();
                }
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Inserts a single position. Failures are wrapped in DAOException with the
        /// BladZapisuPozycjiGrupy message.
        /// </summary>
        public void DodajPozycjeGrupy(EGrupaPozycjaZSA aGrupaPozycja, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                Session.Insert(aGrupaPozycja);
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if(!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }
        }

        /// <summary>
        /// Inserts positions one at a time in sequence order. When the method owns the transaction,
        /// a failure part way through rolls back the rows already inserted in this call.
        /// </summary>
        public void DodajPozycjeGrupy(IEnumerable<EGrupaPozycjaZSA> aGrupaPozycje, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                foreach (var aGrupaPozycja in aGrupaPozycje)
                {
                    Session.Insert(aGrupaPozycja);
                }
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }
        }


        /// <summary>
        /// Deletes the positions of one header that point to the given local product. There is no
        /// firm condition, so the header ID alone limits the scope.
        /// </summary>
        public void UsunPozycjeGrupy(int aIDGrupy, int aIDTowaruLokalnego, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                var zapytanie = "DELETE FROM EGrupaPozycjaZSA pozycja WHERE pozycja.IDNaglowka=:idGrupy AND pozycja.IDTowaruLokalnego=:IDTowaruLokalnego";
                var usun = Session.CreateQuery(zapytanie);
                usun.SetInt32("idGrupy", aIDGrupy);
                usun.SetInt32("IDTowaruLokalnego", aIDTowaruLokalnego);
                usun.ExecuteUpdate();
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }

        }

        /// <summary>
        /// Batch delete keyed by each position's IDNaglowka and IDTowaruLokalnego, limited to
        /// idFirm. Other fields of the passed positions are ignored.
        /// </summary>
        public void UsunPozycjeGrupy(IEnumerable<EGrupaPozycjaZSA> pozycjeGrupy, int idFirm, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                foreach (var pozycja in pozycjeGrupy)
                {
                    var zapytanie = "DELETE FROM EGrupaPozycjaZSA pozycja WHERE pozycja.IDNaglowka=:idGrupy AND pozycja.IDTowaruLokalnego=:IDTowaruLokalnego AND pozycja.IDFIRM = :IDFirmy";
                    var update = Session.CreateQuery(zapytanie);
                    update.SetInt32("idGrupy", pozycja.IDNaglowka);
                    update.SetInt32("IDTowaruLokalnego", pozycja.IDTowaruLokalnego);
                    update.SetInt32("IDFirmy", idFirm);
                    update.ExecuteUpdate();
                }
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }
        }



        /// <summary>
        /// Same as UsunPozycjeGrupy, but matches the product by its CKT ID, which covers positions
        /// that may have no local product.
        /// </summary>
        public void UsunPozycjeGrupyCKT(int aIDGrupy, int aIDTowaruCKT, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                var zapytanie = "DELETE FROM EGrupaPozycjaZSA pozycja WHERE pozycja.IDNaglowka= :idGrupy AND pozycja.IDTowaruCKT= :idTowaruCKT";
                var usun = Session.CreateQuery(zapytanie);
                usun.SetInt32("idGrupy", aIDGrupy);
                usun.SetInt32("idTowaruCKT", aIDTowaruCKT);
                usun.ExecuteUpdate();
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }
            
            
        }

        /// <summary>
        /// Tells whether any queue row has both a nonzero ID and a nonzero IDGRPN. An HQL count(*)
        /// returns a long, hence UniqueResult&lt;long&gt;. The Criteria Count projections above are
        /// read as int.
        /// </summary>
        public bool SprawdzCzySaElementyDoSychCentralnychGrupTowarowych()
        {
            var query = "select count(*) from ESCGrupTowarowychZSA sc where sc.ID<>0 and sc.IDGRPN<>0";
            return Session.CreateQuery(query).UniqueResult<long>() > 0;
        }

        /// <summary>
        /// Loads a header of the firm that is not flagged WSKUS (0 or null). The values are
        /// inserted with string.Format, which only ever receives ints here. When findRoot is set,
        /// it climbs IDGRPN links to the top. Example: group 40 with IDGRPN 12, and group 12 with
        /// IDGRPN 0, returns group 12.
        /// </summary>
        private EGrupaNaglowekZSA DajNaglowekGrupy(int idFirm, int idGrpn, bool findRoot)
        {
            var query = string.Format("SELECT gt FROM EGrupaNaglowekZSA gt where IDFIRM={0} and ID={1} and (WSKUS=0 or WSKUS is null)", idFirm, idGrpn);
            var naglowek = Session.CreateQuery(query).
                        List<EGrupaNaglowekZSA>().FirstOrDefault();

            // The climb stops at a header with no parent (null or 0) or one that names itself as
            // parent. If a parent is missing or flagged WSKUS, the recursion returns null instead
            // of the last header found.
            if(findRoot && naglowek!=null && naglowek.IDGRPN!=null && naglowek.IDGRPN != 0 && naglowek.IDGRPN!=idGrpn )
            {
                return DajNaglowekGrupy(idFirm, (int)naglowek.IDGRPN, findRoot);
            }
            return naglowek;
        }

        /// <summary>
        /// Collects headers for queue rows of kind RDZDN=2, oldest update first, without climbing
        /// to the root. Queue rows whose header is missing or flagged WSKUS are skipped. Two queue
        /// rows for the same group add that header twice.
        /// </summary>
        public IEnumerable<EGrupaNaglowekZSA> PobierzGrupyDoSynchronizacjiDlaPozycji()
        {
            var wynik = new List<EGrupaNaglowekZSA>();
            var query = "select sc from ESCGrupTowarowychZSA sc where sc.ID<>0 and sc.IDGRPN<>0 and sc.RDZDN=2 ORDER BY sc.DataGodzinaAktualizacji";
            foreach (var schColumn in Session.CreateQuery(query).List<ESCGrupTowarowychZSA>())
            {
                var temp = DajNaglowekGrupy(schColumn.IDFIRM, schColumn.IDGRPN, false);
                if (temp != null)
                    wynik.Add(temp);
            }
            return wynik;
        }

        /// <summary>
        /// Like PobierzGrupyDoSynchronizacjiDlaPozycji, but for queue rows of kind RDZDN=1. Each
        /// group is replaced by its topmost parent, so a change in a subgroup results in the whole
        /// tree root being sent.
        /// </summary>
        public IEnumerable<EGrupaNaglowekZSA> PobierzGrupyDoSynchronizacjiDlaNaglowka()
        {
            var wynik = new List<EGrupaNaglowekZSA>();
            var query = "select sc from ESCGrupTowarowychZSA sc where sc.ID<>0 and sc.IDGRPN<>0 and sc.RDZDN=1 ORDER BY sc.DataGodzinaAktualizacji";
           
            foreach (var schColumn in Session.CreateQuery(query).List<ESCGrupTowarowychZSA>())
            {
                var temp = DajNaglowekGrupy(schColumn.IDFIRM, schColumn.IDGRPN,true);
                // Several queue rows can climb to the same root, so a root is added only once per
                // ID and IDFIRM pair. The first occurrence in DataGodzinaAktualizacji order is
                // the one kept.
                if( temp!=null && !wynik.Exists(x=>x.ID==temp.ID && x.IDFIRM==temp.IDFIRM))
                wynik.Add(temp);
            }
            return wynik;
        }
        
        /// <summary>
        /// Reads every queue row regardless of RDZDN and returns headers flagged WSKUS = 1. Unlike
        /// DajNaglowekGrupy, this lookup does not filter on WSKUS, so flagged headers are found
        /// here. Headers with any other WSKUS value are neither returned nor removed from the
        /// queue.
        /// </summary>
        public IEnumerable<EGrupaNaglowekZSA> PobierzGrupyDoSynchronizacjiUsuniete()
        {
            var wynik = new List<EGrupaNaglowekZSA>();
            var query = "select sc from ESCGrupTowarowychZSA sc where sc.ID<>0 and sc.IDGRPN<>0";

            foreach (var schColumn in Session.CreateQuery(query).List<ESCGrupTowarowychZSA>())
            {
                var query2 = string.Format("SELECT gt FROM EGrupaNaglowekZSA gt where IDFIRM={0} and ID={1}", schColumn.IDFIRM, schColumn.IDGRPN);
                var naglowek = Session.CreateQuery(query2).
                            List<EGrupaNaglowekZSA>().FirstOrDefault();
                if (naglowek != null)
                {
                    if (naglowek.WSKUS == 1)
                    {
                        wynik.Add(naglowek);
                    }
                }
                else
                {
                    // When the header no longer exists at all, every queue row for that group and
                    // firm is deleted here as a side effect of the read. This runs without a
                    // transaction opened in this method. A later queue row for the same group just
                    // finds nothing more to delete.
                    var query3 = "delete from ESCGrupTowarowychZSA sc where sc.IDGRPN=:idGrupy and sc.IDFIRM=:idFirm";
                    var queryDel = Session.CreateQuery(query3);
                    queryDel.SetInt32("idGrupy", schColumn.IDGRPN);
                    queryDel.SetInt32("idFirm", schColumn.IDFIRM);
                    queryDel.ExecuteUpdate();
                }
            }
            return wynik;
        }

        /// <summary>
        /// Returns all positions of one header in the given firm, with no ordering and no
        /// synchronization-state filter.
        /// </summary>
        public IEnumerable<EGrupaPozycjaZSA> PobierzPozycjeGrupyDoSynchronizacji(int idGRPN, int idFirm)
        {
            var query = "SELECT gp FROM EGrupaPozycjaZSA gp where gp.IDNaglowka=:idGrpn and gp.IDFIRM=:idFirm";
            var queryTowary = Session.CreateQuery(query);
            queryTowary.SetInt32("idGrpn", idGRPN);
            queryTowary.SetInt32("idFirm", idFirm);
            return queryTowary.List<EGrupaPozycjaZSA>();
        }

        /// <summary>
        /// Sets IDZewn on the header with this ID, system and current firm. It always uses its own
        /// transaction, so it must not be called while the caller holds one open on the same
        /// session.
        /// </summary>
        public void AktualizujIdZewnetrzneGrupy(int idGrupy, int idSystemu, int idZewnetrzne)
        {
            try
            {
                var query = "Select gn from EGrupaNaglowekZSA gn where gn.ID=:idGrupy and gn.IDSystemu=:idSystemu and gn.IDFIRM = :idFirm";
                var queryCurr = Session.CreateQuery(query);
                queryCurr.SetInt32("idGrupy", idGrupy);
                queryCurr.SetInt32("idSystemu", idSystemu);
                queryCurr.SetInt32("idFirm", Helper.DajIDFirmyZSA());
                // UniqueResult returns null when nothing matches and throws when more than one row
                // matches. That exception ends up wrapped in DAOException below.
                var gr = queryCurr.UniqueResult<EGrupaNaglowekZSA>();
                // The write is skipped when the header is missing or already holds this external
                // ID, so repeated calls with the same value do no database work.
                if (gr != null && gr.IDZewn!=idZewnetrzne)
                {
                    gr.IDZewn = idZewnetrzne;
                    using (ITransaction trans = Session.BeginTransaction())
                    {
                        Session.Update(gr);
                        trans.Commit();
                    }
                }
            }
            catch (Exception e)
            {

                throw new DAOException(Bledy.BladZapisuIdZewnGrupy, e);
            }

        }

        /// <summary>
        /// Removes the synchronization queue rows for a group once it has been processed. The group
        /// is identified the same way as in CzyGrupaIstniejeIDCentralny. For system 21 the match
        /// also accepts headers whose IDSystemu is null.
        /// </summary>
        public void UsunPozycjeDoSynchronizacji(int aIDGrupy, int aIdSystemu, bool aZewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if(!aZewnTransakcja)
                    transakcja = Session.BeginTransaction();
                string zapytanieGRPN;
                if (aIdSystemu == 21)
                {
                    zapytanieGRPN = "select gn from EGrupaNaglowekZSA gn where gn.ID=:idGrupy and (gn.IDSystemu=:idSystemu or gn.IDSystemu is null) and gn.IDFIRM=:idfirm";

                }
                else
                {
                    zapytanieGRPN = "select gn from EGrupaNaglowekZSA gn where gn.IDZewn=:idGrupy and gn.IDSystemu=:idSystemu and gn.IDFIRM=:idfirm";
                }
                // Same value as the idfirm parameter below. It is kept in a variable so the delete
                // inside the loop can use it.
                var idFirm = Helper.DajIDFirmyZSA();
                var queryGRPN = Session.CreateQuery(zapytanieGRPN);
                queryGRPN.SetInt32("idGrupy", aIDGrupy);
                queryGRPN.SetInt32("idSystemu", aIdSystemu);
                queryGRPN.SetInt32("idfirm", Helper.DajIDFirmyZSA());
                // If no header matches, the loop body never runs and no queue rows are deleted,
                // yet the transaction still commits.
                foreach (var grpn in queryGRPN.List<EGrupaNaglowekZSA>())
                {
                    int idGrupyN = 0;
                    // The queue is cleared by the header's own ID. For system 21 that is the ID
                    // passed in; for any other system the ID passed in is the external one.
                    if (aIdSystemu != 21)
                    {
                        if(grpn!=null)
                            idGrupyN = grpn.ID;
                    }
                    else
                    {
                        idGrupyN = aIDGrupy;
                    }
                    // Skips the delete when no positive header ID was found, for example when the
                    // ID passed for system 21 is 0.
                    if (idGrupyN > 0)
                    {
                        var zapytanie = "delete from ESCGrupTowarowychZSA sc where sc.IDGRPN=:idGrupy and sc.IDFIRM=:idFirm";
                        var update = Session.CreateQuery(zapytanie);
                        update.SetInt32("idGrupy", idGrupyN);
                        update.SetInt32("idFirm", idFirm);
                        update.ExecuteUpdate();
                    }
                }             
                if (!aZewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if(!aZewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }
        }


        /// <summary>
        /// Deletes every position of the header, in every firm, because only IDNaglowka is matched.
        /// </summary>
        public void UsunWszystkiePozycjeGrupy(int idGrupy, bool zewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!zewnTransakcja)
                    transakcja = Session.BeginTransaction();
                var zapytanie = "DELETE FROM EGrupaPozycjaZSA pozycja WHERE pozycja.IDNaglowka=:idGrupy";
                var usun = Session.CreateQuery(zapytanie);
                usun.SetInt32("idGrupy", idGrupy);
                usun.ExecuteUpdate();
                if (!zewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!zewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }
        }

        /// <summary>
        /// Deletes the header's positions whose local product is not in idTowarowLokalnych. The
        /// list is bound as one parameter list. Following SQL NOT IN rules, positions whose own
        /// IDTowaruLokalnego is null are never deleted, and a null inside the list means nothing is
        /// deleted.
        /// </summary>
        public void UsunPozycjeGrupyOprocz(int idGrupy, List<int?> idTowarowLokalnych, bool zewnTransakcja = false)
        {
            ITransaction transakcja = null;
            try
            {
                if (!zewnTransakcja)
                    transakcja = Session.BeginTransaction();
                var zapytanie = "DELETE FROM EGrupaPozycjaZSA pozycja WHERE pozycja.IDNaglowka=:idGrupy AND (pozycja.IDTowaruLokalnego not in (:IDTowaruLokalnego))";
                var usun = Session.CreateQuery(zapytanie);
                usun.SetInt32("idGrupy", idGrupy);
                usun.SetParameterList("IDTowaruLokalnego", idTowarowLokalnych);
                usun.ExecuteUpdate();
                if (!zewnTransakcja)
                    transakcja.Commit();
            }
            catch (Exception e)
            {
                if (!zewnTransakcja)
                    transakcja.Rollback();
                throw new DAOException(Bledy.BladZapisuPozycjiGrupy, e);
            }

        }

        /// <summary>
        /// Returns only the direct children of idNadrzednej in the firm, one level down.
        /// Grandchildren are not included, and there is no WSKUS filter.
        /// </summary>
        public IEnumerable<EGrupaNaglowekZSA> PobierzGrupyPodrzedne(int idNadrzednej, int idFirm)
        {
            var query = "SELECT gt FROM EGrupaNaglowekZSA gt where gt.IDFIRM=:idFirm and gt.IDGRPN=:idGrpn";
            var cmd = Session.CreateQuery(query);
            cmd.SetInt32("idFirm", idFirm);
            cmd.SetInt32("idGrpn", idNadrzednej);
            return cmd.List<EGrupaNaglowekZSA>();
        }
    }
}
