/*
 * Holds one goods record as a flat set of virtual properties, with no behaviour, no equality
 * override and no collections. Its field names include those of ETowarZSA (NRTOW, NAZWU, JDNML,
 * BLOZ07, CENAZ) and those of ELekiZSA (NAZWA, POSTC, DAWKA, GRUPA, MARZA). One instance can
 * therefore carry values that the ZSA classes keep in two linked objects. Several shared names
 * have other types here, so copying between the classes needs conversions.
 */
using System;

namespace Wspolny.DAL.Entities
{
    public class ETowarCentralnyBufor
    {
        public ETowarCentralnyBufor()
        {
        }

        /// <summary>
        /// ID is a non-nullable int, so an instance that has not been given a key reads 0, not
        /// null.
        /// </summary>
        public virtual int ID { get; set; }

        /// <summary>
        /// The IDC-prefixed keys are nullable and hold null when no value is set, unlike NRTOW,
        /// WSKUS and TYPTW, which read 0.
        /// </summary>
        public virtual int? IDCKLAS { get; set; }
        public virtual int? IDCDOST { get; set; }
        public virtual int NRTOW { get; set; }
        public virtual String NAZWH { get; set; }
        public virtual String NAZWU { get; set; }
        public virtual String JDNML { get; set; }
        public virtual int WSKUS { get; set; }
        public virtual int TYPTW { get; set; }
        public virtual String BLOZ07 { get; set; }
        public virtual String BLOZ12 { get; set; }
        public virtual String KODKR { get; set; }
        public virtual String PKWIU { get; set; }
        /// <summary>
        /// Most amounts are non-nullable double and read 0 when unset, so a real 0 cannot be told
        /// apart from a missing value; the nullable ones further down can make that distinction.
        /// </summary>
        public virtual double CENAZ { get; set; }
        public virtual double CENAD { get; set; }
        public virtual double VATSP { get; set; }
        public virtual int ILZAP { get; set; }
        public virtual double NORMA { get; set; }
        public virtual double ILMIN { get; set; }
        public virtual int WSRNR { get; set; }
        public virtual int WSRMN { get; set; }
        public virtual double ZOPZM { get; set; }
        public virtual String KODEAN { get; set; }
        public virtual int? IDCMSKL { get; set; }
        public virtual String POLKA { get; set; }
        public virtual int? POZUP { get; set; }
        public virtual int? KODPS { get; set; }
        public virtual int? IDCDELR { get; set; }
        public virtual int? IDCWLTY { get; set; }
        public virtual String NAZWA { get; set; }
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
        /// <summary>
        /// CENAW is nullable here and in ELekiZSA, while CENUD and CENUZ beside it are not.
        /// </summary>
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
        /// <summary>
        /// INFOL is a byte array here but a String in ELekiZSA, so moving it between the two needs
        /// an explicit conversion with a chosen encoding.
        /// </summary>
        public virtual byte[] INFOL { get; set; }
        public virtual String MASKA { get; set; }
        public virtual double? MNNWB { get; set; }
        public virtual double? MNNWN { get; set; }
        public virtual String OPNOZ { get; set; }
        public virtual String OPNOP { get; set; }
        public virtual int? TERWZ { get; set; }
        public virtual String NZWMI { get; set; }
        /// <summary>
        /// KPROD is int? here but Double? in ELekiZSA; an explicit cast from that class drops any
        /// fractional part, so 2.7 becomes 2.
        /// </summary>
        public virtual int? KPROD { get; set; }
        public virtual String DRPOD { get; set; }
        public virtual int? MCTPT { get; set; }
        public virtual int? MCTKT { get; set; }
        public virtual int? MCTIT { get; set; }
        public virtual String MAXDJ { get; set; }
        public virtual String MAXDD { get; set; }
        /// <summary>
        /// DGAKT is non-nullable, so an unset value reads DateTime.MinValue.
        /// </summary>
        public virtual DateTime DGAKT { get; set; }
        public virtual int? IDTWDS { get; set; }
        public virtual String PDSGO { get; set; }
        /// <summary>
        /// LMTEM and MNEME are Double? both here and in ELekiZSA, so a null passes through a copy
        /// unchanged.
        /// </summary>
        public virtual Double? LMTEM { get; set; }
        public virtual Double? MNEME { get; set; }
        public virtual String BAZYL { get; set; }
        public virtual String ILOJM { get; set; }
        public virtual String GROFR { get; set; }
        public virtual String SYSWW { get; set; }
        public virtual int? ILOPK { get; set; }
        public virtual int? BLKRB { get; set; }
        public virtual int? TYPBN { get; set; }
        public virtual double? BONSP { get; set; }
        public virtual double? RABAT { get; set; }
        public virtual int? WSKZC { get; set; }
        public virtual int? WSKKR { get; set; }
        public virtual Double? LMZAM { get; set; }
        public virtual int? WSKIA { get; set; }
        /// <summary>
        /// CSBIA is int? here but double? in ETowarZSA.
        /// </summary>
        public virtual int? CSBIA { get; set; }
        public virtual Double? MRZIA { get; set; }
        public virtual DateTime? DATOB { get; set; }     
        public virtual String WRDDD { get; set; }
        public virtual Double? MNDDD { get; set; }
        public virtual Double? ZPL30 { get; set; }
        public virtual Double? ZPL50 { get; set; }
        public virtual Double? ZPLBZ { get; set; }
        public virtual Double? ZPLRC { get; set; }
        public virtual DateTime? TOBOD { get; set; }
        public virtual DateTime? TOBDO { get; set; }
        public virtual String KODCN { get; set; }
        public virtual String KDGTU { get; set; }
        public virtual int? WMKAT { get; set; }
        public virtual DateTime? WDWDD { get; set; }
        public virtual DateTime? WDWZD { get; set; }
        public virtual DateTime? WDWZC { get; set; }
        public virtual String WJDNN { get; set; }
        public virtual String PRZZW { get; set; }
        public virtual String SURID { get; set; }
        /// <summary>
        /// LMSUR is the only decimal field here; ELekiZSA declares it with the same type but
        /// without virtual.
        /// </summary>
        public virtual decimal? LMSUR { get; set; }
    }
}
