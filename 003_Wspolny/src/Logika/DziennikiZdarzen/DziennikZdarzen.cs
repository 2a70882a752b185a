/*
 * Passes each log entry to every registered writer, and each writer decides by its own switch and
 * level whether to keep the entry.
 */
using System;
using System.Collections.Generic;

namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Dziennik zdarzen: kazdy wpis trafia do kazdego wlaczonego zapisywacza, ktorego poziom
    /// logowania go dopuszcza.
    /// </summary>
    public class DziennikZdarzen
    {
        private readonly Object fBlokada = new Object();
        protected readonly List<Zapisywacz> fZapisywacze = new List<Zapisywacz>();

        public void Dodaj(TypZdarzeniaLog aTyp, int aKod, string aTresc)
        {
            ZdarzenieDziennika zdarzenie = new ZdarzenieDziennika { Data = DateTime.Now, TypZdarzenia = aTyp, Kod = aKod, Tresc = aTresc };
            // Writers run synchronously under one lock, so appends from several threads never
            // interleave. A writer that throws skips the writers after it, and the exception
            // reaches the caller.
            lock (fBlokada)
            {
                foreach (Zapisywacz zapisywacz in fZapisywacze)
                    zapisywacz.Zapisz(zdarzenie);
            }
        }

        public void DodajFormat(TypZdarzeniaLog aTyp, int aKod, string aFormat, params object[] aArgumenty)
        {
            // Without arguments the text is passed on unformatted, so a message such as "a {b}" is
            // logged as it is instead of throwing FormatException.
            Dodaj(aTyp, aKod, aArgumenty.Length == 0 ? aFormat : string.Format(aFormat, aArgumenty));
        }
    }
}
