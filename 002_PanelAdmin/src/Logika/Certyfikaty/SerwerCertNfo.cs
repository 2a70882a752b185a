/*
 * Server certificate entry with its own validity flag and message text.
 */
namespace PanelAdmin.Logika.Certyfikaty
{
    public class SerwerCertNfo : CertyfikatBase
    {
        public bool Poprawny { get; set; }
        public string Informacja { get; set; }
    }
}
