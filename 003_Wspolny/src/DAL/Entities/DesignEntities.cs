/*
 * Persistence entity classes for promotion actions, price lists, a central supplier base, a
 * central goods base, VAT group headers and items, retail point data and queued messages. Their
 * properties are virtual, as NHibernate proxies need. A price list header and its items link both
 * ways: the header holds an item list, and an item points back to its header. The supplier and VAT
 * group entities compare by the pair ID and IDFIRM. The DTO comparer instead matches VAT group
 * items by normalised NRNIP and KODHR plus IDCDOST, and it changes the objects it compares.
 */
using System;
using System.Collections.Generic;

namespace Wspolny.DAL.Entities
{
	#region Promocje/Akcje
	/// <summary>
	/// One action of a promotion. It reaches its owning EPromocja through Promocja, which is an
	/// object reference rather than an id, and it keeps the central id of the action in
	/// IDCentralneAkcji.
	/// </summary>
	public class EAkcjaPromocji
	{
		public virtual Int32 ID
		{
			get;
			set;
		}

		public virtual Int32 IDFirm
		{
			get;
			set;
		}

		public virtual EPromocja Promocja
		{
			get;
			set;
		}

		public virtual Int32 IDCentralneAkcji
		{
			get;
			set;
		}

		public virtual Int32 RodzajAkcji
		{
			get;
			set;
		}

		public virtual String TekstKomunikatu
		{
			get;
			set;
		}

		public virtual Double WartoscPodstawowa
		{
			get;
			set;
		}

		public virtual String Opcje
		{
			get;
			set;
		}

		public virtual Double WartoscDodatkowa
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so an action need not point at any price list at all.
		/// </summary>
		public virtual Int32? IDCennika // Id po lokalnej stronie
		{
			get;
			set;
		} 
	}
	#endregion

	#region Cenniki

	/// <summary>
	/// Price list header that owns its items in ListaPozycjeCennika. Either bound of its period,
	/// DataPoczatku or DataKonca, may be left null.
	/// </summary>
	public class ECennikNaglowek
	{
		/// <summary>
		/// Starts with an empty list so code can add items to a new header without a null check.
		/// The public setter can still replace the list, and it can also set it to null.
		/// </summary>
		public ECennikNaglowek()
		{
			ListaPozycjeCennika = new List<ECennikPozycja>();
		}

		/// <summary>
		/// When you add an item here, also set that item's CennikNaglowek. Nothing in these classes
		/// keeps the two sides in step.
		/// </summary>
		public virtual IList<ECennikPozycja> ListaPozycjeCennika
		{
			get;
			set;
		}

		public virtual Int32 ID
		{
			get;
			set;
		}

		public virtual Int32 IDFirm
		{
			get;
			set;
		}

		public virtual Int32 IDPers
		{
			get;
			set;
		}

		public virtual String Nazwa
		{
			get;
			set;
		}

		public virtual DateTime? DataPoczatku
		{
			get;
			set;
		}

		public virtual DateTime? DataKonca
		{
			get;
			set;
		}

		public virtual Int32 IdentyfikatorSystemu
		{
			get;
			set;
		}

		public virtual Int32 IDCennikaCentralny
		{
			get;
			set;
		}

		/// <summary>
		/// A flag stored as Int32 rather than bool, so compare it against numbers;
		/// CzyCennikZBonifikatami works the same way.
		/// </summary>
		public virtual Int32 CzyAktywny
		{
			get;
			set;
		}

		/// <summary>
		/// Unlike the period bounds, these two dates are not nullable, so an unset value reads as
		/// DateTime.MinValue.
		/// </summary>
		public virtual DateTime DataUtworzenia
		{
			get;
			set;
		}

		public virtual DateTime DataModyfikacji
		{
			get;
			set;
		}

    public virtual Int32 CzyCennikZBonifikatami
    {
      get;
      set;
    }

    public virtual Int32 WSKUS
    {
      get;
      set;
    }
  }

	/// <summary>
	/// One price list line. IdLokalneTowaru is nullable while IdCentralneTowaru is not, so a line
	/// can name a central product that has no local id.
	/// </summary>
	public class ECennikPozycja
	{
    public ECennikPozycja(){}

