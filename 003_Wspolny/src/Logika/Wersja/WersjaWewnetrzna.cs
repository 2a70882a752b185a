/*
 * Holds a four-part product version (Duza.Mala.Kompilacja.Poprawka) as unsigned numbers and gives
 * it value equality, ordering and text conversion. ZeStringa parses dotted text into the struct,
 * and ToString writes it back with all four parts. The ordering operators all defer to CompareTo,
 * which compares parts from most to least significant. Parts missing from the text, or left out of
 * the constructor call, stay zero.
 */
using System;
using System.Text.RegularExpressions;

namespace Wspolny.Logika.Wersja
{
    #region Struktury

    /// <summary>
    /// Struktura reprezentujaca wersje produktu.
    /// </summary>
    public struct WersjaWewnetrzna : IComparable<WersjaWewnetrzna>
    {
        
        #region Konstruktory

        /// <summary>
        /// The call to this() zeroes the struct's backing fields, so the private property setters
        /// may be used in the body.
        /// </summary>
        public WersjaWewnetrzna(uint duza, uint mala = 0, uint kompilacja = 0, uint poprawka = 0)
            : this()
        {
            Duza = duza;
            Mala = mala;
            Kompilacja = kompilacja;
            Poprawka = poprawka;
        }

        #endregion

        #region Metody statyczne

        public static WersjaWewnetrzna ZeStringa(string wersja)
        {
            WersjaWewnetrzna result = new WersjaWewnetrzna();
            Regex regex = new Regex(@"^(?<duza>\d+)(\.(?<mala>\d+)(\.(?<kompilacja>\d+)(\.(?<poprawka>\d+))?)?)?$");
            Match match = regex.Match(wersja);
            if (match.Success)
            {
                result.Duza = uint.Parse(match.Groups["duza"].Value);
                // The nested checks mirror the nested regex groups, so a part is read only when
                // every part before it was present; for "1.2", Duza is 1, Mala is 2, and
                // Kompilacja and Poprawka keep their default of zero.
                if (match.Groups["mala"].Success)
                {
                    result.Mala = uint.Parse(match.Groups["mala"].Value);
                    if (match.Groups["kompilacja"].Success)
                    {
                        result.Kompilacja = uint.Parse(match.Groups["kompilacja"].Value);
                        result.Poprawka = match.Groups["poprawka"].Success ? uint.Parse(match.Groups["poprawka"].Value) : 0;
                    }
                }
                return result;
            }
            else
            {
                // Any text that fails the pattern ends here with a plain Exception; a null
                // argument fails earlier inside Regex.Match, and a part too large for uint makes
                // uint.Parse throw instead.
                throw new Exception("Nieprawidlowy string wejsciowy dla wersji wewnetrznej.");
            }
        }

        #endregion

        #region Właściwości

        /// <summary>
        /// Duza is the most significant part when versions are compared.
        /// </summary>
        public uint Duza { get; private set; }
        public uint Mala { get; private set; }
        public uint Kompilacja { get; private set; }
        public uint Poprawka { get; private set; }

        #endregion

        #region Podstawowe operatory

        /// <summary>
        /// Equal only when all four parts match, which makes 1.2 parsed from text equal to new
        /// WersjaWewnetrzna(1, 2).
        /// </summary>
        public static bool operator ==(WersjaWewnetrzna wersja1, WersjaWewnetrzna wersja2)
        {
            return
                wersja1.Duza == wersja2.Duza &&
                wersja1.Mala == wersja2.Mala &&
                wersja1.Kompilacja == wersja2.Kompilacja &&
                wersja1.Poprawka == wersja2.Poprawka;
        }

        public static bool operator !=(WersjaWewnetrzna wersja1, WersjaWewnetrzna wersja2)
        {
            return
                wersja1.Duza != wersja2.Duza ||
                wersja1.Mala != wersja2.Mala ||
                wersja1.Kompilacja != wersja2.Kompilacja ||
                wersja1.Poprawka != wersja2.Poprawka;
        }

        /// <summary>
        /// The four relational operators rely on CompareTo, so changing the part order there
        /// changes all of them.
        /// </summary>
        public static bool operator <(WersjaWewnetrzna wersja1, WersjaWewnetrzna wersja2)
        {
            return wersja1.CompareTo(wersja2) < 0;
        }
        
        public static bool operator >(WersjaWewnetrzna wersja1, WersjaWewnetrzna wersja2)
        {
            return wersja1.CompareTo(wersja2) > 0;
        }
        
        public static bool operator >=(WersjaWewnetrzna wersja1, WersjaWewnetrzna wersja2)
        {
            return wersja1.CompareTo(wersja2) >= 0;
        }
        
        public static bool operator <=(WersjaWewnetrzna wersja1, WersjaWewnetrzna wersja2)
        {
            return wersja1.CompareTo(wersja2) <= 0;
        }
        
        /// <summary>
        /// A boxed value of another type, or null, gives false rather than an exception.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is WersjaWewnetrzna) && (this == (WersjaWewnetrzna)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Akcesor string

        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Duza, Mala, Kompilacja, Poprawka);
        }

        #endregion

        #region Implementacja IComparable

        public int CompareTo(WersjaWewnetrzna other)
        {
            if (this.Duza > other.Duza)
            {
                return 1;
            }
            else if (this.Duza < other.Duza)
            {
                return -1;
            }

            if (this.Mala > other.Mala)
            {
                return 1;
            }
            else if (this.Mala < other.Mala)
            {
                return -1;
            }

            if (this.Kompilacja > other.Kompilacja)
            {
                return 1;
            }
            else if (this.Kompilacja < other.Kompilacja)
            {
                return -1;
            }

            if (this.Poprawka > other.Poprawka)
            {
                return 1;
            }
            else if (this.Poprawka < other.Poprawka)
            {
                return -1;
            }

            return 0;
        }

        #endregion
    }
    #endregion
}
