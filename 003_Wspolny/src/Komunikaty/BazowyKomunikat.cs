/*
 * Base message carrying a call id and an optional original client.
 */
namespace Wspolny.Komunikaty
{
  /// <summary>
  /// Komunikat bazowy
  /// </summary>
  public class BazowyKomunikat
  {
    public string IdWywolania { get; set; }

    public PierwotnyKlient? PierwotnyKlient { get; set; }
  }
}
