using System;
using NHibernate;
using Wspolny.DAL.Entities;
using Wspolny.Zasoby;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa dostępu do danych w tabeli EKomunikatZKolejki.
    /// </summary>
    public class DAOKomunikatZKolejki : DAOBazowa
    {
		#region Members
        /// <summary>
        /// Zapytanie HQL.
        /// </summary>
        private String fZapytanieHQL = String.Empty;

        /// <summary>
        /// Zwraca aktualny rozmiar kolejki serwera.
        /// W przypadku wyjatku zwraca -1.
        /// </summary>
        public long DlugoscKolejkiSerwera
        {
            // -1 stands for a failed query, so callers must tell it apart from an empty queue,
            // which is 0.
            get
            {
                return SprawdzDlugoscKolejkiSerwera();
            }
        }

        /// <summary>
        /// Zwraca aktualny rozmiar kolejki klienta.
        /// W przypadku wyjatku zwraca -1.
        /// </summary>
        public long DlugoscKolejkiKlienta
        {
            get
            {
                return SprawdzDlugoscKolejkiKlienta();
            }
        }
		#endregion

        #region Context private
        /// <summary>
        /// Sprawdza dlugosc kolejki przeznaczenia komunikatow do serwera.
        /// </summary>
        /// <returns>Dlugosc kolejki serwera.</returns>
        private long SprawdzDlugoscKolejkiSerwera()
        {
            return SprawdzDlugoscKolejki(EKierunekKolejki.KomunikatySerwera);
        }

        /// <summary>
        /// Sprawdza dlugosc kolejki przeznaczonej do przechowywania komunikatow od serwera.
        /// </summary>
        /// <returns>Dlugosc kolejki klienta.</returns>
        private long SprawdzDlugoscKolejkiKlienta()
        {
            return SprawdzDlugoscKolejki(EKierunekKolejki.KomunikatyKlienta);
        }

        private long SprawdzDlugoscKolejki(EKierunekKolejki kierunek)
        {
            long rozmiar = 0;

            // The query text sits in a shared field, so concurrent calls on one instance overwrite
            // each other's query.
            fZapytanieHQL = "SELECT COUNT(OPKKOM) FROM EKomunikatZKolejki AS OPKKOM ";
            fZapytanieHQL += "WHERE OPKKOM.WejWyj= :kierunek ";

            try
            {
                // The enum is sent as its integer value, matching the numeric WejWyj column.
                rozmiar = Session.CreateQuery(fZapytanieHQL)
                    .SetInt32("kierunek", (int)kierunek)
                    .SetMaxResults(1).UniqueResult<long>();
            }
            catch
            {
                // Any failure becomes -1 rather than an exception.
                rozmiar = -1;
            }

            return rozmiar;
        }
		#endregion

		#region Public context
		/// <summary>
		/// Pobiera istniejacy pierwszy komnakt z kolejki.
		/// </summary>
		public EKomunikatZKolejki PobierzZKolejki(int kierunek)
        {
            try
            {
                // Sorting by Id first makes DataWpisu matter only for equal Ids; with
                // SetMaxResults(1), the oldest message by Id is returned, or null when the queue
                // is empty.
                fZapytanieHQL = "SELECT OPKKOM FROM EKomunikatZKolejki AS OPKKOM ";
                fZapytanieHQL += "WHERE OPKKOM.WejWyj= :kierunek ";
                fZapytanieHQL += "ORDER BY OPKKOM.Id, OPKKOM.DataWpisu";
                
                return Session.CreateQuery(fZapytanieHQL)
                    .SetInt32("kierunek", kierunek)
                    .SetMaxResults(1).UniqueResult<EKomunikatZKolejki>();
            }
            catch (Exception ex)
            {
                throw new DAOException(Bledy.BladOdczytuKomunikatuZKolejki, ex);
            }
        }

        /// <summary>
        /// Dodaje komunikat do kolejki.
        /// </summary>
        /// <param name="aNowyKomunikat">Nowy komunikat.</param>
        /// <returns>Identyfikator dodanego komunikatu.</returns>
        public int DodajDoKolejki(EKomunikatZKolejki aNowyKomunikat)
        {
            // Stays -1 only when the save throws, and then the method throws anyway.
            int r = -1;
            ITransaction t = Session.BeginTransaction();

            try
            {
                object id = Session.Save(aNowyKomunikat);
                t.Commit();
                // The cast assumes the identifier is an Int32; any other type would throw after
                // the commit.
                r = (int)id;
            }
            catch (Exception e)
            {
                t.Rollback();
                throw new DAOException(Bledy.BladZapisuKomunikatuDoKolejki, e);
            }
            return r;
        }

        /// <summary>
        /// Usuwa komunikat z kolejki.
        /// </summary>
        /// <param name="aKomunikatDoUsuniecia">Komunikat, który ma zostac usuniety.</param>
        public void UsunZKolejki(EKomunikatZKolejki aKomunikatDoUsuniecia)
        {
            ITransaction t = Session.BeginTransaction();

            try
            {
                Session.Delete(aKomunikatDoUsuniecia);
                t.Commit();
            }
            catch (Exception e)
            {
                t.Rollback();
                throw new DAOException(Bledy.BladUsunieciaKomunikatuZKolejki, e);
            }
        }
		
        /// <summary>
        /// Usuwa komunikat z kolejki.
        /// </summary>
        /// <param name="aID">ID komunikatu, który ma zostac usuniety.</param>
        public void UsunZKolejki(int aID)
        {
            ITransaction t = Session.BeginTransaction();

            try
            {
                // A bulk HQL delete bypasses the session cache, so an instance already loaded
                // stays in memory; deleting a missing ID affects no rows and raises no error.
                fZapytanieHQL = "DELETE FROM EKomunikatZKolejki AS OPKKOM WHERE ID= :id";
                IQuery q = Session.CreateQuery(fZapytanieHQL);
                q.SetInt32("id", aID);
                q.ExecuteUpdate();
                t.Commit();
            }
            catch (Exception e)
            {
                t.Rollback();
                throw new DAOException(Bledy.BladUsunieciaKomunikatuZKolejki, e);
            }
        }
        #endregion
    }
}