		public virtual Int32 ID
		{
			get;
			set;
		}

		public virtual Int32 IDFirm
		{
			get;
			set;
		}

		public virtual ECennikNaglowek CennikNaglowek
		{
			get;
			set;
		}

		public virtual Int32? IdLokalneTowaru
		{
			get;
			set;
		}

		public virtual Int32 IdCentralneTowaru
		{
			get;
			set;
		}

		public virtual Int32 IdCentralnePozycji
		{
			get;
			set;
		}

		public virtual Int32 NumerPozycji
		{
			get;
			set;
		}

		public virtual Double CenaBrutto
		{
			get;
			set;
		}

		public virtual Int32 TypBonifikatySpecjalnej
		{
			get;
			set;
		}

		public virtual Double? BonifikataSpecjalna
		{
			get;
			set;
		}

		public virtual String BLOZ07
		{
			get;
			set;
		}
  }
	#endregion

	#region Centralna Baza Dostawców

	/// <summary>
	/// Supplier row from the central base. Equals and GetHashCode use only the pair (ID, IDFIRM)
	/// and ignore every other column.
	/// </summary>
	public class ECentralnaBazaDostawcow
	{
		/// <summary>
		/// Returns false for null and for any object that is not an ECentralnaBazaDostawcow,
		/// because the as cast yields null; a subclass instance passes the cast. Otherwise both key
		/// parts must match. Static object.Equals boxes the Int32 values and compares them by
		/// value.
		/// </summary>
		public override bool Equals(object obiekt)
		{
			var cCentralnaBaza = obiekt as ECentralnaBazaDostawcow;
			if (cCentralnaBaza == null)
			{
				return false;
			}
			if (!Equals(ID, cCentralnaBaza.ID))
			{
				return false;
			}
			if (!Equals(IDFIRM, cCentralnaBaza.IDFIRM))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Combines the same two keys that Equals uses, so equal objects hash alike. Example: ID 5
		/// and IDFIRM 2 give 13*7+5 = 96, then 96*7+2 = 674. Large ids overflow and wrap silently
		/// in the default unchecked context. Changing ID or IDFIRM while the object sits in a hash
		/// set or dictionary leaves it filed under its old hash.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = 13;
			hash = (hash * 7) + ID.GetHashCode();
			hash = (hash * 7) + IDFIRM.GetHashCode();
			return hash;
		}

		public virtual Int32 ID
		{
			get;
			set;
		}

		public virtual Int32? IDCDOST
		{
			get;
			set;
		}

		public virtual Int32 IDFIRM
		{
			get;
			set;
		}

		public virtual Int32 IDKLAS
		{
			get;
			set;
		}

		public virtual Int32 IDMISC
		{
			get;
			set;
		}

		public virtual String NAZWA
		{
			get;
			set;
		}

		public virtual String NAZWU
		{
			get;
			set;
		}

		public virtual String KDPCZ
		{
			get;
			set;
		}

		public virtual String MIAST
		{
			get;
			set;
		}

		public virtual String ULICA
		{
			get;
			set;
		}

		public virtual String NRDOM
		{
			get;
			set;
		}

		public virtual String NRLOK
		{
			get;
			set;
		}

		public virtual String BANKN
		{
			get;
			set;
		}

		public virtual String KONTO
		{
			get;
			set;
		}

		public virtual String NRNIP
		{
			get;
			set;
		}

		public virtual String KONTK
		{
			get;
			set;
		}

		public virtual String TELEF
		{
			get;
			set;
		}

		public virtual String NRFAX
		{
			get;
			set;
		}

		public virtual String MODEM
		{
			get;
			set;
		}

		public virtual String KONCS
		{
			get;
			set;
		}

		public virtual String RDZPH
		{
			get;
			set;
		}

		public virtual String KODHR
		{
			get;
			set;
		}

		public virtual String KODFK
		{
			get;
			set;
		}

		public virtual String HSMDM
		{
			get;
			set;
		}

		public virtual String WSMDM
		{
			get;
			set;
		}

		public virtual String REGON
		{
			get;
			set;
		}

		public virtual Int32? PRWYS
		{
			get;
			set;
		}

