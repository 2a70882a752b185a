namespace Wspolny.DAL
{
    /// <summary>
    /// typ bazy danych oprogramowania obsługiwanego przez omniagenta 
    /// </summary>
    public enum TypBazyDanychAgenta
    {
        /// <summary>
        /// Oracle
        /// </summary>
        Oracle = 0,

        /// <summary>
        /// Firebird
        /// </summary>
        Firebird = 1
    }
    
   
}
