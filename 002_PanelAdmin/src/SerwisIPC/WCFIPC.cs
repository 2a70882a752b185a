using PanelAdmin.Logika.Diagnostyka;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Wspolny.Komunikaty;
using Wspolny.Logika.Konfiguracja;
using Wspolny.Logika.DziennikiZdarzen;
using ZSDKlient.Logika.IPC;

namespace PanelAdmin.SerwisIPC
{
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(SessionMode = SessionMode.Required, CallbackContract = typeof(WCFIPCCallback), ConfigurationName = "SerwisIPC.WCFIPC")]
    public interface WCFIPC
    {
        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/Rejestruj")]
        void Rejestruj();

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/Wyrejestruj")]
        void Wyrejestruj();

        [OperationContract(Action = "http://tempuri.org/WCFIPC/OdswiezKonfiguracje", ReplyAction = "http://tempuri.org/WCFIPC/OdswiezKonfiguracjeResponse")]
        void OdswiezKonfiguracje();

        [OperationContract(Action = "http://tempuri.org/WCFIPC/RaportDiagnostyczny", ReplyAction = "http://tempuri.org/WCFIPC/RaportDiagnostycznyResponse")]
        [FaultContract(typeof(KlientKomunikatException), Action = "http://tempuri.org/WCFIPC/RaportDiagnostycznyKlientKomunikatExceptionFault", Name = "KlientKomunikatException", Namespace = "http://schemas.datacontract.org/2004/07/ZSDKlient.Logika.IPC")]
        void RaportDiagnostyczny(Guid aIDWywolania);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/SerwerPing", ReplyAction = "http://tempuri.org/WCFIPC/SerwerPingResponse")]
        bool SerwerPing(out string avOdpowiedz, out string avWersja, out bool CzySerwerDopuszczaPS);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/SerwerPingNowePolaczenie", ReplyAction = "http://tempuri.org/WCFIPC/SerwerPingNowePolaczenieResponse")]
        bool SerwerPingNowePolaczenie(out string avOdpowiedz, out string avWersja, string aAdresSerwera, bool aWymagaProxy, string aAdresSerweraProxy, string aProxyLogin, string aProxyHaslo);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/AgentPing", ReplyAction = "http://tempuri.org/WCFIPC/AgentPingResponse")]
        void AgentPing(Guid aIdWywolania);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/AgentPingNowePolaczenie", ReplyAction = "http://tempuri.org/WCFIPC/AgentPingNowePolaczenieResponse")]
        [FaultContract(typeof(KlientKomunikatException), Action = "http://tempuri.org/WCFIPC/AgentPingNowePolaczenieKlientKomunikatExceptionFault", Name = "KlientKomunikatException", Namespace = "http://schemas.datacontract.org/2004/07/ZSDKlient.Logika.IPC")]
        void AgentPingNowePolaczenie(Guid aIDWywolania, string aSciezkaKatalWym);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/SprawdzTerazSerwer", ReplyAction = "http://tempuri.org/WCFIPC/SprawdzTerazSerwerResponse")]
        void SprawdzTerazSerwer();

        [OperationContract(Action = "http://tempuri.org/WCFIPC/SprawdzTerazBaze", ReplyAction = "http://tempuri.org/WCFIPC/SprawdzTerazBazeResponse")]
        void SprawdzTerazBaze(KonfiguracjaAgent aNowaKonfiguracja);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/SprawdzWersjeSrodowiskaKlienckiego", ReplyAction = "http://tempuri.org/WCFIPC/SprawdzWersjeSrodowiskaKlienckiegoResponse")]
        void SprawdzWersjeSrodowiskaKlienckiego();

        [OperationContract(Action = "http://tempuri.org/WCFIPC/SprawdzMitariaIDZSA", ReplyAction = "http://tempuri.org/WCFIPC/SprawdzMitariaIDZSAResponse")]
        void SprawdzMitariaIDZSA();
    }

    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public interface WCFIPCCallback
    {
        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/SerwerStatusDoGUI")]
        void SerwerStatusDoGUI(SerwerStatus aTest);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/BazaStatusDoGUI")]
        void BazaStatusDoGUI(BazaStatus aTest);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/InfoDziennikaDoGUI")]
        void InfoDziennikaDoGUI(ZdarzenieDziennika aInfo);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/AgentPingDoGUI")]
        void AgentPingDoGUI(AgentPingOdpowiedz aAgentPing);

        [OperationContract(IsOneWay = true, Action = "http://tempuri.org/WCFIPC/AgentRaportDiagnDoGUI")]
        void AgentRaportDiagnDoGUI(AgentRaportDiagnostycznyOdpowiedz aAgentRaportDiagn);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/WersjaSrodowiskaKlienckiegoDoGUI", ReplyAction = "http://tempuri.org/WCFIPC/WersjaSrodowiskaKlienckiegoDoGUIResponse")]
        void WersjaSrodowiskaKlienckiegoDoGUI(WersjaPlikowSrodowiska aWersjaSrodowiska);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/MitariaIDZSADoGUI", ReplyAction = "http://tempuri.org/WCFIPC/MitariaIDZSADoGUIResponse")]
        void MitariaIDZSADoGUI(int aMitariaID);

        [OperationContract(Action = "http://tempuri.org/WCFIPC/ZmianaKonfiguracjiDoGUI", ReplyAction = "http://tempuri.org/WCFIPC/ZmianaKonfiguracjiDoGUIResponse")]
        [ServiceKnownType(typeof(ZdarzenieDziennika))]
        [ServiceKnownType(typeof(TypyLogu))]
        [ServiceKnownType(typeof(TypZdarzeniaLog))]
        [ServiceKnownType(typeof(BazaStatus))]
        [ServiceKnownType(typeof(SerwerStatus))]
        [ServiceKnownType(typeof(KlientKomunikatException))]
        [ServiceKnownType(typeof(AgentPingOdpowiedz))]
        [ServiceKnownType(typeof(BazowyKomunikat))]
        [ServiceKnownType(typeof(PierwotnyKlient))]
        [ServiceKnownType(typeof(AgentRaportDiagnostycznyOdpowiedz))]
        [ServiceKnownType(typeof(WersjaPlikowSrodowiska))]
        [ServiceKnownType(typeof(DaneWersjiAssembly[]))]
        [ServiceKnownType(typeof(DaneWersjiAssembly))]
        [ServiceKnownType(typeof(KonfiguracjaAgent))]
        [ServiceKnownType(typeof(EventArgs))]
        void ZmianaKonfiguracjiDoGUI(KeyValuePair<string, object> aZmianaKonfiguracji);
    }
}
