using System;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Context;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa bazowa dla dostępu do danych w komunikacji centralna kartoteka towarowa -> DorreDor -> lokalna aptcena.
    /// </summary>
    public class DAOBazowa : IDisposable
	{
		#region Members

        /// <summary>
        /// Sesja dla NHibernate.
        /// </summary>
        private ISession _session;

        /// <summary>
        /// Włąsność zwracająca sesje.
        /// </summary>
        /// <value>Sesja.</value>
        public ISession Session
        {
            // The setter lets a derived DAO share a session owned elsewhere; Dispose still closes
            // that session.
            get { return _session; }
            set { _session = value; }
        }
		#endregion

		#region Constructors
		
        public DAOBazowa()
		{
            // Each DAO opens its own session, so objects loaded through one DAO are not tracked by
            // another.
            _session = NHibernateHelper.OpenSession();
		}
		#endregion

		#region IDisposable Members

        /// <summary>
        /// Implemented explicitly, so Dispose is reachable only through IDisposable, as in a using
        /// block.
        /// </summary>
        void IDisposable.Dispose()
        {
            _session.Close();
            _session.Dispose();
        }
        #endregion

    }
}