		public virtual Int32? PRZAM
		{
			get;
			set;
		}

		public virtual Decimal? WRUMD
		{
			get;
			set;
		}

		public virtual String HSINT
		{
			get;
			set;
		}

		public virtual String CPIDN
		{
			get;
			set;
		}

		public virtual String IPADR
		{
			get;
			set;
		}

		public virtual Int32? IPORT
		{
			get;
			set;
		}

		public virtual Int32? WSKUS
		{
			get;
			set;
		}

		public virtual String EMAIL
		{
			get;
			set;
		}

		public virtual String FTPAD
		{
			get;
			set;
		}

		public virtual String FTPOD
		{
			get;
			set;
		}

		public virtual Int32? RKLSR
		{
			get;
			set;
		}

		public virtual String FTPND
		{
			get;
			set;
		}

		public virtual String FTPWS
		{
			get;
			set;
		}

		public virtual String FTPPW
		{
			get;
			set;
		}

		public virtual String FTPUS
		{
			get;
			set;
		}

		public virtual Decimal? UPUST
		{
			get;
			set;
		}

		public virtual Int32? TERPL
		{
			get;
			set;
		}

		/// <summary>
		/// Not nullable, unlike most columns of this entity, so an unset value reads as
		/// DateTime.MinValue.
		/// </summary>
		public virtual DateTime DGAKT
		{
			get;
			set;
		}

		public virtual String KODOD
		{
			get;
			set;
		}

		public virtual String WWWZM
		{
			get;
			set;
		}

		public virtual Decimal? UPURZ
		{
			get;
			set;
		}

		public virtual String SKROT
		{
			get;
			set;
		}

		public virtual Int32? CZZDL
		{
			get;
			set;
		}

		public virtual Decimal? MINZM
		{
			get;
			set;
		}

		public virtual Decimal? KSTLG
		{
			get;
			set;
		}

		public virtual Int32? WSCKT
		{
			get;
			set;
		}

		public virtual Int32? DSTWL
		{
			get;
			set;
		}

		public virtual String TYPWS
		{
			get;
			set;
		}

		public virtual Int32? OFRIN
		{
			get;
			set;
		}

		public virtual Int32? AUTSD
		{
			get;
			set;
		}

		public virtual Int32? AUTPL
		{
			get;
			set;
		}

		public virtual String FTPTR
		{
			get;
			set;
		}

		public virtual String FTWUS
		{
			get;
			set;
		}

		public virtual String FTWPW
		{
			get;
			set;
		}

		public virtual String REJP2
		{
			get;
			set;
		}

		public virtual Decimal? RABSU
		{
			get;
			set;
		}

		public virtual Decimal? RABSR
		{
			get;
			set;
		}

		public virtual Int32? KNLOK
		{
			get;
			set;
		}

		public virtual Int32? CENTR
		{
			get;
			set;
		}

		public virtual Int32? AUFVC
		{
			get;
			set;
		}

		public virtual Int32? DOSTC
		{
			get;
			set;
		}

		public virtual String RDZPD
		{
			get;
			set;
		}

		public virtual String PANST
		{
			get;
			set;
		}

		public virtual Int32? CZEFV
		{
			get;
			set;
		}

		public virtual String MAUDT
		{
			get;
			set;
		}

		public virtual Int32? PTDST
		{
			get;
			set;
		}

		public virtual Int32? PTPRZ
		{
			get;
			set;
		}

		public virtual Int32? PTOTW
		{
			get;
			set;
		}

		public virtual Int32? BLUSU
		{
			get;
			set;
		}
    
    public virtual Int32? WLEFV
    {
      get;
      set;
    }

    public virtual DateTime? DEFVO
    { 
      get;
      set;
    }
    
    public virtual DateTime? DEFVD
    { 
      get;
      set;
    }

    public virtual Int32? WSUZC
    { 
      get;
      set;
    }

    public virtual String RODZP
    {
      get;
      set;
    }

    public virtual String BIZNP
    {
      get;
      set;
    }

    public virtual String KRAJP
    {
      get;
      set;
    }

    public virtual String NAZWP
    {
      get;
      set;
    }

    public virtual String ADRSP
    {
      get;
      set;
    }

