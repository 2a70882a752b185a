/*
 * Converts objects to XML text and back with XmlSerializer. Serializuj uses the object's runtime
 * type, so the root element is named after the actual class rather than the declared one.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Wspolny.Pomocnicze
{
    /// <summary>
    /// Serializacja obiektow do tekstu XML (bez deklaracji) i z powrotem.
    /// </summary>
    public static class SerializacjaXML
    {
        public static string Serializuj(object aObiekt)
        {
            XmlSerializer serializer = new XmlSerializer(aObiekt.GetType());
            XmlSerializerNamespaces przestrzenie = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace stops the serializer from adding xsi
            // and xsd declarations to the root element.
            przestrzenie.Add(string.Empty, string.Empty);
            using (StringWriter tekst = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(tekst, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true }))
                    serializer.Serialize(writer, aObiekt, przestrzenie);
                // Read only after the XmlWriter has been disposed, because disposing flushes the
                // last buffered output into the StringWriter.
                return tekst.ToString();
            }
        }

        public static T Odserializuj<T>(string aTresc)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StringReader tekst = new StringReader(aTresc))
                return (T)serializer.Deserialize(tekst);
        }
    }
}
