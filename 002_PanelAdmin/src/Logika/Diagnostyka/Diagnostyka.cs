/*
 * Runs an admin-side diagnostic of the local service, its agent, client certificates, the server
 * link and component versions, and reports the results through events. UruchomDiagnostyke runs the
 * checks in a fixed order on one background thread. Each check appends LogDiagnostyka entries to
 * fLogDiagn and raises OnLogDiagnostykaChange, and ZapiszDoPliku waits for the run to end before
 * writing them. Agent requests stay in fListaKomunikatow until a Potwierdz… method gets the
 * matching reply or komunikat_Timeout fires. Those two paths fill the shared agent state that
 * later checks read, and they release the agent check blocked on fResetRaportDiagnAgent.
 */
using PanelAdmin.Logika.Certyfikaty;
using PanelAdmin.SerwisIPC;
using ZSDKlient.Logika.IPC;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using Wspolny.Komunikaty;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Pomocnicze;
using Wspolny.Logika.Wersja;
using Wspolny;
using PanelAdmin.Zasoby;
using System.Runtime.CompilerServices;

namespace PanelAdmin.Logika.Diagnostyka
{
	/// <summary>
	/// One instance serves both the background run and the reply and timeout callbacks, so the
	/// agent fields below are shared between those paths.
	/// </summary>
	public class Diagnostyka
	{
		
		public delegate void AgentStatusHandler(bool aStatus);

		
		public delegate void AgentPingHandler(PingAgentArgs args);

		
		public delegate void CertyfikatyKlientaInfoHandler(CertyfikatyKlienta aCertyfikaty);

		
		public delegate void LogDiagnostykaHandler(LogDiagnostyka args);

		
		public delegate void LogDiagnostykaStatusHandler(DiagnostykaStan aStatus);

		
		/// <summary>
		/// Requests waiting for an agent reply or a timeout. Replies are matched on IDKomunikatu,
		/// and whichever path handles an entry removes it.
		/// </summary>
		private List<AgentKomunikat> fListaKomunikatow;

		
		/// <summary>
		/// The automatic pinger. WylaczMonitorAgenta stops it and removes it from the list, but
		/// this reference stays set.
		/// </summary>
		private AgentPingAutomat fPingAutomat;

		
		/// <summary>
		/// Set by a diagnostic-report reply or a report timeout. The agent check and
		/// DajWersjeSrodowiska reset it before sending, then wait on it.
		/// </summary>
		private ManualResetEvent fResetRaportDiagnAgent = new ManualResetEvent(false);

		
		/// <summary>
		/// Unsignaled from construction until the first run ends, and again during each run;
		/// ZapiszDoPliku waits on it.
		/// </summary>
		private ManualResetEvent fResetDiagnZapis = new ManualResetEvent(false);

		
		/// <summary>
		/// Set true by a report reply and false only by a report timeout, so between runs it keeps
		/// the last outcome.
		/// </summary>
		private bool fPolaczenieAgentBazaOK;

		
		/// <summary>
		/// Point ID from the last report reply; a report timeout sets it to null.
		/// </summary>
		private int? fIdPDAgent;

		
		/// <summary>
		/// Exception from the last report timeout, used to extend the failure message; a reply does
		/// not change it.
		/// </summary>
		private KlientKomunikatException fKomunikatException;

		
		/// <summary>
		/// Report round trip in whole milliseconds, measured from the request's send time to the
		/// reply.
		/// </summary>
		public double fCzasOdpAgenta;

		
		private bool fSprawdzCertyfikaty;

		private Thread fThreadDiagn;

		/// <summary>
		/// Entries of the current run; each run starts with a new list.
		/// </summary>
		private List<LogDiagnostyka> fLogDiagn;

		/// <summary>
		/// Static, so all instances share it; each constructor reassigns it from
		/// MonitorUslugi.DajMonitorUslugi.
		/// </summary>
		private static MonitorUslugi fMonitorUslugi;

		
		private string fTypBazyDanych = "";

		
		private string fWersjaAgenta = "";

		
		private string fWersjaBazy = "";

		
		/// <summary>
		/// Starts as "-" and is overwritten by server pings and report replies.
		/// </summary>
		private string fWersjaSerwera = "-";

		
		private string fWersjaKlienta = "";

		
		public event Diagnostyka.CertyfikatyKlientaInfoHandler OnCertyfikatyKlientaInfo;

		
		public event Diagnostyka.AgentStatusHandler OnAgentStatusChange;

		
		public event Diagnostyka.AgentPingHandler OnAgentPing;

		
		public event Diagnostyka.LogDiagnostykaHandler OnLogDiagnostykaChange;

		
		public event Diagnostyka.LogDiagnostykaStatusHandler OnLogDiagnostykaStatusChange;

		
		/// <summary>
		/// Callback context handed to every WCF client and agent request this class creates.
		/// </summary>
		public WCFIPCCallback InstanceContextObiektIPC { get; set; }

		
		public Diagnostyka()
		{
			fListaKomunikatow = new List<AgentKomunikat>();
			Diagnostyka.fMonitorUslugi = MonitorUslugi.DajMonitorUslugi();
		}

