/*
 * Holds one record with no ID property. Its int members NLIC, NPRD and NAPP read 0 when unset, and
 * NAPPGAP is the only nullable one. The string members read null until set.
 */
using System;

namespace Wspolny.DAL.Entities.ZSA
{
    public class ELicencjeZSA
    {
        public virtual int NLIC { get; set; }        
        public virtual String LICN { get; set; }        
        public virtual int NPRD { get; set; }        
        public virtual int NAPP { get; set; }        
        public virtual int? NAPPGAP { get; set; }        
        public virtual String SBPR { get; set; }        
        public virtual String NZPR { get; set; }        
        public virtual String NRKL { get; set; }        
        public virtual String NZKL { get; set; }        
        public virtual String ADRS { get; set; }        
        public virtual String KONC { get; set; }        
        public virtual String NIPV { get; set; }

        public ELicencjeZSA() { }
    }
}
