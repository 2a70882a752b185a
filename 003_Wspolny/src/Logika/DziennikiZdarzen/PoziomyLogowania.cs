/*
 * Members after BladKrytyczny = 1 number on implicitly, so Debug is 5 and Wszystko is 6.
 */
namespace Wspolny.Logika.DziennikiZdarzen
{
    public enum PoziomyLogowania
    {
        Wylaczony = 0, // Logowanie zostanie wylaczone
        BladKrytyczny =1,
        Blad,
        Ostrzezenie,
        Informacja,
        Debug,
        Wszystko
    }
}
