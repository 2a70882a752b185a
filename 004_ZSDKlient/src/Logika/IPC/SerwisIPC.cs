/*
 * Implements the panel contract on top of the singleton Klient. Panels that call Rejestruj are
 * kept in one static list shared by all sessions. The static Wyslij methods push log entries,
 * server status and agent replies to every panel on that list, while per-request answers go only
 * to the caller's callback. Operations may run concurrently, so every access to the list takes its
 * lock.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Wspolny.Komunikaty;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.Wersja;
using ZSDKlient.Logika.KlientKomunikacyjny;

namespace ZSDKlient.Logika.IPC
{
    /// <summary>
    /// Usluga IPC dla panelu administratora. Zarejestrowane panele dostaja wpisy dziennika, status
    /// serwera i odpowiedzi agenta przez swoj kanal zwrotny; martwy kanal jest usuwany.
    /// </summary>
    [ServiceBehavior(ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class SerwisIPC : IWCFIPC
    {
        /// <summary>
        /// Static, so registrations outlive any one service instance. A panel stays on the list
        /// until it unregisters or a send to it fails.
        /// </summary>
        private static readonly List<IWCFIPCCallback> fPanele = new List<IWCFIPCCallback>();

        private static IWCFIPCCallback Wywolujacy
        {
            // Valid only inside a service operation, where OperationContext.Current is set, so the
            // static senders cannot use it.
            get { return OperationContext.Current.GetCallbackChannel<IWCFIPCCallback>(); }
        }

        /// <summary>
        /// Wysyla do kazdego zarejestrowanego panelu; panel, ktory nie odbiera, jest wyrejestrowany.
        /// </summary>
        private static void WyslijDoPaneli(Action<IWCFIPCCallback> aWyslij)
        {
            IWCFIPCCallback[] panele;
            // Sends from a snapshot taken under the lock, so a slow or hanging panel does not hold
            // the lock and other panels can still register meanwhile.
            lock (fPanele)
                panele = fPanele.ToArray();
            foreach (IWCFIPCCallback panel in panele)
            {
                try
                {
                    aWyslij(panel);
                }
                catch (Exception)
                {
                    // Any exception, such as a timeout or a closed channel, drops that panel,
                    // which must call Rejestruj again to get further messages.
                    lock (fPanele)
                        fPanele.Remove(panel);
                }
            }
        }

        public static void WyslijInfoDoGUI(ZdarzenieDziennika aInfo)
        {
            WyslijDoPaneli(p => p.InfoDziennikaDoGUI(aInfo));
        }

        public static void WyslijSerwerStatusDoGUI(SerwerStatus aStatus)
        {
            WyslijDoPaneli(p => p.SerwerStatusDoGUI(aStatus));
        }

        public static void WyslijOdpowiedzAgentaDoGUI(BazowyKomunikat aOdpowiedz)
        {
            if (aOdpowiedz is AgentPingOdpowiedz)
                WyslijDoPaneli(p => p.AgentPingDoGUI((AgentPingOdpowiedz)aOdpowiedz));
            else
                WyslijDoPaneli(p => p.AgentRaportDiagnDoGUI((AgentRaportDiagnostycznyOdpowiedz)aOdpowiedz));
        }

        public void Rejestruj()
        {
            lock (fPanele)
            {
                // Contains prevents a panel that registers twice from receiving every message
                // twice.
                if (!fPanele.Contains(Wywolujacy))
                    fPanele.Add(Wywolujacy);
            }
        }

        public void Wyrejestruj()
        {
            lock (fPanele)
                fPanele.Remove(Wywolujacy);
        }

        public void OdswiezKonfiguracje()
        {
            Klient.DajInstancje().OdswiezKonfiguracje();
        }

        public void RaportDiagnostyczny(Guid aIDWywolania)
        {
            WyslijZapytanie(new AgentRaportDiagnostycznyZapytanie { IdWywolania = aIDWywolania.ToString(), PierwotnyKlient = PierwotnyKlient.Klient }, null);
        }

        public bool SerwerPing(out string avOdpowiedz, out string avWersja, out bool CzySerwerDopuszczaPS)
        {
            return Klient.DajInstancje().Polaczenie.Ping(Polaczenie.AdresSerwera, out avOdpowiedz, out avWersja, out CzySerwerDopuszczaPS);
        }

        public bool SerwerPingNowePolaczenie(out string avOdpowiedz, out string avWersja, string aAdresSerwera, bool aWymagaProxy, string aAdresSerweraProxy, string aProxyLogin, string aProxyHaslo)
        {
            Polaczenie polaczenie = new Polaczenie { WymagaProxy = aWymagaProxy, AdresSerweraProxy = aAdresSerweraProxy, ProxyLogin = aProxyLogin, ProxyHaslo = aProxyHaslo };
            bool dopuszcza;
            // Uses a throwaway Polaczenie, so the client's live connection settings stay
            // unchanged; the PS flag is discarded.
            return polaczenie.Ping(aAdresSerwera, out avOdpowiedz, out avWersja, out dopuszcza);
        }

        public void AgentPing(Guid aIdWywolania)
        {
            AgentPingNowePolaczenie(aIdWywolania, null);
        }

        public void AgentPingNowePolaczenie(Guid aIDWywolania, string aSciezkaKatalWym)
        {
            WyslijZapytanie(new AgentPingZapytanie { IdWywolania = aIDWywolania.ToString(), PierwotnyKlient = PierwotnyKlient.Klient }, aSciezkaKatalWym);
        }

        /// <summary>
        /// Katalog, do ktorego nie mozna zapisac, konczy sie bledem KlientKomunikatException.
        /// </summary>
        private static void WyslijZapytanie(BazowyKomunikat aZapytanie, string aSciezkaKatalWym)
        {
            try
            {
                Klient.DajInstancje().WyslijZapytanie(aZapytanie, aSciezkaKatalWym);
            }
            catch (Exception ex)
            {
                // Wraps any failure, for example a directory that cannot be written, in the fault
                // the contract declares, so the panel receives the message text.
                throw new FaultException<KlientKomunikatException>(new KlientKomunikatException { Komunikat = ex.Message }, ex.Message);
            }
        }

        public void SprawdzTerazSerwer()
        {
            Klient.DajInstancje().SprawdzSerwer();
        }

        public void SprawdzTerazBaze(KonfiguracjaAgent aNowaKonfiguracja)
        {
            // Answers only the calling panel, within the request, with the result of testing the
            // proposed settings; the connection in use is left as it is.
            Wywolujacy.BazaStatusDoGUI(Klient.SprawdzBaze(aNowaKonfiguracja) ? BazaStatus.OdpowiedzPolaczenieZBaza : BazaStatus.OdbpowiedzPolaczenieZBazaNieudane);
        }

        public void SprawdzWersjeSrodowiskaKlienckiego()
        {
            Wywolujacy.WersjaSrodowiskaKlienckiegoDoGUI(KontrolaWersji.DajWersjePlikowSrodowiska());
        }

        public void SprawdzMitariaIDZSA()
        {
            Wywolujacy.MitariaIDZSADoGUI(Klient.DajInstancje().DajMitariaIDZSA());
        }
    }
}
