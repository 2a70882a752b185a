/*
 * Holds one goods record whose identity is the pair ID and IDFIRM; Equals and GetHashCode use only
 * those two fields. ListaLeki links it to ELekiZSA records, each of which points back through its
 * Towar property. All properties are virtual, so a runtime subclass can override each one.
 */
using System;
using System.Collections.Generic;

namespace Wspolny.DAL.Entities.ZSA
{
    public class ETowarZSA
    {
        /// <summary>
        /// Returns false for null or for any object that is not an ETowarZSA, then compares ID and
        /// IDFIRM by value; no other field plays a part.
        /// </summary>
        public override bool Equals(object obiekt)
        {
            ETowarZSA e = obiekt as ETowarZSA;
            if (e == null) { return false; }

            if (!Object.Equals(ID, e.ID))
            { return false; }

            if (!Object.Equals(IDFIRM, e.IDFIRM))
            { return false; }

            return true;
        }
        /// <summary>
        /// Uses the same formula as ELekiZSA: for ID 10 and IDFIRM 1 it gives (91 + 10) * 7 + 1 =
        /// 708. Objects of the two classes with the same keys therefore hash alike, while Equals
        /// still keeps them apart by type.
        /// </summary>
        public override int GetHashCode()
        {
            return (unchecked(13 * 7) + ID.GetHashCode()) * 7 + IDFIRM.GetHashCode();
        }
        /// <summary>
        /// The constructor leaves ListaLeki null, so code that adds to it must assign a list first.
        /// </summary>
        public ETowarZSA() { }
        public virtual int ID { get; set; }
        public virtual int IDFIRM { get; set; }
        public virtual int IDDOST { get; set; }
        public virtual int IDKLAS { get; set; }
        public virtual int IDMSKL { get; set; }
        public virtual int NRTOW { get; set; }
        public virtual String NAZWA { get; set; }
        public virtual String NAZWU { get; set; }
        public virtual String JDNML { get; set; }
        public virtual int WSKUS { get; set; }
        public virtual int TYPTW { get; set; }
        public virtual String BLOZ07 { get; set; }
        public virtual String BLOZ12 { get; set; }
        public virtual String KODEAN { get; set; }
        public virtual String KODKR { get; set; }
        public virtual String PKWIU { get; set; }
        public virtual double CENAZ { get; set; }
        public virtual double CENAD { get; set; }
        public virtual double VATSP { get; set; }
        public virtual int ILZAP { get; set; }
        public virtual double NORMA { get; set; }
        public virtual double ILMIN { get; set; }
        public virtual int WSRNR { get; set; }
        public virtual int WSRMN { get; set; }
        public virtual double ZOPZM { get; set; }
        public virtual String POLKA { get; set; }
        public virtual int? POZUP { get; set; }
        public virtual DateTime DGAKT { get; set; }
        /// <summary>
        /// IDCTOWR is nullable here, as in ETowarLokalnyZSA, so it can hold null.
        /// </summary>
        public virtual int? IDCTOWR { get; set; }
        public virtual int? KODPS { get; set; }
        public virtual int? WSKZC { get; set; }
        public virtual int? TYPBN { get; set; }
        public virtual double? BONSP { get; set; }
        public virtual int? BLKRB { get; set; }
        public virtual int IDPORA { get; set; }
        public virtual double? SWCZN { get; set; }
        public virtual double? ILMAG { get; set; }
        public virtual int? ILZAPC { get; set; }
        public virtual int? WSKIA { get; set; }
        public virtual double? NORMAC { get; set; }
        public virtual double? ILMINC { get; set; }
        public virtual int? BIDDST { get; set; }
        /// <summary>
        /// CSBIA is double? here but int? in ETowarCentralnyBufor, so copying it into that class
        /// needs a cast that truncates the fraction.
        /// </summary>
        public virtual double? CSBIA { get; set; }
        public virtual double? MRZIA { get; set; }
        public virtual int? NSYSINN { get; set; }
        public virtual int? WSKKR { get; set; }
        public virtual int? BTWDS { get; set; }
        public virtual double? PJMSK { get; set; }
        public virtual DateTime? DATAU { get; set; }
        public virtual int? WSRMNC { get; set; }
        public virtual int? WSRNRC { get; set; }
        public virtual double? PRZEL { get; set; }
        public virtual String JDNZB { get; set; }
        public virtual double? RABAT { get; set; }
        public virtual int? WSDSP { get; set; }
        public virtual int? SPZAM { get; set; }
        public virtual decimal? WERKC { get; set; }
        public virtual DateTime? DATOB { get; set; }
        /// <summary>
        /// ListaLeki is declared as IList, so any IList implementation can be assigned to it.
        /// </summary>
        public virtual IList<ELekiZSA> ListaLeki { get; set; }
        public virtual Double? RABSR { get; set; }
        public virtual String KODCN { get; set; }
        public virtual String KDGTU { get; set; }
        public virtual String PRZZW { get; set; }
        public virtual int? BLKPD { get; set; }
    }
}
