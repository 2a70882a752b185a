using System;

namespace Wspolny.Komunikaty
{
  /// <summary>
  /// Komunikat Ping - odpowiedź na nieistniejącą parametryzację
  /// </summary>
  public class AgentPingBlad : AgentPingOdpowiedz
  {
    /// <summary>
    /// Source and description of the error returned instead of a normal ping reply.
    /// </summary>
    public string ZrodloBledu { get; set; }
    public string OpisBledu { get; set; }
  }

  /// <summary>
  /// Komunikat Ping - odpowiedź
  /// </summary>
  public class AgentPingOdpowiedz : BazowyKomunikat
  {
    public int IdPD { get; set; }

    public string WersjaBazy { get; set; }

    /// <summary>
    /// Static and excluded from serialization. It only tells the queue how long this message type
    /// may wait.
    /// </summary>
    [NonSerialized]
    public static readonly TimeSpan OkresTrwalosci = TimeSpan.FromMinutes(10);
  }

  /// <summary>
  /// Komunikat Ping - zapytanie
  /// </summary>
  public class AgentPingZapytanie : BazowyKomunikat
  {
    /// <summary>
    /// Queue lifetime of a ping request. It is shorter than for diagnostic messages.
    /// </summary>
    [NonSerialized]
    public static readonly TimeSpan OkresTrwalosci = TimeSpan.FromMinutes(10);
  }
}
