/*
 * Defines the session-based duplex contract between the service and the admin panel. The panel
 * calls these operations and receives pushes through IWCFIPCCallback on its own session's channel.
 * A panel must call Rejestruj before it can receive broadcast log entries, server status and agent
 * replies. Direct answers, such as database status, file versions and the ZSA id, go back only to
 * the calling panel's callback.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Wspolny.Komunikaty;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Logika.Konfiguracja;

namespace ZSDKlient.Logika.IPC
{
    /// <summary>
    /// Kontrakt uslugi IPC dla panelu administratora (nazwa WCFIPC, te same akcje co po stronie panelu).
    /// </summary>
    [ServiceContract(Name = "WCFIPC", SessionMode = SessionMode.Required, CallbackContract = typeof(IWCFIPCCallback))]
    public interface IWCFIPC
    {
        /// <summary>
        /// One-way, so the panel does not wait and learns of no failure on the service side.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void Rejestruj();

        [OperationContract(IsOneWay = true)]
        void Wyrejestruj();

        [OperationContract]
        void OdswiezKonfiguracje();

        /// <summary>
        /// The declared fault carries the message of a failed query write. Its name and namespace
        /// must match KlientKomunikatException's data contract.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(KlientKomunikatException), Action = "http://tempuri.org/WCFIPC/RaportDiagnostycznyKlientKomunikatExceptionFault", Name = "KlientKomunikatException", Namespace = "http://schemas.datacontract.org/2004/07/ZSDKlient.Logika.IPC")]
        void RaportDiagnostyczny(Guid aIDWywolania);

        /// <summary>
        /// The out parameters return the reply text, the server version and CzySerwerDopuszczaPS;
        /// the result tells whether the ping itself succeeded.
        /// </summary>
        [OperationContract]
        bool SerwerPing(out string avOdpowiedz, out string avWersja, out bool CzySerwerDopuszczaPS);

        /// <summary>
        /// Tests server and proxy settings that may not be saved yet, without replacing the ones in
        /// use.
        /// </summary>
        [OperationContract]
        bool SerwerPingNowePolaczenie(out string avOdpowiedz, out string avWersja, string aAdresSerwera, bool aWymagaProxy, string aAdresSerweraProxy, string aProxyLogin, string aProxyHaslo);

        [OperationContract]
        void AgentPing(Guid aIdWywolania);

        [OperationContract]
        [FaultContract(typeof(KlientKomunikatException), Action = "http://tempuri.org/WCFIPC/AgentPingNowePolaczenieKlientKomunikatExceptionFault", Name = "KlientKomunikatException", Namespace = "http://schemas.datacontract.org/2004/07/ZSDKlient.Logika.IPC")]
        void AgentPingNowePolaczenie(Guid aIDWywolania, string aSciezkaKatalWym);

        [OperationContract]
        void SprawdzTerazSerwer();

        [OperationContract]
        void SprawdzTerazBaze(KonfiguracjaAgent aNowaKonfiguracja);

        [OperationContract]
        void SprawdzWersjeSrodowiskaKlienckiego();

        [OperationContract]
        void SprawdzMitariaIDZSA();
    }

    public interface IWCFIPCCallback
    {
        /// <summary>
        /// Status, log and agent pushes are one-way, so the service does not block on a slow panel.
        /// The last three callbacks are request-reply, so each one waits for the panel to handle
        /// it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SerwerStatusDoGUI(SerwerStatus aTest);

        [OperationContract(IsOneWay = true)]
        void BazaStatusDoGUI(BazaStatus aTest);

        [OperationContract(IsOneWay = true)]
        void InfoDziennikaDoGUI(ZdarzenieDziennika aInfo);

        [OperationContract(IsOneWay = true)]
        void AgentPingDoGUI(AgentPingOdpowiedz aAgentPing);

        [OperationContract(IsOneWay = true)]
        void AgentRaportDiagnDoGUI(AgentRaportDiagnostycznyOdpowiedz aAgentRaportDiagn);

        [OperationContract]
        void WersjaSrodowiskaKlienckiegoDoGUI(WersjaPlikowSrodowiska aWersjaSrodowiska);

        [OperationContract]
        void MitariaIDZSADoGUI(int aMitariaID);

        [OperationContract]
        void ZmianaKonfiguracjiDoGUI(KeyValuePair<string, object> aZmianaKonfiguracji);
    }
}
