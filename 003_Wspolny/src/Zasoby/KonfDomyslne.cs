namespace Wspolny.Zasoby
{
    /// <summary>
    /// Wartosci domyslne konfiguracji.
    /// </summary>
    public static class KonfDomyslne
    {
        /// <summary>
        /// Interwal ponownego odczytu konfiguracji przez usluge [s].
        /// </summary>
        public const string KonfigUslugaInterCheckParams = "60";
        /// <summary>
        /// Pliki aplikacji (oddzielone ';'), z ktorych najwyzsza wersja pliku jest wersja srodowiska.
        /// </summary>
        public const string KonfigPlikiAplikacji = "ZSDUsluga.exe;PanelAdmin.exe;ZSDKlient.dll;Wspolny.dll";
        public const string KonfiguracjaOracleNazwa = "127.0.0.1";
        public const string KonfiguracjaOracleSchemat = "APTEKA";
        public const string KonfiguracjaOracleUser = "apteka";
        public const string KonfiguracjaOracleHaslo = "";
    }
}
