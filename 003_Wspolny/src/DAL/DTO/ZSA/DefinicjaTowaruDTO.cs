/*
 * Holds one product definition row as a flat set of get/set auto-properties with no logic or
 * validation, so whoever fills it decides every value. Value-type members read 0 or
 * DateTime.MinValue until assigned, while Nullable members and strings read null, so only those
 * can show that no value was set.
 */
using System;

namespace Wspolny.DAL.DTO.ZSA
{
    /// <summary>
    /// DTO dla tabel w sensie zapytania po wielu tabelach.
    /// </summary>
    public class DefinicjaTowaruDTO 
    {
		#region Members

		/// <summary>
		/// Int32 with no null form: an unassigned ID reads 0, the same as a stored 0.
		/// </summary>
		public Int32 ID { get; set; }
		public Int32 NRTOW { get; set; }
        /// <summary>
        /// String members start as null, not empty, so null must be handled before calling string
        /// methods on them.
        /// </summary>
        public String NAZWH { get; set; }
        public String NAZWU { get; set; }
        public String JDNML { get; set; }
        public Int32 WSKUS { get; set; }
        public Int32 TYPTW { get; set; }
        public String BLOZ07 { get; set; }
        public String BLOZ12 { get; set; }
        public String KODKR { get; set; }
        public String PKWIU { get; set; }
        /// <summary>
        /// Prices and amounts here are Double, binary floating point: a value such as 0.1 is not
        /// exact, so sums and equality comparisons of these members can drift by tiny fractions.
        /// </summary>
        public Double CENAZ { get; set; }
        public Double CENAD { get; set; }
        public Double VATSP { get; set; }
        public Int32 ILZAP { get; set; }
        public Double NORMA { get; set; }
        public Double ILMIN { get; set; }
        public Int32 WSRNR { get; set; }
        public Int32 WSRMN { get; set; }
        public Double ZOPZM { get; set; }
        public String KODEAN { get; set; }
        public String NAZWA { get; set; }
        public String POSTC { get; set; }
        public String DAWKA { get; set; }
        public String OPAKW { get; set; }
        public String PRODC { get; set; }
        public String KRAJP { get; set; }
        public String JDNMA { get; set; }
        public Int32 GRUPA { get; set; }
        public Int32 GRPPM { get; set; }
        public Double CENUD { get; set; }
        public Double CENUZ { get; set; }
        public Double MARZA { get; set; }
        public Double MNOZL { get; set; }
        public Double MNOZA { get; set; }
        public Double ILRCZ { get; set; }
        public Double ILRNB { get; set; }
        public Double LIMIT { get; set; }
        public Int32 SPLMR { get; set; }
        public String NZOPK { get; set; }
        public Double MNNZO { get; set; }
        public String ODPLT { get; set; }
        public String DOMSP { get; set; }
        public Int32 RODZJ { get; set; }
        public String OSTRZ { get; set; }
        public String TYPWS { get; set; }
        public String TXOST { get; set; }
        public String INFOL { get; set; }
        /// <summary>
        /// First Nullable member: null here means no value was assigned, which the non-nullable
        /// Double members above cannot express since they read 0.
        /// </summary>
        public Nullable<Double> MNNWB { get; set; }
        public Nullable<Double> MNNWN { get; set; }
        public String OPNOZ { get; set; }
        public String OPNOP { get; set; }
        public String NZWMI { get; set; }
        public String DRPOD { get; set; }
        public Nullable<Int32> MCTPT { get; set; }
        public Nullable<Int32> MCTKT { get; set; }
        public Nullable<Int32> MCTIT { get; set; }
        public String MAXDJ { get; set; }
        public String MAXDD { get; set; }
        /// <summary>
        /// Non-nullable DateTime: when never set it holds DateTime.MinValue rather than null, so a
        /// check for a missing date must compare against that value.
        /// </summary>
        public DateTime DGAKT { get; set; }
        public Nullable<Double> LMTEM { get; set; }
        public Nullable<Double> MNEME { get; set; }
        public Nullable<Double> ILOPK { get; set; }
        public String ILOJM { get; set; }
        public Nullable<Double> LMZAM { get; set; }
        public Nullable<Double> ZPL30 { get; set; }
        public Nullable<Double> ZPL50 { get; set; }
        public Nullable<Double> ZPLBZ { get; set; }
        public Nullable<Double> ZPLRC { get; set; }
        /// <summary>
        /// These Nullable&lt;DateTime&gt; members default to null, unlike DGAKT.
        /// </summary>
        public Nullable<DateTime> TOBOD { get; set; }
        public Nullable<DateTime> TOBDO { get; set; }
        public Nullable<DateTime> DATOB { get; set; }
        public String WRDDD { get; set; }
        public Nullable<Double> MNDDD { get; set; }
        public Nullable<Double> PRZEL { get; set; }
        public String JDNZB { get; set; }
        public String KODCN { get; set; }
        public String KDGTU { get; set; }
        public Nullable<Int32> WMKAT { get; set; }
        public Nullable<DateTime> WDWDD { get; set; }
        public Nullable<DateTime> WDWZD { get; set; }
        public Nullable<DateTime> WDWZC { get; set; }
        public String WJDNN { get; set; }
        public String PRZZW { get; set; }
        public String SURID { get; set; }
        /// <summary>
        /// The only Decimal member, so its arithmetic is exact in base ten, unlike the Double
        /// members; mixing it with them in arithmetic needs an explicit conversion.
        /// </summary>
        public Nullable<Decimal> SURLM { get; set; }
        #endregion
    }
}
