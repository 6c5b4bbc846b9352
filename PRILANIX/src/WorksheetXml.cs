using System;
using System.Data;
using System.Globalization;
using System.Xml;

namespace PRILANIX
{
    /// <summary>
    /// Writes a worksheet row as an export record (one element per field, named like the
    /// column; DBNull as xsi:nil) and reads such a record back.
    /// </summary>
    internal static class WorksheetXml
    {
        private const string SchemaInstanceURI = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Appends record/elementName with ipccCode (the name the import reads), country_code and every field of the row.
        /// </summary>
        public static void AppendRecord(XmlElement xmlRootElement, string elementName, string ipccCode, IDataRecord rd)
        {
            XmlDocument document = xmlRootElement.OwnerDocument;
            XmlElement record = document.CreateElement("record");
            XmlElement data = document.CreateElement(elementName);
            append(data, "ipccCode", ipccCode);
            append(data, "country_code", SharedItems.Instance.Country.Code);
            for (int i = 0; i < rd.FieldCount; i++)
                append(data, rd.GetName(i), rd[i]);
            record.AppendChild(data);
            xmlRootElement.AppendChild(record);
        }

        /// <summary>
        /// Reads the record at the reader and returns the element that holds the fields.
        /// </summary>
        public static XmlElement ReadRecord(XmlReader xmlRecord)
        {
            XmlDocument document = new XmlDocument();
            document.Load(xmlRecord);
            return (XmlElement)document.GetElementsByTagName("ipccCode")[0].ParentNode;
        }

        /// <summary>
        /// The text of a field, or null when it is missing or nil; "ipcc_code" reads the ipccCode element.
        /// </summary>
        public static string Text(XmlElement data, string name)
        {
            XmlElement element = data[name == "ipcc_code" ? "ipccCode" : name];
            if (element == null || element.GetAttribute("nil", SchemaInstanceURI) == "true")
                return null;
            return element.InnerText;
        }

        /// <summary>
        /// The value of a numeric field, or null when it is missing or nil.
        /// </summary>
        public static object Number(XmlElement data, string name)
        {
            string text = Text(data, name);
            return text == null ? null : (object)double.Parse(text, CultureInfo.InvariantCulture);
        }

        private static void append(XmlElement parent, string name, object value)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            if (value == null || value == DBNull.Value)
                element.SetAttribute("nil", SchemaInstanceURI, "true");
            else
                element.InnerText = Utilities.ToCultureInvariantString(value);
            parent.AppendChild(element);
        }
    }
}
