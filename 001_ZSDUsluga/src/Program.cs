/*
 * Starts the process as a Windows service by configuring log4net from the application
 * configuration and handing one ZSDUsluga instance to the service control manager; it also defines
 * a StringWriter subclass whose WriteLine only forwards to the base.
 */
using System;
using System.ServiceProcess;
using Wspolny;
using Wspolny.Logika.DziennikiZdarzen;
using ZSDKlient.Logika.KlientKomunikacyjny;
using System.IO;
using Wspolny.Logika.Konfiguracja;
using log4net;
using ZSDKlient.Logika.IPC;
using System.ServiceModel;

namespace ZSDUsluga
{
    static class Program
    {
        /// <summary>
        /// Główny punkt wejścia dla aplikacji.
        /// </summary>
        
        [STAThread]
        static void Main()
        {

            log4net.Config.XmlConfigurator.Configure();
            ServiceBase[] ServicesToRun;           
            ServicesToRun = new ServiceBase[] 
			    { 
				    new ZSDUsluga() 
			    };
            // Blocks until the service control manager stops the service.
            ServiceBase.Run(ServicesToRun);
        }
    }

    public class ToDebugWriter : StringWriter
    {
      public override void WriteLine(String value)
      {
       base.WriteLine(value);
      }
    }
}
