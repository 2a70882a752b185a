using PanelAdmin.SerwisIPC;
using System;
using System.ServiceModel;
using System.Threading;

namespace PanelAdmin.Logika.Diagnostyka
{
	public class PobierzMitariaIDZSA : AgentKomunikat
	{
		/// <summary>
		/// The identifier check is only sent, without waiting for an answer, so no timeout is ever
		/// reported.
		/// </summary>
		public PobierzMitariaIDZSA(object aInstanceContextObject)
		{
			IDKomunikatu = Guid.NewGuid();
			ResetEvent = new ManualResetEvent(false);
			ResetEvent.Reset();

			Thread t = new Thread((ThreadStart)delegate()
			{
				if (MonitorUslugi.DajMonitorUslugi().Status.Equals (UslugaStatus.Uruchomiona))
				{
					InstanceContext Context = new InstanceContext(aInstanceContextObject);
					WCFIPCClient wcfClient = new WCFIPCClient(Context);

					// No exception is caught here, so a failure ends the background thread.
					wcfClient.SprawdzMitariaIDZSA();
					wcfClient.Close();
				}
			});
			t.Start();
		}
	}
}
