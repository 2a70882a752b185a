using System;

namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Jeden wpis dziennika zdarzen; przekazywany przez WCF do panelu administratora.
    /// </summary>
    public class ZdarzenieDziennika
    {
        public DateTime Data { get; set; }
        public TypZdarzeniaLog TypZdarzenia { get; set; }
        public int Kod { get; set; }
        public string Tresc { get; set; }

        public override string ToString()
        {
            return string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}: {3}", Data, TypZdarzenia, Kod, Tresc);
        }
    }
}
