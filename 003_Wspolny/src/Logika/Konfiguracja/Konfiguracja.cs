/*
 * Holds the application's settings as observable objects: Konfiguracja roots a service section and
 * a panel section, and the service section may hold an agent section with a database connection.
 * Each setter stores the value and raises PropertyChanged with the property's name, and the
 * service section re-raises its agent's events under the same names so one subscription sees both
 * levels. The agent writes and reads its own XML, embedding an Oracle connection section as nested
 * serialized XML. Most flags and numbers are kept as strings such as "false" or "3" and must be
 * parsed by whoever reads them.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Wspolny.DAL;
using Wspolny.Pomocnicze;
using Wspolny.Zasoby;

namespace Wspolny.Logika.Konfiguracja
{
    public class Konfiguracja
    {
        private KonfiguracjaUsluga fKonfigUsluga;
        private KonfiguracjaPanel fKonfigPanel;

        /// <summary>
        /// Both sections are created here, so KonfigUsluga and KonfigPanel are non-null until a
        /// caller assigns null; their constructors are internal, so code outside this assembly
        /// cannot create them directly.
        /// </summary>
        public Konfiguracja()
        {
            fKonfigUsluga = new KonfiguracjaUsluga();
            fKonfigPanel = new KonfiguracjaPanel();
        }

        /// <summary>
        /// Has no default and stays null until set.
        /// </summary>
        public string WersjaSrodowiska { get; set; }

        public KonfiguracjaUsluga KonfigUsluga
        {
            get { return fKonfigUsluga; }
            set { fKonfigUsluga = value; }
        }

        public KonfiguracjaPanel KonfigPanel
        {
            get { return fKonfigPanel; }
            set { fKonfigPanel = value; }
        }
    }

    /// <summary>
    /// Agent settings: ids, database type, connection wait time and a connection section whose
    /// concrete type follows TypBazyDanych, serialized by hand through IXmlSerializable.
    /// </summary>
    public class KonfiguracjaAgent : IXmlSerializable, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// With no subscribers the event is null and nothing is raised.
        /// </summary>
        private void OnPropertyChanged(string aStatus)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(aStatus));
        }

        private int fIdAgenta;
        private int fIdKlienta;
        private TypBazyDanychAgenta fTypBazyDanych;
        private TimeSpan fCzasOczekiwaniaNaPolaczenie;
        private IKonfiguracjaPolaczenia fKonfiguracjaPolaczenia;

        public int IdAgenta
        {
            get { return fIdAgenta; }
            set
            {
                fIdAgenta = value;
                OnPropertyChanged("IdAgenta");
            }
        }

        public int IdKlienta
        {
            get { return fIdKlienta; }
            set
            {
                fIdKlienta = value;
                OnPropertyChanged("IdKlienta");
            }
        }

        public TypBazyDanychAgenta TypBazyDanych
        {
            get { return fTypBazyDanych; }
            set
            {
                fTypBazyDanych = value;
                OnPropertyChanged("TypBazyDanych");
            }
        }

        public TimeSpan CzasOczekiwaniaNaPolaczenie
        {
            get { return fCzasOczekiwaniaNaPolaczenie; }
            set
            {
                fCzasOczekiwaniaNaPolaczenie = value;
                OnPropertyChanged("CzasOczekiwaniaNaPolaczenie");
            }
        }

        public IKonfiguracjaPolaczenia KonfiguracjaPolaczenia
        {
            get { return fKonfiguracjaPolaczenia; }
            set
            {
                fKonfiguracjaPolaczenia = value;
                OnPropertyChanged("KonfiguracjaPolaczenia");
                // Listeners bound to KonfiguracjaOracle are told it changed too, but only when the
                // type is already Oracle, so TypBazyDanych must be set before the connection for
                // that event to fire.
                if (fTypBazyDanych == TypBazyDanychAgenta.Oracle)
                    OnPropertyChanged("KonfiguracjaOracle");
            }
        }

        /// <summary>
        /// Returns the connection as an Oracle section, or null when it is unset or of another
        /// type, since the failed cast is caught.
        /// </summary>
        public KonfiguracjaPolaczeniaOracle KonfiguracjaOracle
        {
            get
            {
                try
                {
                    return (KonfiguracjaPolaczeniaOracle)KonfiguracjaPolaczenia;
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returning null is the usual answer for IXmlSerializable.
        /// </summary>
        public XmlSchema GetSchema() { return null; }

        /// <summary>
        /// Expects the reader on the agent's start element: the two id attributes are read first,
        /// because loading the XmlDocument then consumes that whole element.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // int.Parse throws on a missing attribute or non-numeric text; values go through the
            // properties, so change events fire during the read.
            IdAgenta = int.Parse(reader["IdAgenta"]);
            IdKlienta = int.Parse(reader["IdKlienta"]);
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            // Only the first KonfiguracjaPolaczenia element counts, and a missing element or
            // attribute throws; Enum.Parse here is case-sensitive, so the text must match a
            // TypBazyDanychAgenta member exactly.
            XmlAttribute pomAttribute = doc.GetElementsByTagName("KonfiguracjaPolaczenia")[0].Attributes["TypBazyDanych"];
            TypBazyDanych = (TypBazyDanychAgenta)Enum.Parse(typeof(TypBazyDanychAgenta), pomAttribute.InnerText);
            XmlNode czasOczekiwaniaNaPolaczenie = doc.GetElementsByTagName("CzasOczekiwaniaNaPolaczenie")[0];
            // Parses the TimeSpan.ToString text written by WriteXml, e.g. "00:00:30" gives 30
            // seconds; a missing element throws.
            CzasOczekiwaniaNaPolaczenie = TimeSpan.Parse(czasOczekiwaniaNaPolaczenie.InnerText);
            XmlNode pomKP = doc.GetElementsByTagName("KonfiguracjaPolaczenia")[0];
            // For any type other than Oracle the connection section keeps whatever value it had
            // before the read.
            if (TypBazyDanych == TypBazyDanychAgenta.Oracle)
            {
                string dane = String.Empty;
                // The Oracle section may arrive as escaped text or as child markup (WriteXml
                // writes it raw, so it reads back as markup); both give the same serialized
                // string. An empty element has no FirstChild and throws here.
                if (pomKP.FirstChild.NodeType == XmlNodeType.Text)
                    dane = pomKP.InnerText;
                else dane = pomKP.InnerXml;
                KonfiguracjaPolaczenia = SerializacjaXML.Odserializuj<KonfiguracjaPolaczeniaOracle>(dane);
            }
        }

        /// <summary>
        /// Attributes go first because an XmlWriter accepts them only before any child content; the
        /// layout matches the tag names ReadXml looks up.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString("IdAgenta", IdAgenta.ToString());
            writer.WriteAttributeString("IdKlienta", IdKlienta.ToString());
            writer.WriteElementString("CzasOczekiwaniaNaPolaczenie", CzasOczekiwaniaNaPolaczenie.ToString());
            writer.WriteStartElement("KonfiguracjaPolaczenia");
            writer.WriteAttributeString("TypBazyDanych", TypBazyDanych.ToString());
            // Only an Oracle connection is written; for other types the element carries just its
            // type attribute. WriteRaw inserts the serialized text unescaped, so it becomes child
            // markup.
            if (TypBazyDanych == TypBazyDanychAgenta.Oracle)
                writer.WriteRaw(SerializacjaXML.Serializuj(KonfiguracjaOracle));
            writer.WriteEndElement();
        }
    }

    public class KonfiguracjaPanel : INotifyPropertyChanged
    {
        private string fMinimalizujDoZasob = "false";
        private string fRozmiarBuforaOkna = "";

        /// <summary>
        /// Internal, so outside this assembly a panel section is reached through
        /// Konfiguracja.KonfigPanel.
        /// </summary>
        internal KonfiguracjaPanel() { }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string aStatus)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(aStatus));
        }

        public string MinimalizujDoZasob
        {
            get { return fMinimalizujDoZasob; }
            set
            {
                fMinimalizujDoZasob = value;
                OnPropertyChanged("MinimalizujDoZasob");
            }
        }

        public string RozmiarBuforaOkna
        {
            get { return fRozmiarBuforaOkna; }
            set
            {
                fRozmiarBuforaOkna = value;
                OnPropertyChanged("RozmiarBuforaOkna");
            }
        }
    }

    /// <summary>
    /// Oracle connection settings; each setter raises PropertyChanged with its own property name.
    /// </summary>
    public class KonfiguracjaPolaczeniaOracle : IKonfiguracjaPolaczenia, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string aStatus)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(aStatus));
        }

        private string fNazwaSerwera;
        public string NazwaSerwera
        {
            get { return fNazwaSerwera; }
            set { fNazwaSerwera = value; OnPropertyChanged("NazwaSerwera"); }
        }

        private string fSchemat;
        public string Schemat
        {
            get { return fSchemat; }
            set { fSchemat = value; OnPropertyChanged("Schemat"); }
        }

        private string fUser;
        public string User
        {
            get { return fUser; }
            set { fUser = value; OnPropertyChanged("User"); }
        }

        private string fHaslo;
        public string Haslo
        {
            get { return fHaslo; }
            set { fHaslo = value; OnPropertyChanged("Haslo"); }
        }

        /// <summary>
        /// Built fresh on each read from server name, user and password only; Schemat is not part
        /// of it, and a change to any of the three is seen at once.
        /// </summary>
        public string ConnectionString => new System.Data.OracleClient.OracleConnectionStringBuilder { DataSource = NazwaSerwera, UserID = User, Password = Haslo }.ToString();

        /// <summary>
        /// Defaults to the template in fOracleCfgXml; assigning replaces the whole text and raises
        /// the change.
        /// </summary>
        public string NHibernateCfgXml { get { return fOracleCfgXml; } set { fOracleCfgXml = value; OnPropertyChanged("NHibernateCfgXml"); } }

        /// <summary>
        /// NHibernate session-factory template with an Oracle dialect and client driver; its
        /// connection string property is commented out, so the template sets none itself.
        /// </summary>
        private string fOracleCfgXml = @"<?xml version='1.0' ?>
            <hibernate-configuration xmlns='urn:nhibernate-configuration-2.2'>
              <session-factory>
                <property name='dialect'>NHibernate.Dialect.Oracle9iDialect</property>
                <property name='connection.driver_class'>NHibernate.Driver.OracleClientDriver</property>
                <!-- <property name='connection.connection_string'>Data Source=10.10.9.32;User ID=USER_PLACEHOLDER;Password=PASSWORD_PLACEHOLDER</property> -->
                <property name='connection.provider'>NHibernate.Test.DebugConnectionProvider, NHibernate.Test</property>
                <property name='connection.provider'>NHibernate.Connection.DriverConnectionProvider</property>
                <property name='cache.provider_class'>NHibernate.Cache.HashtableCacheProvider, NHibernate</property>
                <property name='cache.use_query_cache'>true</property>
                <property name='query.startup_check'>false</property>
                <property name='adonet.batch_size'>12</property>
                <property name='adonet.wrap_result_sets'>false</property>
                <property name='connection.isolation'>ReadCommitted</property>
                <property name='hbm2ddl.keywords'>none</property>
                <property name='format_sql'>true</property>
                <property name='show_sql'>true</property>
                <property name='command_timeout'>60</property>
                <property name='query.substitutions'>true</property>
              </session-factory>
            </hibernate-configuration>";
    }

    /// <summary>
    /// Service settings; apart from the agent each value is a string or bool, and strings default
    /// to "" or to the text form of a flag, count or URL. The constructor is internal, so outside
    /// this assembly the section is reached through Konfiguracja.KonfigUsluga.
    /// </summary>
    public class KonfiguracjaUsluga : INotifyPropertyChanged
    {
        internal KonfiguracjaUsluga() { }
        /// <summary>
        /// Re-raises the agent's change with this object as sender and the agent's property name
        /// unchanged, so listeners here get names such as "IdAgenta" as if they were properties of
        /// this object.
        /// </summary>
        private void KonfigAgent_PropertyChanged(Object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string aStatus)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(aStatus));
        }

        private string fAdresSerwera = "";
        public string AdresSerwera
        {
            // Trims on read and keeps the trimmed value, so " host " set through the setter reads
            // back as "host"; the trim raises no change event, and null stays null.
            get
            {
                if (fAdresSerwera != null)
                    fAdresSerwera = fAdresSerwera.Trim();
                
                return fAdresSerwera;
            }
            set
            {
                fAdresSerwera = value;
                OnPropertyChanged("AdresSerwera");
            }
        }

        private string fAdresSerweraRoute = "";
        public string AdresSerweraRoute
        {
            get { return fAdresSerweraRoute; }
            set { fAdresSerweraRoute = value; OnPropertyChanged("AdresSerweraRoute"); }
        }

        private string fAdresSerweraAlt = "";
        public string AdresSerweraAlt
        {
            get { return fAdresSerweraAlt; }
            set { fAdresSerweraAlt = value; OnPropertyChanged("AdresSerweraAlt"); }
        }

        private string fSciezkaKatalWym = "";
        public string SciezkaKatalWym
        {
            get { return fSciezkaKatalWym; }
            set
            {
                fSciezkaKatalWym = value;
                OnPropertyChanged("SciezkaKatalWym");
            }
        }

        private string fInterOdpytKatalWym = "";
        public string InterOdpytKatalWym
        {
            get { return fInterOdpytKatalWym; }
            set { fInterOdpytKatalWym = value; OnPropertyChanged("InterOdpytKatalWym"); }
        }

        private string fInterOdpytSerwer = "";
        public string InterOdpytSerwer
        {
            get { return fInterOdpytSerwer; }
            set { fInterOdpytSerwer = value; OnPropertyChanged("InterOdpytSerwer"); }
        }

        private string fInterCheckParams = "";
        public string InterCheckParams
        {
            get { return fInterCheckParams; }
            set { fInterCheckParams = value; OnPropertyChanged("InterCheckParams"); }
        }

        private bool fNieZmieniajAdresuSerwera;
        public bool NieZmieniajAdresuSerwera
        {
            get { return fNieZmieniajAdresuSerwera; }
            set { fNieZmieniajAdresuSerwera = value; OnPropertyChanged("NieZmieniajAdresuSerwera"); }
        }


        private string fWymagaProxy = "false";
        public string WymagaProxy
        {
            get { return fWymagaProxy; }
            set { fWymagaProxy = value; OnPropertyChanged("WymagaProxy"); }
        }

        private string fAdresSerweraProxy = "";
        public string AdresSerweraProxy
        {
            get { return fAdresSerweraProxy; }
            set { fAdresSerweraProxy = value; OnPropertyChanged("AdresSerweraProxy"); }
        }


        private string fLoginProxy = "";
        public string LoginProxy
        {
            get { return fLoginProxy; }
            set { fLoginProxy = value; OnPropertyChanged("LoginProxy"); }
        }

        private string fHasloProxy = "";
        public string HasloProxy
        {
            get { return fHasloProxy; }
            set { fHasloProxy = value; OnPropertyChanged("HasloProxy"); }
        }

        private string fPoziomLogDziennik = "";
        public string PoziomLogDziennik
        {
            get { return fPoziomLogDziennik; }
            set
            {
                fPoziomLogDziennik = value;
                OnPropertyChanged("PoziomLogDziennik");
            }
        }

        private string fPoziomLogPanelAdmin = "";
        public string PoziomLogPanelAdmin
        {
            get { return fPoziomLogPanelAdmin; }
            set
            {
                fPoziomLogPanelAdmin = value;
                OnPropertyChanged("PoziomLogPanelAdmin");
            }
        }

        private string fSciezkaPlikTekst = "";
        public string SciezkaPlikTekst
        {
            get { return fSciezkaPlikTekst; }
            set { fSciezkaPlikTekst = value; OnPropertyChanged("SciezkaPlikTekst"); }
        }

        private string fSciezkaPlikXML = "";
        public string SciezkaPlikXML
        {
            get { return fSciezkaPlikXML; }
            set { fSciezkaPlikXML = value; OnPropertyChanged("SciezkaPlikXML"); }
        }

        /// <summary>
        /// Log switches are text flags starting at "false"; readers compare or parse the string.
        /// </summary>
        private string fWlaczLogPlikTekst = "false";
        public string WlaczLogPlikTekst
        {
            get { return fWlaczLogPlikTekst; }
            set { fWlaczLogPlikTekst = value; OnPropertyChanged("WlaczLogPlikTekst"); }
        }

        private string fWlaczLogPlikXML = "false";
        public string WlaczLogPlikXML
        {
            get { return fWlaczLogPlikXML; }
            set { fWlaczLogPlikXML = value; OnPropertyChanged("WlaczLogPlikXML"); }
        }

        private string fWlaczLogPlikDziennikWin = "false";
        public string WlaczLogPlikDziennikWin
        {
            get { return fWlaczLogPlikDziennikWin; }
            set { fWlaczLogPlikDziennikWin = value; OnPropertyChanged("WlaczLogPlikDziennikWin"); }
        }

        private string fWlaczRejBledow = "false";
        public string WlaczRejBledow
        {
            get { return fWlaczRejBledow; }
            set { fWlaczRejBledow = value; OnPropertyChanged("WlaczRejBledow"); }
        }

        private string fTrybPracyZSA = "false";
        public string TrybPracyZSA
        {
            get { return fTrybPracyZSA; }
            set { fTrybPracyZSA = value; OnPropertyChanged("TrybPracyZSA"); }
        }

        private string fMitariaIDZSA = "";
        public string MitariaIDZSA
        {
            get { return fMitariaIDZSA; }
            set { fMitariaIDZSA = value; OnPropertyChanged("MitariaIDZSA"); }
        }

        private string fOphIDZSA = "";
        public string OphIDZSA
        {
            get { return fOphIDZSA; }
            set { fOphIDZSA = value; OnPropertyChanged("OphIDZSA"); }
        }

        private string fIloscWKomunikacie = "";
        public string IloscWKomunikacie
        {
            get { return fIloscWKomunikacie; }
            set { fIloscWKomunikacie = value; OnPropertyChanged("IloscWKomunikacie"); }
        }

        /// <summary>
        /// Numeric defaults held as text; readers must parse them, and an unparsable value is not
        /// rejected by the setter.
        /// </summary>
        private string fIloscProbDostDB = "3";
        public string IloscProbDostDB
        {
            get { return fIloscProbDostDB; }
            set { fIloscProbDostDB = value; OnPropertyChanged("IloscProbDostDB"); }
        }

        private string fOpoznienieDostDB = "5";
        public string OpoznienieDostDB
        {
            get { return fOpoznienieDostDB; }
            set { fOpoznienieDostDB = value; OnPropertyChanged("OpoznienieDostDB"); }
        }


        private string fUrlSerwisGrup = "https://uslugi.dostawca.example/grupy/serwis.svc";
        public string UrlSerwisuGrup
        {
            get { return fUrlSerwisGrup; }
            set { fUrlSerwisGrup = value; OnPropertyChanged("UrlSerwisuGrup"); }
        }

        private KonfiguracjaAgent fKonfigAgent;

        public KonfiguracjaAgent KonfigAgent
        {
            get { return fKonfigAgent; }
            set
            {
                // Only the assigned agent's changes are relayed, each once.
                if (fKonfigAgent != null)
                    fKonfigAgent.PropertyChanged -= KonfigAgent_PropertyChanged;
                fKonfigAgent = value;
                if (fKonfigAgent != null)
                    fKonfigAgent.PropertyChanged += KonfigAgent_PropertyChanged;
                // Listeners are told the whole agent was swapped only after the old one is
                // detached and the new one attached.
                OnPropertyChanged("KonfigAgent");
            }
        }
    }
}
