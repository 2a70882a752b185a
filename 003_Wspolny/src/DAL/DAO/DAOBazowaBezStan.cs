using System;
using NHibernate;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa bazowa dla dostępu do danych bez cache'owania obiektów.
    /// </summary>
    public class DAOBazowaBezStan : IDisposable
	{
		#region Members

        /// <summary>
        /// Bezstanowa sesja dla NHibernate.
        /// </summary>
        private IStatelessSession _session;

        /// <summary>
        /// Włąsność zwracająca bezstanową sesje.
        /// </summary>
        /// <value>Bezstanowa sesja.</value>
        public IStatelessSession Session
        {
            // The setter lets a caller swap in another stateless session; Dispose then closes
            // whichever session is set at that time.
            get { return _session; }
            set { _session = value; }
        }
		#endregion

        #region Constructors

        public DAOBazowaBezStan()
        {
            // Opens its own stateless session, with no first-level cache, so loaded objects are
            // not tracked.
            _session = NHibernateHelper.OpenStatelessSession();
        }

        /// <summary>
        /// With a session passed in, Dispose still closes it, so the caller hands over ownership.
        /// </summary>
        public DAOBazowaBezStan(IStatelessSession aSesjaZewn)
        {
            _session = aSesjaZewn;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            // Only Close is called here, never Dispose, unlike the stateful base class.
            _session.Close();
        }

        #endregion
    }
}
