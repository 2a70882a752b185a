using System;

namespace Wspolny.DAL.DAO
{
    /// <summary>
    /// Klasa wyjatków klasy dostępu do danych.
    /// </summary>
    public class DAOException : Exception
    {
        /// <summary>
        /// Kosntruktor klasy wyjatku.
        /// </summary>
        /// <param name="aKomunikat">Komunikat.</param>
        public DAOException(string aKomunikat)
            : base(aKomunikat) { }

        /// <summary>
        /// Konstruktor z inner exception.
        /// </summary>
        public DAOException(string aKomunikat, Exception aException)
            : base(aKomunikat, aException) { }

    }
}