    public virtual Byte? WSKSP
    {
      get;
      set;
    }

    public virtual Int32? EFVKO
    {
      get;
      set;
    }

    public virtual Byte? CZOFV
    {
      get;
      set;
    }

    public virtual Int32? WSKGV
    {
      get;
      set;
    }

    public virtual Int32? IDGVNG
    {
      get;
      set;
    }
  }

	#endregion

	#region Centralna baza towarowa

	/// <summary>
	/// Goods record from the central base: a wide, flat row of scalar columns with no navigation
	/// properties. Links such as IDCKLAS and IDCDOST are kept as raw nullable ids. It has no Equals
	/// override, so two instances compare by reference.
	/// </summary>
	public class ECTowr
	{
    public ECTowr()
    {
    }

		public virtual Int32 ID
		{
			get;
			set;
		}

		public virtual Int32? IDCKLAS
		{
			get;
			set;
		}

    public virtual Int32? IDCDOST
    {
      get;
      set;
    }

		// Numer towaru - identyfikator wewnętrzny
		public virtual Int32 NRTOW
		{
			get; 
			set;
		}

		public virtual String NAZWH
		{
			get;
			set;
		}

		public virtual String NAZWU
		{
			get;
			set;
		}

		public virtual String JDNML
		{
			get;
			set;
		}

		public virtual Int32 WSKUS
		{
			get;
			set;
		}

		public virtual Int32 TYPTW
		{
			get;
			set;
		}

		public virtual String BLOZ07
		{
			get;
			set;
		}

		public virtual String BLOZ12
		{
			get;
			set;
		}

		public virtual String KODKR
		{
			get;
			set;
		}

		public virtual String PKWIU
		{
			get;
			set;
		}

		public virtual Double CENAZ
		{
			get;
			set;
		}

		public virtual Double CENAD
		{
			get;
			set;
		}

		public virtual Int32 VATSP
		{
			get;
			set;
		}
		
		// Jeżeli 0 to wolny handlowo, w przeciwnym przypadku towar idzie na półkę
		public virtual Int32 ILZAP
		{
			get;
			set;
		}

		public virtual Double NORMA
		{
			get;
			set;
		}

		public virtual Double ILMIN
		{
			get;
			set;
		}

		public virtual Int32 WSRNR
		{
			get;
			set;
		}

		public virtual Int32 WSRMN
		{
			get;
			set;
		}
		
		public virtual Double ZOPZM
		{
			get;
			set;
		}


		public virtual String KODEAN
		{
			get;
			set;
		}
		
		// ID magazynu w centralnej bazie ze sklepu pochodzenia (nie ma to większego znaczenia w tabeli towar lokalny)
		public virtual Int32? IDCMSKL
		{
			get;
			set;
		}

		public virtual String POLKA
		{
			get;
			set;
		}

		public virtual Int32? POZUP
		{
			get;
			set;
		} // Pozycja w uporządkowaniu na ekranie

		public virtual Int32? KODPS
		{
			get;
			set;
		}

		public virtual Int32? IDCDELR
		{
			get;
			set;
		}

		public virtual Int32? IDCWLTY
		{
			get;
			set;
		}

		public virtual String NAZWA
		{
			get;
			set;
		}

		public virtual String POSTC
		{
			get;
			set;
		}

		public virtual String DAWKA
		{
			get;
			set;
		}

		public virtual String OPAKW
		{
			get;
			set;
		}

		public virtual String PRODC
		{
			get;
			set;
		}

		public virtual String KRAJP
		{
			get;
			set;
		}

		public virtual String JDNMA
		{
			get;
			set;
		}

		public virtual Int32 GRUPA
		{
			get;
			set;
		}

		public virtual Int32 GRPPM
		{
			get;
			set;
		}

		public virtual Double CENUD
		{
			get;
			set;
		}

		public virtual Double CENUZ
		{
			get;
			set;
		}

		public virtual Double? CENAW
		{
			get;
			set;
		}

		public virtual Double MARZA
		{
			get;
			set;
		}

		public virtual Double MNOZL
		{
			get;
			set;
		}

		public virtual Double MNOZA
		{
			get;
			set;
		}

		public virtual Double ILRCZ
		{
			get;
			set;
		}

