/*
 * Holds one record of Nopru, Werkl, two dates and several string fields. The class has no access
 * modifier, so it is internal and can only be used inside its own assembly.
 */
using System;

namespace Wspolny.DAL.Entities.ZSA
{
    class EIntOphZSA
    {
        public virtual int Nopru { get; set; }
        public virtual int Werkl { get; set; }
        public virtual DateTime Datau { get; set; }
        public virtual int? Noprm { get; set; }
        public virtual DateTime? Datam { get; set; }
        public virtual String IntegracjaCkt { get; set; }
        public virtual String IntegracjaCgt { get; set; }
        public virtual String IntegracjaCkd { get; set; }
        public virtual String IntegracjaCgd { get; set; }
        public virtual String Opoph { get; set; }
    }
}
