using System;
using NHibernate;
using NHibernate.Linq;
using System.Linq;
using Wspolny.DAL.Entities;
using Wspolny.DAL.DTO;
using Wspolny.Zasoby;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa DAO dla Sprzedazy.
    /// </summary>
    public class DAOSprzedaz : DAOBazowa
    {
        /// <summary>
        /// Zwraca liste sprzedazy dla danej promocji za pomoca id promocji lokalnego.
        /// </summary>
        /// <param name="aIDPromocjiLokalne">Id promocji lokalnenej za pomoca ktorej zostana pobrane dane.</param>
        /// <returns>Obiekt typu IQueryable.</returns>
        public IQueryable<ESprzedaz> DajListeSprzedazyDlaPromocji(int aIDPromocjiLokalne)
        {
            // Excludes rows with WSKUS equal to 1; the query is deferred and needs the session
            // open.
            var lista = from s in Session.Query<ESprzedaz>()
                        where s.IDPRMN == aIDPromocjiLokalne
                        && s.WSKUS != 1
                        select s;

            return lista;
        }

        /// <summary>
        /// Zwraca liste sprzedazy dla danej promocji za pomoca id promocji lokalnego i w zadanym przedziale czasowym.
        /// </summary>
        /// <param name="aIDPromocjiLokalne">Id promocji lokalnenej za pomoca ktorej zostana pobrane dane.</param>
        /// <param name="aDataOd">Data od..</param>
        /// <param name="aDataDo">Data do..</param>
        /// <returns>Obiekt typu IQueryable.</returns>
        public IQueryable<ESprzedaz> DajListeSprzedazyDlaPromocji(int aIDPromocjiLokalne, DateTime aDataOd, DateTime aDataDo)
        {
            // Bounds compare against midnight of each date, so sales later on aDataDo than 00:00
            // are left out when DATSP holds a time.
            var lista = from s in Session.Query<ESprzedaz>()
                        where s.IDPRMN == aIDPromocjiLokalne
                        && s.DATSP >= aDataOd.Date
                        && s.DATSP <= aDataDo.Date
                        && s.WSKUS != 1
                        select s;

            return lista;
        }


    }
}
