/*
 * One diagnostic entry with owner, event type, status and message. XmlIgnore makes XML
 * serialization drop StatusWlasciciel and KomunikatRozszerzony, so they come back as defaults.
 */
using System;
using System.Xml.Serialization;

namespace PanelAdmin.Logika.Diagnostyka
{
    public class LogDiagnostyka
    {
        public WlascicielZdarzenia Wlasciciel { get; set; }
        [XmlIgnore]
        public DiagnStatus StatusWlasciciel { get; set; }
        public TypZdarzenia TypZdarzeniaDiagnostyki { get; set; }
        public DiagnStatus StatusZdarzenia { get; set; }
        public String Komunikat { get; set; }
        [XmlIgnore]
        public string KomunikatRozszerzony { get; set; }
    }
}
