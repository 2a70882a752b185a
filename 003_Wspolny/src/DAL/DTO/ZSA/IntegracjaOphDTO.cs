using System;

namespace Wspolny.DAL.DTO.ZSA
{
    /// <summary>
    /// DTO dla tabel w sensie zapytania po wielu tabelach.
    /// </summary>
    public class IntegracjaOphDTO 
    {
		#region Members

		/// <summary>
		/// Groups the integration settings read in one query; the string members may be null when a
		/// column is empty.
		/// </summary>
		public String ICKT { get; set; }
        public String ICGT { get; set; }
        public Decimal SYNCH { get; set; }
        public Decimal WERKC { get; set; }
        /// <summary>
        /// Hasło w postaci niekryptowanej.
        /// </summary>
        public String PASW { get; set; }
        public Decimal IDOPH { get; set; }
        #endregion
    }
}
