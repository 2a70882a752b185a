/*
 * Holds one condition of a promotion. Promocja references the owning EPromocja object, while the
 * other keys are plain ints. Text, number and date bounds are all present, and only the number
 * bounds and the local IDs are nullable.
 */
using System;

namespace Wspolny.DAL.Entities
{
    public class EWarunekPromocji
    {
        public virtual int ID { get; set; }
        public virtual int IDFirm { get; set; }
        public virtual EPromocja Promocja { get; set; }
        public virtual int RodzajWarunku { get; set; }
        public virtual String TekstOd { get; set; }
        public virtual String TekstDo { get; set; }
        public virtual float? LiczbaOd { get; set; }
        public virtual float? LiczbaDo { get; set; }
        public virtual DateTime DataOd { get; set; }
        public virtual DateTime DataDo { get; set; }
        public virtual int WskaznikNegacji { get; set; }
        public virtual int? IdLokalneTowaru { get; set; }
        public virtual int? IdLokalneGrupy { get; set; }
        public virtual int IdCentralne { get; set; }
    }
}
