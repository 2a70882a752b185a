using Wspolny.Pomocnicze;
using System;

namespace Wspolny.Komunikaty
{
  /// <summary>
  /// Komunikat będący odpowiedzią, gdy Host nie zdoła rozpoznać otrzymanego zapytania.
  /// </summary>
  public class AgentNieznanyKomunikat : BazowyKomunikat
  {
    /// <summary>
    /// Okres trwałości komunikatu [godziny:minuty:sekundy]. Informacja dodatkowa, określająca jak długo taki typ komunikatu powinien pozostawać w kolejce.
    /// Domyślny okres trwalości.
    /// </summary>
    [NonSerialized]
    public static readonly TimeSpan OkresTrwalosci = TimeSpan.FromHours(1);


    /// <summary>
    /// Identyfikator komunikatu, którego Host nie zrozumiał.
    /// </summary>
    public string IdWywolaniaBlednegoKomunikatu { get; set; }

    /// <summary>
    /// Jeżeli komunikat sie parsuje to powinna tu byc zawartosc odebrana, jezeli nie to będzie pusta
    /// </summary>
    public string Tresc { get; set; }

    /// <summary>
    /// Parameterless constructor needed for XML deserialization.
    /// </summary>
    public AgentNieznanyKomunikat()
    {
    }

    /// <summary>
    /// Keeps the raw text even when it cannot be parsed, so the reply still carries what was
    /// received.
    /// </summary>
    public AgentNieznanyKomunikat(string tresc)
    {
      this.Tresc = tresc;
      // Any parse failure is swallowed. The call id and the original client then stay null, and
      // the message is still built.
      try
      {
        var blednyKomunikat = SerializacjaXML.Odserializuj<BazowyKomunikat>(tresc);
        IdWywolaniaBlednegoKomunikatu = blednyKomunikat.IdWywolania;
        this.PierwotnyKlient = blednyKomunikat.PierwotnyKlient;
      }
      catch
      { }
    }
  }
}
