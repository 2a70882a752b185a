using System;
using System.Text.RegularExpressions;
using NHibernate.Criterion;
using Wspolny.DAL.Entities;
using NHibernate.Transform;
using Wspolny.Pomocnicze;
using Wspolny.Zasoby;

namespace Wspolny.DAL.DAO.ZSA
{
    /// <summary>
    /// Klasa bazowa dla DAO bazzujących na bazie lokalnej ZSA.
    /// </summary>
    public class DAOBazowaZSA : DAOBazowa
    {
        /// <summary>
        /// Pobiera wartość z sekwencji Oraclea.
        /// </summary>
        /// <param name="aNazwa">Nazwa sekwencji.</param>
        /// <returns>Wartość sekwencji.</returns>
        public int DajWartoscSekwencjiOracle(string aNazwa)
        {
            int wynik = 0;

            // The name is put straight into SQL text, so only identifier characters and at most
            // one schema prefix are allowed; a null name throws.
            if (aNazwa == null || !Regex.IsMatch(aNazwa, @"^[A-Za-z_][A-Za-z0-9_$#]*(\.[A-Za-z_][A-Za-z0-9_$#]*)?$"))
                throw new ArgumentException("Nieprawidłowa nazwa sekwencji.", "aNazwa");

            // Oracle returns NUMBER, so the conversion to Int32 overflows once the sequence passes
            // the Int32 range.
            wynik = Convert.ToInt32(Session.CreateSQLQuery(String.Format("SELECT {0}.NEXTVAL FROM DUAL", aNazwa))
                .UniqueResult());

            return wynik;
        }
    }
}
