/*
 * Sends pings to the service over WCF IPC from a background thread, over and over, until it is
 * told to stop. Each round gets a new id and sends it with AgentPing when the service is running.
 * It then waits up to Stale.TimeoutAgentPingMs for ResetEvent and raises OnTimeout with that
 * round's id if the event is not set in time.
 */
using PanelAdmin.SerwisIPC;
using System;
using System.ServiceModel;
using System.Threading;
using ZSDKlient.Logika.IPC;

namespace PanelAdmin.Logika.Diagnostyka
{
	/// <summary>
	/// Agent automatycznolasci - wykonuje ping-i automatycznie.
	/// </summary>
	class AgentPingAutomat : AgentKomunikat
	{
		/// <summary>
		/// Serves both as the pause between rounds and as the stop signal.
		/// </summary>
		private AutoResetEvent fAutoResetNastepnyPing = new AutoResetEvent(false);
		WCFIPCCallback fInstanceContextObiektIPC;

		/// <summary>
		/// Konstruktor - zapamietuje obiekt obslugujacy odpowiedzi IPC.
		/// </summary>
		public AgentPingAutomat(WCFIPCCallback aInstanceContextObiektIPC)
		{
			ResetEvent = new ManualResetEvent(false);
			ResetEvent.Reset();

			fInstanceContextObiektIPC = aInstanceContextObiektIPC;
		}

		/// <summary>
		/// Uruchamia wewnetrzny watek wysylajacy cyklicznie ping-i.
		/// </summary>
		public void WlaczPingowanieAutomatyczne()
		{
			// Clears a stop signal that no loop consumed, so a new loop does not end after its
			// first round.
			fAutoResetNastepnyPing.Reset();

			Thread t = new Thread((ThreadStart)delegate()
			{
				// The loop runs again after Stale.NastepnyPingDoAgenta ms unless the stop event is
				// set during that wait.
				do
				{
					// Clears the previous round's signal, so only a set during this round counts
					// as an answer.
					ResetEvent.Reset();
					IDKomunikatu = Guid.NewGuid();

					// When the service is not running, no ping is sent, but the wait below still
					// runs and ends in OnTimeout.
					if (MonitorUslugi.DajMonitorUslugi().Status.Equals(UslugaStatus.Uruchomiona))
					{
						try
						{
							InstanceContext Context = new InstanceContext(fInstanceContextObiektIPC);
							WCFIPCClient wcfClient = new WCFIPCClient(Context);

							wcfClient.AgentPing(IDKomunikatu);
							wcfClient.Close();
						}
						catch (Exception e)
						{
							// A failed call is only logged as a warning, and the round still goes
							// on to the wait.
							Wspolny.Logika.DziennikiZdarzen.ManagerDziennikow.DajDziennikKlienta().Dodaj(Wspolny.Logika.DziennikiZdarzen.TypZdarzeniaLog.Ostrzezenie, 0, e.Message);
						}
					}
				if (!ResetEvent.WaitOne(Stale.TimeoutAgentPingMs))
					{
						OnTimeout(new KomunikatArgs() { KomunikatID = IDKomunikatu });
					}
				} while (!fAutoResetNastepnyPing.WaitOne(Stale.NastepnyPingDoAgenta));
			});

			t.Start();
		}

		/// <summary>
		/// Zatrzymuje pingy automatyczne.
		/// </summary>
		public void WylaczPingowanieAutomatyczne()
		{
			// If no thread is waiting between rounds yet, the event stays set and the loop ends at
			// its next check.
			fAutoResetNastepnyPing.Set();
		}
	}
}
