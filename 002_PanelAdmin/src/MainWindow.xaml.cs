using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Diagnostics;
using System.Security.Principal;
using PanelAdmin.SerwisIPC;
using PanelAdmin.Logika;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.DziennikiZdarzen;
using PanelAdmin.Logika.Diagnostyka;
using PanelAdmin.Zasoby;
using Teksty = PanelAdmin.Zasoby.Teksty;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceProcess;
using Wspolny;
using Wspolny.DAL;
using Wspolny.Komunikaty;
using Wspolny.Logika;
using ZSDKlient.Logika.IPC;
using System.Windows.Input;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows.Documents;
using Wspolny.Zasoby;
using System.Windows.Threading;


namespace PanelAdmin
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, WCFIPCCallback, INotifyPropertyChanged
    {
        #region Pola
        /// <summary>
        /// Tray icon, visible from construction until Window_Closed; UstawIkonaZasobnik swaps its
        /// image between the OK and error icons, and a left click restores the minimised window.
        /// </summary>
        private System.Windows.Forms.NotifyIcon fIkonaZasobnik;
        /// <summary>
        /// Context menu of the tray icon, holding Start, Stop and Restart, a separator, and Exit.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip fMenuIkonaZasobnik;
        /// <summary>
        /// Long-lived callback client. RejestrujKlientaIPC creates a new one each time the service
        /// reports it is running, and WyrejestrujKlientaIPC unregisters and closes it; one-off
        /// calls elsewhere build their own WCFIPCClient instead.
        /// </summary>
        private WCFIPCClient fKlientIPC;
        private DziennikZdarzenKlientaKom fDziennikKlienta;
        /// <summary>
        /// Shared configuration manager obtained from DajInstancje; it reads and writes the
        /// configuration file, while fKonfigPanel holds the copy that the form is bound to and
        /// edits.
        /// </summary>
        private ManagerKonfiguracji fManagerKonfig;
        /// <summary>
        /// Working copy bound to GridKonfiguracja and ComboBoxPoziomLogPanel; PrzypiszPolaDoKonfig
        /// hands it to fManagerKonfig before a write, and PrzywrocKonfiguracje replaces it with a
        /// fresh object read from file.
        /// </summary>
        private Wspolny.Logika.Konfiguracja.Konfiguracja fKonfigPanel;
        
        /// <summary>
        /// Service status monitor; its Status decides throughout whether IPC calls are attempted,
        /// and its change event drives IPC registration and the tray and status icons. Null until
        /// Window_Loaded passes the administrator check.
        /// </summary>
        private MonitorUslugi fUslugaStatusMonitor;
        /// <summary>
        /// Diagnostics helper created in Window_Loaded; Window_Closing treats a null value here as
        /// an instance that closed before setup.
        /// </summary>
        private Logika.Diagnostyka.Diagnostyka fDiagnostyka;

        /// <summary>
        /// Flaga ktora determinuje czy okno sie minimalizuje po wyjsciu z aplikacji
        /// </summary>
        private bool fWyjdzBezMinimalizacji;
        /// <summary>
        /// Flaga sygnalizujaca zapisanie konfiguracji ktora konfiguracja jest przechowywana i odczytywana z i do serwisu
        /// </summary>
        private bool fInformujUslugeOKonfig;
        /// <summary>
        /// Flaga informujaca ze wymagany jest restar uslugi
        /// </summary>
        private bool fInformujWymRestartUslugi;
        private bool fEdycjaID;
        /// <summary>
        /// Entries shown in the event list; DodajInfoDoKolejki keeps its length at the configured
        /// buffer size, and DodajInfo makes sure every addition happens on the UI thread.
        /// </summary>
        private ObservableCollection<ZdarzenieDziennika> fListaZdarzenDz;
        public string fLabelWersjaBazyOpis;
        /// <summary>
        /// True while the form has no unsaved edits. The edit handlers clear it,
        /// ZapiszKonfig_CanExecute validates only while it is false, and ZapiszKonfiguracje and
        /// PrzywrocKonfiguracje set it back; it starts true so that loading the configuration does
        /// not count as an edit.
        /// </summary>
        private bool fIgnorujZmiane = true;
        /// <summary>
        /// Matches the signature of Diagnostyka.DajWersjeSrodowiska so that method can be started
        /// with BeginInvoke and finished in CallbackDajWersjeSrodowiska.
        /// </summary>
        private delegate WersjaSrodowiska DiagnAsync();
        /// <summary>
        /// Validation markers for groups of configuration fields: Visible when a field of the group
        /// has a validation error. ZapiszKonfig_CanExecute sets them and PrzywrocKonfiguracje hides
        /// them again.
        /// </summary>
        private Visibility fCzyPolaczenieSerwerZwalidowane = Visibility.Hidden;
        private Visibility fCzyUstawieniaZSAZwalidowane = Visibility.Hidden;
        private Visibility fCzyPolaczenieKatalWymZwalidowane = Visibility.Hidden;
        private Visibility fCzyDziennikZdarzenZwalidowany = Visibility.Hidden;
        private Visibility fCzyPanelAdminZwalidowany = Visibility.Hidden;
        private Visibility fCzyPolaczenieZBazaZwalidowane = Visibility.Hidden;
        /// <summary>
        /// Last server and agent results, which together with the service status decide the tray
        /// icon colour; Nieznane means that no result has arrived yet.
        /// </summary>
        private SerwerStatus fCzyOstUdanePolSerwer = SerwerStatus.Nieznane;
        private AgentStatus fCzyOstUdanePolAgent = AgentStatus.Nieznane;
        private string fCzasOdpAgent = "";
        private string fKomunikatAgent = "";
        /// <summary>
        /// Colour the tray icon currently shows, true meaning green. It starts true so that the
        /// constructor's first call with false differs from it and actually loads the error icon.
        /// </summary>
        private bool fCzyOstStatusyPrawidlowe = true;
        /// <summary>
        /// Per-section diagnostic results bound to the diagnostics view; they are reset to Nieznany
        /// when a run starts and updated from each LogDiagnostyka as it arrives.
        /// </summary>
        private DiagnStatus fPolaczenieZUslugaStatus = DiagnStatus.Nieznany;
        private DiagnStatus fPolaczenieZAgentemStatus = DiagnStatus.Nieznany;
        private DiagnStatus fCertyfikatyStatus = DiagnStatus.Nieznany;
        private DiagnStatus fPolaczenieZSerweremStatus = DiagnStatus.Nieznany;
        private DiagnStatus fZgodnoscWersji = DiagnStatus.Nieznany;
        private DiagnStatus fCertSerwerStatus = DiagnStatus.Nieznany;
        private DiagnStatus fCertKlientStatus = DiagnStatus.Nieznany;

        #endregion

        #region Propertisy
        /// <summary>
        /// Each property setter in this region stores the value and raises PropertyChanged under
        /// its own name, even when the value is unchanged, so bound controls refresh on every
        /// assignment.
        /// </summary>
        public DiagnStatus CertSerwerStatus
        {
            get { return fCertSerwerStatus; }
            set
            {
                fCertSerwerStatus = value;
                FirePropertyChanged("CertSerwerStatus");
            }
        }
        /// <summary>
        /// Assigning a new collection raises a change notification; Clear and Add on the existing
        /// collection notify through the collection itself.
        /// </summary>
        public ObservableCollection<ZdarzenieDziennika> ListaZdarzenDz
        {
            get { return fListaZdarzenDz; }
            set
            {
                fListaZdarzenDz = value;
                FirePropertyChanged("ListaZdarzenDz");
            }
        }

        public DiagnStatus CertKlientStatus
        {
            get { return fCertKlientStatus; }
            set
            {
                fCertKlientStatus = value;
                FirePropertyChanged("CertKlientStatus");
            }
        }

        public DiagnStatus PolaczenieZUslugaStatus
        {
            get { return fPolaczenieZUslugaStatus; }
            set
            {
                fPolaczenieZUslugaStatus = value;
                FirePropertyChanged("PolaczenieZUslugaStatus");
            }
        }

        public DiagnStatus PolaczenieZAgentemStatus
        {
            get { return fPolaczenieZAgentemStatus; }
            set
            {
                fPolaczenieZAgentemStatus = value;
                FirePropertyChanged("PolaczenieZAgentemStatus");
            }
        }

        public DiagnStatus CertyfikatyStatus
        {
            get { return fCertyfikatyStatus; }
            set
            {
                fCertyfikatyStatus = value;
                FirePropertyChanged("CertyfikatyStatus");
            }
        }

        public DiagnStatus PolaczenieZSerweremStatus
        {
            get { return fPolaczenieZSerweremStatus; }
            set
            {
                fPolaczenieZSerweremStatus = value;
                FirePropertyChanged("PolaczenieZSerweremStatus");
            }
        }

        public DiagnStatus ZgodnoscWersjiStatus
        {
            get { return fZgodnoscWersji; }
            set
            {
                fZgodnoscWersji = value;
                FirePropertyChanged("ZgodnoscWersjiStatus");
            }
        }

        /// <summary>
        /// Visibility properties for the validation markers; ZapiszKonfig_CanExecute writes them on
        /// every command requery while there are unsaved edits.
        /// </summary>
        public Visibility CzyPolaczenieSerwerZwalidowane
        {
            get
            {
                return fCzyPolaczenieSerwerZwalidowane;
            }
            set
            {
                fCzyPolaczenieSerwerZwalidowane = value;
                FirePropertyChanged("CzyPolaczenieSerwerZwalidowane");
            }
        }

        public Visibility CzyUstawieniaZSAZwalidowane
        {
            get
            {
                return fCzyUstawieniaZSAZwalidowane;
            }
            set
            {
                fCzyUstawieniaZSAZwalidowane = value;
                FirePropertyChanged("CzyUstawieniaZSAZwalidowane");
            }
        }

        public Visibility CzyPolaczenieKatalWymZwalidowane
        {
            get
            {
                return fCzyPolaczenieKatalWymZwalidowane;
            }
            set
            {
                fCzyPolaczenieKatalWymZwalidowane = value;
                FirePropertyChanged("CzyPolaczenieKatalWymZwalidowane");
            }
        }
        public Visibility CzyPolaczenieZBazaZwalidowane
        {
            get
            {
                return fCzyPolaczenieZBazaZwalidowane;
            }
            set
            {
                fCzyPolaczenieZBazaZwalidowane = value;
                FirePropertyChanged("CzyPolaczenieZBazaZwalidowane");
            }
        }
        public Visibility CzyDziennikZdarzenZwalidowany
        {
            get
            {
                return fCzyDziennikZdarzenZwalidowany;
            }
            set
            {
                fCzyDziennikZdarzenZwalidowany = value;
                FirePropertyChanged("CzyDziennikZdarzenZwalidowany");
            }
        }
        public Visibility CzyPanelAdminZwalidowany
        {
            get
            {
                return fCzyPanelAdminZwalidowany;
            }
            set
            {
                fCzyPanelAdminZwalidowany = value;
                FirePropertyChanged("CzyPanelAdminZwalidowany");
            }
        }

        /// <summary>
        /// Written by the service monitor handler, by StartUsluga and by the SerwerStatusDoGUI
        /// callback, then compared with the agent result to choose the tray icon.
        /// </summary>
        public SerwerStatus CzyOstUdanePolSerwer
        {
            get { return fCzyOstUdanePolSerwer; }
            set
            {
                fCzyOstUdanePolSerwer = value;
                FirePropertyChanged("CzyOstUdanePolSerwer");
            }
        }
        public AgentStatus CzyOstUdanePolAgent
        {
            get { return fCzyOstUdanePolAgent; }
            set
            {
                fCzyOstUdanePolAgent = value;
                FirePropertyChanged("CzyOstUdanePolAgent");
            }
        }
        public string CzasOdpAgent
        {
            get { return fCzasOdpAgent; }
            set
            {
                fCzasOdpAgent = value;
                FirePropertyChanged("CzasOdpAgent");
            }
        }
        public string KomunikatAgent
        {
            get { return fKomunikatAgent; }
            set
            {
                fKomunikatAgent = value;
                FirePropertyChanged("KomunikatAgent");
            }
        }

        /// <summary>
        /// Label text under the database version, switched by UstawOpisyWgTrybuPracy between
        /// Teksty.WersjaBazyLokalizacjiZSA and Teksty.WersjaBazyPunktuDetalicznego according to
        /// TrybPracyZSA.
        /// </summary>
        public string LabelWersjaBazyOpis
        {
            get { return fLabelWersjaBazyOpis; }
            set
            {
                fLabelWersjaBazyOpis = value;
                FirePropertyChanged("LabelWersjaBazyOpis");
            }
        }

        public bool EdycjaID
        {
            get { return fEdycjaID; }
            set
            {
                fEdycjaID = value;
                FirePropertyChanged("EdycjaID");
            }
        }


        #endregion


        /// <summary>
        /// Builds the tray icon and its menu, then loads the configuration into the form; monitors,
        /// diagnostics and logging are set up later in Window_Loaded, after the administrator
        /// check.
        /// </summary>
        public MainWindow()
        {
            // Created before InitializeComponent, so the collection already exists while the XAML
            // is loaded and bound.
            fListaZdarzenDz = new ObservableCollection<ZdarzenieDziennika>();    

            InitializeComponent();
            LabelNazwaSrodowiska.Content = "NovaFarm";
            Title = string.Format(Logika.Teksty.PanelAdminTekst, Teksty.NazwaAplikacji);

            // Start, Stop and Restart call the same service methods as the monitoring links, and
            // Exit closes the window without offering to minimise it.
            fMenuIkonaZasobnik = new System.Windows.Forms.ContextMenuStrip();

            System.Windows.Forms.ToolStripMenuItem menuPozStart = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem menuPozWyjdz = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem menuPozRestart = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripMenuItem menuPozStop = new System.Windows.Forms.ToolStripMenuItem();

            menuPozStart.Text = string.Format("{0}", "Uruchom");
            menuPozStop.Text = string.Format("{0}", "Zatrzymaj");
            menuPozRestart.Text = string.Format("{0}", "Restart");
            menuPozWyjdz.Text = string.Format("{0}", "Zamknij");

            // The handlers are attached to MouseDown, so each item acts as soon as the button is
            // pressed on it.
            menuPozWyjdz.MouseDown += menuPozWyjdz_MouseDown;
            menuPozStart.MouseDown += menuPozStart_MouseDown;
            menuPozStop.MouseDown += menuPozStop_MouseDown;
            menuPozRestart.MouseDown += menuPozRestart_MouseDown;

            fMenuIkonaZasobnik.Items.Add(menuPozStart);
            fMenuIkonaZasobnik.Items.Add(menuPozStop);
            fMenuIkonaZasobnik.Items.Add(menuPozRestart);
            fMenuIkonaZasobnik.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            fMenuIkonaZasobnik.Items.Add(menuPozWyjdz);

            fIkonaZasobnik = new System.Windows.Forms.NotifyIcon();
            // Loads the error icon. fCzyOstStatusyPrawidlowe starts true, so this call differs
            // from it and sets the red icon before the tray icon becomes visible.
            UstawIkonaZasobnik(false);

            fIkonaZasobnik.Visible = true;
            fIkonaZasobnik.Text = string.Format(Logika.Teksty.NazwaUslugi, Teksty.NazwaAplikacji);
            fIkonaZasobnik.ContextMenuStrip = fMenuIkonaZasobnik;
            // A left click restores the window only when it is minimised; Show is needed because
            // Window_StateChanged may have hidden it. The right button opens the context menu
            // instead.
            fIkonaZasobnik.MouseDown += ((sender, e) =>
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left && WindowState == WindowState.Minimized)
                {
                    Show();
                    WindowState = WindowState.Normal;
                }
            });

            // The manager must exist before PrzypiszKonfigDoFormatki runs, because that method
            // reads the file through it.
            fManagerKonfig = ManagerKonfiguracji.DajInstancje();
            PrzypiszKonfigDoFormatki();
        }

        #region Metody prywatne

        /// <summary>
        /// Metoda odpowiadajaca za ustawianie ikony aplikacji w obszarze powiadomien
        /// </summary>
        /// <param name="aCzyStatusyPrawidlowe">parametr informuje ktora ikona ma byc ustawiana</param>
        private void UstawIkonaZasobnik(bool aCzyStatusyPrawidlowe)
        {
            // Reloads the icon only when the requested state differs from the current one, so
            // repeated status events do not reopen the resource. Example: the current state is
            // true and the call passes false, so ZasobnikBlad is loaded and false is stored; a
            // second call with false does nothing. The icon is left unchanged while
            // Application.Current is null.
            if (Application.Current != null && fCzyOstStatusyPrawidlowe != aCzyStatusyPrawidlowe)
            {
                string filePath = "";
                if (aCzyStatusyPrawidlowe)
                {
                    //zielona ikona
                    filePath = "pack://application:,,,/PanelAdmin;component/Ikony/ZasobnikOK.ico";
                }
                else
                {
                    //czerwona ikona
                    filePath = "pack://application:,,,/PanelAdmin;component/Ikony/ZasobnikBlad.ico";

                }
                // The pack URI names a resource of this assembly, which GetResourceStream opens;
                // the using block disposes the stream after the icon has been created.
                using (Stream iconStream = Application.GetResourceStream(new Uri(filePath)).Stream)
                {
                    fIkonaZasobnik.Icon = new System.Drawing.Icon(iconStream);
                }
                // Stored only after the icon has been set, so an exception while loading keeps the
                // old state and the next call tries again.
                fCzyOstStatusyPrawidlowe = aCzyStatusyPrawidlowe;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //sprawdz uprawnienia dostepu
            WindowsPrincipal pricipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            // Checks whether the current Windows identity is in the built-in Administrators role;
            // under UAC a token that is not elevated fails this check.
            bool hasAdministrativeRight = pricipal.IsInRole(WindowsBuiltInRole.Administrator);
            // Without administrator rights, the panel relaunches itself with the "runas" verb. A
            // Win32Exception here means the elevation prompt was refused or failed. This instance
            // closes in both cases, before its monitors and diagnostics are set up.
            if (!hasAdministrativeRight)
            {
                ProcessStartInfo processInfo = new ProcessStartInfo();
                processInfo.Verb = "runas";
                processInfo.FileName = System.Windows.Forms.Application.ExecutablePath;
                try
                {
                    Process.Start(processInfo);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    MessageBox.Show("Aplikacja wymaga pełnych praw dostępu", "Informacja", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                Application.Current.MainWindow.Close();
                return;
            }

            // The monitor is started before the handler is attached. UstawIkonaUslugaStatus below
            // shows the status read at that point, and later changes arrive through
            // fMonitorUslugi_OnUslugaStatus.
            fUslugaStatusMonitor = MonitorUslugi.DajMonitorUslugi();
            fUslugaStatusMonitor.WlaczMonitorUslugi();
            fUslugaStatusMonitor.OnUslugaStatusChange += new MonitorUslugi.UslugaStatusHandler(fMonitorUslugi_OnUslugaStatus);


            fDiagnostyka = new Logika.Diagnostyka.Diagnostyka();
            // The window is given to the diagnostics object as the callback instance, so the IPC
            // clients it creates can call back into this window's WCFIPCCallback methods.
            fDiagnostyka.InstanceContextObiektIPC = this;
            fDiagnostyka.OnAgentStatusChange += new Logika.Diagnostyka.Diagnostyka.AgentStatusHandler(fMonitorAgenta_OnAgentStatusChange);
            fDiagnostyka.OnLogDiagnostykaChange +=new Logika.Diagnostyka.Diagnostyka.LogDiagnostykaHandler(fDiagnostyka_OnLogDiagnostykaChange);
            fDiagnostyka.OnLogDiagnostykaStatusChange += new Logika.Diagnostyka.Diagnostyka.LogDiagnostykaStatusHandler(fDiagnostyka_OnLogDiagnostykaStatusChange);
            fDiagnostyka.WlaczMonitorAgenta();
            

            //DZIENNIK PANELU ADMINISTRATORA
            fDziennikKlienta = ManagerDziennikow.DajDziennikKlienta();
            // The panel's own log goes only to the GUI writer: the Windows event log, text and XML
            // writers are switched off, and each entry reaches the list through
            // ZapisywaczKlientKomGUI_OnWyslijInfoDoGUI.
            fDziennikKlienta.ZapisywaczDziennikWin.Wylacz();
            fDziennikKlienta.ZapisywaczTekstowy.Wylacz();
            fDziennikKlienta.ZapisywaczXML.Wylacz();
            fDziennikKlienta.ZapisywaczKlientKomGUI.Wlacz();

            fDziennikKlienta.ZapisywaczKlientKomGUI.OnWyslijInfoDoGUI+=new ZapisywaczKlientGUI.KlientGUIHandler(ZapisywaczKlientKomGUI_OnWyslijInfoDoGUI);

            UstawIkonaUslugaStatus(fUslugaStatusMonitor.Status);

            // Stays disabled until fDiagnostyka_OnLogDiagnostykaStatusChange reports that a
            // diagnostic run is no longer in progress.
            HyperlinkZapiszDiagnRaport.IsEnabled = false;

            // Attached only here, after the constructor has bound the combo box, so the initial
            // selection does not trigger the immediate save in
            // ComboBoxPoziomLogPanel_SelectionChanged.
            ComboBoxPoziomLogPanel.SelectionChanged += ComboBoxPoziomLogPanel_SelectionChanged;

            // Environment versions are read on a thread-pool thread, and
            // CallbackDajWersjeSrodowiska fills GridWersjaSrodowiska on the UI thread. The
            // delegate is passed as state so that the callback can call EndInvoke on it.
            DiagnAsync utworzWersjeSrodowiska = new DiagnAsync(fDiagnostyka.DajWersjeSrodowiska);
            IAsyncResult result = utworzWersjeSrodowiska.BeginInvoke(CallbackDajWersjeSrodowiska, utworzWersjeSrodowiska);

        }

        
        /// <summary>
        /// Receives entries from the panel's own GUI log writer; they take the same DodajInfo path
        /// as entries pushed by the service.
        /// </summary>
        private void ZapisywaczKlientKomGUI_OnWyslijInfoDoGUI(ZdarzenieDziennika args)
        {
            DodajInfo(args);
        }

        /// <summary>
        /// Settles pending edits: Zapisz and NieZapisuj let the caller continue, and WrocDoKonfig
        /// tells it to stay in the configuration section.
        /// </summary>
        private WynikZapis WyswietlOknoZapisKonfig()
        {
            // Asks only when there are pending edits, judged by the enabled state of the save and
            // cancel links; otherwise it returns NieZapisuj so callers carry on without a prompt.
            if (HyperlinkZapiszZmiany.IsEnabled || HyperlinkAnulujZmiany.IsEnabled)
            {
                WindowZapis windowZapis = new WindowZapis();
                windowZapis.Owner = Application.Current.MainWindow;

                // The dialog offers its save button only when the save link is enabled; with only
                // the cancel link enabled, the user can discard the edits or go back to them.
                windowZapis.WlaczPrzyciskZapisz = HyperlinkZapiszZmiany.IsEnabled;

                windowZapis.ShowDialog();
                switch (windowZapis.Wynik)
                {
                    case WynikZapis.Zapisz:
                        // Zapisz saves and NieZapisuj reloads the file before the caller
                        // continues, so other sections never run on half-edited values;
                        // WrocDoKonfig changes nothing.
                        ZapiszKonfiguracje();
                        return WynikZapis.Zapisz;
                    case WynikZapis.NieZapisuj:
                        PrzywrocKonfiguracje();
                        return WynikZapis.NieZapisuj;
                    case WynikZapis.WrocDoKonfig:
                        return WynikZapis.WrocDoKonfig;
                }
            }
            return WynikZapis.NieZapisuj;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A window closed from Window_Loaded before its diagnostics exist (no administrator
            // rights) has nothing to save or stop, so it closes without asking.
            if (fDiagnostyka == null)
            {
                return;
            }
            // Pending edits are settled first; choosing to return to the configuration cancels the
            // close without showing the exit dialog.
            WynikZapis zapisKonfig = WyswietlOknoZapisKonfig();

            if (!zapisKonfig.Equals(WynikZapis.WrocDoKonfig))
            {
                WindowWyjscie windowWyjscie = new WindowWyjscie();
                windowWyjscie.Owner = Application.Current.MainWindow;
                // The minimise choice is hidden when the close came from the tray Exit item, which
                // sets fWyjdzBezMinimalizacji.
                if (fWyjdzBezMinimalizacji)
                {
                    windowWyjscie.PokazPrzyciskMinimalizuj = false;
                }
                else
                {
                    windowWyjscie.PokazPrzyciskMinimalizuj = true;
                }
                windowWyjscie.ShowDialog();
                switch (windowWyjscie.Wynik)
                {
                    // A real exit stops the agent monitor, unregisters the callback client only
                    // while the monitor reports the service as running, and stops the service
                    // monitor; Window_Closed then hides the tray icon.
                    case WynikWyjscie.Zamknij:
                        fDiagnostyka.WylaczMonitorAgenta();
                        if (fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
                        {
                            WyrejestrujKlientaIPC();
                        }
                        fUslugaStatusMonitor.WylaczMonitorUslugi();
                        break;
                    // Minimising cancels the close, and Window_StateChanged then decides whether
                    // the window moves to the tray.
                    case WynikWyjscie.Mimimalizuj:
                        Application.Current.MainWindow.WindowState = WindowState.Minimized;
                        e.Cancel = true;
                        break;
                    // Cancelling also clears the tray flag, so a later close from the title bar
                    // offers to minimise again.
                    case WynikWyjscie.AnulujWyjscie:
                        fWyjdzBezMinimalizacji = false;
                        e.Cancel = true;
                        break;
                }
                windowWyjscie = null;
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            // The NotifyIcon is a Windows Forms object that lives outside the WPF window, so it is
            // hidden here; otherwise it can remain in the notification area after the window is
            // gone.
            fIkonaZasobnik.Visible = false;
        }

        private void Window_StateChanged(object sender, System.EventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                bool czyMinimalizowacDoZasobnika = false;
                // MinimalizujDoZasob is stored as text. Any value that is not a valid boolean
                // counts as false, and the window then stays minimised on the taskbar.
                bool.TryParse(fManagerKonfig.KonfigPanel.MinimalizujDoZasob, out czyMinimalizowacDoZasobnika);
                if (czyMinimalizowacDoZasobnika)
                {
                    // Hide removes the window from the taskbar, and the tray icon's left-click
                    // handler shows it again.
                    Hide();
                    fIkonaZasobnik.Visible = true;
                }
            }
        }

        /// <summary>
        /// Metoda monitorujaca status uslugi
        /// </summary>
        /// <param name="args">otrzymywany status uslugi</param>
        void fMonitorUslugi_OnUslugaStatus(object sender, MonitorUslugaArgs args)
        {
            // When the service is running again, a new callback client is registered so the
            // service can push events, and the tray turns green only if the last server and agent
            // results were both successful.
            if (args.Status.Equals(UslugaStatus.Uruchomiona))
            {
                RejestrujKlientaIPC();
                if (CzyOstUdanePolSerwer == SerwerStatus.Udane && CzyOstUdanePolAgent == AgentStatus.Udane)
                {
                    UstawIkonaZasobnik(true);
                }
            }            
            if (args.Status.Equals(UslugaStatus.Zatrzymana))
            {
                // Marks the server result as failed and shows the error icon; the tray can turn
                // green again only after SerwerStatusDoGUI reports Udane.
                CzyOstUdanePolSerwer = SerwerStatus.Nieudane;
                UstawIkonaZasobnik(false);
            }
            // Runs for every status, including states other than running and stopped; the event
            // may come from another thread, which UstawIkonaUslugaStatus handles.
            UstawIkonaUslugaStatus(args.Status);
        }

        private void UstawIkonaUslugaStatus(UslugaStatus aStatus)
        {
            // The status is applied directly when already on the image's dispatcher thread, and
            // through a synchronous Invoke otherwise. The status value becomes the DataContext,
            // and its name becomes the tooltip.
            if(ImageUslugaStatus.Dispatcher.CheckAccess())
            {
                ImageUslugaStatus.DataContext = aStatus;
                ImageUslugaStatus.ToolTip = aStatus.ToString();
            }
            else
            {
                ImageUslugaStatus.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                    {
                        ImageUslugaStatus.DataContext = aStatus;
                        ImageUslugaStatus.ToolTip = aStatus.ToString();
                    }
                );
            }
        }

        /// <summary>
        /// Metoda odpowiadajaca za rejestrowanie klienta IPC
        /// </summary>
        private void RejestrujKlientaIPC()
        {
            // Each registration creates a new client, with this window as the callback instance,
            // and replaces the reference held in fKlientIPC before Rejestruj is called on it.
            InstanceContext context = new InstanceContext(this);
            fKlientIPC = new WCFIPCClient(context);
            fKlientIPC.Rejestruj();
        }

        /// <summary>
        /// Metoda odpowiadajaca za wyrejestrowanie klienta ipc
        /// </summary>
        private void WyrejestrujKlientaIPC()
        {
            // Unregisters and closes the callback client. Any exception, for example from Close on
            // a faulted channel, falls back to Abort, which tears the channel down without the
            // closing handshake.
            try
            {
                fKlientIPC.Wyrejestruj();
                fKlientIPC.Close();
            }
            catch (Exception)
            {
                fKlientIPC.Abort();
            }
        }

        private void HyperlinkWyczyscOkno_Click(object sender, RoutedEventArgs e)
        {
            // Clears only the entries on screen; the log writers themselves are left alone.
            ListaZdarzenDz.Clear();
        }

        #region Dziennik zdarzen

        /// <summary>
        /// Metoda odpowiadajaca za dodawanie wiadomosci z dziennika zdarzen z Lokalnego GUI
        /// </summary>
        /// <param name="aInfo">zdarzenie dziennika</param>
        public void InfoDziennikaDoGUI(ZdarzenieDziennika aInfo)
        {
            // WCF callback for log entries pushed by the service. It can arrive on a thread other
            // than the UI thread, so it goes through DodajInfo.
            DodajInfo(aInfo);
        }

        /// <summary>
        /// Metoda powodujaca dodanie / lub nie informacji o dzienniku zdarzen do okna GUI
        /// </summary>
        /// <param name="aZdarzenie">zdarzenie z dziennika systemowego</param>
        private void DodajInfo(ZdarzenieDziennika aZdarzenie)
        {
            // Invoke is synchronous, so when this is called from a worker thread the entry is
            // already in the list when DodajInfo returns.
            if (this.Dispatcher.CheckAccess())
                DodajInfoDoKolejki(aZdarzenie);
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    DodajInfoDoKolejki(aZdarzenie);
                });
            }
        }

        /// <summary>
        /// Metoda odpowiadajaca za wprowadzenie informacji o zdarzeniu w dzienniku
        /// </summary>
        /// <param name="aInfo">zdarzenie</param>
        private void DodajInfoDoKolejki(ZdarzenieDziennika aInfo)
        {
            int rozmiarBufora;
            // The buffer size is read from the panel configuration for every entry, so a change
            // applies from the next entry on; text that does not parse falls back to 10.
            if(!int.TryParse(fManagerKonfig.KonfigPanel.RozmiarBuforaOkna, out rozmiarBufora))
                rozmiarBufora = 10;
            
            int iloscWierszyNaLiscie = ListaZdarzenDz.Count; 
            // Keeps the list at the buffer size once the Add below has run. At the limit, the
            // oldest entry is removed. If the list is already longer, for example after the size
            // was reduced, the surplus plus one is removed. Example: with size 10 and 14 entries,
            // 14 - 10 + 1 = 5 are removed, leaving 9, and the Add brings the count back to 10.
            if (iloscWierszyNaLiscie == rozmiarBufora)
            {
                ListaZdarzenDz.RemoveAt(0);
            }
            else if (iloscWierszyNaLiscie > rozmiarBufora)
            {
                UsunNieaktywneWiersze(iloscWierszyNaLiscie - rozmiarBufora + 1);
            }

            ListaZdarzenDz.Add(aInfo);
            // Runs after the Add, so Items holds at least the entry just added.
            UstawScrollBar();
        }

        /// <summary>
        /// Removes aIleUsunac entries from the front of the list, oldest first.
        /// </summary>
        private void UsunNieaktywneWiersze(int aIleUsunac)
        {
            for (int i = 0; i < aIleUsunac; i++)
            {
                ListaZdarzenDz.RemoveAt(0);
            }
        }

        private void UstawScrollBar()
        {
            // Scrolls ListBoxInfo to its last item.
            ListBoxInfo.ScrollIntoView(ListBoxInfo.Items.GetItemAt(ListBoxInfo.Items.Count -1));
        }
        #endregion

        #region Menu ikony zasobnika
        private void menuPozRestart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            RestartUsluga();
        }

        private void menuPozStop_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ZatrzymajUsluga();
        }

        private void menuPozStart_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {  
            StartUsluga();
        }

        private void menuPozWyjdz_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Set before Close so that Window_Closing hides the minimise choice for this exit.
            fWyjdzBezMinimalizacji = true;
            this.Close();
        }
        #endregion

        #region Zakladka monitorowanie

        private void HyperlinkUruchom_Click(object sender, RoutedEventArgs e)
        {
            StartUsluga();
        }

        private void HyperlinkZatrzymaj_Click(object sender, RoutedEventArgs e)
        {
            ZatrzymajUsluga();
        }

        private void HyperlinkRestart_Click(object sender, RoutedEventArgs e)
        {
            RestartUsluga();
        }
        #endregion

        #region Zakładka narzedzia

        private void HyperlinkSprawdzTerazSerwer_Click(object sender, RoutedEventArgs e)
        {
            // Uses a one-off client with this window as the callback context and closes it right
            // after the request; with the service not running, only an information entry is
            // logged.
            if (fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
            {
                InstanceContext context = new InstanceContext(this);
                WCFIPCClient klientIPC = new WCFIPCClient(context);
                klientIPC.SprawdzTerazSerwer();
                klientIPC.Close();
            }
            else
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Najpierw uruchom usługę");
            }
        }
        /// <summary>
        /// Test wersji plikow srodowiska
        /// </summary>
        private void HyperlinkWersjePlikow_Click(object sender, RoutedEventArgs e)
        {
            // Reads the file versions synchronously on the UI thread and shows them in a separate
            // window through WersjaSrodowiskaKlienckiegoDoGUI.
            WersjaPlikowSrodowiska wersjaAssembly = fDiagnostyka.SprawdzWersjePlikowSrodowiska();
            WersjaSrodowiskaKlienckiegoDoGUI(wersjaAssembly);
        }
        
        #endregion

        #region Metody administracji uslugi

        /// <summary>
        /// Starts the service without blocking the UI; progress and errors are written to the panel
        /// log.
        /// </summary>
        private void StartUsluga()
        {
            // The check uses the status last reported by the monitor; only Uruchomiona blocks the
            // start.
            if (fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Usługa już została uruchomiona");
            }
            else
            {
                // Resetting the server result to Nieznane keeps the tray from turning green on an
                // old result until the restarted service reports again.
                CzyOstUdanePolSerwer = SerwerStatus.Nieznane;
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Trwa uruchamianie usługi");

                BackgroundWorker KlientWorker = new BackgroundWorker();
                KlientWorker.WorkerSupportsCancellation = true;
                // Runs on a thread-pool thread: it requests the start, waits up to 10000 ms for
                // Running, then refreshes the environment versions asynchronously. Any exception,
                // including the timeout thrown by WaitForStatus, is logged and marks the run as
                // cancelled.
                KlientWorker.DoWork += (senderDelegate, ex) =>
                {
                    using (ServiceController sc = new ServiceController(Logika.Teksty.NazwaUslugi))
                    {
                        try
                        {
                            TimeSpan czasOczekiwania = TimeSpan.FromMilliseconds(10000);
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, czasOczekiwania);
                            DiagnAsync utworzWersjeSrodowiska = new DiagnAsync(fDiagnostyka.DajWersjeSrodowiska);
                            IAsyncResult result = utworzWersjeSrodowiska.BeginInvoke(CallbackDajWersjeSrodowiska, utworzWersjeSrodowiska);
                        }
                        catch (Exception exc)
                        {
                            fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Problem z uruchomienie usługi: " + exc.Message);
                            ex.Cancel = true;
                        }
                    }
                };
                // Cancelled is true when DoWork set Cancel, so success is logged only when both
                // the start and the wait succeeded.
                KlientWorker.RunWorkerCompleted += (senderDelegate, ex) =>
                {
                    if (!ex.Cancelled)
                    {
                        fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Usługa uruchomiona prawidłowo");
                    }
                };
                KlientWorker.RunWorkerAsync();
            }
        }
        

        /// <summary>
        /// Stops the service on a worker thread, with progress and errors written to the panel log.
        /// </summary>
        private void ZatrzymajUsluga()
        {
            // Only a monitor status of Zatrzymana is rejected up front; otherwise the worker reads
            // the live state and stops the service only when it is Running, and any other state
            // ends without a log entry.
            if (fUslugaStatusMonitor.Status == UslugaStatus.Zatrzymana)
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Usługa już została zatrzymana");
            }
            else
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Trwa zatrzymywanie usługi");

                BackgroundWorker KlientWorker = new BackgroundWorker();
                KlientWorker.DoWork += (senderDelegate, ex) =>
                {
                    using (ServiceController sc = new ServiceController(Logika.Teksty.NazwaUslugi))
                    {
                        try
                        {
                            if (sc.Status == ServiceControllerStatus.Running)
                            {
                                TimeSpan czasOczekiwania = TimeSpan.FromMilliseconds(10000);
                                // The callback client is unregistered before the stop request is
                                // sent.
                                WyrejestrujKlientaIPC();
                                sc.Stop();
                                // Waits up to 10000 ms; a timeout throws and is logged as a stop
                                // problem.
                                sc.WaitForStatus(ServiceControllerStatus.Stopped, czasOczekiwania);
                                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Usługa zatrzymana prawidłowo");
                            }
                        }
                        catch (Exception exc)
                        {
                            fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Problem z zatrzymaniem usługi: " + exc.Message);
                        }
                    }
                };
                KlientWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Restarts without consulting the monitor first, so a service that is already stopped is
        /// simply started.
        /// </summary>
        private void RestartUsluga()
        {
            fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Trwa restartowanie usługi");

            BackgroundWorker KlientWorker = new BackgroundWorker();
            KlientWorker.DoWork += (senderDelegate, ex) =>
            {
                using (ServiceController sc = new ServiceController(Logika.Teksty.NazwaUslugi))
                {
                    try
                    {
                        // Both phases share one budget of 10000 ms: the time spent stopping,
                        // including the pause below, is subtracted from the start wait. Example:
                        // if stopping and pausing take 4000 ms, the start waits at most 6000 ms.
                        int tickStart = Environment.TickCount;
                        TimeSpan czasOczekiwania = TimeSpan.FromMilliseconds(10000);
                        if (sc.Status == ServiceControllerStatus.Running)
                        {
                            WyrejestrujKlientaIPC();
                            sc.Stop();
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, czasOczekiwania);
                            // Pauses for the monitor's polling interval after the stop, and this
                            // pause counts against the shared budget.
                            System.Threading.Thread.Sleep(fUslugaStatusMonitor.InterwalOdpytywania);
                        }
                        int tickEnd = Environment.TickCount;
                        czasOczekiwania = TimeSpan.FromMilliseconds(10000 - (tickEnd - tickStart));
                        // Starts only from the Stopped state, whether the service was stopped
                        // above or was already stopped.
                        if (sc.Status == ServiceControllerStatus.Stopped)
                        {
                            sc.Start();
                            sc.WaitForStatus(ServiceControllerStatus.Running, czasOczekiwania);
                        }
                        fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, "Usługa zrestartowana prawidłowo");
                    }
                    catch (Exception exc)
                    {
                        fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja , 0, "Problem z restartem usługi: " + exc.Message);
                    }
                }
            };
            KlientWorker.RunWorkerAsync();
        }

        #endregion

        #endregion

        #region Zdarzenia grupy ekpanderow
        /// <summary>
        /// Zdarzenie odpowiadajace za rozwiniecie sekcji monitorowanie
        /// W przypadku gdy konfiguracja nie zostala zapisana, pokazuje okno ktore zezwala na zmiane zdarzenia:
        /// - zapis zmian w konfiguracji
        /// - nie zapisuj
        ///     przypisuje konfiguracje z pliku
        ///     wraca do sekcji konfiguracja
        /// - wroc do konfiguracji
        ///     wraca do sekcji konfiguracja
        /// </summary>
        private void ExpanderMonitorowanie_Expanded(object sender, RoutedEventArgs e)
        {
            // Leaving the configuration section settles pending edits first; the WrocDoKonfig
            // choice keeps the user in the configuration section instead.
            WynikZapis zapisKonfig = WyswietlOknoZapisKonfig();

            if (!zapisKonfig.Equals(WynikZapis.WrocDoKonfig))
            {
                // Rozwin collapses the other expanders, and the matching tab is then selected by
                // its value.
                Rozwin(sender as Expander);
                TabControlPanel.SelectedValue = "Monitorowanie";
            }
            else
            {
                (sender as Expander).IsExpanded = false;
                // Expanding the configuration expander raises ExpanderKonfiguracja_Expanded, which
                // collapses the rest and selects the Konfiguracja tab.
                ExpanderKonfiguracja.IsExpanded = true;
                ExpanderKonfiguracja.Focus();
            }
        }
        /// <summary>
        /// Zdarzenia odpowiadajace za rozwiniecie sekcji narzedzia
        /// W przypadku gdy konfiguracja nie zostala zapisana, pokazuje okno ktore zezwala na zmiane zdarzenia:
        /// - zapis zmian w konfiguracji
        /// - nie zapisuj
        ///     przypisuje konfiguracje z pliku
        ///     wraca do sekcji konfiguracja
        /// - wroc do konfiguracji
        ///     wraca do sekcji konfiguracja
        /// </summary>
        private void ExpanderNarzedzia_Expanded(object sender, RoutedEventArgs e)
        {
            // Same prompt and fallback as for the monitoring section, leading to the Narzedzia
            // tab.
            WynikZapis zapisKonfig = WyswietlOknoZapisKonfig();

            if (!zapisKonfig.Equals(WynikZapis.WrocDoKonfig))
            {
                Rozwin(sender as Expander);
                TabControlPanel.SelectedValue = "Narzedzia";
            }
            else
            {
                (sender as Expander).IsExpanded = false;
                ExpanderKonfiguracja.IsExpanded = true;
                ExpanderKonfiguracja.Focus();
            }
        }
        /// <summary>
        /// Zdarzenia odpowiadajace za rozwiniecie sekcji konfiguracja
        /// </summary>
        private void ExpanderKonfiguracja_Expanded(object sender, RoutedEventArgs e)
        {
            // No prompt here, because moving into the configuration section cannot lose edits.
            Rozwin(sender as Expander);
            TabControlPanel.SelectedValue = "Konfiguracja";
        }
        /// <summary>
        /// Zdarzenia odpowiadajace za rozwiniecie sekcji diagnostyka
        /// W przypadku gdy konfiguracja nie zostala zapisana, pokazuje okno ktore zezwala na zmiane zdarzenia:
        /// - zapis zmian w konfiguracji
        /// - nie zapisuj
        ///     przypisuje konfiguracje z pliku
        ///     wraca do sekcji konfiguracja
        /// - wroc do konfiguracji
        ///     wraca do sekcji konfiguracja
        /// </summary>
        private void ExpanderDiagnostyka_Expanded(object sender, RoutedEventArgs e)
        {
            // Same prompt and fallback as the other sections, leading to the Diagnostyka tab.
            WynikZapis zapisKonfig = WyswietlOknoZapisKonfig();

            if (!zapisKonfig.Equals(WynikZapis.WrocDoKonfig))
            {
                Rozwin(sender as Expander);
                TabControlPanel.SelectedValue = "Diagnostyka";
            }
            else
            {
                (sender as Expander).IsExpanded = false;
                ExpanderKonfiguracja.IsExpanded = true;
                ExpanderKonfiguracja.Focus();
            }
        }
        /// <summary>
        /// Zdarzenia odpowiadajace za rozwiniecie sekcji inforamcje
        /// W przypadku gdy konfiguracja nie zostala zapisana, pokazuje okno ktore zezwala na zmiane zdarzenia:
        /// - zapis zmian w konfiguracji
        /// - nie zapisuj
        ///     przypisuje konfiguracje z pliku
        ///     wraca do sekcji konfiguracja
        /// - wroc do konfiguracji
        ///     wraca do sekcji konfiguracja
        /// </summary>
        private void ExpanderInformacje_Expanded(object sender, RoutedEventArgs e)
        {
            // Same prompt and fallback as the other sections, leading to the Informacje tab.
            WynikZapis zapisKonfig = WyswietlOknoZapisKonfig();

            if (!zapisKonfig.Equals(WynikZapis.WrocDoKonfig))
            {
                Rozwin(sender as Expander);
                TabControlPanel.SelectedValue = "Informacje";
            }
            else
            {
                (sender as Expander).IsExpanded = false;
                ExpanderKonfiguracja.IsExpanded = true;
                ExpanderKonfiguracja.Focus();
            }
        }

        private void Rozwin(Expander aExpander)
        {
            // Accordion behaviour: every other Expander directly inside GridExpander is collapsed,
            // and children that are not expanders are skipped.
            foreach (var exp in this.GridExpander.Children)
            {
                if ((exp is Expander) && (exp != aExpander))
                {
                    ((Expander)exp).IsExpanded = false;
                }
            }
        }

        #endregion

        #region Zakladka konfiguracja

        #region Pomocnicze metody konfiguracji

        /// <summary>
        /// Reads the file through the manager and copies each setting, field by field, into a new
        /// working object bound to the form; the constructor and PrzywrocKonfiguracje call it.
        /// </summary>
        private void PrzypiszKonfigDoFormatki()
        {
            fKonfigPanel = new Wspolny.Logika.Konfiguracja.Konfiguracja();
            // Handlers are attached before the values are copied, so any notification raised by
            // these assignments reaches KonfigUsluga_PropertyChanged, which sets the enabled state
            // of the proxy and log path fields.
            fKonfigPanel.KonfigUsluga.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(KonfigUsluga_PropertyChanged);
            //Odczytaj z pliku
            fManagerKonfig.OdczytajKonfiguracje();

            //Przypisz do formatki
            fKonfigPanel.KonfigUsluga.KonfigAgent = fManagerKonfig.KonfigUsluga.KonfigAgent;
            // KonfigAgent is taken from the manager as a whole object, so its own change
            // notifications are subscribed to separately.
            fKonfigPanel.KonfigUsluga.KonfigAgent.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(KonfigUsluga_PropertyChanged);
            fKonfigPanel.KonfigUsluga.AdresSerwera = fManagerKonfig.KonfigUsluga.AdresSerwera;
            fKonfigPanel.KonfigUsluga.AdresSerweraRoute = fManagerKonfig.KonfigUsluga.AdresSerweraRoute;
            fKonfigPanel.KonfigUsluga.InterOdpytSerwer = fManagerKonfig.KonfigUsluga.InterOdpytSerwer;
            fKonfigPanel.KonfigUsluga.WymagaProxy = fManagerKonfig.KonfigUsluga.WymagaProxy;
            fKonfigPanel.KonfigUsluga.AdresSerweraProxy = fManagerKonfig.KonfigUsluga.AdresSerweraProxy;
            fKonfigPanel.KonfigUsluga.LoginProxy = fManagerKonfig.KonfigUsluga.LoginProxy;
            fKonfigPanel.KonfigUsluga.HasloProxy = fManagerKonfig.KonfigUsluga.HasloProxy;
            // PasswordBox.Password is not a dependency property and cannot be bound, so the
            // password is copied into the box here and read back in PrzypiszPolaDoKonfig.
            PassBoxHasloProxy.Password = fKonfigPanel.KonfigUsluga.HasloProxy;
            fKonfigPanel.KonfigUsluga.TrybPracyZSA = fManagerKonfig.KonfigUsluga.TrybPracyZSA;
            LabelWersjaBDPunktuDetalOpis.DataContext = this;

            // Depends on TrybPracyZSA, which is assigned just above.
            UstawOpisyWgTrybuPracy();

            fKonfigPanel.KonfigUsluga.UrlSerwisuGrup = fManagerKonfig.KonfigUsluga.UrlSerwisuGrup;
            fKonfigPanel.KonfigUsluga.MitariaIDZSA = fManagerKonfig.KonfigUsluga.MitariaIDZSA;
            fKonfigPanel.KonfigUsluga.OphIDZSA = fManagerKonfig.KonfigUsluga.OphIDZSA;
			fKonfigPanel.KonfigUsluga.IloscWKomunikacie = fManagerKonfig.KonfigUsluga.IloscWKomunikacie; 
            fKonfigPanel.KonfigUsluga.SciezkaKatalWym = fManagerKonfig.KonfigUsluga.SciezkaKatalWym;
            fKonfigPanel.KonfigUsluga.InterOdpytKatalWym = fManagerKonfig.KonfigUsluga.InterOdpytKatalWym;

            fKonfigPanel.KonfigUsluga.PoziomLogDziennik = fManagerKonfig.KonfigUsluga.PoziomLogDziennik;
            fKonfigPanel.KonfigUsluga.PoziomLogPanelAdmin = fManagerKonfig.KonfigUsluga.PoziomLogPanelAdmin;
            fKonfigPanel.KonfigUsluga.WlaczLogPlikTekst = fManagerKonfig.KonfigUsluga.WlaczLogPlikTekst;
            fKonfigPanel.KonfigUsluga.SciezkaPlikTekst = fManagerKonfig.KonfigUsluga.SciezkaPlikTekst;
            fKonfigPanel.KonfigUsluga.WlaczLogPlikXML = fManagerKonfig.KonfigUsluga.WlaczLogPlikXML;
            fKonfigPanel.KonfigUsluga.SciezkaPlikXML = fManagerKonfig.KonfigUsluga.SciezkaPlikXML;
            fKonfigPanel.KonfigUsluga.WlaczLogPlikDziennikWin = fManagerKonfig.KonfigUsluga.WlaczLogPlikDziennikWin;
            fKonfigPanel.KonfigUsluga.WlaczRejBledow = fManagerKonfig.KonfigUsluga.WlaczRejBledow;
            
            fKonfigPanel.KonfigPanel.RozmiarBuforaOkna = fManagerKonfig.KonfigPanel.RozmiarBuforaOkna;
            fKonfigPanel.KonfigPanel.MinimalizujDoZasob = fManagerKonfig.KonfigPanel.MinimalizujDoZasob;

            // The Oracle settings may be absent. The handler is attached only when they exist, and
            // the null-conditional read avoids dereferencing them.
            if (fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle != null)
                fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(KonfigUsluga_PropertyChanged);
            PasswordBoxOracleHaslo.Password = fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle?.Haslo;
            
            // Setting the DataContexts last binds the controls to the new object only after all
            // its values are in place.
            ComboBoxPoziomLogPanel.DataContext = fKonfigPanel;
            GridKonfiguracja.DataContext = fKonfigPanel;
        }

        /// <summary>
        /// Moves the form's state into the manager before any write of the configuration file.
        /// </summary>
        private void PrzypiszPolaDoKonfig()
        {
            // Passwords are read back from the PasswordBoxes because they are not bound.
            fKonfigPanel.KonfigUsluga.HasloProxy = PassBoxHasloProxy.Password;
            if (fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle != null)
                fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle.Haslo = PasswordBoxOracleHaslo.Password;
            // Hands the working objects to the manager, whose ZapiszKonfiguracje then writes them
            // to the file.
            fManagerKonfig.KonfigUsluga = fKonfigPanel.KonfigUsluga;
            fManagerKonfig.KonfigPanel = fKonfigPanel.KonfigPanel;
        }

        /// <summary>
        /// LOGIKA OBSLUGI ZMIANY KONFIGURACJI:
        /// - Zapisywanie konfiguracji w pliku xml (.config)
        /// - informacja do uslugi dodatkowo gdy:
        ///     + 2 zmiany:
        ///         # w zaleznosci od funcjonalnosci konfiguracja zapisana i odczytywana jest z serisu lub z formatu   
        ///     + informacja o koniecznosci restsrawt uslugi gdy:
        ///         # org istniejace powiazania do bazy zostal wylaczone, a sa wlaczone kolejne powiazania
        ///         # zostal zmieniony srodoisko na przykład z Oracle na Firebird
        ///     
        /// </summary>
        private void ZapiszKonfiguracje()
        {
            // The entry is logged before anything is written. If writing the file throws, nothing
            // below runs and the pending flags stay set.
            fDziennikKlienta.DodajFormat(TypZdarzeniaLog.Informacja, 0, "Zapisano konfiguracje serwisu.");
            
            //Przypisuje dane z formatki do konfiguracji
            PrzypiszPolaDoKonfig();

            //Zapisuje konfiguracje w pliku
            fManagerKonfig.ZapiszKonfiguracje();

            // The service is asked to reload only when a subscribed configuration object has
            // raised a change since the last save and the service is running. If the reload call
            // fails, the service has not taken the change, so the restart notice below is shown.
            if (fInformujUslugeOKonfig)
            {
                if (fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
                {
                    try
                    {
                        // A one-off client with this window as the callback context, closed after
                        // its single call.
                        InstanceContext context = new InstanceContext(this);
                        WCFIPCClient klientIPC = new WCFIPCClient(context);
                        klientIPC.OdswiezKonfiguracje();
                        klientIPC.Close();
                    }
                    catch (Exception exc)
                    {
                        fDziennikKlienta.DodajFormat(TypZdarzeniaLog.Blad, 0, "Usługa zgłosiła błąd poczas odświeżenia konfiguracji: {0}.",exc.Message);
                        fInformujWymRestartUslugi = true;
                    }
                }
            }
            // fInformujWymRestartUslugi is set only by a failed reload above; the notice is modal,
            // and the flag is cleared once it is dismissed.
            if (fInformujWymRestartUslugi)
            {
                WindowMsgBox windowMsgBox = new WindowMsgBox();
                windowMsgBox.KomunikatDoWyswietlenia = Logika.Teksty.ZmianaPolaczeniaZBaza;
                windowMsgBox.Owner = this;
                windowMsgBox.ShowDialog();
                fInformujWymRestartUslugi = false;
            }
            // With fIgnorujZmiane reset, ZapiszKonfig_CanExecute stops validating and leaves the
            // cancel link disabled on the next requery.
            fInformujUslugeOKonfig = false;
            HyperlinkAnulujZmiany.IsEnabled = false;
            fIgnorujZmiane = true;
        }

        /// <summary>
        /// Odczytuje ponownie konfiguracje z pliku
        /// </summary>
        private void PrzywrocKonfiguracje()
        {
            // Replaces the bound configuration with a fresh copy from file, which reverts every
            // unsaved field, then clears the pending flags and hides the validation markers.
            PrzypiszKonfigDoFormatki();
            HyperlinkAnulujZmiany.IsEnabled = false;
            fInformujUslugeOKonfig = false;
            fIgnorujZmiane = true;

            CzyPolaczenieSerwerZwalidowane = Visibility.Hidden;
            CzyPolaczenieKatalWymZwalidowane = Visibility.Hidden;
            CzyDziennikZdarzenZwalidowany = Visibility.Hidden;
            CzyPanelAdminZwalidowany = Visibility.Hidden;
            CzyPolaczenieZBazaZwalidowane = Visibility.Hidden;
        }

        #endregion

        #region Zdarzenia pol w konfiguracji

        #endregion

        #region Zdarzenia dla przycisnkow

        /// <summary>
        /// Command handler that decides whether saving is allowed and updates the validation
        /// markers.
        /// </summary>
        private void ZapiszKonfig_CanExecute(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // Runs on every command requery. While there are no unsaved edits, CanExecute keeps
            // its default of false, so the save command stays disabled.
            if (!fIgnorujZmiane)
            {
                // Each group collects the validation errors of its text boxes, and the groups feed
                // both the markers and the final decision.
                bool[] usl = {
                Validation.GetHasError(TextBoxAdrSerwer),
                Validation.GetHasError(TextBoxIntOdpSerwer)
            };
                bool[] pa = {
                Validation.GetHasError(TextBoxPlikTekstSciezka),
                Validation.GetHasError(TextBoxPlikXMLSciezka)
            };
                bool paRozmBuf = Validation.GetHasError(TextBoxRozmiarBuf);
                bool polZBaza;
                // Only the fields of the selected database type are checked, so hidden fields of
                // the other type cannot block saving; any other value counts as no error.
                switch ((TypBazyDanychAgenta)ComboBoxBaza.SelectedValue)
                {
                    case TypBazyDanychAgenta.Oracle:
                        polZBaza =
                        Validation.GetHasError(TextBoxOracleNazwaSerwera) ||
                        Validation.GetHasError(TextBoxOracleSchemat) ||
                        Validation.GetHasError(TextBoxOracleUzytk) ||
                        Validation.GetHasError(PasswordBoxOracleHaslo);
                        break;
                    case TypBazyDanychAgenta.Firebird:
                        polZBaza =
                        Validation.GetHasError(TextBoxFirebirdZrodlo) ||
                        Validation.GetHasError(TextBoxFirebirdNazwa) ||
                        Validation.GetHasError(TextBoxFirebirdUzytk) ||
                        Validation.GetHasError(PasswordBoxFirebirdHaslo) ||
                        Validation.GetHasError(this.TextBoxFirebirdDialekt);
                        break;
                    default:
                        polZBaza = false;
                        break;
                }
                if (usl[0] || usl[1])
                {
                    CzyPolaczenieSerwerZwalidowane = Visibility.Visible;
                }
                else
                {
                    CzyPolaczenieSerwerZwalidowane = Visibility.Hidden;
                }
                if (polZBaza)
                {
                    CzyPolaczenieZBazaZwalidowane = Visibility.Visible;
                }
                else
                {
                    CzyPolaczenieZBazaZwalidowane = Visibility.Hidden;
                }
                if (pa[0] || pa[1])
                {
                    CzyDziennikZdarzenZwalidowany = Visibility.Visible;
                }
                else
                {
                    CzyDziennikZdarzenZwalidowany = Visibility.Hidden;
                }
                if (paRozmBuf)
                {
                    CzyPanelAdminZwalidowany = Visibility.Visible;
                }
                else
                {
                    CzyPanelAdminZwalidowany = Visibility.Hidden;
                }
                // An error in any group disables saving; with no errors the command is enabled.
                if (usl[0] || usl[1] || pa[0] || pa[1] || paRozmBuf || polZBaza)
                {
                    e.CanExecute = false;
                }
                else
                {
                    e.CanExecute = true;
                }
            }
            // The cancel link is enabled exactly while there are unsaved edits, whatever the
            // validation result.
            HyperlinkAnulujZmiany.IsEnabled = !fIgnorujZmiane;
        }


        private void ZapiszKonfig_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            ZapiszKonfiguracje();
        }
        #endregion

        #region Zdarzenia dla formatki
        /// <summary>
        /// Zdarzenie aktywowane przez: 
        /// KonfiguracjaUsluga,
        /// KonfiguracjaAgent,
        /// KonfiguracjaPolaczeniaOracle
        /// </summary>
        private void KonfigUsluga_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Dispatches on the sender's runtime type name, because this handler is attached to
            // the service, agent and Oracle configuration objects. After the switch, a change in
            // any property of any of these objects marks the configuration for a service reload on
            // the next save.
            string klasa = sender.GetType().Name;
            switch (klasa)
            {
                case "KonfiguracjaUsluga":
                    KonfiguracjaUsluga konfigUslugi = sender as KonfiguracjaUsluga;
                    //zmiana dostpenosci pol pracy przez proxy
                    if (e.PropertyName.Equals("WymagaProxy"))
                    {
                        // Boolean settings are held as text, and a value that does not parse
                        // leaves the controls as they are. Example: WymagaProxy "True" enables the
                        // proxy address, login and password fields, and "False" disables them.
                        bool wartoscDost;
                        if (bool.TryParse(konfigUslugi.WymagaProxy, out wartoscDost))
                        {
                            TextBoxAdrSerwerProxy.IsEnabled = wartoscDost;
                            TextBoxLoginProxy.IsEnabled = wartoscDost;
                            PassBoxHasloProxy.IsEnabled = wartoscDost;
                        }
                    }
                    if (e.PropertyName.Equals("WlaczLogPlikTekst"))
                    {
                        bool wartoscDost;
                        if (bool.TryParse(konfigUslugi.WlaczLogPlikTekst, out wartoscDost))
                        {
                            TextBoxPlikTekstSciezka.IsEnabled = wartoscDost;
                        }
                    }
                    if (e.PropertyName.Equals("WlaczLogPlikXML"))
                    {
                        bool wartoscDost;
                        if (bool.TryParse(konfigUslugi.WlaczLogPlikXML, out wartoscDost))
                        {
                            TextBoxPlikXMLSciezka.IsEnabled = wartoscDost;
                        }
                    }
                    if (e.PropertyName.Equals("TrybPracyZSA"))
                    {
                        bool wartoscDost;
                        // Turning TrybPracyZSA on forces the agent database type to
                        // TypBazyDanychAgenta.Oracle and selects it in ComboBoxBaza; turning it
                        // off keeps the current type. The database version label is updated in
                        // both cases.
                        if (bool.TryParse(konfigUslugi.TrybPracyZSA, out wartoscDost))
                        {
                            if (wartoscDost)
                            {
                                konfigUslugi.KonfigAgent.TypBazyDanych = TypBazyDanychAgenta.Oracle;
                                ComboBoxBaza.SelectedValue = konfigUslugi.KonfigAgent.TypBazyDanych;
                            }
                            UstawOpisyWgTrybuPracy();
                        }
                    }
                    break;
                case "KonfiguracjaPolaczeniaFirebird":
                    break;
                case "KonfiguracjaPolaczeniaOracle":
                    break;
            }
            //do zapisania stanu konfiguracji przez WCF
            fInformujUslugeOKonfig = true;
        }

        private void KonfigPanel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Discards unsaved edits without asking.
        /// </summary>
        private void HyperlinkAnulujZmiany_Click(object sender, RoutedEventArgs e)
        {
            PrzywrocKonfiguracje();
        }

        private void ComboBoxPoziomLogPanel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //Zmiana poziomu w dzienniku zmian powoduje natychmiastwe zapisanie parametrów do pliku 
            //nastepnie odczytywane sa te wszystkie dane, a dziennik zdarzen jest rejestrowany na nowo ze zmienionymi parametrami
            if (ComboBoxPoziomLogPanel.SelectedItem != null)
            {
                // PrzypiszPolaDoKonfig copies the whole form, so any other unsaved edits are
                // written to the file together with the new log level.
                PrzypiszPolaDoKonfig();
                fManagerKonfig.ZapiszKonfiguracje();
                fDziennikKlienta.OdczytajKonfiguracje();

                // A running service is also told to reload, through a one-off client.
                if (fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
                {
                    InstanceContext context = new InstanceContext(this);
                    WCFIPCClient klientIPC = new WCFIPCClient(context);
                    klientIPC.OdswiezKonfiguracje();
                    klientIPC.Close();
                }
            }
        }

        private void PasswordBoxKonfiguracja_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Edits count only while the tab at index 2 is selected, so values set while another
            // tab is shown do not mark the form as changed. The text box, check box and combo box
            // handlers below follow the same rule.
            if (TabControlPanel.SelectedIndex == 2)
            {
                fIgnorujZmiane = false;
            }
        }
        private void TextBoxKonifguracja_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TabControlPanel.SelectedIndex == 2)
            {
                fIgnorujZmiane = false;
            }
        }
        private void CheckBoxKonfiguracja_Click(object sender, RoutedEventArgs e)
        {
            if (TabControlPanel.SelectedIndex == 2)
            {
                fIgnorujZmiane = false;
            }
        }

        private void ComboBoxKonfiguracja_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (TabControlPanel.SelectedIndex == 2)
            {
                fIgnorujZmiane = false;
            }
        }

        private void ComboBoxBaza_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The panel is chosen by the displayed text of the selected ComboBoxItem, so that text
            // must match the item content exactly.
            if (ComboBoxBaza.SelectedItem != null)
            {
                var selItem = ComboBoxBaza.SelectedItem as ComboBoxItem;
                if (selItem.Content.ToString() == "Baza danych Oracle")
                {
                    PanelFirebird.Visibility = System.Windows.Visibility.Collapsed;
                    PanelOracle.Visibility = System.Windows.Visibility.Visible;
                    // Choosing Oracle when no Oracle settings exist creates them from KonfDomyslne
                    // and subscribes to their changes, so later edits mark the configuration for a
                    // service reload.
                    if (fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle == null)
                    {
                        fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaPolaczenia = new Wspolny.Logika.Konfiguracja.KonfiguracjaPolaczeniaOracle()
                        {
                            NazwaSerwera = KonfDomyslne.KonfiguracjaOracleNazwa,
                            Schemat = KonfDomyslne.KonfiguracjaOracleSchemat,
                            User = KonfDomyslne.KonfiguracjaOracleUser,
                            Haslo = KonfDomyslne.KonfiguracjaOracleHaslo
                        };
                        fKonfigPanel.KonfigUsluga.KonfigAgent.KonfiguracjaOracle.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(KonfigUsluga_PropertyChanged);
                        
                        FirePropertyChanged("fKonfigPanel");
                    }
                }
                else
                {
                    PanelOracle.Visibility = System.Windows.Visibility.Collapsed;
                    PanelFirebird.Visibility = System.Windows.Visibility.Visible;
                }

                // A previous connection test result no longer applies after the type changes, so
                // it is reset to unknown.
                TextBlockTestPolZBazaWynik.Text = Teksty.PolaczenieTestoweDoBazyNieznane;
                ImagePolTestPolZBazaWynik.DataContext = DiagnStatus.Nieznany;
            }
            // Forwards to the generic handler so that changing the database on the configuration
            // tab counts as an edit.
            ComboBoxKonfiguracja_SelectionChanged(sender, e);
        }

        private void HyperlinkPobierzIDZSA_Click(object sender, RoutedEventArgs e)
        {
            fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, Teksty.PobieranieIDZSAZBazy);
            // The identifier itself arrives later through MitariaIDZSADoGUI. The returned status
            // only reports whether the service could be asked.
            UslugaStatus status = fDiagnostyka.PobierzMitariaIDZSA();
            // Uruchomiona adds no further entry here; MitariaIDZSADoGUI logs the completion.
            if (status == UslugaStatus.Zatrzymana)
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Debug, 0, Logika.Teksty.NajpierwUruchomUsluge);
            }
            if (status == UslugaStatus.NieZainstalowana)
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Debug, 0, Logika.Teksty.NajpierwZainstalujUsluge);
            }
        }

        /// <summary>
        /// Pings the server through the diagnostics object, using the values currently entered in
        /// the form.
        /// </summary>
        private void HyperlinkPolTestSerwer_Click(object sender, RoutedEventArgs e)
        {
            // Without a running or installed service no ping is attempted: the result image
            // receives false, and the text names the missing step.
            if (fUslugaStatusMonitor.Status == UslugaStatus.Zatrzymana)
            {
                ImagePolTestSerwer.DataContext = false;
                TextBoxKomunikatPing.Text = Logika.Teksty.NajpierwUruchomUsluge;
            }
            else if (fUslugaStatusMonitor.Status == UslugaStatus.NieZainstalowana)
            {
                ImagePolTestSerwer.DataContext = false;
                TextBoxKomunikatPing.Text = Logika.Teksty.NajpierwZainstalujUsluge;
            }
            else
            {
                string msgWyjatek = "";
                string komunikat = "";
                bool udane = false;
                string czasOdp = "";

                TextBoxCzasOdpSerwer.Clear();
                TextBoxKomunikatPing.Clear();
                // Uses the values currently in the form, including unsaved proxy settings and the
                // password, rather than the saved configuration, and runs synchronously on the UI
                // thread.
                udane = fDiagnostyka.PingSerwer(out msgWyjatek, out komunikat, out czasOdp, TextBoxAdrSerwer.Text, CheckBoxWymagaProxy.IsChecked.Value, TextBoxAdrSerwerProxy.Text, TextBoxLoginProxy.Text, PassBoxHasloProxy.Password);

                ImagePolTestSerwer.DataContext = udane;
                TextBoxKomunikatPing.Text = msgWyjatek;
                TextBoxCzasOdpSerwer.Text = czasOdp.ToString();
            }
        }

        private void TextBoxKSIdZSA_LostFocus(object sender, RoutedEventArgs e)
        {
            // Keeps the OPH field in step whenever the ZSA field loses focus.
            UtworzOphIdZSA();
        }

        private void HyperlinkAktualizujOphID_Click(object sender, RoutedEventArgs e)
        {
            UtworzOphIdZSA();
        }

        private void UtworzOphIdZSA()
        {
            // The OPH identifier is the ZSA identifier prefixed with "1". Example: "4521" gives
            // "14521", and an empty field gives "1". MitariaIDZSADoGUI applies the same rule and
            // must stay in step.
            TextBoxOphIdZSA.Text = "1" + TextBoxKSIdZSA.Text;
        }

        #endregion

        #endregion   

        #region Zakladka diagnostyka

        /// <summary>
        /// Zdarzenie powodujace wlaczanie / wylaczanie moznosci widzialnosci
        /// przycisku do wywolania diagnostyki
        /// </summary>
        /// <param name="aStatus">status przycisku do uruchamiania diagnostyki</param>
        void fDiagnostyka_OnLogDiagnostykaStatusChange(DiagnostykaStan aStatus)
        {
            // Marshals to the UI thread synchronously. While a run is in progress, neither a new
            // run nor saving a report is possible, and any other state enables both.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                if (aStatus == DiagnostykaStan.Uruchomiony)
                {
                    HyperlinkUruchomDiagn.IsEnabled = false;
                    HyperlinkZapiszDiagnRaport.IsEnabled = false;
                }
                else
                {
                    HyperlinkUruchomDiagn.IsEnabled = true;
                    HyperlinkZapiszDiagnRaport.IsEnabled = true;
                }
            });   
        }
        private void DodajStatusDiagn(TextBlock aTextBlockDiagn, LogDiagnostyka aLogDiagnostyka)
        {
            // Builds the section text from inline runs. Nieznany appends the step message followed
            // by " ... ", so the next run for that step continues the same line. Example: Nieznany
            // with "Step" gives "Step ... ", and a following Poprawny with "OK" gives "Step ...
            // OK".
            switch (aLogDiagnostyka.StatusZdarzenia)
            {
                case DiagnStatus.Poprawny:
                    aTextBlockDiagn.Inlines.Add(new Run() { Text = aLogDiagnostyka.Komunikat });
                    // A line break follows only when StatusWlasciciel is still Nieznany; the error
                    // branch below applies the same rule.
                    if (aLogDiagnostyka.StatusWlasciciel == DiagnStatus.Nieznany)
                    {
                        aTextBlockDiagn.Inlines.Add(new Run() { Text = " \r\n" });
                    }
                    break;
                case DiagnStatus.Nieznany:
                    aTextBlockDiagn.Inlines.Add(new Run() { Text = aLogDiagnostyka.Komunikat + " ... " });
                    break;
                case DiagnStatus.Niepoprawny:
                    // An error appends a red Błąd, then the description and, when
                    // KomunikatRozszerzony is not empty, a green hint.
                    aTextBlockDiagn.Inlines.Add(new Run() { Text = "Błąd", Foreground = Brushes.Red });
                    if (aTextBlockDiagn.Inlines.Count != 0)
                    {
                        aTextBlockDiagn.Inlines.Add(new Run() { Text = " \r\n\r\n" });
                    }
                    aTextBlockDiagn.Inlines.Add(new Run() { Text = "Opis błędu: ", Foreground = Brushes.Red });
                    aTextBlockDiagn.Inlines.Add(new Run() { Text = aLogDiagnostyka.Komunikat });
                    
                    if (aLogDiagnostyka.KomunikatRozszerzony != "")
                    {
                        aTextBlockDiagn.Inlines.Add(new Run() { Text = "\r\nPorada: ", Foreground = Brushes.Green });
                        aTextBlockDiagn.Inlines.Add(new Run() { Text = aLogDiagnostyka.KomunikatRozszerzony});
                    }
                    if (aLogDiagnostyka.StatusWlasciciel == DiagnStatus.Nieznany)
                    {
                        aTextBlockDiagn.Inlines.Add(new Run() { Text = " \r\n" });
                    }
                    break;
            }
        }

        /// <summary>
        /// Wyswietlanie komunikatów na formatce po odebraniu raportu diagnostycznego
        /// </summary>
        /// <param name="args">komunikat</param>
        void fDiagnostyka_OnLogDiagnostykaChange(LogDiagnostyka args)
        {
            // Each report is routed by its owner to one section: the section's overall status is
            // updated, the message is appended to its TextBlock and the section is expanded.
            // Owners without a case are ignored, and Invoke is synchronous.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                switch (args.Wlasciciel)
                {
                    case WlascicielZdarzenia.PolaczenieZUsluga:
                        this.PolaczenieZUslugaStatus = args.StatusWlasciciel;
                        DodajStatusDiagn(TextBlockPolaczenieZUsluga, args);
                        ExpanderPolZUsluga.IsExpanded = true;
                        break;
                    case WlascicielZdarzenia.PolaczenieAgentaZBaza:
                        this.PolaczenieZAgentemStatus = args.StatusWlasciciel;
                        DodajStatusDiagn(TextBlockPolaczenieZBazaDanych, args);
                        ExpanderPolZBazaDanych.IsExpanded = true;
                        break;
                    case WlascicielZdarzenia.PolaczenieZSerwerem:
                        PolaczenieZSerweremStatus = args.StatusWlasciciel;
                        DodajStatusDiagn(TextBlockPolaczenieZSerwerem, args);
                        ExpanderPolZSerwerem.IsExpanded = true;
                        break;
                    case WlascicielZdarzenia.ZgodnoscWersji:
                        ZgodnoscWersjiStatus = args.StatusWlasciciel;
                        DodajStatusDiagn(TextBlockZgodnoscWersji, args);
                        ExpanderZgodnoscWersji.IsExpanded = true;
                        break;
                }
            });    
        }

        /// <summary>
        /// Prepares the diagnostics view for a new run, then starts it.
        /// </summary>
        private void HyperlinkUruchomDiagn_Click(object sender, RoutedEventArgs e)
        {
            // The four sections are collapsed, cleared and reset before the run starts, so the new
            // reports are appended to empty text. Setting Text to "" also removes the inline runs
            // added by DodajStatusDiagn.
            ExpanderPolZUsluga.IsExpanded = false;
            ExpanderPolZBazaDanych.IsExpanded = false;
            ExpanderPolZSerwerem.IsExpanded = false;
            ExpanderZgodnoscWersji.IsExpanded = false;

            PolaczenieZUslugaStatus = DiagnStatus.Nieznany;
            PolaczenieZAgentemStatus = DiagnStatus.Nieznany;
            CertyfikatyStatus = DiagnStatus.Nieznany;
            PolaczenieZSerweremStatus = DiagnStatus.Nieznany;
            ZgodnoscWersjiStatus = DiagnStatus.Nieznany;

            TextBlockPolaczenieZUsluga.Text = "";
            TextBlockPolaczenieZBazaDanych.Text = "";
            TextBlockPolaczenieZSerwerem.Text = "";
            TextBlockZgodnoscWersji.Text = "";
            fDiagnostyka.UruchomDiagnostyke();
        }

        public void AgentRaportDiagnDoGUI(AgentRaportDiagnostycznyOdpowiedz aAgentRaportDiagn)
        {
            // WCF callback carrying the agent's diagnostic report, handed straight to
            // fDiagnostyka.PotwierdzOdebranieRaportuDiagn.
            fDiagnostyka.PotwierdzOdebranieRaportuDiagn(aAgentRaportDiagn);
        }

        /// <summary>
        /// Zapisuje raport diagnostyki
        /// </summary>
        private void HyperlinkZapiszDiagnRaport_Click(object sender, RoutedEventArgs e)
        {
            // The link is enabled only after a diagnostic run has finished, and cancelling the
            // dialog writes nothing. With the .html filter, the dialog adds that extension to the
            // file name.
            System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
            dlg.Filter = "Plik raportu (.html)|*.html";
            dlg.FileName = "RaportDiagnostyka";

            System.Windows.Forms.DialogResult result = dlg.ShowDialog();

            if (result == System.Windows.Forms.DialogResult.OK)
            {
                fDiagnostyka.ZapiszDoPliku(dlg.FileName);
            }
        }
        #endregion

        #region Zakladka informacje
        /// <summary>
        /// Shows file version data in its own window; the Invoke lets it be called from any thread.
        /// </summary>
        public void WersjaSrodowiskaKlienckiegoDoGUI(WersjaPlikowSrodowiska aDaneWersjiAssembly)
        {
            // Opens a window that is not modal, owned by the main window and filled with a copy of
            // the assembly list in an ObservableCollection.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                WindowWersjePlikow windowWersjePlikow = new WindowWersjePlikow();
                windowWersjePlikow.Owner = Application.Current.MainWindow;
                ObservableCollection<DaneWersjiAssembly> listaDanychAssembly = new ObservableCollection<DaneWersjiAssembly>();
                foreach (DaneWersjiAssembly assembly in aDaneWersjiAssembly.WykazAssembly)
                {
                    listaDanychAssembly.Add(assembly);
                }
                windowWersjePlikow.InformacjeOWersji = listaDanychAssembly;
                windowWersjePlikow.Show();
            });
        }

        /// <summary>
        /// Depth-first walk of the visual tree: each matching child is yielded before its own
        /// descendants, the starting object itself is never returned, and a null start yields
        /// nothing. Being an iterator, the walk runs lazily as the result is enumerated.
        /// </summary>
        public static IEnumerable<T> ZnajdzKontrolki<T>(DependencyObject aObiekt) where T : DependencyObject
        {
            if (aObiekt != null)
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(aObiekt); i++)
                {
                    var kontrolkaDziecko = VisualTreeHelper.GetChild(aObiekt, i);
                    if ((kontrolkaDziecko != null) && (kontrolkaDziecko is T))
                        yield return (T)kontrolkaDziecko;

                    foreach (var childOfChild in ZnajdzKontrolki<T>(kontrolkaDziecko))
                        yield return childOfChild;
                }
        }
        #endregion
        
        #region Icpy

        /// <summary>
        /// Odpowiedź agenta IPC
        /// </summary>
        public void AgentPingDoGUI(AgentPingOdpowiedz aAgentPing)
        {
            // WCF callback with the agent's ping reply, passed to the diagnostics object.
            fDiagnostyka.PotwierdzOdebraniePinga(aAgentPing);
        }
        /// <summary>
        /// Zmiana w informacji o statusie agenta
        /// </summary>
        /// <param name="aStatus">True - agent jest uruchomiony, false - agent jest wyłączony</param>
        void fMonitorAgenta_OnAgentStatusChange(bool aStatus)
        {            
            // true maps to Udane and false to Nieudane. Losing the agent turns the tray red at
            // once; regaining it turns the tray green only when the server result is Udane and the
            // service is running.
            CzyOstUdanePolAgent = aStatus ? AgentStatus.Udane : AgentStatus.Nieudane;
            if (aStatus)
            {
                if (CzyOstUdanePolSerwer == SerwerStatus.Udane && fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
                {
                    UstawIkonaZasobnik(true);
                }
            }
            else
            {
                UstawIkonaZasobnik(false);
            }  
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Uaktualnianie wartości w formatce
        /// </summary>
        private void FirePropertyChanged(string aPropertyName)
        {
            // Raises PropertyChanged when there are subscribers; the name must match a public
            // property for bindings to refresh.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(aPropertyName));
        }
        #endregion


        private void HyperlinkInstalUsluga_Click(object sender, RoutedEventArgs e)
        {
            // Installation runs on the UI thread, and any exception is shown in a message box with
            // its text.
            Logika.Diagnostyka.Narzedzia narzedzia = new Logika.Diagnostyka.Narzedzia();
            try
            {
                narzedzia.ZainstalujUsluge();

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message, "Informacja", MessageBoxButton.OK);
            }
        }

        private void HyperlinkInstalDll_Click(object sender, RoutedEventArgs e)
        {
            // The filter's label names one library, but its pattern accepts any .dll file; the
            // chosen path is passed unchanged to ZainstalujDLL.
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = ".dll";
            openFileDialog.Filter = "ZSDKatalogWymiany.dll|*.dll";

            bool? resultDialog = openFileDialog.ShowDialog();

            if (resultDialog == true)
            {
                Logika.Diagnostyka.Narzedzia narzedzia = new Logika.Diagnostyka.Narzedzia();
                try
                {
                    narzedzia.ZainstalujDLL(openFileDialog.FileName);

                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Informacja", MessageBoxButton.OK);
                }
            }
        }

        private void HyperlinkOdswiezInfoOwersji_Click(object sender, RoutedEventArgs e)
        {
            // Stays disabled until CallbackDajWersjeSrodowiska enables it again, so a second
            // refresh cannot start while one is running.
            HyperlinkOdswiezInfoOwersji.IsEnabled = false;
            DiagnAsync utworzWersjeSrodowiska = new DiagnAsync(fDiagnostyka.DajWersjeSrodowiska);
            IAsyncResult result = utworzWersjeSrodowiska.BeginInvoke(CallbackDajWersjeSrodowiska, utworzWersjeSrodowiska);
        }

        private void CallbackDajWersjeSrodowiska(IAsyncResult aWynik)
        {
            // Runs on a thread-pool thread. EndInvoke returns the result or rethrows an exception
            // raised inside DajWersjeSrodowiska, and the UI is updated through a synchronous
            // Invoke.
            DiagnAsync del = (DiagnAsync)aWynik.AsyncState;
            WersjaSrodowiska wersja = del.EndInvoke(aWynik);
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                GridWersjaSrodowiska.DataContext = wersja;
                HyperlinkOdswiezInfoOwersji.IsEnabled = true;
            });
           
        }

        /// <summary>
        /// Informacja o statusie Serwera
        /// </summary>
        /// <param name="aTest">status ostatniego polaczenia z serwerem</param>
        public void SerwerStatusDoGUI(SerwerStatus aTest)
        {
            // A result other than Udane turns the tray red at once; Udane turns it green only when
            // the agent result is Udane and the service is running.
            CzyOstUdanePolSerwer = aTest;
            if (aTest.Equals(SerwerStatus.Udane))
            {
                if (CzyOstUdanePolAgent == AgentStatus.Udane &&
                    fUslugaStatusMonitor.Status == UslugaStatus.Uruchomiona)
                {
                    UstawIkonaZasobnik(true);
                }
            }
            else
            {
                UstawIkonaZasobnik(false);
            }
        }

        #region Zakladka diagnostyka polączenie z bazą danych

        /// <summary>
        /// Starts a database connection test with the database settings currently entered in the
        /// form.
        /// </summary>
        private void HyperlinkTestPolZBaza_Click(object sender, RoutedEventArgs e)
        {
            // Only Oracle settings are built from the form; for any other type testKonfiguracja
            // stays null and is passed as null. The test configuration uses a connection timeout
            // of 1000 ms.
            TextBlockTestPolZBazaWynik.Text = Teksty.PolaczenieTestoweDoBazyTrwaLaczenie;
            KonfiguracjaAgent testKonfiguracja = null;
            if (((TypBazyDanychAgenta)ComboBoxBaza.SelectedValue) == TypBazyDanychAgenta.Oracle)
            {
                Wspolny.Logika.Konfiguracja.KonfiguracjaPolaczeniaOracle polaczenieOracle = new Wspolny.Logika.Konfiguracja.KonfiguracjaPolaczeniaOracle()
                {
                    NazwaSerwera = TextBoxOracleNazwaSerwera.Text,
                    Schemat = TextBoxOracleSchemat.Text,
                    User = TextBoxOracleUzytk.Text,
                    Haslo = PasswordBoxOracleHaslo.Password
                };
                testKonfiguracja = new Wspolny.Logika.Konfiguracja.KonfiguracjaAgent()
                {
                    IdKlienta = -1,
                    IdAgenta = -2,
                    TypBazyDanych = TypBazyDanychAgenta.Oracle,
                    CzasOczekiwaniaNaPolaczenie = TimeSpan.FromMilliseconds(1000),
                    KonfiguracjaPolaczenia = polaczenieOracle,
                };
            }

            // The returned service state only tells whether the request could be made; the test
            // result itself arrives later through BazaStatusDoGUI.
            UslugaStatus stanUslugi = fDiagnostyka.TestujPolaczenieDoBazy(testKonfiguracja);
            if (stanUslugi == UslugaStatus.Zatrzymana || stanUslugi == UslugaStatus.NieZainstalowana)
            {
                TextBlockTestPolZBazaWynik.Text = Teksty.PolaczenieTestoweBrakUslugi;
                ImagePolTestPolZBazaWynik.DataContext = DiagnStatus.Nieznany;
            }
        }

        public void BazaStatusDoGUI(BazaStatus aTest)
        {
            // Maps the result to a text and an image status: success gives Poprawny, failure gives
            // Niepoprawny, and a stopped or missing service or any other value gives Nieznany. The
            // controls are updated on the UI thread.
            string statusPolaczenia;
            DiagnStatus imageStatus = DiagnStatus.Nieznany;

            switch (aTest)
            {
                case BazaStatus.OdpowiedzPolaczenieZBaza:
                    statusPolaczenia = Teksty.PolaczenieTestoweDoBazyOK;
                    imageStatus = DiagnStatus.Poprawny;
                    break;
                case BazaStatus.OdbpowiedzPolaczenieZBazaNieudane:
                    statusPolaczenia = Teksty.PolaczenieTestoweDoBazyNieudane;
                    imageStatus = DiagnStatus.Niepoprawny;
                    break;
                case BazaStatus.ZatrzymanaLubNieinstalowany:
                    statusPolaczenia = Teksty.PolaczenieTestoweBrakUslugi;
                    imageStatus = DiagnStatus.Nieznany;
                    break;
                default:
                    statusPolaczenia = Teksty.PolaczenieTestoweDoBazyNieznane;
                    imageStatus = DiagnStatus.Nieznany;
                    break;
            }
            this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
            {
                TextBlockTestPolZBazaWynik.Text = statusPolaczenia;
                ImagePolTestPolZBazaWynik.DataContext = imageStatus;
            });
        }

        public void MitariaIDZSADoGUI(int aMitariaID)
        {
            // -1 is treated as a failed lookup and only logged. Any other value fills the ZSA
            // field and, by the same "1" prefix rule, the OPH field; example: 87 gives "87" and
            // "187".
            if (aMitariaID == -1)
            {
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Blad, 0, Teksty.PobieranieIDZSAZBazyNieudane);
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    TextBoxKSIdZSA.Text = aMitariaID.ToString();
                    TextBoxOphIdZSA.Text = "1" + aMitariaID.ToString();
                });
                fDziennikKlienta.Dodaj(TypZdarzeniaLog.Informacja, 0, Teksty.PobieranieIDZSAZBazyZakonczone);
            }
        }
        #endregion


        void UstawOpisyWgTrybuPracy()
        {
            // TrybPracyZSA is text. Convert.ToBoolean accepts "True" or "False" in any letter case
            // and returns false for null, but throws FormatException for any other text.
            if (System.Convert.ToBoolean(this.fKonfigPanel.KonfigUsluga.TrybPracyZSA))
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    LabelWersjaBazyOpis = Teksty.WersjaBazyLokalizacjiZSA;
                });
            }
            else
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
                {
                    LabelWersjaBazyOpis = Teksty.WersjaBazyPunktuDetalicznego;
                });
            }
        }

        public void ZmianaKonfiguracjiDoGUI(KeyValuePair<string, object> aZmianaKonfiguracji)
        {
            // Only the AdresSerwera key is applied to the working configuration; every other key
            // is ignored.
            if (aZmianaKonfiguracji.Key == "AdresSerwera")
            {
                this.fKonfigPanel.KonfigUsluga.AdresSerwera = (string)aZmianaKonfiguracji.Value;
                FirePropertyChanged("KonfigUsluga.AdresSerwera");
            }
        }
    }

}
