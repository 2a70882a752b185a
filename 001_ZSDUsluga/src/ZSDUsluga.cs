/*
 * Runs the communication client inside a Windows service. OnStart opens a WCF host for the IPC
 * service, forwards client log entries to the GUI through it, copies configuration into the
 * connection and client settings, then starts the client. A startup failure is logged after a
 * delay on a background thread, which then stops the service. OnStop stops the client if it exists
 * and closes the host.
 */
using Wspolny;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Zasoby;
using ZSDKlient.Logika.IPC;
using ZSDKlient.Logika.KlientKomunikacyjny;
using System.ServiceModel;
using System;
using System.ServiceProcess;
using System.ComponentModel;
using System.Threading;

namespace ZSDUsluga
{
    public partial class ZSDUsluga : DebugowalnaUsluga
    {
        public ZSDUsluga()
        {
            this.InitializeComponent();
        }

        private ServiceHost fHost;
        private Klient fKlient;
        private DziennikZdarzenKlientaKom fDziennikKlienta;

        protected override void OnStart(string[] args)
        {
            // The host is opened before the try block, so a failure here leaves OnStart with an
            // exception instead of reaching the catch below.
            fHost = new ServiceHost(typeof(SerwisIPC));
            fHost.Open();

            try
            {
                fDziennikKlienta = ManagerDziennikow.DajDziennikKlienta();
                // Each client log entry raised for the GUI is passed on through the IPC service.
                fDziennikKlienta.ZapisywaczKlientKomGUI.OnWyslijInfoDoGUI += ZapisywaczKlientKomGUI_OnWyslijInfoDoGUI;
                var _manager = ManagerKonfiguracji.DajInstancje();
                _manager.OdczytajKonfiguracje();
                fKlient = Klient.DajInstancje();
                Polaczenie.AdresSerwera = _manager.KonfigUsluga.AdresSerwera;
                Polaczenie.UrlSerwisuGrup = _manager.KonfigUsluga.UrlSerwisuGrup;

                // bool.Parse and int.Parse throw FormatException on missing or malformed values,
                // which sends control to the catch block.
                fKlient.Polaczenie.WymagaProxy = bool.Parse(_manager.KonfigUsluga.WymagaProxy);
                fKlient.Polaczenie.AdresSerweraProxy = _manager.KonfigUsluga.AdresSerweraProxy;
                fKlient.Polaczenie.ProxyLogin = _manager.KonfigUsluga.LoginProxy;
                fKlient.Polaczenie.ProxyHaslo = _manager.KonfigUsluga.HasloProxy;

                fKlient.InterOdpytKatalWym = int.Parse(_manager.KonfigUsluga.InterOdpytKatalWym);
                fKlient.InterOdpytSerwer = int.Parse(_manager.KonfigUsluga.InterOdpytSerwer);
                // A null or empty InterCheckParams falls back to the default held in KonfDomyslne.
                fKlient.InterCheckParams = int.Parse(string.IsNullOrEmpty(_manager.KonfigUsluga.InterCheckParams) ? KonfDomyslne.KonfigUslugaInterCheckParams : _manager.KonfigUsluga.InterCheckParams);
                
                fKlient.SciezkaKatalWym = _manager.KonfigUsluga.SciezkaKatalWym;
                fKlient.DziennikKlienta = fDziennikKlienta;
                fKlient.Uruchom();

                log4net.LogManager.GetLogger("NHibernate.SQL");
            }
            catch (Exception e)
            {
                // The error is logged and Stop is called on a worker thread after a 3000 ms pause,
                // so OnStart returns first.
                BackgroundWorker backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += delegate (object senderDelegate, DoWorkEventArgs ex)
                {
                    Thread.Sleep(3000);
                    fDziennikKlienta.Dodaj(TypZdarzeniaLog.Blad, 0, e.Message);
                    fDziennikKlienta.Dodaj(TypZdarzeniaLog.Blad, 0, string.Format("Lokalizacja: {0}", e.StackTrace));                    
                    this.Stop();
                };
                backgroundWorker.RunWorkerAsync();
                return;
            }
        }

        private void ZapisywaczKlientKomGUI_OnWyslijInfoDoGUI(ZdarzenieDziennika args)
        {
            SerwisIPC.WyslijInfoDoGUI(args);
        }
        
        protected override void OnStop()
        {
            if (fKlient != null)
            {
                fKlient.Zatrzymaj();                
            }
            // fKlient can still be null here if startup failed before Klient.DajInstancje
            // returned.
            fHost.Close();
        }


    }
}
