/*
 * Its constructor starts a thread that calls SprawdzMitariaIDZSA over WCF IPC, but only when the
 * service is running. No ResetEvent wait or OnTimeout follows, so a failed call or a missing
 * answer raises nothing.
 */
using PanelAdmin.SerwisIPC;
using System;
using System.ServiceModel;
using System.Threading;

namespace PanelAdmin.Logika.Diagnostyka
{
	public class PobierzMitariaIDZSA : AgentKomunikat
	{
		public PobierzMitariaIDZSA(object aInstanceContextObject)
		{
			// The id is set here but not passed to the call.
			IDKomunikatu = Guid.NewGuid();
			ResetEvent = new ManualResetEvent(false);
			ResetEvent.Reset();

			Thread t = new Thread((ThreadStart)delegate()
			{
				if (MonitorUslugi.DajMonitorUslugi().Status.Equals (UslugaStatus.Uruchomiona))
				{
					WCFIPCClient wcfClient = null;
					try
					{
						InstanceContext Context = new InstanceContext(aInstanceContextObject);
						wcfClient = new WCFIPCClient(Context);

						wcfClient.SprawdzMitariaIDZSA();
						wcfClient.Close();
					}
					catch (Exception)
					{
						// A failed call brings no answer; the channel is dropped.
						if (wcfClient != null)
							wcfClient.Abort();
					}
				}
			});
			t.Start();
		}
	}
}
