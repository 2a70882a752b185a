using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Transactions;
using System.Xml.Linq;
using PanelAdmin.SerwisIPC;
using Wspolny.Komunikaty;
using Wspolny.Logika.DziennikiZdarzen;
using ZSDKlient.Logika.IPC;

namespace Testy
{
    /// <summary>
    /// Usluga uruchomiona przez mono-service z kopii katalogu ZSDUsluga.exe, z serwerem zastepczym
    /// (stubs/serwer) na porcie 8781, ktory dopuszcza klienta 1 i podaje wersje 3.2.1.
    /// </summary>
    public class UslugaTestowa : IDisposable
    {
        public const string cAdresSerwera = "http://127.0.0.1:8781/";
        public static readonly string KatalogRepo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
        private Process fSerwer;
        private Process fUsluga;

        public string Katalog { get; } = Path.Combine(Path.GetTempPath(), "zsd-test-" + Guid.NewGuid().ToString("N"));
        public string KatalogWymiany => Path.Combine(Katalog, "KatalogWymiany");
        public string PlikLogu => Path.Combine(Katalog, "ZSDUsluga.log");
        public string PlikKonfiguracji => Path.Combine(Katalog, "Konfiguracja.xml");

        public UslugaTestowa()
        {
            string konfiguracja = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            string katalogUslugi = Path.Combine(KatalogRepo, "001_ZSDUsluga", "bin", konfiguracja, "net48");
            Directory.CreateDirectory(KatalogWymiany);
            foreach (string plik in Directory.GetFiles(katalogUslugi))
                File.Copy(plik, Path.Combine(Katalog, Path.GetFileName(plik)));
            ZmienKonfiguracje(u =>
            {
                u.Element("AdresSerwera").Value = cAdresSerwera;
                u.Element("SciezkaKatalWym").Value = KatalogWymiany;
                u.Element("SciezkaPlikTekst").Value = PlikLogu;
                u.Element("PoziomLogDziennik").Value = "Debug";
            });
            fSerwer = Process.Start(new ProcessStartInfo("python3", "stubs/serwer/serwer.py 8781 1 3.2.1") { WorkingDirectory = KatalogRepo, UseShellExecute = false });
        }

        public void ZmienKonfiguracje(Action<XElement> aZmiana)
        {
            XDocument dokument = XDocument.Load(PlikKonfiguracji);
            aZmiana(dokument.Root.Element("KonfigUsluga"));
            dokument.Save(PlikKonfiguracji);
        }

        public void Uruchom()
        {
            var start = new ProcessStartInfo("mono-service", $"-d:{Katalog} -l:{Katalog}/usluga.lock --no-daemon ZSDUsluga.exe") { WorkingDirectory = Katalog, UseShellExecute = false };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            fUsluga = Process.Start(start);
            Czekaj(() => PortOtwarty, "port 8731");
        }

        public static bool PortOtwarty
        {
            get { try { using (new TcpClient("127.0.0.1", 8731)) return true; } catch (SocketException) { return false; } }
        }

        /// <summary>
        /// Konczy usluge przez pid z pliku blokady, jak README (wykonuje OnStop).
        /// mono-service obsluguje SIGTERM dopiero po powrocie z OnStart; wczesniejszy kill konczy
        /// proces bez OnStop, wiec najpierw czeka, az SigCgt w /proc/pid/status ma bit SIGTERM (0x4000).
        /// </summary>
        public void Zatrzymaj()
        {
            if (fUsluga == null || fUsluga.HasExited) return;
            string pid = File.ReadAllText(Path.Combine(Katalog, "usluga.lock")).Trim();
            Czekaj(() => (Convert.ToUInt64(File.ReadAllLines($"/proc/{pid}/status").First(l => l.StartsWith("SigCgt:")).Substring(7).Trim(), 16) & 0x4000) != 0, "obsluga SIGTERM");
            Process.Start("kill", pid).WaitForExit();
            fUsluga.WaitForExit(20000);
        }

        public string Log => File.Exists(PlikLogu) ? File.ReadAllText(PlikLogu) : "";

        public static void Czekaj(Func<bool> aWarunek, string aCo, int aSekundy = 20)
        {
            for (DateTime koniec = DateTime.Now.AddSeconds(aSekundy); !aWarunek(); Thread.Sleep(100))
            {
                if (DateTime.Now > koniec)
                    throw new TimeoutException("Brak: " + aCo);
            }
        }

        public void Dispose()
        {
            Zatrzymaj();
            if (!fSerwer.HasExited) fSerwer.Kill();
            Directory.Delete(Katalog, true);
        }
    }

    /// <summary>
    /// Kanal zwrotny panelu: zbiera wszystko, co usluga przysyla.
    /// </summary>
    [CallbackBehavior(UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class OdbiorcaPanelu : WCFIPCCallback
    {
        public readonly ConcurrentQueue<object> Odebrane = new ConcurrentQueue<object>();

        public T Czekaj<T>(Func<T, bool> aWarunek)
        {
            T wynik = default(T);
            UslugaTestowa.Czekaj(() => { wynik = Odebrane.OfType<T>().FirstOrDefault(aWarunek); return wynik != null; }, typeof(T).Name);
            return wynik;
        }

        /// <summary>
        /// Klienta konczy Abort: Close kanalu net.tcp pod Mono czeka do uplywu limitu czasu (blad Mono).
        /// Punkt koncowy jak w App.config panelu; Mono nie odczyta go z konfiguracji, bo szukajac
        /// kontraktu laduje wszystkie typy PanelAdmin.exe, a WPF pod Mono nie ma.
        /// Otwarcie kanalu pod Mono zostawia na watku transakcje otoczenia, do ktorej dolaczylyby
        /// pozniejsze sesje bazy testow na tym watku (blokady do konca przebiegu), wiec jest zdejmowana.
        /// </summary>
        public WCFIPCClient Klient()
        {
            var klient = new WCFIPCClient(new InstanceContext(this), new NetTcpBinding(SecurityMode.None), new EndpointAddress("net.tcp://127.0.0.1:8731/SerwisIPC"));
            klient.Open();
            Transaction.Current = null;
            return klient;
        }

        public void SerwerStatusDoGUI(SerwerStatus aTest) { Odebrane.Enqueue(aTest); }
        public void BazaStatusDoGUI(BazaStatus aTest) { Odebrane.Enqueue(aTest); }
        public void InfoDziennikaDoGUI(ZdarzenieDziennika aInfo) { Odebrane.Enqueue(aInfo); }
        public void AgentPingDoGUI(AgentPingOdpowiedz aAgentPing) { Odebrane.Enqueue(aAgentPing); }
        public void AgentRaportDiagnDoGUI(AgentRaportDiagnostycznyOdpowiedz aAgentRaportDiagn) { Odebrane.Enqueue(aAgentRaportDiagn); }
        public void WersjaSrodowiskaKlienckiegoDoGUI(WersjaPlikowSrodowiska aWersjaSrodowiska) { Odebrane.Enqueue(aWersjaSrodowiska); }
        public void MitariaIDZSADoGUI(int aMitariaID) { Odebrane.Enqueue(aMitariaID); }
        public void ZmianaKonfiguracjiDoGUI(KeyValuePair<string, object> aZmianaKonfiguracji) { Odebrane.Enqueue(aZmianaKonfiguracji); }
    }
}
