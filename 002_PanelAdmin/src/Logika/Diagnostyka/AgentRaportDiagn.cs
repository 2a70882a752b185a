/*
 * Its constructor starts a background thread that, with a new message id, requests a diagnostic
 * report over WCF IPC when the service is running. A fault carrying KlientKomunikatException is
 * passed to OnTimeout as Wyjatek and ends the thread. Otherwise the thread waits up to 3000 ms for
 * ResetEvent and raises OnTimeout with the id if the event is not set.
 */
using PanelAdmin.SerwisIPC;
using System;
using System.ServiceModel;
using System.Threading;
using ZSDKlient.Logika.IPC;

namespace PanelAdmin.Logika.Diagnostyka
{
	/// <summary>
	/// Agent generujacy raport diagnostyczny.
	/// </summary>
	class AgentRaportDiagn : AgentKomunikat
	{
		public AgentRaportDiagn(object aInstanceContextObiekt)
		{
			Thread t;
			IDKomunikatu = Guid.NewGuid();
			ResetEvent = new ManualResetEvent(false);
			ResetEvent.Reset();

			t = new Thread((ThreadStart)delegate()
			{
				DataWyslania = DateTime.Now;


				// When the service is stopped, nothing is sent, so the wait always ends in
				// OnTimeout.
				if (MonitorUslugi.DajMonitorUslugi().Status.Equals (UslugaStatus.Uruchomiona))
				{
					try
					{
						InstanceContext Context = new InstanceContext(aInstanceContextObiekt);
						WCFIPCClient wcfClient = new WCFIPCClient(Context);

						wcfClient.RaportDiagnostyczny(IDKomunikatu);
						wcfClient.Close();
					}
					catch (FaultException<ZSDKlient.Logika.IPC.KlientKomunikatException> Ex)
					{
						OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu, Wyjatek = Ex.Detail });
						t = null;
						// Skips the wait, so a fault raises OnTimeout only once.
						return;
					}
					catch (Exception)
					{
						// Any other failure (communication, timeout) brings no answer, so the wait
						// below reports a timeout.
					}
				}

				if (!ResetEvent.WaitOne(3000))
				{
					OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu });
				}
			});
			t.Start();
		}
	}
}