		public virtual Double ILRNB
		{
			get;
			set;
		}

		public virtual Double LIMIT
		{
			get;
			set;
		}

		public virtual Int32 SPLMR
		{
			get;
			set;
		}

		public virtual String NZOPK
		{
			get;
			set;
		}

		public virtual Double MNNZO
		{
			get;
			set;
		}

		public virtual String ODPLT
		{
			get;
			set;
		}

		public virtual String DOMSP
		{
			get;
			set;
		}
		
		public virtual Int32 RODZJ
		{
			get;
			set;
		}

		public virtual String OSTRZ
		{
			get;
			set;
		}

		public virtual String TYPWS
		{
			get;
			set;
		}

		public virtual String TXOST
		{
			get;
			set;
		}

		/// <summary>
		/// The auto property stores the array reference itself, so later writes into the caller's
		/// array show through this property.
		/// </summary>
		public virtual Byte[] INFOL
		{
			get;
			set;
		}
		
		public virtual String MASKA
		{
			get;
			set;
		}

		public virtual Double? MNNWB
		{
			get;
			set;
		}

		public virtual Double? MNNWN
		{
			get;
			set;
		}
		
		public virtual String OPNOZ
		{
			get;
			set;
		}

		public virtual String OPNOP
		{
			get;
			set;
		}

		public virtual Int32? TERWZ
		{
			get;
			set;
		}

		public virtual String NZWMI
		{
			get;
			set;
		}

		public virtual Double? KPROD
		{
			get;
			set;
		}

		public virtual String DRPOD
		{
			get;
			set;
		}

		public virtual Int32? MCTPT
		{
			get;
			set;
		}

		public virtual Int32? MCTKT
		{
			get;
			set;
		}

		public virtual Int32? MCTIT
		{
			get;
			set;
		}

		public virtual String MAXDJ
		{
			get;
			set;
		}
		
		public virtual String MAXDD
		{
			get;
			set;
		}

		/// <summary>
		/// Non-nullable, like DGAKT on the supplier entity, so an unset value reads as
		/// DateTime.MinValue.
		/// </summary>
		public virtual DateTime DGAKT
		{
			get;
			set;
		}
		
		public virtual Int32? IDTWDS
		{
			get;
			set;
		}
		
		public virtual String PDSGO
		{
			get;
			set;
		}
		
		public virtual Double? LMTEM
		{
			get;
			set;
		}

		public virtual Double? MNEME
		{
			get;
			set;
		}
		
		public virtual String BAZYL
		{
			get;
			set;
		}

		public virtual String ILOJM
		{
			get;
			set;
		}
		
		public virtual String SYSWW
		{
			get;
			set;
		}

		public virtual String GROFR
		{
			get;
			set;
		}

		public virtual Double? ILOPK
		{
			get;
			set;
		}
		
		public virtual Int32? BLKRB
		{
			get;
			set;
		}

		public virtual Int32? TYPBN
		{
			get;
			set;
		}
		
		public virtual Double? BONSP
		{
			get;
			set;
		}

		public virtual Double? RABAT
		{
			get;
			set;
		}

		public virtual Int32? WSKZC
		{
			get;
			set;
		}

		public virtual Int32? WSKKR
		{
			get;
			set;
		}

		public virtual Double? LMZAM
		{
			get;
			set;
		}

		public virtual Int32? WSKIA
		{
			get;
			set;
		}
		
		public virtual Double? CSBIA
		{
			get;
			set;
		}

		public virtual Double? MRZIA
		{
			get;
			set;
		}

		public virtual Double? ZPL30
		{
			get;
			set;
		}
		
		public virtual Double? ZPL50
		{ 
			get;
			set;
		}

		public virtual Double? ZPLBZ
		{
			get;
			set;
		}

		public virtual Double? ZPLRC
		{
			get;
			set; 
		}

		public virtual DateTime? TOBOD
		{
			get;
			set;
		}

		public virtual DateTime? TOBDO
		{
			get;
			set;
		}

		public virtual DateTime? DATOB
		{
			get;
			set;
		}

		public virtual String KODCN
		{
			get;
			set;
		}

		public virtual String KDGTU
		{
			get;
			set;
		}

