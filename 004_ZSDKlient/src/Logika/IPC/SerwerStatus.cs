namespace ZSDKlient.Logika.IPC
{
    /// <summary>
    /// Wynik sprawdzenia polaczenia z serwerem.
    /// </summary>
    public enum SerwerStatus
    {
        Nieznane,
        Udane,
        Nieudane,
        NiePrzetwarzaZSA
    }
}