		/// <summary>
		/// Shorter form that logs with an empty extended text.
		/// </summary>
		private void ZalogujDiagn(WlascicielZdarzenia aWlasciciel, DiagnStatus aWlascicielStatus, TypZdarzenia aTyp, string aKomunikat, DiagnStatus aStatus)
		{
			this.ZalogujDiagn(aWlasciciel, aWlascicielStatus, aTyp, aKomunikat, "", aStatus);
		}

		/// <summary>
		/// Records one entry and notifies subscribers synchronously, so handlers run on the
		/// caller's thread. In each check group the earlier entries carry Nieznany as the owner
		/// status. The group's last entry carries the final Poprawny or Niepoprawny, which gives
		/// the group's overall outcome.
		/// </summary>
		private void ZalogujDiagn(WlascicielZdarzenia aWlasciciel, DiagnStatus aWlascicielStatus, TypZdarzenia aTyp, string aKomunikat, string aKomunikatR, DiagnStatus aStatus)
		{
			LogDiagnostyka logDiagnostyka = new LogDiagnostyka
			{
				TypZdarzeniaDiagnostyki = aTyp,
				Komunikat = aKomunikat,
				KomunikatRozszerzony = aKomunikatR,
				StatusZdarzenia = aStatus,
				Wlasciciel = aWlasciciel,
				StatusWlasciciel = aWlascicielStatus
			};
			fLogDiagn.Add(logDiagnostyka);
			if (OnLogDiagnostykaChange != null)
			{
				OnLogDiagnostykaChange(logDiagnostyka);
			}
		}

