/*
 * Its constructor starts a thread that sends the given KonfiguracjaAgent to the service through
 * SprawdzTerazBaze over WCF IPC. A KlientKomunikatException fault is passed to OnTimeout as
 * Wyjatek. Otherwise the thread waits up to 3000 ms for ResetEvent and raises OnTimeout if the
 * event is not set.
 */
using PanelAdmin.SerwisIPC;
using System;
using System.ServiceModel;
using System.Threading;
using Wspolny.Logika.Konfiguracja;
using ZSDKlient.Logika.IPC;

namespace PanelAdmin.Logika.Diagnostyka
{
	public class PolaczenieTestowe : AgentKomunikat
	{
		private KonfiguracjaAgent NowaKonfiguracja { get; set; }

		public PolaczenieTestowe(object aInstanceContextObject, KonfiguracjaAgent aNowaKonfiguracja)
		{
			Thread t;
			IDKomunikatu = Guid.NewGuid();
			ResetEvent = new ManualResetEvent(false);
			ResetEvent.Reset();

			// Stored before the thread starts, so the call reads it.
			NowaKonfiguracja = aNowaKonfiguracja;

			t = new Thread((ThreadStart)delegate()
			{
				// The wait is inside this branch, so a stopped service raises no OnTimeout at all.
				if (MonitorUslugi.DajMonitorUslugi().Status.Equals (UslugaStatus.Uruchomiona))
				{
					WCFIPCClient wcfClient = null;
					try
					{
						InstanceContext Context = new InstanceContext(aInstanceContextObject);
						wcfClient = new WCFIPCClient(Context);

						wcfClient.SprawdzTerazBaze(NowaKonfiguracja);
						wcfClient.Close();
					}
					catch (FaultException<KlientKomunikatException> Ex)
					{
						OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu, Wyjatek = Ex.Detail });
						t = null;
						// Returning skips the wait and the second OnTimeout.
						return;
					}
					catch (Exception)
					{
						// Any other failure (communication, timeout) brings no answer, so the wait
						// below reports a timeout; the channel is dropped.
						if (wcfClient != null)
							wcfClient.Abort();
					}
					if (!ResetEvent.WaitOne(3000))
					{
						OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu });
					}
				}
			});
			t.Start();
		}
	}
}