		public virtual Int32? WMKAT
		{
			get;
			set;
		}

		public virtual DateTime? WDWDD
		{
			get;
			set;
		}

		public virtual DateTime? WDWZD
		{
			get;
			set;
		}

		public virtual DateTime? WDWZC
		{
			get; 
			set;
		}

		public virtual String WJDNN
		{
			get;
			set;
		}

		public virtual String PRZZW
		{
			get;
			set;
		}

		public virtual String SURID
		{
			get;
			set;
		}

    public virtual Decimal? LMSUR
    { 
      get;
      set;
    }
  }
	#endregion
  #region Centralna baza Grup VAT

  /// <summary>
  /// VAT group header. Like the supplier entity, it is keyed by (ID, IDFIRM) for equality. DATOD
  /// and DATDO may both be null.
  /// </summary>
  public class EGrupaVATNaglowek
  {
    public override bool Equals(object obiekt)
    {
      var cNaglowek = obiekt as EGrupaVATNaglowek;
      if (cNaglowek == null)
      {
        return false;
      }
      if (!Equals(ID, cNaglowek.ID))
      {
        return false;
      }
      if (!Equals(IDFIRM, cNaglowek.IDFIRM))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Uses the same 13/7 scheme as the supplier entity. A header and a supplier with equal keys
    /// therefore hash alike, but they never compare equal, because Equals checks the type first.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 13;
      hash = (hash * 7) + ID.GetHashCode();
      hash = (hash * 7) + IDFIRM.GetHashCode();
      return hash;
    }

    public virtual Int32 ID
    {
      get;
      set;
    }

    public virtual Int32 IDFIRM
    {
      get;
      set;
    }

    public virtual String KODHR
    {
      get;
      set;
    }

    public virtual String NRNIP
    {
      get;
      set;
    }

    public virtual DateTime? DATOD
    {
      get;
      set;
    }

    public virtual DateTime? DATDO
    {
      get;
      set;
    }

    public virtual DateTime DGAKT
    {
      get;
      set;
    }
  }

  /// <summary>
  /// VAT group item. IDGVNG is a plain Int32 and takes no part in equality, which rests on (ID,
  /// IDFIRM) as in the header.
  /// </summary>
  public class EGrupaVATPozycja
  {
    /// <summary>
    /// An EGrupaVATPozycjaDto passes the as cast. So a DTO and a plain item with the same ID and
    /// IDFIRM compare equal, whatever their IDCDOST.
    /// </summary>
    public override bool Equals(object obiekt)
    {
      var cPozycja = obiekt as EGrupaVATPozycja;
      if (cPozycja == null)
      {
        return false;
      }
      if (!Equals(ID, cPozycja.ID))
      {
        return false;
      }
      if (!Equals(IDFIRM, cPozycja.IDFIRM))
      {
        return false;
      }
      return true;
    }

    public override int GetHashCode()
    {
      int hash = 13;
      hash = (hash * 7) + ID.GetHashCode();
      hash = (hash * 7) + IDFIRM.GetHashCode();
      return hash;
    }

    public virtual Int32 ID
    {
      get;
      set;
    }

    public virtual Int32 IDFIRM
    {
      get;
      set;
    }

    public virtual Int32 IDGVNG
    {
      get;
      set;
    }

    public virtual String KODHR
    {
      get;
      set;
    }

    public virtual String NRNIP
    {
      get;
      set;
    }

    public virtual DateTime DGAKT
    {
      get;
      set;
    }
  }

  /// <summary>
  /// Item extended with IDCDOST. It inherits the (ID, IDFIRM) equality, so matching by tax data and
  /// IDCDOST needs EGrupaVATPozycjaDtoComparer.
  /// </summary>
  public class EGrupaVATPozycjaDto : EGrupaVATPozycja
  {
    public virtual int? IDCDOST { get; set; }

    /// <summary>
    /// Copies the six base properties into a new plain EGrupaVATPozycja. The result is not a DTO,
    /// so it no longer carries IDCDOST.
    /// </summary>
    public EGrupaVATPozycja ToEGrupaVATPozycja()
    {
      return new EGrupaVATPozycja
      {
        ID = this.ID,
        IDFIRM = this.IDFIRM,
        DGAKT = this.DGAKT,
        IDGVNG = this.IDGVNG,
        KODHR = this.KODHR,
        NRNIP = this.NRNIP
      };
    }
  }

