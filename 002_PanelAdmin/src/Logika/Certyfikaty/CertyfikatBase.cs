/*
 * Shared identifying fields for certificate entries: serial number, subject name and an extracted
 * ID.
 */
namespace PanelAdmin.Logika.Certyfikaty
{
    public class CertyfikatBase
    {
        public string NumerSeryjny { get; set; }
        public string NazwaJednostki { get; set; }
        public string IDPunktuDetal { get; set; }
    }
}
