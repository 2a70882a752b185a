using System.ServiceProcess;

namespace ZSDUsluga
{
    /// <summary>
    /// Baza uslugi systemowej; pod Mono uruchamiana przez mono-service.
    /// </summary>
    public class DebugowalnaUsluga : ServiceBase
    {
    }
}
