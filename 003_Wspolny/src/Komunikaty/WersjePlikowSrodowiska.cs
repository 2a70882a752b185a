/*
 * A message listing assemblies by name, file version and release number. The constructor starts
 * the list empty, so entries can be added directly.
 */
using System.Collections.Generic;

namespace Wspolny.Komunikaty
{
  public class DaneWersjiAssembly
  {
    public string Nazwa { get; set; }
    public string WersjaPliku { get; set; }
    public string NrWydania { get; set; }
  }

  public class WersjaPlikowSrodowiska : BazowyKomunikat
  {
    public WersjaPlikowSrodowiska() 
    {
      WykazAssembly = new List<DaneWersjiAssembly>();
    }

    public List<DaneWersjiAssembly> WykazAssembly { get; set; }
  }
}
