/*
 * Turns a list of LogDiagnostyka entries into one XHTML report file. A heading is written each
 * time the owner changes from the previous entry, and it shows that owner's status. Within a
 * group, an entry with status Nieznany opens a paragraph for a check in progress. The next entry
 * closes that paragraph, either with the plain message or with a red error, a description and
 * optional green advice.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PanelAdmin.Logika.Diagnostyka
{
    class DiagnRaportHTML
    {
        /// <summary>
        /// Entry written just before the current one; it decides both when a new heading is needed
        /// and whether a paragraph is still open. Because it is a field, it carries over between
        /// calls on the same instance.
        /// </summary>
        private LogDiagnostyka fZapamietanyLog;

        /// <summary>
        /// Owners without a case here get an empty heading title.
        /// </summary>
        private string KonwertujWlZdNaString(WlascicielZdarzenia aWlascicielZdarzenia)
        {
            switch (aWlascicielZdarzenia)
            {
                case WlascicielZdarzenia.PolaczenieZUsluga:
                    return "Połączenie z usługą";
                case WlascicielZdarzenia.PolaczenieAgentaZBaza:
                    return "Połaczenie z agentem";
                case WlascicielZdarzenia.Certyfikaty:
                    return "Certyfikaty";
                case WlascicielZdarzenia.PolaczenieZSerwerem:
                    return "Połączenie z serwerem";
                case WlascicielZdarzenia.ZgodnoscWersji:
                    return "Zgodność wersji";
                default:
                    return "";
            }            
        }

        /// <summary>
        /// Only CR LF pairs become &lt;br/&gt;; a lone LF is left as it is.
        /// </summary>
        private string KonwertujRnNaBr(string aKomunikat)
        {
            aKomunikat = aKomunikat.Replace("\r\n", "<br/>");
            return aKomunikat;
        }

        public void ZapiszListaDiagnostyczna(List<LogDiagnostyka> aListaDiagnostyczna, string aSciezkaDoPliku)
        {
            // Overwrites any existing file because append is false, and writes the text as UTF-16.
            using (TextWriter tw = new StreamWriter(aSciezkaDoPliku, false, Encoding.Unicode))
            {
                tw.WriteLine(@"<!DOCTYPE html PUBLIC ""-//W3C//DTD XHTML 1.0 Transitional//EN"" ""http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd"">");
                tw.WriteLine(@"<html xmlns=""http://www.w3.org/1999/xhtml"" xml:lang=""pl"" lang=""pl"">");
                tw.WriteLine(@"<head><title>Raport diagnostyczny</title>");
                tw.WriteLine(@"<style type=""text/css"">");
                tw.WriteLine(@"body { font-family: Arial,Helvetica,sans-serif; font-size: 16px; margin : 20px }");
                tw.WriteLine(@"p { margin : 0px; padding : 5px 0px; }");
                tw.WriteLine(@"p.Blad {padding : 20px 0px 5px 0px }");
                tw.WriteLine(@"div.Naglowek { background-color: #D0D0D0; font-size: 18px; font-weight: bold; padding: 5px; margin : 10px 0px }");
                tw.WriteLine(@"font { font-weight : bold; } ");
                tw.WriteLine(@"font.Blad { color : Red;  }");
                tw.WriteLine(@"font.Porada { color : Green; } ");
                tw.WriteLine(@"</style>");
                tw.WriteLine(@"<meta http-equiv=""content-type"" content=""text/html; charset=iso-8859-2"" />");
                tw.WriteLine(@"</head><body>");
                tw.WriteLine(@"<div class=""Naglowek"" style=""font-size : 20px;""><center>Raport Diagnostyczny</center></div>");

                foreach (LogDiagnostyka logDiagn in aListaDiagnostyczna)
                {
                    // Entries are expected to be ordered by owner. A heading is written whenever
                    // the owner differs from the previous entry, so an owner that appears in two
                    // separate runs gets two headings.
                    if (fZapamietanyLog == null || fZapamietanyLog.Wlasciciel != logDiagn.Wlasciciel)
                    {
                        // The heading status comes from the first entry anywhere in the list for
                        // this owner whose StatusWlasciciel is not Nieznany. The list is expected
                        // to hold such an entry for every owner that appears in it.
                        DiagnStatus aStatusWlasciciel = aListaDiagnostyczna.Find(p => p.Wlasciciel == logDiagn.Wlasciciel && p.StatusWlasciciel != DiagnStatus.Nieznany).StatusWlasciciel;
                        tw.WriteLine(@"<div class=""Naglowek""><center>" + KonwertujWlZdNaString(logDiagn.Wlasciciel) + " (" + aStatusWlasciciel.ToString() + ") </center></div>");
                    }
                    switch (logDiagn.StatusZdarzenia)
                    {
                        case DiagnStatus.Poprawny:
                            // Worked example: a Nieznany entry "Checking X" writes "<p>Checking X
                            // ... " and leaves the paragraph open. A following Poprawny entry "OK"
                            // skips the opening tag and writes "OK</p>", which gives "<p>Checking
                            // X ... OK</p>". A Poprawny entry after anything else opens its own
                            // paragraph.
                            if (fZapamietanyLog == null || fZapamietanyLog.StatusZdarzenia != DiagnStatus.Nieznany)
                            {
                                tw.WriteLine(@"<p>");
                            }
                            tw.WriteLine(logDiagn.Komunikat + @"</p>");
                            break;
                        case DiagnStatus.Nieznany:
                            tw.WriteLine(@"<p>" + logDiagn.Komunikat + " ... ");
                            break;
                        case DiagnStatus.Niepoprawny:
                            // Closes the paragraph left open by the preceding Nieznany entry with
                            // a red marker. It then adds the description and, when
                            // KomunikatRozszerzony is not empty, the advice with its line breaks
                            // converted.
                            tw.WriteLine(@"<font class=""Blad"">Błąd</font></p>");
                            tw.WriteLine(@"<p class=""Blad""><font class=""Blad"">Opis błędu: </font>" + logDiagn.Komunikat + @"</p>");

                            if (!string.IsNullOrEmpty(logDiagn.KomunikatRozszerzony))
                            {
                                tw.WriteLine(@"<p><font class=""Porada"">Porada: </font>" + KonwertujRnNaBr(logDiagn.KomunikatRozszerzony) + @"</p>");
                            }
                            break;
                    }
                    fZapamietanyLog = logDiagn;
                }
                tw.WriteLine(@"<div class=""Naglowek"" style=""font-size : 18px;""><center>Koniec raportu</center></div>");
                tw.WriteLine(@"</body>");
                tw.WriteLine(@"</html>");
            }
        }
    }
}