  /// <summary>
  /// Matches DTOs by tax data rather than keys: NRNIP with '-' and ' ' removed, KODHR with blank
  /// treated as null, and IDCDOST. ID and IDFIRM are ignored. Both methods normalise the passed
  /// objects in place, so the DTOs keep the cleaned values after any comparison.
  /// </summary>
  public class EGrupaVATPozycjaDtoComparer : IEqualityComparer<EGrupaVATPozycjaDto>
  {
    public bool Equals(EGrupaVATPozycjaDto x, EGrupaVATPozycjaDto y)
    {
      if (x != null)
      {
        // Example: "123-456-78 90" becomes "1234567890". Tabs are not removed. A whitespace-only
        // NRNIP skips this step and stays as it is, so "  " and "" still differ.
        if (!string.IsNullOrWhiteSpace(x.NRNIP))
        {
          x.NRNIP = x.NRNIP.Replace("-", "").Replace(" ", "");
        }

        // Empty and whitespace-only KODHR both become null, so these values match each other and a
        // missing code.
        if (string.IsNullOrWhiteSpace(x.KODHR))
        {
          x.KODHR = null;
        }
      }

      if (y != null)
      {
        if (!string.IsNullOrWhiteSpace(y.NRNIP))
        {
          y.NRNIP = y.NRNIP.Replace("-", "").Replace(" ", "");
        }

        if (string.IsNullOrWhiteSpace(y.KODHR))
        {
          y.KODHR = null;
        }
      }

      // String == compares ordinally and case-sensitively. For int?, == is true when both are null
      // or both hold the same value.
      return x.NRNIP == y.NRNIP
        && x.KODHR == y.KODHR
        && x.IDCDOST == y.IDCDOST;
    }

    /// <summary>
    /// Applies the same normalisation before hashing, so DTOs that Equals matches get equal hashes.
    /// Distinct, GroupBy and dictionaries that use this comparer rely on this.
    /// </summary>
    public int GetHashCode(EGrupaVATPozycjaDto x)
    {
      if (x != null)
      {
        if (!string.IsNullOrWhiteSpace(x.NRNIP))
        {
          x.NRNIP = x.NRNIP.Replace("-", "").Replace(" ", "");
        }

        if (string.IsNullOrWhiteSpace(x.KODHR))
        {
          x.KODHR = null;
        }
      }

      // An anonymous type hashes from its three members, so the hash follows exactly the fields
      // that Equals compares.
      return new
      {
        x.NRNIP,
        x.KODHR,
        x.IDCDOST
      }.GetHashCode();
    }
  }

  #endregion

  #region Info o punkcie detalicznym do zapisu w centralnej bazie FB 
  /// <summary>
  /// Plain data holder: an Id, two name strings and three version strings. There is no equality
  /// override, so instances compare by reference.
  /// </summary>
  public class EInfoPunktuDetalicznego
  {
    public virtual Int32 Id
    {
      get;
      set;
    }

    public virtual String Nazwa1
    {
      get;
      set;
    }
    
    public virtual String Nazwa2
    {
      get;
      set;
    }

    public virtual String WersjaBazyAOW
    {
      get;
      set;
    }

    public virtual String WersjaBazyZSA
    {
      get;
      set;
    }

    public virtual String WersjaAplikacji
    {
      get;
      set;
    }
  }
	#endregion

	#region Kolejki Komunikatów

	/// <summary>
	/// A queued message row with its type name, text body and write time. WejWyj is an Int32 whose
	/// values this class does not constrain, and DataWpisu is not nullable.
	/// </summary>
	public class EKomunikatZKolejki
	{
		public virtual Int32 Id
		{
			get;
			set;
		}

		public virtual String TypKomunikatu
		{
			get;
			set;
		}

		public virtual Int32 WejWyj
		{
			get;
			set;
		}

		public virtual String TrescKomunikatu
		{
			get;
			set;
		}

		public virtual DateTime DataWpisu
		{
			get;
			set;
		}
	}
	#endregion
}
