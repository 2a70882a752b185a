/*
 * Helpers that install a Windows service and register a COM DLL on this machine. ZainstalujUsluge
 * installs the service executable found next to the running program. ZainstalujDLL runs regsvr32
 * silently and waits for it to finish.
 */
using System.Collections.Specialized;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;

namespace PanelAdmin.Logika.Diagnostyka
{
    class Narzedzia
    {
        public void ZainstalujUsluge()
        {
            // The service executable must sit in the same folder as the current process's main
            // module and have the fixed file name.
            string aSciezkaDoUslugi = Process.GetCurrentProcess().MainModule.FileName;
            aSciezkaDoUslugi = Path.GetDirectoryName(aSciezkaDoUslugi);
            aSciezkaDoUslugi = aSciezkaDoUslugi + "\\ZSDUsluga.exe";
            var processInstaller = new ServiceProcessInstaller();
            processInstaller.Account = ServiceAccount.LocalSystem;

            var serviceInstaller = new ServiceInstaller();
            var installContext = new InstallContext();
            aSciezkaDoUslugi = string.Format("/assemblypath={0}", aSciezkaDoUslugi);
            string[] aParametr = new string[] {aSciezkaDoUslugi};
            installContext = new InstallContext("", aParametr);
            

            serviceInstaller.Context = installContext;
            serviceInstaller.Description = "Aplikacja dostępowa KS-OmniPharm";
            serviceInstaller.ServiceName = Teksty.NazwaUslugi;
            serviceInstaller.StartType = ServiceStartMode.Automatic;
            serviceInstaller.Parent = processInstaller;
            ListDictionary state = new ListDictionary();
            // Installs the service under the LocalSystem account with automatic start; the service
            // is not started here.
            serviceInstaller.Install(state);
        }

        public void ZainstalujDLL(string aSciezkaDoPliku)
        {
            string parametry = "/s \"" + aSciezkaDoPliku + "\"";

            Process p = new Process();
            
            p.StartInfo.FileName = "regsvr32.exe";
            p.StartInfo.Arguments = parametry;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.RedirectStandardOutput = true;

            p.Start();
            
            // The /s switch suppresses regsvr32's dialogs. The exit code is not read, so the
            // method returns the same way whether registration succeeded or not.
            p.WaitForExit();
           
            p.Close();     
        }
    }
}
