/*
 * Declares the enumerations used by the diagnostics: a check's result, a run's state, fifteen
 * kinds of checked event, the service's state, and the five groups those events belong to. Each
 * member has an explicit integer value.
 */
using Wspolny;
using ZSDKlient.Logika;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.DziennikiZdarzen;
using PanelAdmin.SerwisIPC;
using Wspolny.Komunikaty;
using ZSDKlient.Logika.IPC;
using System.ServiceModel;

namespace PanelAdmin.Logika.Diagnostyka
{
    public enum DiagnStatus
    {
        Poprawny = 0,
        /// <summary>
        /// Its value 1 lies between the pass and fail values, so comparing statuses numerically
        /// does not rank them by severity.
        /// </summary>
        Nieznany = 1,//pusta lista, not tested
        Niepoprawny = 2
    }
    public enum DiagnostykaStan
    {
        Uruchomiony = 0,
        Zakonczony = 1
    }
    public enum TypZdarzenia
    {
        UslugaZainstalowana = 0,
        UslugaUruchomiona = 1,
        PolaczenieAgent = 2,
        AgentOdczytBazaApt = 3,
        AgentWersjaApt = 4,
        AgentCzasOdp = 5,
        CertyfikatyZainstalowane = 6,
        CertyfikatyZgodneZAptLic = 7,
        PolaczenieSerwer = 8,
        SerwerDopuszczaApt = 9,
        SerwerCzasOdp = 10,
        SerwerPrzetwarzaniePolecen = 11,
        WersjaBazy = 12,
        WersjaKlienta = 13,
        WersjaSerwera = 14
    }
    public enum UslugaStatus
    {
        Uruchomiona = 0,
        Zatrzymana = 1,
        NieZainstalowana = 2
    }
    public enum WlascicielZdarzenia
    {
        PolaczenieZUsluga = 0,
        PolaczenieAgentaZBaza = 1,
        Certyfikaty = 2,
        PolaczenieZSerwerem = 3,
        ZgodnoscWersji = 4
    }
}
