namespace Wspolny.Komunikaty
{
  /// <summary>
  /// Komunikat testowy - służy do sprawdzenia komunikacji
  /// </summary>
  public class Testowy : BazowyKomunikat
  {
    /// <summary>
    /// Pole tekstowe komunikatu Testowego - używane do przesłania treści za pomocą tego typu komunikatu
    /// </summary>
    public string PoleTekstowe { get; set; }
  }

}
