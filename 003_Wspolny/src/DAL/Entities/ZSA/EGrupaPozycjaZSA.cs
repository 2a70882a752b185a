/*
 * Holds one group position record that refers to other records only through integer fields such as
 * IDNaglowka and IDTowaruLokalnego, never through object references.
 */
using System;

namespace Wspolny.DAL.Entities.ZSA
{
    public class EGrupaPozycjaZSA
    {
        public virtual int ID { get; set; } 
        public virtual int IDFIRM { get; set; }
        public virtual int IDNaglowka { get; set; }
        public virtual int FNFIRM { get; set; }
        public virtual int IDTowaruLokalnego { get; set; }
        public virtual int IDPers { get; set; }
        public virtual int IDProducenta { get; set; }
        public virtual int IDDostawcy { get; set; }
        public virtual int? Lp { get; set; }
        public virtual DateTime DGAKT { get; set; }
        public virtual int? IDTowaruCKT { get; set; }
        public virtual int? IDSystemu { get; set; }
        public virtual String BLOZ07 { get; set; }
        /// <summary>
        /// Unlike every other property here, IDTowaruCKTPobrane is not virtual, and it is a
        /// non-nullable int beside the nullable IDTowaruCKT.
        /// </summary>
        public int IDTowaruCKTPobrane { get; set; }

        public EGrupaPozycjaZSA() { }
    }
}
