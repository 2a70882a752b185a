/*
 * Holds one version string for each of five components; it has no logic, and unset fields stay
 * null.
 */
using System;

namespace PanelAdmin.Logika.Diagnostyka
{
    public class WersjaSrodowiska
    {
        public String WersjaSrodowiskaKlienckiego { get; set; }
        public String WersjaKlienta { get; set; }
        public String WersjaAgenta { get; set; }
        public String WersjaBDPunktuDetal { get; set; }
        public String WersjaSerwera { get; set; }
    }
}
