using System;

namespace Wspolny.DAL.Entities.ZSA
{
    /// <summary>
    /// Group-related row keyed by the pair ID and IDFIRM.
    /// </summary>
    public class ESCGrupTowarowychZSA
    {
        public virtual int ID { get; set; }
        public virtual int IDFIRM { get; set; }
        public virtual int IDGRPN { get; set; }
        public virtual int RDZDN { get; set; }
        public virtual DateTime DataGodzinaAktualizacji { get; set; }

        /// <summary>
        /// The composite-key equality keeps instances with the same ID and IDFIRM equal across
        /// separate loads.
        /// </summary>
        public override bool Equals(object obj)
        {
            ESCGrupTowarowychZSA e = obj as ESCGrupTowarowychZSA;
            if (e == null) { return false;}
            // This is a reference check, because no == operator is defined, and it returns early
            // for the same instance.
            if (this == e) { return true;}

            return ID == e.ID && IDFIRM == e.IDFIRM;
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than ^, so this computes ((typeHash * 31) ^ ID) * 31 ^
            // IDFIRM. The declared class is hashed, not the runtime one, so a lazy proxy hashes as
            // the loaded instance it equals.
            return (typeof(ESCGrupTowarowychZSA).GetHashCode() * 31 ^ ID.GetHashCode()) * 31 ^ IDFIRM.GetHashCode(); 
        }
        public ESCGrupTowarowychZSA(){}
    }
}
