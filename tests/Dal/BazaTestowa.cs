using System;
using System.IO;
using Wspolny.DAL;
using Wspolny.Logika.Konfiguracja;

namespace Testy.Dal
{
    /// <summary>
    /// Ustawia NHibernateHelper tak jak usluga (polaczenie Oracle z konfiguracji, XML inline) na
    /// zastepcza baze ze stubs/baza, ktora musi byc uruchomiona (stubs/baza/start.sh).
    /// </summary>
    internal static class BazaTestowa
    {
        public const int cIdFirmy = 1;

        public static void Przygotuj(params string[] aTabele)
        {
            if (!NHibernateHelper.KonfiguracjaInline)
            {
                var konfig = new KonfiguracjaPolaczeniaOracle
                {
                    NazwaSerwera = "127.0.0.1",
                    Schemat = "zsd",
                    User = "zsd",
                    Haslo = "",
                    NHibernateCfgXml = File.ReadAllText(SciezkaKonfiguracji())
                };
                NHibernateHelper.TypBazy = TypBazyDanychAgenta.Oracle;
                NHibernateHelper.ConnectionString = konfig.ConnectionString;
                NHibernateHelper.KonfiguracjaXml = konfig.NHibernateCfgXml;
                NHibernateHelper.KonfiguracjaInline = true;
            }
            // Inne testy odczytuja konfiguracje od nowa, wiec firma ZSA ustawiana jest za kazdym razem.
            ManagerKonfiguracji.DajInstancje().KonfigUsluga.MitariaIDZSA = cIdFirmy.ToString();
            using (var sesja = NHibernateHelper.OpenSession())
            {
                foreach (var tabela in aTabele)
                    sesja.CreateSQLQuery("DELETE FROM " + tabela).ExecuteUpdate();
            }
        }

        /// <summary>
        /// Zapisuje wiersze ukladu testu we wlasnej sesji.
        /// </summary>
        public static void Zapisz(params object[] aEncje)
        {
            using (var sesja = NHibernateHelper.OpenSession())
            using (var t = sesja.BeginTransaction())
            {
                foreach (var encja in aEncje)
                    sesja.Save(encja);
                t.Commit();
            }
        }

        private static string SciezkaKonfiguracji()
        {
            var katalog = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(katalog.FullName, "stubs", "baza", "hibernate.mysql.cfg.xml")))
                katalog = katalog.Parent;
            return Path.Combine(katalog.FullName, "stubs", "baza", "hibernate.mysql.cfg.xml");
        }
    }
}
