/*
 * Turns status values into icon paths for WPF bindings. A bool, service status, diagnostic status,
 * agent status, server status or log entry type picks a relative image path, a DateTime becomes
 * its text, and anything else yields null. The checks test the value's runtime type in order, and
 * the first matching case returns. Conversion is one-way, and ConvertBack always returns null.
 */
using System;
using System.Windows.Data;
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Logika.Konfiguracja;
using PanelAdmin.Logika.Diagnostyka;

namespace PanelAdmin.Logika.Konwertery
{
    class KonwerterIkon : IValueConverter
    {
        /// <summary>
        /// Only value decides the result; targetType, parameter and culture are ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            #region wartosci bool
            if (value is Boolean)
            {
                // A true bool gives the OK icon; false gives the error icon.
                if (value.Equals(true))
                {
                    return "Ikony/OK.png";
                }
                else return "Ikony/Blad.png";
            }
            #endregion
            #region UslugaStatus
            if (value is UslugaStatus)
            {
                // An enum value not listed in a switch falls out of its block and ends in the
                // final null return, since none of the later type checks can match it.
                switch ((UslugaStatus)value)
                {
                    case UslugaStatus.Uruchomiona:
                        return "Ikony/UslugaStart.ico";
                    case UslugaStatus.Zatrzymana:
                        return "Ikony/UslugaStop.ico";
                    case UslugaStatus.NieZainstalowana:
                        return "Ikony/BladKrytyczny_17x17.png";
                }
            }
            #endregion
            #region DiagnStatus
            if (value is DiagnStatus)
            {
                switch ((DiagnStatus)value)
                {
                    case DiagnStatus.Poprawny:
                        return "Ikony/OK.png";
                    case DiagnStatus.Nieznany:
                        return "Ikony/Nieznany_17x17.png";
                    case DiagnStatus.Niepoprawny:
                        return "Ikony/Blad.png";
                }
            }
            #endregion
            #region AgentStatus
            if (value is AgentStatus)
            {
                switch ((AgentStatus)value)
                {
                    case AgentStatus.Udane:
                        return "Ikony/OK.png";
                    case AgentStatus.Nieudane:
                        return "Ikony/Blad.png";
                    case AgentStatus.Nieznane:
                        return "Ikony/Nieznany_17x17.png";
                }
            }
            #endregion
            #region ZSDKlient.Logika.IPC.SerwerStatus
            if (value is ZSDKlient.Logika.IPC.SerwerStatus)
            {
                switch ((ZSDKlient.Logika.IPC.SerwerStatus)value)
                {
                    // Unlike the agent status, the server status has an extra NiePrzetwarzaZSA
                    // state, which maps to the warning icon.
                    case ZSDKlient.Logika.IPC.SerwerStatus.Udane:
                        return "Ikony/OK.png";
                    case ZSDKlient.Logika.IPC.SerwerStatus.Nieudane:
                        return "Ikony/Blad.png";
                    case ZSDKlient.Logika.IPC.SerwerStatus.Nieznane:
                        return "Ikony/Nieznany_17x17.png";
                    case ZSDKlient.Logika.IPC.SerwerStatus.NiePrzetwarzaZSA:
                        return "Ikony/Ostrzezenie_17x17.png";
                }
            }
            #endregion
            #region DateTime
            if (value is DateTime)
            {
                // Formats with the current thread's culture rather than the culture parameter, so
                // the result is a date string and not an icon path.
                return value.ToString();
            }
            #endregion
            #region wpis log
            if (value is TypZdarzeniaLog)
            {
                // Round-tripping the value through its name and Enum.Parse yields the same member
                // as a direct cast. Log entries use the 17x17 icons, e.g. Blad_17x17.png here
                // versus Blad.png for a false bool.
                switch ((TypZdarzeniaLog)Enum.Parse(typeof(TypZdarzeniaLog), value.ToString()))
                {
                    case TypZdarzeniaLog.BladKrytyczny:
                        return "Ikony/BladKrytyczny_17x17.png";
                    case TypZdarzeniaLog.Blad:
                        return "Ikony/Blad_17x17.png";
                    case TypZdarzeniaLog.Ostrzezenie:
                        return "Ikony/Ostrzezenie_17x17.png";
                    case TypZdarzeniaLog.Informacja:
                        return "Ikony/Informacja_17x17.png";
                    case TypZdarzeniaLog.Debug:
                        return "Ikony/Debugowanie_17x17.png";
                }
            }
            #endregion 
            //domyślnie zwróć null
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null is returned whatever is passed, so a two-way binding would write null back to
            // its source.
            return null;
        }
    }
}
