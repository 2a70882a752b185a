using System.Collections.Generic;
using System.Threading;
using System.Windows;
using Microsoft.Shell;
using PanelAdmin.Zasoby;

namespace PanelAdmin
{
    /// <summary>
    /// Start panelu: jedna instancja na komputerze, pilnowana nazwanym muteksem.
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        private static Mutex fMutex;

        protected override void OnStartup(StartupEventArgs e)
        {
            bool nowaInstancja;
            fMutex = new Mutex(true, "Global\\PanelAdmin", out nowaInstancja);
            if (!nowaInstancja)
            {
                MessageBox.Show(Teksty.AplikacjaUruchomiona);
                Shutdown();
                return;
            }
            base.OnStartup(e);
            new MainWindow().Show();
        }

        /// <summary>
        /// Wywolanie z kolejnego uruchomienia wysuwa okno glowne na wierzch.
        /// </summary>
        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            MainWindow.Activate();
            return true;
        }
    }
}
