/*
 * Holds one sales row as plain virtual properties; quantity and price use float, and IDPRMN is the
 * only nullable field.
 */
using System;

namespace Wspolny.DAL.Entities
{
    public class ESprzedaz
    {
        public virtual int ID { get; set; }
        public virtual int IDFirm { get; set; }
        public virtual int? IDPRMN { get; set; }
        public virtual float ILOSP { get; set; }
        public virtual float CENAD { get; set; }
        public virtual DateTime DATSP { get; set; }
        public virtual int WSKUS { get; set; }

        public ESprzedaz() { }
    }
}
