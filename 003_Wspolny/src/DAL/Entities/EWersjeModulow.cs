/*
 * Holds one module name paired with a version string.
 */
namespace Wspolny.DAL.Entities
{
    public class EWersjeModulow
    {
        public virtual int Id { get; set; }
        public virtual string Modul { get; set; }
        public virtual string Wersja { get; set; }
    }
}
