using System;
using System.Diagnostics;
using System.IO;
using Wspolny.Pomocnicze;

namespace Wspolny.Logika.DziennikiZdarzen
{
    /// <summary>
    /// Miejsce zapisu wpisow dziennika. Wpis jest zapisywany, gdy zapisywacz jest wlaczony, a typ
    /// zdarzenia jest na poziomie logowania lub ponizej (numery obu typow sobie odpowiadaja).
    /// </summary>
    public abstract class Zapisywacz
    {
        private bool fWlaczony;

        public PoziomyLogowania Poziom { get; set; } = PoziomyLogowania.Wszystko;

        public void Wlacz() { fWlaczony = true; }

        public void Wylacz() { fWlaczony = false; }

        public void Zapisz(ZdarzenieDziennika aZdarzenie)
        {
            if (fWlaczony && (int)aZdarzenie.TypZdarzenia <= (int)Poziom)
                ZapiszZdarzenie(aZdarzenie);
        }

        protected abstract void ZapiszZdarzenie(ZdarzenieDziennika aZdarzenie);
    }

    public class ZapisywaczTekstowy : Zapisywacz
    {
        public string Sciezka { get; set; }

        protected override void ZapiszZdarzenie(ZdarzenieDziennika aZdarzenie)
        {
            File.AppendAllText(Sciezka, aZdarzenie + Environment.NewLine);
        }
    }

    /// <summary>
    /// Kazdy wpis jako osobny element ZdarzenieDziennika dopisany do pliku.
    /// </summary>
    public class ZapisywaczXML : Zapisywacz
    {
        public string Sciezka { get; set; }

        protected override void ZapiszZdarzenie(ZdarzenieDziennika aZdarzenie)
        {
            File.AppendAllText(Sciezka, SerializacjaXML.Serializuj(aZdarzenie) + Environment.NewLine);
        }
    }

    /// <summary>
    /// Dziennik zdarzen systemu.
    /// </summary>
    public class ZapisywaczDziennikWin : Zapisywacz
    {
        public const string cZrodlo = "ZSDUsluga";

        protected override void ZapiszZdarzenie(ZdarzenieDziennika aZdarzenie)
        {
            EventLogEntryType typ = aZdarzenie.TypZdarzenia <= TypZdarzeniaLog.Blad ? EventLogEntryType.Error
                : aZdarzenie.TypZdarzenia == TypZdarzeniaLog.Ostrzezenie ? EventLogEntryType.Warning : EventLogEntryType.Information;
            EventLog.WriteEntry(cZrodlo, aZdarzenie.Tresc, typ, aZdarzenie.Kod);
        }
    }

    /// <summary>
    /// Przekazuje wpisy do okna (panelu administratora) przez zdarzenie OnWyslijInfoDoGUI.
    /// </summary>
    public class ZapisywaczKlientGUI : Zapisywacz
    {
        public delegate void KlientGUIHandler(ZdarzenieDziennika aZdarzenie);

        public event KlientGUIHandler OnWyslijInfoDoGUI;

        protected override void ZapiszZdarzenie(ZdarzenieDziennika aZdarzenie)
        {
            KlientGUIHandler handler = OnWyslijInfoDoGUI;
            if (handler != null)
                handler(aZdarzenie);
        }
    }
}
