using System.Runtime.Serialization;

namespace ZSDKlient.Logika.IPC
{
    /// <summary>
    /// Szczegoly bledu WCF przekazywane do panelu.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/ZSDKlient.Logika.IPC")]
    public class KlientKomunikatException
    {
        [DataMember]
        public string Komunikat { get; set; }
    }
}
