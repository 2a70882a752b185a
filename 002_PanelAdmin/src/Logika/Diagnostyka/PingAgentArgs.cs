/*
 * Event arguments carrying a ping's success flag plus status and response-time text.
 */
namespace PanelAdmin.Logika.Diagnostyka
{
    public class PingAgentArgs : System.EventArgs
    {
        public bool PolaczenieUdane { get; set; }
        public string Status { get; set; }
        public string CzasOdpowiedzi { get; set; }
    }
}
