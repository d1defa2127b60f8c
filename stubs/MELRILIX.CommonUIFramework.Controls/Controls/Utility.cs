// Stand-in for MELRILIX.CommonUIFramework.Controls.Utility: saving a control's customization record as XML text and reading it back.
namespace MELRILIX.CommonUIFramework.Controls
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    public static class Utility
    {
        /// <summary>The object as XML text, written as the given type.</summary>
        public static string XMLSerialize(object value, Type type)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(type).Serialize(writer, value);
                return writer.ToString();
            }
        }

        /// <summary>The object of the given type that the XML text holds.</summary>
        public static object XMLDeSerialize(string xml, Type type)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
