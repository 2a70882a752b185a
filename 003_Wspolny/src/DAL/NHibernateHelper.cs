using NHibernate;
using NHibernate.Cfg;
using NHibernate.Event;
using Wspolny.Logika.DziennikiZdarzen;
using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Wspolny.DAL
{
  /// <summary>
  /// Holds one process-wide session factory, built lazily from file or inline XML configuration.
  /// </summary>
  public class NHibernateHelper
  {
    #region  Definicja i właściwości

    /// <summary>
    /// Guards the lazy creation of the session factory so that only one thread builds it.
    /// </summary>
    private static readonly Object fBlokada = new Object();



    private static ISessionFactory fSessionFactory;
    private static Configuration fConfiguration;
    private static DziennikZdarzen fDziennik;

    /// <summary>
    /// Typ bazy danych
    /// </summary>
    public static TypBazyDanychAgenta TypBazy { get; set; }
    /// <summary>
    /// Connection string z konfiguracji głównej
    /// </summary>
    public static string ConnectionString { get; set; }

    private static bool fKonfiguracjaInline = false;
    /// <summary>
    /// Informacja czy konfiguracja jest inline - nadpisane połączenie firebirda
    /// </summary>
    public static bool KonfiguracjaInline
    {
      get { return NHibernateHelper.fKonfiguracjaInline; }
      set { NHibernateHelper.fKonfiguracjaInline = value; }
    }

    /// <summary>
    /// XML z konfiguracją Firebirda
    /// </summary>
    public static string KonfiguracjaXml { get; set; }
    #endregion

    /// <summary>
    /// Fabryka sesji
    /// </summary>
    public static ISessionFactory SessionFactory
    {
      // TypBazy, ConnectionString and, for inline mode, KonfiguracjaXml must be set before the
      // first read. Later changes have no effect once the factory exists.
      get
      {
        lock (fBlokada)
        {
          if (fSessionFactory == null)
          {
            // If building throws, the field stays null and the next read tries again.
            ConfigureSessionFactory();
          }
        }
        return fSessionFactory;
      }
    }

    /// <summary>
    /// Metoda do otwierania nowej sesji nhibernatowej
    /// </summary>
    public static ISession OpenSession()
    {
      return SessionFactory.OpenSession();
    }

    /// <summary>
    /// Metoda do otwierania nowej stateless sesji nhibernatowej
    /// </summary>
    public static IStatelessSession OpenStatelessSession()
    {
      return SessionFactory.OpenStatelessSession();
    }

    /// <summary>
    /// Metoda do konfigurowania i budowania fabryki sesji nhibernatowa
    /// </summary>
    public static void ConfigureSessionFactory()
    {
      try
      {
        string nazwaPliku = string.Empty;
        fConfiguration = new Configuration();

        //określenie nazwy pliku z mapowaniem Nhibernate
        var aktualnyFolderStr = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase).Remove(0, 6);
        if (!fKonfiguracjaInline)
        {
          // Any other database type leaves the file name empty, so only the folder is passed to
          // Configure.
          switch (TypBazy)
          {
            case TypBazyDanychAgenta.Oracle:
              nazwaPliku = "hibernate.oracle.cfg.xml";
              break;
            case TypBazyDanychAgenta.Firebird:
              nazwaPliku = "hibernate.firebird.cfg.xml";
              break;
          }
          nazwaPliku = string.Format(@"{0}\{1}", aktualnyFolderStr, nazwaPliku);
          fConfiguration.Configure(nazwaPliku);
        }
        else
        {
          // Leading newlines, spaces and tabs are trimmed, since XML text before the declaration
          // makes the reader fail.
          var r = XmlReader.Create(new StringReader((KonfiguracjaXml.TrimStart('\n', ' ', '\t'))));
          fConfiguration.Configure(r);
        }

        string trescKomunikatuDoLogu = "Konfiguracja: {0}";
        string.Format(trescKomunikatuDoLogu, TypBazy.ToString());

        fDziennik = ManagerDziennikow.DajDziennikKlienta();

        // Mappings are read from resources in this assembly.
        fConfiguration.AddAssembly(Assembly.GetExecutingAssembly());
        // The connection string from the main configuration overrides whatever the configuration
        // file contains.
        fConfiguration.SetProperty("connection.connection_string", ConnectionString);

        fSessionFactory = fConfiguration.BuildSessionFactory();
      }
      catch (Exception ex)
      {
        var c = ex.Message;
        // Rethrows with the original stack trace kept.
        throw;
      }
    }

    /// <summary>
    /// Touching SessionFactory builds it if needed. The built factory keeps the configuration's own
    /// listener set, so a listener set here reaches the sessions opened afterwards.
    /// </summary>
    public static void SetPreInsertEventInterceptor(IPreInsertEventListener listener)
    {
      if (!SessionFactory.IsClosed)
      {
        fConfiguration.EventListeners.PreInsertEventListeners = new IPreInsertEventListener[] { listener };
      }
    }

    public static void SetPreUpdateEventInterceptor(IPreUpdateEventListener listener)
    {
      if (!SessionFactory.IsClosed)
      {
        fConfiguration.EventListeners.PreUpdateEventListeners = new IPreUpdateEventListener[] { listener };
      }
    }

    /// <summary>
    /// Unlike a plain Get, a missing row throws ObjectNotFoundException instead of returning null.
    /// </summary>
    public static T GetEntityWithCheck<T>(ISession session, object id)
    {
      T entity = session.Get<T>(id);

      if (entity == null)
      {
        throw (new ObjectNotFoundException(id, typeof(T).Name));
      }
      else
      {
        return entity;
      }
    }
  }
}
