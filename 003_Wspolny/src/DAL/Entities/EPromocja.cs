/*
 * Holds one promotion record with its actions and its conditions as two child lists. Conditions
 * point back to their promotion through EWarunekPromocji.Promocja. Every member is virtual, so a
 * runtime subclass can override any of them.
 */
using System;
using System.Collections.Generic;

namespace Wspolny.DAL.Entities
{
    public class EPromocja
    {
        /// <summary>
        /// Both lists are created here, so a new promotion starts with empty, non-null collections
        /// that callers can add to without a null check.
        /// </summary>
        public EPromocja()
        {
            ListaAkcjePromocji = new List<EAkcjaPromocji>();
            ListaWarunkiPromocji = new List<EWarunekPromocji>();
        }
     
        public virtual int ID { get; set; }
        public virtual int IDFirm { get; set; }
        public virtual int IDPers { get; set; }
        public virtual string  Nazwa { get; set; }
        public virtual DateTime DataUtworzenia { get; set; }
        public virtual int GodzinaUtworzenia  { get; set; }
		/// <summary>
		/// Start and end dates are nullable and stay null when unset, while the non-nullable
		/// DataUtworzenia reads DateTime.MinValue.
		/// </summary>
		public virtual DateTime? DataPoczatku { get; set; }
		public virtual DateTime? DataKonca { get; set; }
        public virtual int SposobLaczeniaWarunkow { get; set; }
        public virtual int MiejsceSprawdzaniaWarunkow  { get; set; }
        public virtual int CzyAktywna  { get; set;}
        public virtual string Uwagi { get; set;}
        public virtual int IdentyfikatorSystemu { get; set; }
        public virtual int IDPromocjiCentralny  { get; set; }
        public virtual int WSKUS { get; set; }
        public virtual int TypOdbiorcy { get; set; }
        public virtual int CzyJestDodatkowyKomunikat { get; set;}
        public virtual string DodatkowyKomunikat { get; set; }
        public virtual int IDSystemuLojalnosciowego  { get; set;}

        public virtual IList<EAkcjaPromocji> ListaAkcjePromocji { get; set;}
        public virtual IList<EWarunekPromocji> ListaWarunkiPromocji { get; set;}
    }
}
