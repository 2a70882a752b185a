/*
 * Original side: Klient is 0 and Serwer is 1.
 */
namespace Wspolny.Komunikaty
{
    public enum PierwotnyKlient
    {
        Klient = 0,
        Serwer = 1
    }
}
