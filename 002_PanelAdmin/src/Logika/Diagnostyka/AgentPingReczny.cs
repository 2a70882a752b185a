using PanelAdmin.SerwisIPC;
using System;
using System.ServiceModel;
using System.Threading;

namespace PanelAdmin.Logika.Diagnostyka
{
	class AgentPingReczny : AgentKomunikat
	{
		string fSciezkaKatalWym;
		WCFIPCCallback fInstanceContextObiekt;

		/// <summary>
		/// Konstruktor - przyjmuje nieobowiazkowa sciezke do katalogu wymiany do ktorego zostanie wyslany komunikat.
		/// </summary>
		/// <param name="aSciezkaKatalWym"></param>
		public AgentPingReczny(string aSciezkaKatalWym, WCFIPCCallback aInstanceContextObiekt)
		{
			fSciezkaKatalWym = aSciezkaKatalWym;
			fInstanceContextObiekt = aInstanceContextObiekt;
		}

		/// <summary>
		/// Wysyla komunikat do modulu diagnostyki
		/// </summary>
		public void WyslijPing()
		{
			// The lambda assigns t, so t must be declared before the thread is created.
			Thread t;
			IDKomunikatu = Guid.NewGuid();
			// A new event per call, so an answer to an earlier ping cannot signal this one.
			ResetEvent = new ManualResetEvent(false);
			ResetEvent.Reset();

			t = new Thread((ThreadStart)delegate()
			{
				DataWyslania = DateTime.Now;

				if (MonitorUslugi.DajMonitorUslugi().Status.Equals (UslugaStatus.Uruchomiona))
				{
					WCFIPCClient wcfClient = null;

					try
					{
						InstanceContext Context = new InstanceContext(fInstanceContextObiekt);
						wcfClient = new WCFIPCClient(Context);

						wcfClient.AgentPing(IDKomunikatu);
					}
					catch (FaultException<ZSDKlient.Logika.IPC.KlientKomunikatException> Ex)
					{
						// A service fault is reported through the timeout event with its detail,
						// and the answer wait is skipped.
						OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu, Wyjatek = Ex.Detail });
						return;
					}
					catch (Exception)
					{
						// Any other failure (communication, timeout) brings no answer, so the wait
						// below reports a timeout; the channel is dropped.
						if (wcfClient != null)
							wcfClient.Abort();
					}
					finally
					{
						// If the client constructor threw, wcfClient is still null here.
						if (wcfClient != null)
							wcfClient.Close();
					}
				}

				// With the service stopped, no ping is sent, so this always ends in a timeout
				// after three seconds.
				if (!ResetEvent.WaitOne(Stale.TimeoutAgentPingMs))
				{
					OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu });
					t = null;
				}
			});

			t.Start();
		}
	}
}
