/*
 * Writes an exception, and optionally its chain of inner exceptions, to the client event log.
 * Every entry carries the given event type and the workstation device code, and the message text
 * is formatted from the Bledy resource strings.
 */
using Wspolny.Logika.DziennikiZdarzen;
using Wspolny.Zasoby;
using Wspolny.Logika.Konfiguracja;
using System;

namespace Wspolny.Logika.Bledy
{
  public class RejestracjaBledow
  {

    public static void ZapiszWyjatekWDzienniku(Exception aWyjatek, bool aZapisWyjWewn = true, Wspolny.Logika.DziennikiZdarzen.TypZdarzeniaLog aTypZdarzenia = Wspolny.Logika.DziennikiZdarzen.TypZdarzeniaLog.Blad, bool aSprawdzKonfig = false)
    {
      // When aSprawdzKonfig is set, nothing is logged unless WlaczRejBledow from the service
      // configuration converts to true. By default this check is skipped.
      if (aSprawdzKonfig && !Convert.ToBoolean(ManagerKonfiguracji.DajInstancje().KonfigUsluga.WlaczRejBledow)) return;

      DziennikZdarzenKlientaKom zdarzenia = Logika.DziennikiZdarzen.ManagerDziennikow.DajDziennikKlienta();

      zdarzenia.DodajFormat(aTypZdarzenia, (int)Wspolny.Logika.DziennikiZdarzen.TypUrzadzeniaLog.StacjaRoboczaVC, string.Format(Wspolny.Zasoby.Bledy.BladOpisWyjatku, aWyjatek.Source, aWyjatek.Message, aWyjatek.StackTrace));

      Exception wewnetrzny = aWyjatek.InnerException;
      // Walks the InnerException links down to the innermost one. Each level adds a marker entry
      // and then a formatted description. When aZapisWyjWewn is false, the loop stops before the
      // first inner exception.
      while (wewnetrzny != null && aZapisWyjWewn)
      {
        zdarzenia.Dodaj(aTypZdarzenia, (int)Wspolny.Logika.DziennikiZdarzen.TypUrzadzeniaLog.StacjaRoboczaVC, Wspolny.Zasoby.Bledy.BladWewnetrzny);
        zdarzenia.DodajFormat(aTypZdarzenia, (int)Wspolny.Logika.DziennikiZdarzen.TypUrzadzeniaLog.StacjaRoboczaVC, Wspolny.Zasoby.Bledy.BladOpisWyjatku, new object[] { wewnetrzny.Source, wewnetrzny.Message, wewnetrzny.StackTrace });

        wewnetrzny = wewnetrzny.InnerException;
      }
    }
  }
}
