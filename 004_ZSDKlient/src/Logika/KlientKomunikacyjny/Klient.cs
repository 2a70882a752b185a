/*
 * Runs the communication client as one lazily created instance driven by three thread-pool timers:
 * a server ping, a pass over the exchange directory and a periodic reload of the configuration
 * file. Every timer callback goes through Wykonaj, so an exception is logged as an error instead
 * of escaping the timer thread. Query files in the exchange directory, including those
 * WyslijZapytanie writes for panel requests, are answered from the database through the DAOs, and
 * each answer is broadcast to the panels through SerwisIPC. The intervals, SciezkaKatalWym and
 * DziennikKlienta must be set before Uruchom is called. OdswiezKonfiguracje calls Change on the
 * timers that Uruchom creates, so it needs Uruchom to have run first.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using NHibernate.Cfg;
using NHibernate.Connection;
using Wspolny.DAL;
using Wspolny.DAL.DAO;
using Wspolny.DAL.DAO.ZSA;
using Wspolny.DAL.Entities;
using Wspolny.DAL.Entities.ZSA;
using Wspolny.Komunikaty;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.Wersja;
using Wspolny.Pomocnicze;
using ZSDKlient.Logika.IPC;

namespace ZSDKlient.Logika.KlientKomunikacyjny
{
    /// <summary>
    /// Klient komunikacyjny uslugi: sprawdza serwer co InterOdpytSerwer sekund, odpowiada na
    /// zapytania z katalogu wymiany co InterOdpytKatalWym sekund i odczytuje konfiguracje co
    /// InterCheckParams sekund.
    /// </summary>
    public class Klient
    {
        private static readonly Object fBlokada = new Object();
        private static Klient fInstancja;

        /// <summary>
        /// Serialises directory passes between the timer and the work items queued by
        /// WyslijZapytanie, so two passes never read the same file.
        /// </summary>
        private readonly Object fBlokadaKatalogu = new Object();
        private Timer fTimerSerwer;
        private Timer fTimerKatalWym;
        private Timer fTimerKonfiguracja;
        /// <summary>
        /// A snapshot of database type, connection string and NHibernate XML taken in Uruchom. Each
        /// refresh compares against it to detect a change that needs a restart.
        /// </summary>
        private string fPolaczenieBazy;

        private Klient()
        {
            Polaczenie = new Polaczenie();
        }

        public static Klient DajInstancje()
        {
            lock (fBlokada)
            {
                if (fInstancja == null)
                    fInstancja = new Klient();
                return fInstancja;
            }
        }

        public Polaczenie Polaczenie { get; private set; }
        /// <summary>
        /// The three intervals are in seconds; every timer call multiplies them by 1000.
        /// </summary>
        public int InterOdpytKatalWym { get; set; }
        public int InterOdpytSerwer { get; set; }
        public int InterCheckParams { get; set; }
        public string SciezkaKatalWym { get; set; }
        public DziennikZdarzenKlientaKom DziennikKlienta { get; set; }

        /// <summary>
        /// Ostatnia wersja, ktora podal serwer.
        /// </summary>
        public string WersjaSerwera { get; private set; }

        public void Uruchom()
        {
            KonfiguracjaAgent agent = ManagerKonfiguracji.DajInstancje().KonfigUsluga.KonfigAgent;
            // The NHibernate settings are static and are set only here. Later configuration
            // refreshes leave them alone, which is why a database change needs a restart.
            NHibernateHelper.TypBazy = agent.TypBazyDanych;
            NHibernateHelper.ConnectionString = agent.KonfiguracjaPolaczenia.ConnectionString;
            NHibernateHelper.KonfiguracjaXml = agent.KonfiguracjaPolaczenia.NHibernateCfgXml;
            NHibernateHelper.KonfiguracjaInline = true;
            fPolaczenieBazy = DajPolaczenieBazy(agent);

            // The server and directory timers fire at once with due time 0. The configuration
            // timer waits one full interval before its first reload.
            fTimerSerwer = new Timer(delegate { Wykonaj(SprawdzSerwer); }, null, 0, InterOdpytSerwer * 1000);
            fTimerKatalWym = new Timer(delegate { Wykonaj(() => PrzetworzKatalog(SciezkaKatalWym)); }, null, 0, InterOdpytKatalWym * 1000);
            fTimerKonfiguracja = new Timer(delegate { Wykonaj(OdswiezKonfiguracje); }, null, InterCheckParams * 1000, InterCheckParams * 1000);
            DziennikKlienta.DodajFormat(TypZdarzeniaLog.Informacja, 0, "Klient uruchomiony (serwer: {0}, katalog wymiany: {1}).", Polaczenie.AdresSerwera, SciezkaKatalWym);
        }

        public void Zatrzymaj()
        {
            // Po nieudanym starcie uslugi klient moze nie byc uruchomiony.
            foreach (Timer timer in new[] { fTimerSerwer, fTimerKatalWym, fTimerKonfiguracja })
                timer?.Dispose();
            DziennikKlienta?.Dodaj(TypZdarzeniaLog.Informacja, 0, "Klient zatrzymany.");
        }

        /// <summary>
        /// Timer callbacks and queued work run on thread-pool threads, where an unhandled exception
        /// would end the process. Logging the exception as Blad with code 0 keeps the service and
        /// its timers running.
        /// </summary>
        private void Wykonaj(Action aPraca)
        {
            try
            {
                aPraca();
            }
            catch (Exception ex)
            {
                DziennikKlienta.Dodaj(TypZdarzeniaLog.Blad, 0, ex.Message);
            }
        }

        /// <summary>
        /// Ping serwera z biezacymi ustawieniami; status trafia do paneli i dziennika.
        /// </summary>
        public void SprawdzSerwer()
        {
            string odpowiedz, wersja;
            bool dopuszcza;
            bool udane = Polaczenie.Ping(Polaczenie.AdresSerwera, out odpowiedz, out wersja, out dopuszcza);
            // The version is kept only after a successful ping, so a failed ping leaves the last
            // known version for diagnostic replies.
            if (udane)
                WersjaSerwera = wersja;
            // Udane needs both a successful ping and the server's consent flag. For example, a
            // reachable server whose dopuszcza is false is reported as Nieudane and logged as a
            // warning.
            SerwerStatus status = udane && dopuszcza ? SerwerStatus.Udane : SerwerStatus.Nieudane;
            DziennikKlienta.DodajFormat(status == SerwerStatus.Udane ? TypZdarzeniaLog.Informacja : TypZdarzeniaLog.Ostrzezenie, 0,
                "Serwer {0}: {1} ({2}).", Polaczenie.AdresSerwera, odpowiedz, status);
            SerwisIPC.WyslijSerwerStatusDoGUI(status);
        }

        /// <summary>
        /// Odczytuje plik konfiguracji i stosuje go w kliencie i dzienniku. Zmienione polaczenie z
        /// baza nie moze byc zastosowane w trakcie pracy: wtedy wyjatek (wymagany restart uslugi).
        /// </summary>
        public void OdswiezKonfiguracje()
        {
            ManagerKonfiguracji manager = ManagerKonfiguracji.DajInstancje();
            // Reloads the file first and only then fetches KonfigUsluga, because the reload
            // replaces the configuration object.
            manager.OdczytajKonfiguracje();
            KonfiguracjaUsluga konfig = manager.KonfigUsluga;
            Polaczenie.AdresSerwera = konfig.AdresSerwera;
            Polaczenie.UrlSerwisuGrup = konfig.UrlSerwisuGrup;
            // bool.Parse and the int.Parse calls below throw on malformed values. Settings
            // assigned before the failing one stay applied, and the rest are skipped.
            Polaczenie.WymagaProxy = bool.Parse(konfig.WymagaProxy);
            Polaczenie.AdresSerweraProxy = konfig.AdresSerweraProxy;
            Polaczenie.ProxyLogin = konfig.LoginProxy;
            Polaczenie.ProxyHaslo = konfig.HasloProxy;
            InterOdpytKatalWym = int.Parse(konfig.InterOdpytKatalWym);
            InterOdpytSerwer = int.Parse(konfig.InterOdpytSerwer);
            // An empty InterCheckParams keeps the previous interval instead of failing.
            if (!string.IsNullOrEmpty(konfig.InterCheckParams))
                InterCheckParams = int.Parse(konfig.InterCheckParams);
            SciezkaKatalWym = konfig.SciezkaKatalWym;
            DziennikKlienta.OdczytajKonfiguracje();
            // Change restarts each timer, so after a refresh the next server check and directory
            // pass come one full interval later.
            fTimerSerwer.Change(InterOdpytSerwer * 1000, InterOdpytSerwer * 1000);
            fTimerKatalWym.Change(InterOdpytKatalWym * 1000, InterOdpytKatalWym * 1000);
            fTimerKonfiguracja.Change(InterCheckParams * 1000, InterCheckParams * 1000);
            DziennikKlienta.Dodaj(TypZdarzeniaLog.Debug, 0, "Odczytano konfigurację.");

            // Checked last, so all other settings are already applied when it throws.
            // fPolaczenieBazy is not updated, so every later refresh throws again until the
            // service restarts.
            if (DajPolaczenieBazy(konfig.KonfigAgent) != fPolaczenieBazy)
                throw new InvalidOperationException("Zmiana połączenia z bazą danych wymaga restartu usługi.");
        }

        /// <summary>
        /// Joins type, connection string and XML with a vertical bar; for example, type T, string
        /// cs and XML x give "T|cs|x". A missing agent or connection section gives null, and null
        /// compares equal to another null.
        /// </summary>
        private static string DajPolaczenieBazy(KonfiguracjaAgent aAgent)
        {
            return aAgent == null || aAgent.KonfiguracjaPolaczenia == null ? null
                : string.Join("|", aAgent.TypBazyDanych, aAgent.KonfiguracjaPolaczenia.ConnectionString, aAgent.KonfiguracjaPolaczenia.NHibernateCfgXml);
        }

        /// <summary>
        /// Zapisuje zapytanie do katalogu wymiany (domyslnie SciezkaKatalWym) i od razu go odczytuje.
        /// </summary>
        public void WyslijZapytanie(BazowyKomunikat aZapytanie, string aSciezkaKatalWym)
        {
            string katalog = string.IsNullOrEmpty(aSciezkaKatalWym) ? SciezkaKatalWym : aSciezkaKatalWym;
            // The file name is the call id plus .xml, so a repeated id overwrites an earlier query
            // that is still waiting. A write failure propagates to the caller.
            File.WriteAllText(Path.Combine(katalog, aZapytanie.IdWywolania + ".xml"), SerializacjaXML.Serializuj(aZapytanie));
            // Processing is queued instead of run inline, so the IPC call returns before the
            // database is queried. The reply reaches panels through the broadcast.
            ThreadPool.QueueUserWorkItem(delegate { Wykonaj(() => PrzetworzKatalog(katalog)); });
        }

        /// <summary>
        /// Odpowiada na kazde zapytanie z katalogu i usuwa jego plik. Plik bez znanego zapytania
        /// daje AgentNieznanyKomunikat i ostrzezenie w dzienniku.
        /// </summary>
        private void PrzetworzKatalog(string aKatalog)
        {
            lock (fBlokadaKatalogu)
            {
                // Takes every file in the directory, not only .xml ones.
                foreach (string plik in Directory.GetFiles(aKatalog))
                {
                    string tresc = File.ReadAllText(plik);
                    // The file is deleted before parsing, so a file that cannot be parsed is
                    // dropped after one warning and never retried.
                    File.Delete(plik);
                    BazowyKomunikat zapytanie = null;
                    try
                    {
                        // The type is chosen by the root element name, which matches the class
                        // name because Serializuj writes the runtime type.
                        switch (DajNazweKomunikatu(tresc))
                        {
                            case "AgentPingZapytanie":
                                zapytanie = SerializacjaXML.Odserializuj<AgentPingZapytanie>(tresc);
                                break;
                            case "AgentRaportDiagnostycznyZapytanie":
                                zapytanie = SerializacjaXML.Odserializuj<AgentRaportDiagnostycznyZapytanie>(tresc);
                                break;
                        }
                    }
                    catch (Exception)
                    { }
                    // Malformed XML, an unknown root element and a failed deserialization all end
                    // up here.
                    if (zapytanie == null)
                    {
                        AgentNieznanyKomunikat nieznany = new AgentNieznanyKomunikat(tresc);
                        DziennikKlienta.DodajFormat(TypZdarzeniaLog.Ostrzezenie, 0, "Nieznany komunikat w katalogu wymiany: {0} (IdWywolania: {1}).", Path.GetFileName(plik), nieznany.IdWywolaniaBlednegoKomunikatu);
                        continue;
                    }
                    DziennikKlienta.DodajFormat(TypZdarzeniaLog.Debug, 0, "Zapytanie {0} ({1}).", zapytanie.GetType().Name, zapytanie.IdWywolania);
                    // A database error in Odpowiedz ends the whole pass. Files not yet read stay
                    // in place for the next pass.
                    SerwisIPC.WyslijOdpowiedzAgentaDoGUI(Odpowiedz(zapytanie));
                }
            }
        }

        /// <summary>
        /// MoveToContent skips the declaration, comments and whitespace to reach the root element.
        /// Malformed text throws, and the caller treats that as an unknown message.
        /// </summary>
        private static string DajNazweKomunikatu(string aTresc)
        {
            using (XmlReader czytnik = XmlReader.Create(new StringReader(aTresc)))
            {
                czytnik.MoveToContent();
                return czytnik.LocalName;
            }
        }

        private BazowyKomunikat Odpowiedz(BazowyKomunikat aZapytanie)
        {
            int idPD;
            string wersjaBazy;
            KonfiguracjaUsluga konfig = ManagerKonfiguracji.DajInstancje().KonfigUsluga;
            // TrybPracyZSA picks where the id and database version come from: the ZSA info row or
            // the retail point info. Any value other than true or false throws.
            if (bool.Parse(konfig.TrybPracyZSA))
            {
                using (DAOInfoZSA dao = new DAOInfoZSA())
                {
                    EInfoZSA info = dao.DajInfo();
                    idPD = info.ID;
                    wersjaBazy = info.WersjaBazy;
                }
            }
            else
            {
                using (DAOInfoPunktuDetalicznego dao = new DAOInfoPunktuDetalicznego())
                {
                    EInfoPunktuDetalicznego info = dao.DajInfo();
                    idPD = info.Id;
                    wersjaBazy = info.WersjaBazyAOW;
                }
            }
            // Every query that is not a ping is answered with a full diagnostic report, which adds
            // the client and server versions and the database type.
            if (aZapytanie is AgentPingZapytanie)
                return new AgentPingOdpowiedz { IdWywolania = aZapytanie.IdWywolania, PierwotnyKlient = aZapytanie.PierwotnyKlient, IdPD = idPD, WersjaBazy = wersjaBazy };
            return new AgentRaportDiagnostycznyOdpowiedz
            {
                IdWywolania = aZapytanie.IdWywolania,
                PierwotnyKlient = aZapytanie.PierwotnyKlient,
                IdPD = idPD,
                WersjaBazy = wersjaBazy,
                WersjaAgenta = KontrolaWersji.DajWersjeKlienta(),
                WersjaSerwera = WersjaSerwera,
                TypBazyDanych = konfig.KonfigAgent.TypBazyDanych.ToString()
            };
        }

        /// <summary>
        /// Identyfikator ZSA z bazy (wiersz centrali), -1 gdy nie da sie go odczytac.
        /// </summary>
        public int DajMitariaIDZSA()
        {
            try
            {
                using (DAOInfoZSA dao = new DAOInfoZSA())
                {
                    EInfoZSA info = dao.DajInfo();
                    // A missing row also gives -1, so only the log tells it apart from a read
                    // error.
                    return info == null ? -1 : info.ID;
                }
            }
            catch (Exception ex)
            {
                DziennikKlienta.Dodaj(TypZdarzeniaLog.Blad, 0, ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// Proba polaczenia z podanymi ustawieniami (nie biezacymi i bez ich zmiany), w czasie
        /// CzasOczekiwaniaNaPolaczenie.
        /// </summary>
        public static bool SprawdzBaze(KonfiguracjaAgent aKonfiguracja)
        {
            // Without connection settings there is nothing to test, so false is returned without
            // starting a task.
            if (aKonfiguracja == null || aKonfiguracja.KonfiguracjaPolaczenia == null)
                return false;
            Task<bool> proba = Task.Run(() =>
            {
                Configuration cfg = new Configuration();
                // Leading newlines, spaces and tabs are trimmed because the XML reader rejects
                // anything before an XML declaration.
                cfg.Configure(XmlReader.Create(new StringReader(aKonfiguracja.KonfiguracjaPolaczenia.NHibernateCfgXml.TrimStart('\n', ' ', '\t'))));
                // The connection string from the tested settings overrides any connection string
                // in the XML.
                cfg.SetProperty("connection.connection_string", aKonfiguracja.KonfiguracjaPolaczenia.ConnectionString);
                using (IConnectionProvider dostawca = ConnectionProviderFactory.NewConnectionProvider(cfg.Properties))
                using (dostawca.GetConnection())
                    return true;
            });
            try
            {
                // On timeout Wait returns false and Result is never read, but the attempt keeps
                // running in the background. A faulted task makes Wait throw AggregateException,
                // which the catch below turns into false.
                return proba.Wait(aKonfiguracja.CzasOczekiwaniaNaPolaczenie) && proba.Result;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
