/*
 * Holds one record linked to its ETowarZSA through Towar; that class in turn lists such records in
 * ListaLeki. Identity is the pair ID and IDFIRM. Equals and GetHashCode use only those two fields,
 * so two instances with equal keys match even when every other field differs. Most members are
 * virtual, but SURID and LMSUR are not.
 */
using System;

namespace Wspolny.DAL.Entities.ZSA
{
    public class ELekiZSA
    {
        /// <summary>
        /// The as cast yields null both for a null argument and for an object of another type, so
        /// either case returns false. A subclass instance still passes the cast and is compared by
        /// key. Object.Equals on two int values boxes them and compares the values.
        /// </summary>
        public override bool Equals(object obiekt)
        {
            ELekiZSA e = obiekt as ELekiZSA;
            if (e == null) { return false; }

            if (!Object.Equals(ID,e.ID))
            { return false; }

            if (!Object.Equals(IDFIRM, e.IDFIRM))
            { return false; }

            return true;
        }
        /// <summary>
        /// Hashes the same two fields that Equals compares, so equal objects share a hash.
        /// int.GetHashCode returns the value itself; for ID 2 and IDFIRM 3 the result is (91 + 2) *
        /// 7 + 3 = 654. unchecked covers only the constant 13 * 7; the outer additions and
        /// multiplications follow the project's overflow setting.
        /// </summary>
        public override int GetHashCode()
        {
            return (unchecked(13 * 7) + ID.GetHashCode()) * 7 + IDFIRM.GetHashCode();
        }

        /// <summary>
        /// ID and IDFIRM are settable. Changing either while an instance sits in a hashed set or
        /// dictionary changes its hash, and the entry can no longer be found.
        /// </summary>
        public virtual int ID { get; set; }
        public virtual int IDFIRM { get; set; }
        public virtual int IDTOWR { get; set; }
        public virtual int IDDELR { get; set; }
        public virtual int IDWLTY { get; set; }
        public virtual String NAZWA { get; set; }
        public virtual String NZWMI { get; set; }
        public virtual String POSTC { get; set; }
        public virtual String DAWKA { get; set; }
        public virtual String OPAKW { get; set; }
        public virtual String PRODC { get; set; }
        public virtual String KRAJP { get; set; }
        public virtual String JDNMA { get; set; }
        public virtual int GRUPA { get; set; }
        public virtual int GRPPM { get; set; }
        public virtual double CENUD { get; set; }
        public virtual double CENUZ { get; set; }
        public virtual Double? CENAW { get; set; }
        public virtual double MARZA { get; set; }
        public virtual double MNOZL { get; set; }
        public virtual double MNOZA { get; set; }
        public virtual double ILRCZ { get; set; }
        public virtual double ILRNB { get; set; }
        public virtual double LIMIT { get; set; }
        public virtual int SPLMR { get; set; }
        public virtual String NZOPK { get; set; }
        public virtual double MNNZO { get; set; }
        public virtual String ODPLT { get; set; }
        public virtual String DOMSP { get; set; }
        public virtual int RODZJ { get; set; }
        public virtual String OSTRZ { get; set; }
        public virtual String TYPWS { get; set; }
        public virtual String TXOST { get; set; }
        public virtual String DRPOD { get; set; }
        /// <summary>
        /// INFOL is a String here, while ETowarCentralnyBufor holds it as byte[].
        /// </summary>
        public virtual String INFOL { get; set; }
        public virtual String MASKA { get; set; }
        public virtual double? MNNWB { get; set; }
        public virtual double? MNNWN { get; set; }
        public virtual String OPNOZ { get; set; }
        public virtual String OPNOP { get; set; }
        public virtual int? TERWZ { get; set; }
        public virtual Double? KPROD { get; set; }
        public virtual int? MCTPT { get; set; }
        public virtual int? MCTKT { get; set; }
        public virtual int? MCTIT { get; set; }
        public virtual string MAXDJ { get; set; }
        public virtual string MAXDD { get; set; }
        public virtual DateTime DGAKT { get; set; }
        public virtual Double? LMTEM { get; set; }
        public virtual Double? MNEME { get; set; }
        public virtual Double? ILOPK { get; set; }
        public virtual String ILOJM { get; set; }
        public virtual Double? LMZAM { get; set; }
        public virtual int? WSKKN { get; set; }
        public virtual String SPKDN { get; set; }
        public virtual String SPKDM { get; set; }
        public virtual String SPKDS { get; set; }
        public virtual String UZMSK { get; set; }
        public virtual String WRDDD { get; set; }
        public virtual Double? MNDDD { get; set; }
        public virtual Double? ZPL30 { get; set; }
        public virtual Double? ZPL50 { get; set; }
        public virtual Double? ZPLBZ { get; set; }
        public virtual Double? ZPLRC { get; set; }
        public virtual DateTime? TOBOD { get; set; }
        public virtual DateTime? TOBDO { get; set; }
        public virtual decimal? WERKC { get; set; }
        public virtual int? ZSMON { get; set; }
        public virtual String NRPTW { get; set; }
        public virtual int? WMKAT { get; set; }
        public virtual DateTime? WDWDD { get; set; }
        public virtual DateTime? WDWZD { get; set; }
        public virtual DateTime? WDWZC { get; set; }
        public virtual String WJDNN { get; set; }
        public String SURID { get; set; }
        public Decimal? LMSUR { get; set; }

        public virtual ETowarZSA Towar { get; set; }
    }
}
