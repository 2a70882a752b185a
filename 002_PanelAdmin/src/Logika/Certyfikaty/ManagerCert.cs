/*
 * Reads, installs and removes certificates in the local machine's certificate stores. Client
 * certificates sit in the personal (My) store and are picked by one subject-name substring. The
 * single server certificate sits in the trusted Root store and is picked by another subject-name
 * substring. The listing methods turn certificates into KlientCertNfo and SerwerCertNfo entries
 * that carry a validity flag and a Teksty message, while the import and delete methods change the
 * stores. Each store-using method is static and opens its own X509Store, so the calls share no
 * state and need no set order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using PanelAdmin.Zasoby;

namespace PanelAdmin.Logika.Certyfikaty
{
    public class ManagerCert
    {
        /// <summary>
        /// Takes the third comma-separated part of a subject name, drops its first four characters
        /// and keeps the rest only if int.Parse accepts it. For example, a third part " OU=57"
        /// becomes "57". The string is returned rather than the parsed number, so leading zeros
        /// survive. Too few parts, a part shorter than four characters or non-numeric text all give
        /// "0".
        /// </summary>
        private static string DajIDAptekiZNazwyPodmiotu(string aNazwaPodmiotu)
        {
            try
            {
                string aIDApteki = aNazwaPodmiotu.Split(new char[] { ',' })[2].Remove(0, 4);
                int i = int.Parse(aIDApteki);
                return aIDApteki;
            }
            catch (Exception)
            {
                return "0";
            }
        }

        /// <summary>
        /// Lists every client certificate whose subject name contains the filter text, including
        /// expired ones because validOnly is false. Each one is validated by building its chain. An
        /// unknown revocation status of the end certificate alone does not fail that check.
        /// </summary>
        public static List<KlientCertNfo> DajListaCertKlienta()
        {
            List<KlientCertNfo> aListaKlientCertNfo = new List<KlientCertNfo>();
            X509Store aKlientStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            aKlientStore.Open(OpenFlags.ReadOnly);
            foreach (X509Certificate2 aCert in aKlientStore.Certificates.Find(X509FindType.FindBySubjectName, "KSZSD", false))
            {
                KlientCertNfo aKlientCertNfo = new KlientCertNfo();
                X509Chain aWalidatorCert = new X509Chain();
                aWalidatorCert.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreEndRevocationUnknown;

                aKlientCertNfo.NumerSeryjny = aCert.SerialNumber;
                aKlientCertNfo.NazwaJednostki = aCert.SubjectName.Name;
                aKlientCertNfo.IDPunktuDetal = DajIDAptekiZNazwyPodmiotu(aKlientCertNfo.NazwaJednostki);
                aKlientCertNfo.CzyWalidacjaOK = aWalidatorCert.Build(aCert);
                if (aKlientCertNfo.CzyWalidacjaOK)
                {
                    aKlientCertNfo.Informacja = Teksty.CertWalidacjaOK;
                }
                else
                {
                    // Informacja starts as null, so += yields just the failure text.
                    aKlientCertNfo.Informacja += Teksty.CertWalidacjaNiepoprawna;
                }
                aListaKlientCertNfo.Add(aKlientCertNfo);
            }

            aKlientStore.Close();
            aKlientStore = null;
            return aListaKlientCertNfo;
        }

        /// <summary>
        /// Expects exactly one Root certificate matching the server subject text. Finding none, or
        /// more than one, returns an entry with Poprawny false and the matching message before any
        /// check is made. With a single match, Verify() runs a chain check, and no revocation
        /// leniency is set here. The subject name and serial number are copied only when that check
        /// passes.
        /// </summary>
        public static SerwerCertNfo DajSerwerCertInfo()
        {
            X509Store aSSLStore = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            aSSLStore.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection aCertColl = aSSLStore.Certificates.Find(X509FindType.FindBySubjectName, "MITARIA S.A.", false);
            SerwerCertNfo aSerwerCertNfo = new SerwerCertNfo();
            if (aCertColl.Count > 1)
            {
                aSerwerCertNfo.Informacja = Teksty.InstalWiecejNizJedenCertSerwer;
                aSerwerCertNfo.Poprawny = false;
                return aSerwerCertNfo;
            }
            else if (aCertColl.Count == 0)
            {
                aSerwerCertNfo.Informacja = Teksty.BrakInstalCertSerwer;
                aSerwerCertNfo.Poprawny = false;
                return aSerwerCertNfo;
            }
            X509Certificate2 aSSLCert = aCertColl[0];
            aSerwerCertNfo.Poprawny = aSSLCert.Verify();
            if (aSerwerCertNfo.Poprawny)
            {
                aSerwerCertNfo.Informacja += Teksty.CertWalidacjaOK;
                aSerwerCertNfo.NazwaJednostki = aSSLCert.SubjectName.Name;
                aSerwerCertNfo.NumerSeryjny = aSSLCert.SerialNumber;
            }
            else
            {
                aSerwerCertNfo.Informacja += Teksty.CertWalidacjaNiepoprawna;
            }
            aSSLStore.Close();
            aSSLStore = null;
            return aSerwerCertNfo;
        }

        /// <summary>
        /// Loads the file with an empty password and keeps any private key in the machine key set,
        /// exportable and persisted beyond this object. Only a thrown exception gives false. A
        /// certificate whose subject lacks the client text is not added, yet the method still
        /// returns true.
        /// </summary>
        public static bool ZaimportujKlientCert(string aSciezkaDoPliku)
        {
            try
            {
                X509Store aKlientStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                aKlientStore.Open(OpenFlags.ReadWrite);
                X509Certificate2 aCert = new X509Certificate2(aSciezkaDoPliku, "", X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                if (aCert.SubjectName.Name.Contains("KSZSD"))
                {
                    aKlientStore.Add(aCert);
                }
                aKlientStore.Close();
                aKlientStore = null;
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Removes every client certificate with the given serial number and leaves the store
        /// unchanged when none matches. Passing NumerSeryjny from DajListaCertKlienta targets the
        /// same certificate that the list showed.
        /// </summary>
        public static void UsunKlientCert(string aNumerSeryjny)
        {
            X509Store aKlientStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            aKlientStore.Open(OpenFlags.ReadWrite);
            foreach (X509Certificate2 aCert in aKlientStore.Certificates.Find(X509FindType.FindBySerialNumber, aNumerSeryjny, false))
            {
                aKlientStore.Remove(aCert);
            }
            aKlientStore.Close();
            aKlientStore = null;
        }

        public static bool ZaimportujSerwerCert(string aSciezkaDoPliku)
        {
            try
            {
                X509Store aRootStore = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
                aRootStore.Open(OpenFlags.ReadWrite);
                X509Certificate2 aCert = new X509Certificate2(aSciezkaDoPliku);
                // Existing server certificates are removed only once the new file has loaded with
                // the server's subject, so a bad file leaves them installed.
                if (!aCert.SubjectName.Name.Contains("MITARIA S.A."))
                {
                    aRootStore.Close();
                    return false;
                }
                // After the subject check, every certificate carrying the server subject text is
                // removed and the new one is added, so DajSerwerCertInfo then finds one match.
                foreach (X509Certificate2 cert in aRootStore.Certificates.Find(X509FindType.FindBySubjectName, "MITARIA S.A.", false))
                {
                    aRootStore.Remove(cert);
                }
                aRootStore.Add(aCert);
                aRootStore.Close();
                aRootStore = null;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
