/*
 * Describes a message sent to an agent: its ID and send time, a wait handle that UstawOK signals,
 * and a Timeout event that subclasses raise through OnTimeout with a KomunikatArgs carrying the
 * message ID and an optional exception.
 */
using System;
using System.Threading;

namespace PanelAdmin.Logika.Diagnostyka
{
    public class KomunikatArgs : EventArgs
    {     
        public Guid KomunikatID
        {
            get;
            set;
        }
        public ZSDKlient.Logika.IPC.KlientKomunikatException Wyjatek;
      
        public KomunikatArgs()
        {
            this.Wyjatek = null;
        }
    }

    public abstract class AgentKomunikat
    {
        public Guid IDKomunikatu
        {
            get;
            set;
        }
        public DateTime DataWyslania
        {
            get;
            set;
        }

        public event EventHandler<KomunikatArgs> Timeout;
        public ManualResetEvent ResetEvent;

        public void UstawOK()
        {
            this.ResetEvent.Set();
        }

        protected virtual void OnTimeout(KomunikatArgs e)
        {
            // Raising is skipped when no handler is subscribed.
            if (this.Timeout != null)
                this.Timeout(this, e);
        }
    }
}
