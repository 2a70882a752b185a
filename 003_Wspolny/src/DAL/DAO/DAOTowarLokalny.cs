using System.Linq;
using Wspolny.DAL.DAO;
using Wspolny.DAL.DTO;
using Wspolny.Zasoby;
using NHibernate.Transform;
using NHibernate;
using NHibernate.Linq;
using NHibernate.SqlCommand;
using Wspolny.DAL.Entities;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa dostępowa lokalnej tabeli towarowej - PTOWARY.
    /// </summary>
    public class DAOTowarLokalny : DAOBazowa
    {
        /// <summary>
        /// Zwraca z tabeli PTOWARY towar o podanym IDCTOWR.
        /// </summary>
        /// <param name="aIDCTOWR">Identyfikator towaru.</param>
        /// <returns>Obiekt przypisania towaru lokalengo do towaru centralnego.</returns>
        public ETowarLokalny DajTowar_IDCTOWR(int aIDCTOWR)
        {
            // Returns the first local product linked to this IDCTOWR, or null when none is linked.
            return (from t in Session.Query<ETowarLokalny>()
                    where t.IDCTOWR == aIDCTOWR
                    select t).FirstOrDefault();
        }
    }
}
