/*
 * Sends one HTTP GET "ping" to a given server address and reports whether the server answered with
 * a status it recognises, plus the response body as the server version. The client id from the
 * agent configuration is added as the query string. Requests go through a proxy only when
 * WymagaProxy is set, using the instance proxy properties. The static AdresSerwera and
 * UrlSerwisuGrup are shared by all instances and are not read by Ping.
 */
using System;
using System.IO;
using System.Net;
using Wspolny.Logika.Konfiguracja;

namespace ZSDKlient.Logika.KlientKomunikacyjny
{
    /// <summary>
    /// Polaczenie HTTP z serwerem centralnym, przez proxy gdy jest wymagane.
    /// </summary>
    public class Polaczenie
    {
        public static string AdresSerwera { get; set; }
        public static string UrlSerwisuGrup { get; set; }

        public bool WymagaProxy { get; set; }
        public string AdresSerweraProxy { get; set; }
        public string ProxyLogin { get; set; }
        public string ProxyHaslo { get; set; }

        /// <summary>
        /// GET adresu serwera z IdKlienta z konfiguracji agenta: 200 - serwer dopuszcza klienta,
        /// 403 - nie dopuszcza; tresc odpowiedzi to wersja serwera. Brak odpowiedzi lub inny status
        /// to nieudany ping z opisem bledu w avOdpowiedz.
        /// </summary>
        public bool Ping(string aAdresSerwera, out string avOdpowiedz, out string avWersja, out bool avDopuszcza)
        {
            // The out values are set before the try block, so the outer catch can return without
            // touching them and callers always get an empty version and "not admitted".
            avWersja = string.Empty;
            avDopuszcza = false;
            try
            {
                KonfiguracjaAgent agent = ManagerKonfiguracji.DajInstancje().KonfigUsluga.KonfigAgent;
                UriBuilder adres = new UriBuilder(aAdresSerwera) { Query = "IdKlienta=" + (agent == null ? 0 : agent.IdKlienta) };
                HttpWebRequest zapytanie = (HttpWebRequest)WebRequest.Create(adres.Uri);
                // A null Proxy turns off the system default proxy, so without WymagaProxy the
                // request goes directly to the server.
                zapytanie.Proxy = null;
                if (WymagaProxy)
                {
                    WebProxy proxy = new WebProxy(AdresSerweraProxy);
                    // With an empty login the proxy is used without credentials, and ProxyHaslo is
                    // ignored.
                    if (!string.IsNullOrEmpty(ProxyLogin))
                        proxy.Credentials = new NetworkCredential(ProxyLogin, ProxyHaslo);
                    zapytanie.Proxy = proxy;
                }
                HttpWebResponse odpowiedz;
                try
                {
                    odpowiedz = (HttpWebResponse)zapytanie.GetResponse();
                }
                catch (WebException ex) when (ex.Response is HttpWebResponse)
                {
                    odpowiedz = (HttpWebResponse)ex.Response;
                }
                using (odpowiedz)
                {
                    using (StreamReader czytnik = new StreamReader(odpowiedz.GetResponseStream()))
                        avWersja = czytnik.ReadToEnd().Trim();
                    avOdpowiedz = string.Format("{0} {1}", (int)odpowiedz.StatusCode, odpowiedz.StatusDescription);
                    avDopuszcza = odpowiedz.StatusCode == HttpStatusCode.OK;
                    // True means the server gave a known answer, and avDopuszcza tells admit from
                    // refuse. Any other status, e.g. 500, returns false with avOdpowiedz "500 ..."
                    // and the version cleared.
                    if (avDopuszcza || odpowiedz.StatusCode == HttpStatusCode.Forbidden)
                        return true;
                    avWersja = string.Empty;
                    return false;
                }
            }
            catch (Exception ex)
            {
                avOdpowiedz = ex.Message;
                return false;
            }
        }
    }
}
