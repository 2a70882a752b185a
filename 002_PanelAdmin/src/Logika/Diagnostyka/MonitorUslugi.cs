/*
 * Watches the Windows service named by Teksty.NazwaUslugi through one shared monitor object.
 * WlaczMonitorUslugi starts a thread that polls the service every InterwalOdpytywania
 * milliseconds. It raises OnUslugaStatusChange when the state moves between running and stopped,
 * and also on every poll where the service cannot be queried. WylaczMonitorUslugi clears the run
 * flag and waits for the thread to signal its end, after which the monitor can be started again.
 * The Status property queries the service directly, without the thread.
 */
using System;
using System.ServiceProcess;
using System.Threading;

namespace PanelAdmin.Logika.Diagnostyka
{
    public class MonitorUslugi
    {
        public delegate void UslugaStatusHandler(Object sender, MonitorUslugaArgs args);
        public event UslugaStatusHandler OnUslugaStatusChange;

        /// <summary>
        /// Polling period in milliseconds. The loop reads it on each pass, so a change made through
        /// InterwalOdpytywania applies from the next sleep.
        /// </summary>
        private int fInterwalOdpytywania = 1000;
        /// <summary>
        /// Last state reported to listeners. The loop starts it at Stopped, so a service that is
        /// already running yields an Uruchomiona event on the first poll, while a stopped one
        /// yields none.
        /// </summary>
        private ServiceControllerStatus fZapamietanyStatus;
        private Thread fWatek;
        /// <summary>
        /// Signalled by the polling thread as its last step; WylaczMonitorUslugi waits on it and
        /// then resets it for the next start.
        /// </summary>
        private AutoResetEvent fWatekKoniec = new AutoResetEvent(false);
        private Boolean fUruchom = true;
        private MonitorUslugaArgs args;
        private static MonitorUslugi fInstancja;
        private static readonly Object fBlokada = new Object();


        private MonitorUslugi()
        {

        }

        public int InterwalOdpytywania
        {
            get { return fInterwalOdpytywania; }
            set { fInterwalOdpytywania = value; }
        }

        /// <summary>
        /// Creates the single instance on the first call under a lock, so threads racing here all
        /// get the same object.
        /// </summary>
        internal static MonitorUslugi DajMonitorUslugi()
        {
            lock (fBlokada)
            {
                if (fInstancja == null)
                {
                    fInstancja = new MonitorUslugi();
                }
            }
            return fInstancja;
        }

        public void WlaczMonitorUslugi()
        {
            // A second call while a thread exists does nothing.
            if (fWatek == null)
            {
                fUruchom = true;
                fWatek = new Thread(new ThreadStart(Nasluch));
                fWatek.Start();
            }
            
        }
        
        public void WylaczMonitorUslugi()
        {
            fUruchom = false;
            WaitHandle[] aWatekKoniec= new WaitHandle[] {fWatekKoniec};
            // Waits for the loop to end only if it was started and the service exists; otherwise
            // the thread may still be running when fWatek is cleared.
            if (fWatek != null && Status != UslugaStatus.NieZainstalowana)
            {
                WaitHandle.WaitAll(aWatekKoniec);
            }
            fWatekKoniec.Reset();
            fWatek = null;
        }

        private void Nasluch()
        {
            fZapamietanyStatus = ServiceControllerStatus.Stopped;
            
            while (fUruchom)
            {   
                // Because the loop sleeps first, the first check comes one interval after start,
                // and a stop request can take up to one interval plus one query to be noticed.
                Thread.Sleep(fInterwalOdpytywania);  
                try
                {                                                        
                    args = new MonitorUslugaArgs();                
                    ServiceControllerStatus aStatus;
                    using (ServiceController sc = new ServiceController(Teksty.NazwaUslugi))
                    {
                        aStatus = sc.Status;
                        // Pending and paused states are skipped and keep the remembered state, so
                        // only a completed move between running and stopped is reported.
                        if (aStatus.Equals(ServiceControllerStatus.Running) || aStatus.Equals(ServiceControllerStatus.Stopped))
                        {
                            if (aStatus != fZapamietanyStatus)
                            {
                                fZapamietanyStatus = aStatus;
                                if (aStatus.Equals(ServiceControllerStatus.Running))
                                {
                                    args.Status = UslugaStatus.Uruchomiona;
                                }
                                else if (aStatus.Equals(ServiceControllerStatus.Stopped))
                                {
                                    args.Status = UslugaStatus.Zatrzymana;
                                }

                                if (OnUslugaStatusChange != null)
                                {
                                    // Handlers run on the polling thread, so UI code in them must
                                    // marshal to its own thread.
                                    OnUslugaStatusChange(this, args);
                                }
                            }
                        }
                    }                                        
                }
                catch (Exception)
                {
                    // Any failure to read the state, such as a service that is not installed, is
                    // reported on every poll for as long as it lasts. Setting the remembered state
                    // to Running means a Zatrzymana event follows if the service later appears
                    // stopped, while no event follows if it appears running.
                    fZapamietanyStatus = ServiceControllerStatus.Running;
                    args.Status = UslugaStatus.NieZainstalowana;
                    if (OnUslugaStatusChange != null)
                    {
                        OnUslugaStatusChange(this, args);
                    }
                }
            }
            fWatekKoniec.Set();
        }

        public UslugaStatus Status
        {
            get
            {
                // Any state other than Running, including pending ones, reads as Zatrzymana; a
                // query that throws reads as NieZainstalowana.
                using (ServiceController sc = new ServiceController(Teksty.NazwaUslugi))
                {
                    try
                    {
                        if (sc.Status.Equals(ServiceControllerStatus.Running))
                        {
                            return UslugaStatus.Uruchomiona;
                        }
                        else
                        {
                            return UslugaStatus.Zatrzymana;
                        }
                    }
                    catch (Exception)
                    {
                        return UslugaStatus.NieZainstalowana;
                    }                    
                }                                                
            }
        }
    }

    public class MonitorUslugaArgs : EventArgs
    {
        public UslugaStatus Status { get; set; }
    }
}
