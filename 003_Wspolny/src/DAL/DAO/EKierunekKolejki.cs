/*
 * Two queue-direction values: KomunikatySerwera is 0 and KomunikatyKlienta is 1.
 */
namespace Wspolny.DAL.DAO
{
    public enum EKierunekKolejki
    {
        KomunikatySerwera = 0,
        KomunikatyKlienta = 1
    }
}
