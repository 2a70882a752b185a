/*
 * Collects the Polish messages the administration panel shows as public string constants in one
 * static class, covering status, error and hint texts for service control and each diagnostic
 * check. Because they are const, their values are copied into every assembly that reads them at
 * compile time, so a changed text only appears in callers after those are rebuilt. Texts
 * containing {0} or {1} are composite format strings and must go through string.Format with the
 * matching number of arguments; the rest are used as they stand or concatenated.
 */
namespace PanelAdmin.Logika
{
    public static class Teksty
    {
        public const string NazwaUslugi = "KS-OmniPharm Klient (ZSA)";
        public const string NajpierwUruchomUsluge = "Najpierw uruchom usługę";
        public const string NajpierwZainstalujUsluge = "Proszę najpierw zainstalować usługę";
        public const string AplikacjaWymagaPelnPraw = "Aplikacja wymaga pełnych praw dostępu";
        public const string UslugaJuzDziala = "Usługa już została uruchomiona";
        public const string TrwaUruchamianie = "Trwa uruchamianie usługi";
        public const string UslugaUruchomionaOK = "Usługa uruchomiona prawidłowo";
        /// <summary>
        /// Ends in a colon and a space, so a reason text can be appended straight after it; the
        /// stop and restart variants below follow the same shape.
        /// </summary>
        public const string ProblemZUruchomieniem = "Problem z uruchomienie usługi: ";
        public const string UsługaJuzZatrzymana = "Usługa już została zatrzymana";
        public const string TrwaZatrzymywanie = "Trwa zatrzymywanie usługi";
        public const string UslugaZatrzymanaOK = "Usługa zatrzymana prawidłowo";
        public const string ProblemZZatrzymaniem = "Problem z zatrzymaniem usługi: ";
        public const string TrwaRestart = "Trwa restartowanie usługi";
        public const string UsługaRestartOK = "Usługa zrestartowana prawidłowo";
        public const string ProblemZRestartem = "Problem z restartem usługi: ";
        public const string AgentNieOdopwiedzialNaPing = "Agent nie odpowiedział w oczekiwanym czasie";
        /// <summary>
        /// The embedded \r\n splits the message over two lines when displayed; removing it joins
        /// both halves into one long line.
        /// </summary>
        public const string AplikacjaUruchomiona = "Nie można uruchomić panelu administracyjnego ponieważ inna instancja \r\npanelu administracyjnego działa już na tym komputerze";
        public const string PrzekroczonyCzasOdpAgent = "Przekroczony czas oczekiwania na odpowiedź";
        public const string TrwaOczekiwanieNaOdp = "Trwa oczekiwanie na odpowiedź...";
        public const string OK = "OK";
        public const string SprawdzanieCzyUslugaInstal = "Sprawdzanie czy usługa zainstalowana";
        public const string BrakInstalUsluga = "Brak zainstalowanej usługi w systemie";
        public const string PZainstalujUsluge = "Zainstaluj usługę";
        public const string SprawdzanieCzyUslugaUruchom = "Sprawdzanie czy usługa uruchomiona";
        public const string UsługaNieuruchomiona = "Usługa nieuruchomiona";
        public const string PUruchomUsluge = "Proszę uruchomić usługę. W tym celu w menu panelu administracyjnego KS-OmniPharm należy wybrać: Narzędzia -> Sterowanie usługą -> Uruchom";
        public const string SprawdzaniePolBaza = "Sprawdzanie czy istnieje prawidłowe połączenie z bazą danych";
        /// <summary>
        /// Composite format with one placeholder: string.Format(WersjaBD, "X") gives "Wersja bazy
        /// danych: X". WersjaApt, CzasOdp, CzasOdpSerwer, WersjaKlienta and WersjaSerwera take a
        /// single argument in the same way.
        /// </summary>
        public const string WersjaBD = "Wersja bazy danych: {0}";
        public const string SprawdzanieOdczytBD = "Sprawdzanie czy można odczytać dane punktu detalicznego";
        /// <summary>
        /// This and several later texts end in a trailing space, so appending another sentence
        /// keeps the words apart; trimming it would run the sentences together.
        /// </summary>
        public const string OdczytBD = "Agent prawidłowo odczytał bazę punktu detalicznego. ";
        public const string NieOdczytalBD = "Agent nieprawidłowo odczytał bazę punktu detalicznego. ";
        public const string WersjaApt = "ID punktu detalicznego: {0}";
        public const string CzasOdp = "Czas odpowiedzi [ms]: {0}";
        public const string PolBDNiepoprawne = "Brak odpowiedzi bazy danych. Nie udało się połączyć z bazą w oczekiwanym czasie. ";
        public const string PPolBDNiepoprawne = "Proszę sprawdzić czy usługa Klienta jest uruchomiona. Proszę sprawdzić czy baza danych jest dostępna i połączenie do niej zostało poprawnie skonfigurowane.";
        /// <summary>
        /// Has exactly the same value as BladWTrakciePolAgent, but they are separate constants, so
        /// editing one leaves the other unchanged.
        /// </summary>
        public const string BladWTrakciePolBD = "Nastąpił błąd w trakcie wysyłania komunikatu diagnostycznego: ";
        public const string PolAgentNiepoprawne = "Brak odpowiedzi agenta. Agent nie odpowiedział w oczekiwanym czasie. ";
        /// <summary>
        /// Texts whose names start with P, like this one, tell the user what to do, while the text
        /// just before them describes the problem found.
        /// </summary>
        public const string PPolAgentNiepoprawne = "Proszę sprawdzić poprawność ścieżki do katalogu wymiany po stronie klienta komunikacyjnego oraz agenta. Proszę sprawdzić uprawnienia dostępu (zapisu) do katalogu wymiany.";
        public const string BladWTrakciePolAgent = "Nastąpił błąd w trakcie wysyłania komunikatu diagnostycznego: ";
        public const string PBladWTrakciePolAgent = "Proszę sprawdzić poprawność ścieżki do katalogu wymiany po stronie klienta komunikacyjnego oraz agenta. Proszę sprawdzić uprawnienia dostępu (zapisu) do katalogu wymiany. ";
        public const string SprawdzanieCert = "Sprawdzanie czy prawidłowo zainstalowano certyfikaty ";
        public const string BrakInstalCertKlient = "Brak zainstalowanego certyfikatu klienta. ";
        public const string PBrakInstalCertKlient = "Proszę zainstalować prawidłowy certyfikat klienta. ";
        public const string InstalWiecejNizJedenCertKlient = "Zainstalowano więcej niż jeden certyfikat klienta. ";
        public const string PInstalWiecejNizJedenCertKlient = "Proszę zainstalować jeden prawidłowy certyfikat klienta oraz usunąć pozostałe. ";
        public const string SprawdzenieZgodLic = "Sprawdzanie czy certyfikaty są zgodne z licencją";
        /// <summary>
        /// Needs two arguments in order: the point number read from the certificate, then the
        /// number read by the agent. For example, string.Format(ZgodLicNiepoprawne, 12, 34) puts 12
        /// in the first sentence and 34 in the second. Passing only one argument makes
        /// string.Format throw a FormatException.
        /// </summary>
        public const string ZgodLicNiepoprawne = "Certyfikat niezgodny z licencją. Certyfikat został wystawiony dla punktu detalicznego numer: {0}. Numer punktu detalicznego odczytany przez agenta: {1}. ";
        public const string PZgodLicNiepoprawne = "Proszę sprawdzić czy zaimportowano aktualny (właściwy) certyfikat. ";
        public const string CertWalidacjaOK = "Certyfikat poprawny pod względem walidacji. ";
        public const string CertWalidacjaNiepoprawna = "Certyfikat niepoprawny pod względem walidacji. ";
        public const string InstalWiecejNizJedenCertSerwer = "Wykryto więcej niż jeden certyfikat serwera. ";
        public const string BrakInstalCertSerwer = "Brak zainstalowanego certyfikatu serwera. ";
        public const string PBrakInstalCertSerwer = "Proszę zainstalować poprawny certyfikat serwera. ";
        public const string BladOdczytLicBrakPol = "Problem odczytu zgodności licencji z uwagi na brak połączenia z bazą danych. Nastąpi wstrzymanie komunikacji z serwerem. ";
        public const string PBladOdczytLicBrakPol = "Proszę prawidłowo skonfigurować połączenie z bazą danych.";
        public const string ImportSerwerCertBlad = "Nie udało się zaimportować błędnego certyfikatu serwera. ";
        public const string ImportKlientCertBlad = "Nie udało się zaimportować błędnego certyfikatu klienta. ";
        public const string SprawdzeniePolSerwer = "Sprawdzanie czy istnieje prawidłowe połączenie z serwerem";
        public const string BrakPolSerwerUsluga = "Brak połączenia z serwerem z uwagi na nieuruchomioną usługę. ";
        /// <summary>
        /// Identical in value to PUruchomUsluge, yet a separate constant, so the two must be edited
        /// together to stay in step.
        /// </summary>
        public const string PBrakPolSerwerUsluga = "Proszę uruchomić usługę. W tym celu w menu panelu administracyjnego KS-OmniPharm należy wybrać: Narzędzia -> Sterowanie usługą -> Uruchom";
        public const string SerwerDopuszczaAptWsieci = "Serwer dopuszcza punkt detaliczny w swojej sieci. ";
        public const string SerwerNiedopuszczaAptWsieci = "Serwer nie dopuszcza punktu detalicznego w swojej sieci. ";
        public const string CzasOdpSerwer = "Czas odpowiedzi serwera [ms]: {0}";
        public const string BrakPolSerwer = "Brak połączenia z serwerem. ";
        /// <summary>
        /// The \r\n sequences put each possible cause on its own dash-prefixed line.
        /// </summary>
        public const string PBrakPolSerwer = "Problem połączenia z serwerem może być spowodowany kilkoma przyczynami: \r\n- Brak połączenia z siecią. \r\n- Wprowadzono błędny adres serwera.";
        public const string SprawdzeniePopKomSerwer = "Sprawdzenie poprawności komunikacji z serwerem";
        public const string PrzetwKomSerwerBrakPolAgent = "Połączenie z serwerem jest prawidłowe. Przetwarzanie komunikatów serwera wstrzymano z uwagi na brak możliwości potwierdzenia zgodności licencji. ";
        public const string PPrzetwKomSerwerBrakPolAgent = "Proszę sprawdzić konfigurację połączenia z bazą danych. ";
        public const string PrzetwKomSerwerNiezgodLic = "Połączenie z serwerem jest prawidłowe jednak z uwagi na błędne certyfikaty (błędna walidacja lub niezgodność licencji) wstrzymano przetwarzanie komunikatów serwera. ";
        public const string PPrzetwKomSerwerNiezgodLic = "Proszę zainstalować właściwe, zgodne z licencją certyfikaty. ";
        public const string SprawdzenieZgodWersjiBD = "Sprawdzanie wersji bazy danych";
        public const string BladOdczytBDBrakPol = "Błąd odczytu wersji bazy danych z uwagi na brak połączenia z bazą danych. ";
        public const string PBladOdczytBDBrakPol = "Proszę prawidłowo skonfigurować połączenie z bazą danych. ";
        public const string WersjaKlienta = "Wersja klienta KS-OmniPharm: {0}";
        public const string WersjaSerwera = "Wersja serwera KS-OmniPharm: {0}";
        /// <summary>
        /// Holds a single dash and no placeholder, unlike the version format texts above it.
        /// </summary>
        public const string PorblemOdczytuNumeruWersji = "-";
        public const string PanelAdminTekst = "Panel administracyjny KS-OmniPharm";
        /// <summary>
        /// Verbatim literal: the @ prefix makes any backslash literal rather than an escape. As
        /// written it contains none, so it stays a single line.
        /// </summary>
        public const string InfoPanelWyjscie = @"(Uwaga: Zamknięcie panelu administracyjnego NIE powoduje zamknięcia klienta komunikacyjnego. Usługa klienta KS-OmniPharm będzie działać nadal)";
        /// <summary>
        /// Uses a bare \n for its line break rather than the \r\n used elsewhere in this class, so
        /// it shows as two lines only where the display treats a bare \n as a break.
        /// </summary>
        public const string ZmianaPolaczeniaZBaza = "Aby zastosować zmiany w połączeniu z bazą danych \nnależy ponownie uruchomić usługę.";
    }
}
