using System;

namespace Wspolny.DAL.Entities
{
    /// <summary>
    /// Row of the REJESTR parameter table. NHibernate maps it, so it keeps a public parameterless
    /// constructor and virtual members that lazy-loading proxies can override.
    /// </summary>
    public class EParametr
    {
        /// <summary>
        /// NHibernate needs this parameterless constructor to create instances while loading rows.
        /// </summary>
        public EParametr()
        {
        }

        /// <summary>
        /// Pole ID, identyfikator unikalny w bazie danych tabeli nazwanej „REJESTR" i do obsługi z nią związanych. 
        ///          Wartości rozpoczynają się od liczby 1.
        /// </summary>
        public virtual int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole IDFIRM, identyfikator firmy (filia, oddział, itp.). Wartości rozpoczynają się od liczby 1.
        /// </summary>
        public virtual int IDFIRM
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole IDPERS, identyfikator powiązany z obsługą operatora agenta i/lub administratora systemu. 
        ///         Wartości rozpoczynają się od liczby 1.
        /// </summary>
        public virtual int IDPERS
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole FNFIRM, identyfikator oddziału systemowego (aptecznego). Wartości rozpoczynają się od liczby 1. 
        /// </summary>
        public virtual int? FNFIRM
        {
            // This is nullable, unlike IDFIRM and IDPERS, so a parameter can exist without a
            // system branch.
            get;
            set;
        }

        /// <summary>
        /// 	Pole IDENT, nazwa tekstowa parametru. To pole przechowuje unikalny identyfikator w obrębie 
        /// wszystkich parametrów. Może zawierać cyfry, litery oraz myślnik i znak podkreślenia. 
        /// Musi być wypełnione. 
        /// </summary>
        public virtual string IDENT
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole NRSTN, indeks zakotwiczenia (pionowego), czyli numer komórki tablicy zawierającej wiele wartości 
        /// pola „WARTP",   do   których   wskazywano   w   aplikacjach   w   ramach   przeszłości   systemowej, 
        /// wykorzystując jego wartość.
        /// </summary>
        public virtual int NRSTN
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole  WARTP,  wartość  parametru  -  tekst  typu   Memo,   w   którym   przechowywany   jest   poprawny 
        /// (zweryfikowany)zakodowany do odczytania wygenerowany ciąg znaków zapisany pod identyfikatorem wskazanym 
        /// w polu IDENT i/lub posiadającym wartości wskazane w polach IDFIRM, NRSTN, FNFIRM i DGAKT.
        /// </summary>
        public virtual string WARTP
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole TXMEM, tekst typu Memo. 
        /// </summary>
        public virtual string TXMEM
        {
            get;
            set;
        }

        /// <summary>
        /// 	Pole DNBIN, plik o dowolnym formacie, danych binarnych. 
        /// </summary>
        public virtual byte[] DNBIN
        {
            // This holds raw bytes with no size limit in the class. Any length check must come
            // from the column definition.
            get;
            set;
        }

        /// <summary>
        /// 	Pole DGAKT, data i godzina aktualizacji.
        /// </summary>
        public virtual DateTime DGAKT
        {
            // This is a non-nullable DateTime, so an unset instance carries DateTime.MinValue and
            // will save that value unless it is assigned.
            get;
            set;
        }
    }
}