		private void ZalogujPolaczenieZUsluga()
		{
			// Each check first logs a "checking" entry with Nieznany status, then logs its
			// outcome.
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZUsluga, DiagnStatus.Nieznany, TypZdarzenia.UslugaZainstalowana, Teksty.SprawdzanieCzyUslugaInstal, DiagnStatus.Nieznany);
			if (CzyUslugaZainstalowana())
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZUsluga, DiagnStatus.Nieznany, TypZdarzenia.UslugaZainstalowana, Teksty.OK, DiagnStatus.Poprawny);
			}
			else
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZUsluga, DiagnStatus.Niepoprawny, TypZdarzenia.UslugaZainstalowana, Teksty.BrakInstalUsluga, Teksty.PZainstalujUsluge, DiagnStatus.Niepoprawny);
				// A missing service ends the group, and the running check is skipped.
				return;
			}
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZUsluga, DiagnStatus.Nieznany, TypZdarzenia.UslugaUruchomiona, Teksty.SprawdzanieCzyUslugaUruchom, DiagnStatus.Nieznany);
			if (CzyUslugaUruchomiona())
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZUsluga, DiagnStatus.Poprawny, TypZdarzenia.UslugaUruchomiona, Teksty.OK, DiagnStatus.Poprawny);
				return;
			}
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZUsluga, DiagnStatus.Niepoprawny, TypZdarzenia.UslugaUruchomiona, Teksty.UsługaNieuruchomiona, Teksty.PUruchomUsluge, DiagnStatus.Niepoprawny);
		}

		private void ZalogujPolaczenieZAgentem()
		{
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.PolaczenieAgent, Teksty.SprawdzaniePolBaza, DiagnStatus.Nieznany);
			// Blocks this thread until the report reply or its timeout sets
			// fResetRaportDiagnAgent. Both paths update fPolaczenieAgentBazaOK before they release
			// it.
			WyslijPytanieORaportAgenta();
			if (fPolaczenieAgentBazaOK)
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.PolaczenieAgent, Teksty.OK, DiagnStatus.Poprawny);
				// The mode string is compared case-insensitively with "false". "False" selects the
				// pharmacy texts, and any other value selects the ZSA texts; the same test recurs
				// below.
				if (ManagerKonfiguracji.DajInstancje().KonfigUsluga.TrybPracyZSA.ToLower() == bool.FalseString.ToLower())
				{
					ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.AgentOdczytBazaApt, Teksty.SprawdzanieOdczytBD, DiagnStatus.Nieznany);
				}
				else
				{
					ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.AgentOdczytBazaApt, Zasoby.Teksty.SprawdzanieOdczytBDZSA, DiagnStatus.Nieznany);
				}
				// An empty database version after a successful reply counts as a failed read and
				// ends the group.
				if (string.IsNullOrEmpty(fWersjaBazy))
				{
					ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Niepoprawny, TypZdarzenia.AgentOdczytBazaApt, Teksty.NieOdczytalBD, DiagnStatus.Niepoprawny);
					return;
				}
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.AgentOdczytBazaApt, Teksty.OK, DiagnStatus.Poprawny);
				if (ManagerKonfiguracji.DajInstancje().KonfigUsluga.TrybPracyZSA.ToLower() == bool.FalseString.ToLower())
				{
					// The point ID is zero-padded by RozszerzIDPD and is shown empty when no ID
					// was reported.
					ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.AgentWersjaApt, string.Format(Teksty.WersjaApt, RozszerzIDPD(fIdPDAgent)), DiagnStatus.Poprawny);
				}
				else
				{
					ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Nieznany, TypZdarzenia.AgentWersjaApt, string.Format(Zasoby.Teksty.WersjaZSA, RozszerzIDPD(fIdPDAgent)), DiagnStatus.Poprawny);
				}
				// Prints the truncated millisecond count, for example 123.
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Poprawny, TypZdarzenia.AgentCzasOdp, string.Format(Teksty.CzasOdp, fCzasOdpAgenta.ToString()), DiagnStatus.Poprawny);
				OnAgentStatusChange(true);
				return;
			}
			// Failure path: when a timeout stored an exception, its text is appended to the
			// message.
			if (fKomunikatException != null)
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Niepoprawny, TypZdarzenia.PolaczenieAgent, Teksty.BladWTrakciePolAgent + fKomunikatException.Komunikat, Teksty.PPolBDNiepoprawne, DiagnStatus.Niepoprawny);
			}
			else
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieAgentaZBaza, DiagnStatus.Niepoprawny, TypZdarzenia.PolaczenieAgent, Teksty.PolBDNiepoprawne, Teksty.PPolBDNiepoprawne, DiagnStatus.Niepoprawny);
			}
			OnAgentStatusChange(false);
		}

		/// <summary>
		/// Logs both certificate entries as correct without reading any certificate. Certificate
		/// details are checked by SprawdzPoprawnoscCertKlienta after OdswiezListeCertKlient.
		/// </summary>
		private void ZalogujCertyfikaty()
		{
			ZalogujDiagn(WlascicielZdarzenia.Certyfikaty, DiagnStatus.Nieznany, TypZdarzenia.CertyfikatyZainstalowane, Teksty.OK, DiagnStatus.Poprawny);
			ZalogujDiagn(WlascicielZdarzenia.Certyfikaty, DiagnStatus.Poprawny, TypZdarzenia.CertyfikatyZgodneZAptLic, Teksty.OK, DiagnStatus.Poprawny);
		}

		private void ZalogujPolaczenieZSerwerem()
		{
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Nieznany, TypZdarzenia.PolaczenieSerwer, Teksty.SprawdzeniePolSerwer, DiagnStatus.Nieznany);
			// Without a running service no ping is attempted and the group fails.
			if (!CzyUslugaUruchomiona())
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Niepoprawny, TypZdarzenia.PolaczenieSerwer, Teksty.BrakPolSerwerUsluga, Teksty.PBrakPolSerwerUsluga, DiagnStatus.Niepoprawny);
				return;
			}
			double czasOdp;
			bool serwerDopuszczaApteke;
			string komunikat = "";
			string wersjaSerwera = "";
			string komunikatDopuszczenia = "";
			// On failure, the ping's message or exception text becomes the logged message.
			if (!PingSerwer(out czasOdp, out serwerDopuszczaApteke, out komunikat, out wersjaSerwera))
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Niepoprawny, TypZdarzenia.PolaczenieSerwer, komunikat, KonwerterZasobow.PoprawCRLF(Teksty.PBrakPolSerwer), DiagnStatus.Niepoprawny);
				return;
			}
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Nieznany, TypZdarzenia.PolaczenieSerwer, Teksty.OK, DiagnStatus.Poprawny);
			// A server that does not admit this installation ends the group. The owner status is
			// Niepoprawny while the entry's own status stays Poprawny.
			if (serwerDopuszczaApteke)
			{
				if (ManagerKonfiguracji.DajInstancje().KonfigUsluga.TrybPracyZSA.ToLower() == bool.FalseString.ToLower())
				{
					komunikatDopuszczenia = Teksty.SerwerDopuszczaAptWsieci;
				}
				else
				{
					komunikatDopuszczenia = Zasoby.Teksty.SerwerDopuszczaZSAWSieci;
				}
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Nieznany, TypZdarzenia.SerwerDopuszczaApt, komunikatDopuszczenia, DiagnStatus.Poprawny);
			}
			else
			{
				if (ManagerKonfiguracji.DajInstancje().KonfigUsluga.TrybPracyZSA.ToLower() == bool.FalseString.ToLower())
				{
					komunikatDopuszczenia = Teksty.SerwerNiedopuszczaAptWsieci;
				}
				else
				{
					komunikatDopuszczenia = Zasoby.Teksty.SerwerNieDopuszczaZSAWSieci;
				}
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Niepoprawny, TypZdarzenia.SerwerDopuszczaApt, komunikatDopuszczenia, DiagnStatus.Poprawny);
				return;
			}
			// With a working agent link, the response time is the last entry and the group
			// succeeds.
			if (fPolaczenieAgentBazaOK)
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Poprawny, TypZdarzenia.SerwerCzasOdp, string.Format(Teksty.CzasOdpSerwer, czasOdp), DiagnStatus.Poprawny);
				return;
			}
			// Reached only when the agent report failed, so the command-processing check that
			// follows always logs failure.
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Nieznany, TypZdarzenia.SerwerCzasOdp, string.Format(Teksty.CzasOdpSerwer, czasOdp), DiagnStatus.Poprawny);
			ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Nieznany, TypZdarzenia.SerwerPrzetwarzaniePolecen, Teksty.SprawdzeniePopKomSerwer, DiagnStatus.Nieznany);
			if (!fPolaczenieAgentBazaOK)
			{
				ZalogujDiagn(WlascicielZdarzenia.PolaczenieZSerwerem, DiagnStatus.Niepoprawny, TypZdarzenia.SerwerPrzetwarzaniePolecen, Teksty.PrzetwKomSerwerBrakPolAgent, Teksty.PPrzetwKomSerwerBrakPolAgent, DiagnStatus.Niepoprawny);
			}
		}

		private void ZalogujZgodnoscWersji()
		{
			ZalogujDiagn(WlascicielZdarzenia.ZgodnoscWersji, DiagnStatus.Nieznany, TypZdarzenia.WersjaBazy, Teksty.SprawdzenieZgodWersjiBD, DiagnStatus.Nieznany);
			// Without an agent link the database version is unknown, so the group stops here.
			if (fPolaczenieAgentBazaOK)
			{
				ZalogujDiagn(WlascicielZdarzenia.ZgodnoscWersji, DiagnStatus.Nieznany, TypZdarzenia.WersjaBazy, string.Format(Teksty.WersjaBD, fWersjaBazy), DiagnStatus.Poprawny);
			}
			else
			{
				ZalogujDiagn(WlascicielZdarzenia.ZgodnoscWersji, DiagnStatus.Niepoprawny, TypZdarzenia.WersjaBazy, Teksty.BladOdczytBDBrakPol, Teksty.PBladOdczytBDBrakPol, DiagnStatus.Niepoprawny);
				return;
			}
			// WersjaKlienta goes through DajWersjeSrodowiska, which sleeps one second and waits up
			// to three seconds for another report. The server version shown is whatever the last
			// ping or report stored.
			ZalogujDiagn(WlascicielZdarzenia.ZgodnoscWersji, DiagnStatus.Nieznany, TypZdarzenia.WersjaKlienta, string.Format(Teksty.WersjaKlienta, WersjaKlienta()), DiagnStatus.Poprawny);
			ZalogujDiagn(WlascicielZdarzenia.ZgodnoscWersji, DiagnStatus.Poprawny, TypZdarzenia.WersjaSerwera, string.Format(Teksty.WersjaSerwera, fWersjaSerwera), DiagnStatus.Poprawny);
		}

		/// <summary>
		/// Ignored while a run is in progress, which a non-null fThreadDiagn indicates. The started
		/// event is raised on the caller's thread; log events and the finished event are raised on
		/// the background thread.
		/// </summary>
		public void UruchomDiagnostyke()
		{
			if (fThreadDiagn != null)
			{
				return;
			}
			if (OnLogDiagnostykaStatusChange != null)
			{
				OnLogDiagnostykaStatusChange(DiagnostykaStan.Uruchomiony);
			}
			fThreadDiagn = new Thread(delegate ()
			{
				// Resetting first makes ZapiszDoPliku wait for this run instead of writing the
				// previous one.
				fResetDiagnZapis.Reset();
				fLogDiagn = new List<LogDiagnostyka>();
				// Order matters: the agent check sets fPolaczenieAgentBazaOK and the versions that
				// the server and version checks read.
				ZalogujPolaczenieZUsluga();
				ZalogujPolaczenieZAgentem();
				ZalogujCertyfikaty();
				ZalogujPolaczenieZSerwerem();
				ZalogujZgodnoscWersji();
				fResetDiagnZapis.Set();
				if (OnLogDiagnostykaStatusChange != null)
				{
					OnLogDiagnostykaStatusChange(DiagnostykaStan.Zakonczony);
				}
				// Clearing the field lets the next UruchomDiagnostyke call start a new run.
				fThreadDiagn = null;
			});
			fThreadDiagn.Start();
			
		}

		
		/// <summary>
		/// Sends a manual ping and sets the flag that makes its reply or timeout run the
		/// certificate check instead of reporting ping results.
		/// </summary>
		public void OdswiezListeCertKlient()
		{
			PingAgent(ManagerKonfiguracji.DajInstancje().KonfigUsluga.SciezkaKatalWym);
			fSprawdzCertyfikaty = true;
		}

		
		/// <summary>
		/// Any status other than NieZainstalowana counts as installed.
		/// </summary>
		private bool CzyUslugaZainstalowana()
		{
			return !Diagnostyka.fMonitorUslugi.Status.Equals(UslugaStatus.NieZainstalowana);
		}

		
		private bool CzyUslugaUruchomiona()
		{
			return Diagnostyka.fMonitorUslugi.Status.Equals(UslugaStatus.Uruchomiona);
		}

		
		private string WersjaKlienta()
		{
			return DajWersjeSrodowiska().WersjaSrodowiskaKlienckiego;
		}

		
		/// <summary>
		/// Pings the server through a new WCF client. The time covers creating, calling and closing
		/// the client and is measured on failure too. An exception gives false with its message in
		/// avKomunikat; when the call returns, fWersjaSerwera takes the reported version.
		/// </summary>
		public bool PingSerwer(out double avCzasOdp, out bool avSerwerDopuszczaApteke, out string avKomunikat, out string avWersjaSerwera)
		{
			avCzasOdp = 0.0;
			avSerwerDopuszczaApteke = false;
			avKomunikat = string.Empty;
			avWersjaSerwera = "-";
			bool pingUdany;
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			try
			{
				WCFIPCClient wcfClient = new WCFIPCClient(new System.ServiceModel.InstanceContext(InstanceContextObiektIPC));
				pingUdany = wcfClient.SerwerPing(out avKomunikat, out avWersjaSerwera, out avSerwerDopuszczaApteke);
				fWersjaSerwera = avWersjaSerwera;
				wcfClient.Close();
			}
			catch (Exception ex)
			{
				pingUdany = false;
				avKomunikat = ex.Message;
			}
			stopwatch.Stop();
			avCzasOdp = (double)stopwatch.ElapsedMilliseconds;
			return pingUdany;
		}

		
		/// <summary>
		/// Pings the server at the given address with the given proxy settings through
		/// SerwerPingNowePolaczenie, and stores the reported version as the other overload does.
		/// </summary>
		public bool PingSerwer(out string avOdpowiedz, out string avWersjaSerwera, out string avCzasOdp, string aAdresSerwera, bool aWymagaProxy, string aAdresSerweraProxy, string aProxyLogin, string aProxyHaslo)
		{
			bool pingUdany = false;
			avOdpowiedz = "";
			avWersjaSerwera = "-";
			avCzasOdp = "";
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();
			try
			{
				WCFIPCClient wcfClient = new WCFIPCClient(new System.ServiceModel.InstanceContext(InstanceContextObiektIPC));
				pingUdany = wcfClient.SerwerPingNowePolaczenie(out avOdpowiedz, out avWersjaSerwera, aAdresSerwera, aWymagaProxy, aAdresSerweraProxy, aProxyLogin, aProxyHaslo);
				fWersjaSerwera = avWersjaSerwera;
				wcfClient.Close();
			}
			catch (Exception ex)
			{
				// On an exception this returns early with its message, so avCzasOdp stays empty.
				// It is filled only after a successful ping.
				avOdpowiedz = ex.Message;
				return false;
			}
			stopwatch.Stop();
			// A false reply also leaves avCzasOdp empty, so an empty time means the ping did not
			// succeed.
			if (pingUdany)
			{
				avCzasOdp = stopwatch.ElapsedMilliseconds.ToString();
			}
			return pingUdany;
		}

		
		/// <summary>
		/// At most one automatic pinger is listed, and calls made while one is listed do nothing.
		/// Its timeouts reach komunikat_Timeout, and PotwierdzOdebraniePinga handles its replies by
		/// reporting the agent as up.
		/// </summary>
		public void WlaczMonitorAgenta()
		{
			if (!fListaKomunikatow.Exists((AgentKomunikat p) => p is AgentPingAutomat))
			{
				fPingAutomat = new AgentPingAutomat(InstanceContextObiektIPC);
				fPingAutomat.Timeout += komunikat_Timeout;
				fPingAutomat.WlaczPingowanieAutomatyczne();
				fListaKomunikatow.Add(fPingAutomat);
			}
		}

		
		/// <summary>
		/// After this, WlaczMonitorAgenta creates a new pinger, because the list no longer holds
		/// one.
		/// </summary>
		public void WylaczMonitorAgenta()
		{
			if (fPingAutomat != null)
			{
				fPingAutomat.WylaczPingowanieAutomatyczne();
				fListaKomunikatow.Remove(fPingAutomat);
			}
		}

		
		/// <summary>
		/// Creates the test request only when the service is running and does not keep the object.
		/// The service status is returned either way, so a caller can tell whether the request was
		/// made.
		/// </summary>
		public UslugaStatus TestujPolaczenieDoBazy(KonfiguracjaAgent aNowaKonfiguracja)
		{
			if (Diagnostyka.fMonitorUslugi.Status == UslugaStatus.Uruchomiona)
			{
				new PolaczenieTestowe(InstanceContextObiektIPC, aNowaKonfiguracja);
			}
			return Diagnostyka.fMonitorUslugi.Status;
		}

		
		/// <summary>
		/// Same pattern as TestujPolaczenieDoBazy: the request is created only while the service
		/// runs.
		/// </summary>
		public UslugaStatus PobierzWersjePlikowSrodowiska()
		{
			if (Diagnostyka.fMonitorUslugi.Status == UslugaStatus.Uruchomiona)
			{
				new WersjaPlikowSrodowiskaKlienta(InstanceContextObiektIPC);
			}
			return Diagnostyka.fMonitorUslugi.Status;
		}

		
		/// <summary>
		/// Same pattern as TestujPolaczenieDoBazy: the request is created only while the service
		/// runs.
		/// </summary>
		public UslugaStatus PobierzMitariaIDZSA()
		{
			if (Diagnostyka.fMonitorUslugi.Status == UslugaStatus.Uruchomiona)
			{
				new PobierzMitariaIDZSA(InstanceContextObiektIPC);
			}
			return Diagnostyka.fMonitorUslugi.Status;
		}

		
		public WersjaPlikowSrodowiska SprawdzWersjePlikowSrodowiska()
		{
			return Wspolny.Logika.Wersja.KontrolaWersji.DajWersjePlikowSrodowiska();
		}

		
		/// <summary>
		/// Handles a timed-out request by its type. A manual ping is removed from the list and then
		/// either runs the certificate check with no agent ID or reports a failed ping. The
		/// automatic pinger reports the agent as down. A diagnostic report clears the agent state
		/// and releases the waiting thread.
		/// </summary>
		private void komunikat_Timeout(object sender, KomunikatArgs e)
		{
			if (sender is AgentPingReczny)
			{
				fListaKomunikatow.Remove(sender as AgentPingReczny);
				if (fSprawdzCertyfikaty)
				{
					// The default argument is a null ID, so every certificate is marked as not
					// matching the licence and gets the no-connection text.
					SprawdzPoprawnoscCertKlienta(ManagerCert.DajListaCertKlienta(), default);
					fSprawdzCertyfikaty = false;
					return;
				}
				if (OnAgentPing != null)
				{
					PingAgentArgs pingAgentArgs = new PingAgentArgs
					{
						CzasOdpowiedzi = "",
						PolaczenieUdane = false,
						Status = Teksty.PrzekroczonyCzasOdpAgent
					};
					// When the timeout carries an exception, its text replaces the generic timeout
					// status.
					if (e.Wyjatek != null)
					{
						pingAgentArgs.Status = e.Wyjatek.Komunikat;
					}
					OnAgentPing(pingAgentArgs);
					return;
				}
			}
			else
			{
				if (sender is AgentPingAutomat)
				{
					if (Diagnostyka.fMonitorUslugi.Status.Equals(UslugaStatus.Uruchomiona))
					{
						// When the service is up, a WCF client is created and closed at once, with
						// no call made on it.
						new WCFIPCClient(new System.ServiceModel.InstanceContext(InstanceContextObiektIPC)).Close();
					}
					if (OnAgentStatusChange != null)
					{
						OnAgentStatusChange(false);
						return;
					}
				}
				else if (sender is AgentRaportDiagn)
				{
					// Marks the agent as unreachable, keeping the exception for the log message,
					// then releases the waiting diagnostic thread.
					fPolaczenieAgentBazaOK = false;
					fIdPDAgent = null;
					fKomunikatException = e.Wyjatek;
					fResetRaportDiagnAgent.Set();
					fListaKomunikatow.Remove(sender as AgentRaportDiagn);
					OnAgentStatusChange(false);
				}
			}
		}

		
		/// <summary>
		/// Each call adds a new request; its reply goes to PotwierdzOdebraniePinga and its timeout
		/// to komunikat_Timeout.
		/// </summary>
		public void PingAgent(string aSciezkaKatalWym)
		{
			AgentPingReczny agentPingReczny = new AgentPingReczny(aSciezkaKatalWym, InstanceContextObiektIPC);
			agentPingReczny.WyslijPing();
			agentPingReczny.Timeout += komunikat_Timeout;
			fListaKomunikatow.Add(agentPingReczny);
		}

		/// <summary>
		/// Resets before sending so that an earlier Set cannot release this wait. The wait has no
		/// limit, so the diagnostic thread resumes only on the report's reply or its Timeout.
		/// </summary>
		private void WyslijPytanieORaportAgenta()
		{
			fResetRaportDiagnAgent.Reset();
			AgentRaportDiagn agentRaportDiagn = new AgentRaportDiagn(InstanceContextObiektIPC);
			agentRaportDiagn.Timeout += komunikat_Timeout;
			fListaKomunikatow.Add(agentRaportDiagn);
			fResetRaportDiagnAgent.WaitOne();
		}

		
		/// <summary>
		/// Requests a fresh report after a one-second pause and waits at most three seconds, then
		/// builds the version set. If no reply comes in that time, the flag and versions keep their
		/// earlier values, so the result can reflect an earlier report.
		/// </summary>
		public WersjaSrodowiska DajWersjeSrodowiska()
		{
			Thread.Sleep(1000);
			fResetRaportDiagnAgent.Reset();
			AgentRaportDiagn agentRaportDiagn = new AgentRaportDiagn(InstanceContextObiektIPC);
			agentRaportDiagn.Timeout += komunikat_Timeout;
			fListaKomunikatow.Add(agentRaportDiagn);
			fResetRaportDiagnAgent.WaitOne(3000);
			WersjaSrodowiska wersjaSrodowiska = new WersjaSrodowiska();
			string wersja = ManagerKonfiguracji.DajInstancje().WersjaSrodowiska;
			if (string.IsNullOrEmpty(wersja))
			{
				wersja = "-";
			}
			fWersjaKlienta = wersja;
			wersjaSrodowiska.WersjaSrodowiskaKlienckiego = fWersjaKlienta;
			wersjaSrodowiska.WersjaKlienta = fWersjaKlienta;
			wersjaSrodowiska.WersjaSerwera = fWersjaSerwera;
			// Agent and database versions are used only with a working link; otherwise both fields
			// get the same problem text.
			if (fPolaczenieAgentBazaOK)
			{
				wersjaSrodowiska.WersjaAgenta = fWersjaAgenta;
				wersjaSrodowiska.WersjaBDPunktuDetal = fWersjaBazy;
			}
			else
			{
				wersjaSrodowiska.WersjaAgenta = (wersjaSrodowiska.WersjaBDPunktuDetal = Zasoby.Teksty.ProblemOdczytuNumeruWersji);
			}
			return wersjaSrodowiska;
		}

		
		private string DajWersjeAssembly()
		{
			string wersjaPliku = string.Empty;
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			wersjaPliku = FileVersionInfo.GetVersionInfo(executingAssembly.Location).FileVersion;
			string[] czesciWersji = executingAssembly.FullName.Split(',')[1].Remove(0, 8).Split('.');
			string wydanie = czesciWersji[czesciWersji.Length - 1];
			return string.Format("{0} (wydanie {1})", wersjaPliku, wydanie);
		}

		
		/// <summary>
		/// Matches the reply to a pending request by comparing the IDs as strings; an unknown or
		/// already removed ID is ignored. The agent state is stored before the event is set, so the
		/// released thread sees the new values.
		/// </summary>
		public void PotwierdzOdebranieRaportuDiagn(AgentRaportDiagnostycznyOdpowiedz aAgentRaportDiagn)
		{
			AgentKomunikat agentKomunikat = fListaKomunikatow.Find((AgentKomunikat p) => p.IDKomunikatu.ToString().Equals(aAgentRaportDiagn.IdWywolania.ToString()));
			if (agentKomunikat == null)
			{
				return;
			}
			agentKomunikat.UstawOK();
			fPolaczenieAgentBazaOK = true;
			// Truncated to whole milliseconds, so 123.7 ms gives 123.
			fCzasOdpAgenta = (double)((int)DateTime.Now.Subtract(agentKomunikat.DataWyslania).TotalMilliseconds);
			fIdPDAgent = aAgentRaportDiagn.IdPD;
			fTypBazyDanych = aAgentRaportDiagn.TypBazyDanych;
			fWersjaAgenta = aAgentRaportDiagn.WersjaAgenta;
			fWersjaBazy = aAgentRaportDiagn.WersjaBazy;
			fWersjaSerwera = aAgentRaportDiagn.WersjaSerwera;
			OnAgentStatusChange(true);
			fResetRaportDiagnAgent.Set();
			fListaKomunikatow.Remove(agentKomunikat);
		}

		
		public void PotwierdzOdebraniePinga(AgentPingOdpowiedz aAgentPingOdp)
		{
			// A ping reply releases only its own ping; a thread waiting on a diagnostic report keeps
			// waiting for the report.
			AgentKomunikat agentKomunikat = fListaKomunikatow.Find((AgentKomunikat p) => p.IDKomunikatu.ToString().Equals(aAgentPingOdp.IdWywolania.ToString()));
			if (agentKomunikat == null)
			{
				return;
			}
			agentKomunikat.UstawOK();
			if (agentKomunikat is AgentPingReczny)
			{
				fListaKomunikatow.Remove(agentKomunikat);
				if (fSprawdzCertyfikaty)
				{
					SprawdzPoprawnoscCertKlienta(ManagerCert.DajListaCertKlienta(), new int?(aAgentPingOdp.IdPD));
					fSprawdzCertyfikaty = false;
					return;
				}
				// The label placed before the ID uses the same mode test as the diagnostic texts.
				string etykietaID = string.Empty;
				if (ManagerKonfiguracji.DajInstancje().KonfigUsluga.TrybPracyZSA.ToLower() == bool.FalseString.ToLower())
				{
					etykietaID = Zasoby.Teksty.IDPktDetalicznego;
				}
				else
				{
					etykietaID = Zasoby.Teksty.IDInstancjiZSA;
				}
				if (OnAgentPing != null)
				{
					OnAgentPing(new PingAgentArgs
					{
						CzasOdpowiedzi = string.Format("{0:0}", DateTime.Now.Subtract(agentKomunikat.DataWyslania).TotalMilliseconds),
						Status = etykietaID + RozszerzIDPD(aAgentPingOdp.IdPD) + Environment.NewLine + string.Format(Teksty.WersjaBD, aAgentPingOdp.WersjaBazy),
						PolaczenieUdane = true
					});
				}
			}
			// Automatic ping replies are not removed from the list and only report the agent as
			// up.
			if (agentKomunikat is AgentPingAutomat && OnAgentStatusChange != null)
			{
				OnAgentStatusChange(true);
			}
		}

		
		/// <summary>
		/// int.Parse turns the certificate's ID into a number before the comparison, so leading
		/// zeros do not matter: "000042" matches agent ID 42.
		/// </summary>
		private static bool SprawdzZgodnoscLicencji(KlientCertNfo aCertyfikat, int? aIDAptekiAgent, out string avKomunikat)
		{
			avKomunikat = "";
			string iDPunktuDetal = aCertyfikat.IDPunktuDetal;
			if (int.Parse(iDPunktuDetal).Equals(aIDAptekiAgent))
			{
				avKomunikat = "Certyfikat zgodny z licencją. ";
				return true;
			}
			avKomunikat = string.Format(Teksty.ZgodLicNiepoprawne, iDPunktuDetal, RozszerzIDPD(aIDAptekiAgent));
			return false;
		}

		
		/// <summary>
		/// Builds the certificate summary and raises OnCertyfikatyKlientaInfo, also for an empty
		/// list. CertPoprawne starts false for an empty list and true otherwise, then is combined
		/// by AND with each certificate's Poprawny flag. The texts are appended to Informacja, not
		/// replacing it.
		/// </summary>
		private bool SprawdzPoprawnoscCertKlienta(List<KlientCertNfo> aListaCertKlient, int? aIDAptekiAgent)
		{
			CertyfikatyKlienta certyfikatyKlienta = new CertyfikatyKlienta
			{
				CertPoprawne = (aListaCertKlient.Count != 0)
			};
			foreach (KlientCertNfo klientCertNfo in aListaCertKlient)
			{
				if (!aIDAptekiAgent.HasValue)
				{
					klientCertNfo.Informacja += Teksty.BladOdczytLicBrakPol;
					klientCertNfo.CzyZgodnyZLicencja = false;
				}
				else
				{
					string text = "";
					klientCertNfo.CzyZgodnyZLicencja = SprawdzZgodnoscLicencji(klientCertNfo, aIDAptekiAgent, out text);
					klientCertNfo.Informacja += text;
				}
				// With two or more certificates, each certificate gets the multiple-certificate
				// warning.
				if (aListaCertKlient.Count > 1)
				{
					klientCertNfo.Informacja = klientCertNfo.Informacja + "\r\n" + Teksty.InstalWiecejNizJedenCertKlient + Teksty.PInstalWiecejNizJedenCertKlient;
				}
				certyfikatyKlienta.Certyfikaty.Add(klientCertNfo);
				certyfikatyKlienta.CertPoprawne &= klientCertNfo.Poprawny;
			}
			if (OnCertyfikatyKlientaInfo != null)
			{
				OnCertyfikatyKlientaInfo(certyfikatyKlienta);
			}
			return certyfikatyKlienta.CertPoprawne;
		}

		
		/// <summary>
		/// Left-pads to six digits, so 42 gives "000042". IDs of six or more digits are unchanged,
		/// and null gives an empty string.
		/// </summary>
		private static string RozszerzIDPD(int? aIDPD)
		{
			if (aIDPD == null)
			{
				return "";
			}
			string idPD = "";
			idPD = aIDPD.ToString();
			int length = idPD.Length;
			for (int i = 0; i < 6 - length; i++)
			{
				idPD = idPD.Insert(0, "0");
			}
			return idPD;
		}

		/// <summary>
		/// Waits with no limit for the current run to finish; if no run has finished yet, it blocks
		/// until one does.
		/// </summary>
		public void ZapiszDoPliku(string aSciezkaDoPliku)
		{
			if (fResetDiagnZapis.WaitOne())
			{
				new DiagnRaportHTML().ZapiszListaDiagnostyczna(fLogDiagn, aSciezkaDoPliku);
			}
		}
	}
}
