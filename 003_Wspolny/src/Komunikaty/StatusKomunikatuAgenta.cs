/*
 * Agent message statuses, numbered from Nowy (0) to Odpowiedz (5).
 */
namespace Wspolny.Komunikaty
{
    public enum StatusKomunikatuAgenta
    {
        Nowy = 0,
        Bledny = 1,
        Nierozpoznany = 2,
        Przeterminowany = 3,
        Wykonany = 4,
        Odpowiedz = 5
    }
}
