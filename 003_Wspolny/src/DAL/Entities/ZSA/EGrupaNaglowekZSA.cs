/*
 * Holds one group header record as virtual properties with no behaviour. Nazwa, TypGrupy,
 * CzyWspolna, IDPers and DGAKT are non-nullable; the int and DateTime members among them read 0
 * and DateTime.MinValue when unset. Several Czy-prefixed flags are int? rather than bool, so each
 * can be null as well as a number. No member here references EGrupaPozycjaZSA objects.
 */
using System;

namespace Wspolny.DAL.Entities.ZSA
{
    public class EGrupaNaglowekZSA
    {
        public virtual int ID { get; set; }
        public virtual int IDFIRM { get; set; }
        public virtual String Nazwa { get; set; }
        public virtual int TypGrupy { get; set; }
        public virtual int IDPers { get; set; }
        public virtual int? IDDostawcy { get; set; }
        public virtual int CzyWspolna { get; set; }
        public virtual int? CzyRozlaczne { get; set; }
        public virtual int? CzyJednorazowa { get; set; }
        public virtual String Kolor { get; set; }
        public virtual DateTime DGAKT { get; set; }
        public virtual int? IDDostawcyZam { get; set; }
        public virtual double? Marza { get; set; }
        public virtual int? IDSystemu { get; set; }
        public virtual int? IDZewn { get; set; }
        public virtual int? WSKUS { get; set; }
        public virtual int? POSLP { get; set; }
        public virtual int? GRDYN { get; set; }
        public virtual int? IDGRPN { get; set; }
        public virtual int? CzyKorporacyjna { get; set; }
        public virtual int? CzyDystrybuowana { get; set; }
        public virtual int? CzySynchronizowana { get; set; }
        public EGrupaNaglowekZSA() { }
    }
}
