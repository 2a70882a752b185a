/*
 * Creates the client log lazily on the first request, under a lock, and reads its configuration
 * only then. Later calls return the same instance without reading the configuration again.
 */
using System;

namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Jeden dziennik klienta na proces.
    /// </summary>
    public static class ManagerDziennikow
    {
        private static readonly Object fBlokada = new Object();
        private static DziennikZdarzenKlientaKom fDziennikKlienta;

        public static DziennikZdarzenKlientaKom DajDziennikKlienta()
        {
            lock (fBlokada)
            {
                if (fDziennikKlienta == null)
                {
                    fDziennikKlienta = new DziennikZdarzenKlientaKom();
                    fDziennikKlienta.OdczytajKonfiguracje();
                }
                return fDziennikKlienta;
            }
        }
    }
}
