/*
 * Request and reply messages for a diagnostic report. The reply carries a numeric id and strings
 * for versions and database type. Both messages declare a one-hour retention period.
 */
using System;

namespace Wspolny.Komunikaty
{
  /// <summary>
  /// Komunikat Diag - odpowiedź
  /// </summary>
  public class AgentRaportDiagnostycznyOdpowiedz : BazowyKomunikat
  {
    public int IdPD { get; set; }

    public string WersjaBazy { get; set; }

    public string WersjaAgenta { get; set; }

    public string WersjaSerwera { get; set; }

    public string TypBazyDanych { get; set; }

    /// <summary>
    /// Static, so it is a per-type constant and not part of each message's data.
    /// </summary>
    [NonSerialized]
    public static readonly TimeSpan OkresTrwalosci = TimeSpan.FromHours(1);
  }

  /// <summary>
  /// Komunikat Diag - zapytanie
  /// </summary>
  public class AgentRaportDiagnostycznyZapytanie : BazowyKomunikat
  {
    [NonSerialized]
    public static readonly TimeSpan OkresTrwalosci = TimeSpan.FromHours(1);

    
  }
}
