/*
 * Client certificate entry with two separate checks; Poprawny is true only when both
 * CzyWalidacjaOK and CzyZgodnyZLicencja are true.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using PanelAdmin.Zasoby;
namespace PanelAdmin.Logika.Certyfikaty
{
    public class KlientCertNfo : CertyfikatBase
    {
        public bool CzyZgodnyZLicencja { get; set; }
        public bool CzyWalidacjaOK { get; set; }
        public bool Poprawny { get { return CzyWalidacjaOK && CzyZgodnyZLicencja; } }
        public string Informacja { get; set; }
    }
}
