/*
 * Groups client certificate entries in an ObservableCollection, which raises change notifications
 * for bindings, with an overall flag that starts true.
 */
using System.Collections.ObjectModel;

namespace PanelAdmin.Logika.Certyfikaty
{
    public class CertyfikatyKlienta
    {
        public ObservableCollection<KlientCertNfo> Certyfikaty { get; set; }
        public bool CertPoprawne { get; set; }
        public CertyfikatyKlienta()
        {
            Certyfikaty = new ObservableCollection<KlientCertNfo>();
            CertPoprawne = true;
        }
    }
}
