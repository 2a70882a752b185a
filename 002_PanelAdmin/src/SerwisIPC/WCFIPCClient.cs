using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using PanelAdmin.SerwisIPC;
using ZSDKlient.Logika.IPC;

namespace PanelAdmin.SerwisIPC
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThrough]
    public class WCFIPCClient : System.ServiceModel.DuplexClientBase<WCFIPC>, WCFIPC
    {    
        public WCFIPCClient(InstanceContext callbackInstance) : 
                base(callbackInstance)
        {
        }
        
        public WCFIPCClient(InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName)
        {
        }
        
        public WCFIPCClient(InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public WCFIPCClient(InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }
        
        public WCFIPCClient(InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress)
        {
        }
        
        public void Rejestruj()
        {
            base.Channel.Rejestruj();
        }
        
        public void Wyrejestruj()
        {
            base.Channel.Wyrejestruj();
        }
        
        public void OdswiezKonfiguracje()
        {
            base.Channel.OdswiezKonfiguracje();
        }
        
        public void RaportDiagnostyczny(System.Guid aIDWywolania)
        {
            base.Channel.RaportDiagnostyczny(aIDWywolania);
        }
        
        public bool SerwerPing(out string avOdpowiedz, out string avWersja, out bool CzySerwerDopuszczaPS)
        {
            return base.Channel.SerwerPing(out avOdpowiedz, out avWersja, out CzySerwerDopuszczaPS);
        }

        public bool SerwerPingNowePolaczenie(out string avOdpowiedz, out string avWersja, string aAdresSerwera, bool aWymagaProxy, string aAdresSerweraProxy, string aProxyLogin, string aProxyHaslo)
        {
            return base.Channel.SerwerPingNowePolaczenie(out avOdpowiedz, out avWersja, aAdresSerwera, aWymagaProxy, aAdresSerweraProxy, aProxyLogin, aProxyHaslo);
        }

        public void AgentPing(System.Guid aIdWywolania)
        {
            base.Channel.AgentPing(aIdWywolania);
        }

        public void AgentPingNowePolaczenie(System.Guid aIDWywolania, string aSciezkaKatalWym)
        {
            base.Channel.AgentPingNowePolaczenie(aIDWywolania, aSciezkaKatalWym);
        }
        
        public void SprawdzTerazSerwer()
        {
            base.Channel.SprawdzTerazSerwer();
        }
        
        public void SprawdzTerazBaze(Wspolny.Logika.Konfiguracja.KonfiguracjaAgent aNowaKonfiguracja)
        {
            base.Channel.SprawdzTerazBaze(aNowaKonfiguracja);
        }

        public void SprawdzWersjeSrodowiskaKlienckiego()
        {
            base.Channel.SprawdzWersjeSrodowiskaKlienckiego();
        }

        public void SprawdzMitariaIDZSA()
        {
            base.Channel.SprawdzMitariaIDZSA();
        }
    }
}
