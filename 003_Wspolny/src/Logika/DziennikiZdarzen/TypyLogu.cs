/*
 * Three log kinds, numbered implicitly 0 to 2 starting from Biznesowy.
 */
namespace Wspolny.Logika.DziennikiZdarzen
{
    public enum TypyLogu
    {
        Biznesowy = 0,
        Techniczny,
        KlientaKom
    }
}
