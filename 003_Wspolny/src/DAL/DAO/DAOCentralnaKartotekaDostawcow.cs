using System.Linq;
using NHibernate.Linq;
using Wspolny.DAL.Entities;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa DAO dla Dostawcow.
    /// </summary>
    public class DAOCentralnaKartotekaDostawcow : DAOBazowa
    {

        /// <summary>
        /// Wszyscy dostawcy z tabeli centralnej.
        /// </summary>
        public IQueryable<ECentralnaBazaDostawcow> Dostawcy
        {
            get 
            {
                // Returns an unexecuted query; it runs on enumeration and needs this DAO's session
                // still open.
                return Session.Query<ECentralnaBazaDostawcow>();
            }
        }

        /// <summary>
        /// Nagłówki grup VAT.
        /// </summary>
        public IQueryable<EGrupaVATNaglowek> GrupaVATNaglowek
        {
            get 
            {
                // Deferred like the other properties; enumerate before disposing the DAO.
                return Session.Query<EGrupaVATNaglowek>();
            }
        }

        /// <summary>
        /// Pozycje grup VAT.
        /// </summary>
        public IQueryable<EGrupaVATPozycja> GrupaVATPozycja
        {
            get 
            {
                return Session.Query<EGrupaVATPozycja>();
            }
        }



    }
}
