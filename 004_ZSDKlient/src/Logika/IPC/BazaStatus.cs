namespace ZSDKlient.Logika.IPC
{
    /// <summary>
    /// Wynik sprawdzenia polaczenia z baza danych.
    /// </summary>
    public enum BazaStatus
    {
        OdpowiedzPolaczenieZBaza,
        OdbpowiedzPolaczenieZBazaNieudane,
        ZatrzymanaLubNieinstalowany
    }
}
