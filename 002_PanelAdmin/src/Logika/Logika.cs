/*
 * Declares the three-valued AgentStatus result and two shared integer constants for agent pinging;
 * TimeoutAgentPingMs is in milliseconds.
 */
using System.Net.NetworkInformation;
using System.ServiceModel;
using System.Windows;
using PanelAdmin.Logika.Diagnostyka;
using PanelAdmin.SerwisIPC;
using PanelAdmin.Zasoby;
using PanelAdmin.Logika.Certyfikaty;

namespace PanelAdmin.Logika
{
    public enum AgentStatus
    {
        Udane,
        Nieudane,
        Nieznane
    }

    public static class Stale
    {
        public const int TimeoutAgentPingMs = 3000;
        public const int NastepnyPingDoAgenta = 6000;
    }
}
