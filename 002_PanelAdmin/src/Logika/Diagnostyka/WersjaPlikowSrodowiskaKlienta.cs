/*
 * Sends one client-environment version check through WCFIPCClient as soon as the object is built.
 * The call runs on its own thread, so the constructor returns at once. The given object becomes
 * the callback instance of the duplex client.
 */
using System;
using System.Threading;
using System.ServiceModel;
using PanelAdmin.SerwisIPC;

namespace PanelAdmin.Logika.Diagnostyka
{
    public class WersjaPlikowSrodowiskaKlienta : AgentKomunikat
    {
        public WersjaPlikowSrodowiskaKlienta(object aInstanceContextObject)
            : base()
        {                                     
            this.IDKomunikatu = Guid.NewGuid();
            // Created unsignalled, and nothing in this class sets it.
            this.ResetEvent = new ManualResetEvent(false);
            this.ResetEvent.Reset();
            Thread aThreadAgent = new Thread(new ThreadStart(() =>
                {
                    // When the monitored service is not running, no call is made at all.
                    if (MonitorUslugi.DajMonitorUslugi().Status == UslugaStatus.Uruchomiona)
                    {
                        WCFIPCClient aClient = null;
                        try
                        {
                            aClient = new WCFIPCClient(new InstanceContext(aInstanceContextObject));
                            aClient.SprawdzWersjeSrodowiskaKlienckiego();
                            aClient.Close();
                        }
                        catch (Exception)
                        {
                            // A failed call brings no answer; the channel is dropped.
                            if (aClient != null)
                                aClient.Abort();
                        }
                    }
                }));
            aThreadAgent.Start();
        }
    }
}
