/*
 * Parses an XML property list into a string-keyed dictionary of boxed values, where nested dicts
 * become PList and arrays become List<object>. Each loading path ends in Load(XDocument): a file
 * path goes through an XmlReader, a reader is loaded into an XDocument, and Parse walks the root
 * dict's children as key and value pairs, calling ParseValue to box each value.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Linq;

public class PList : Dictionary<string, object>
{
    public PList()
    {
    }

    public PList(string file)
    {
        Load(file);
    }

    public PList(System.Xml.XmlReader reader)
    {
        Load(reader);
    }

    public PList(System.Xml.Linq.XDocument doc)
    {
        Load(doc);
    }

    public void Load(string file)
    {
        // Only this overload clears; loading an XDocument or reader directly merges into existing
        // entries, with repeated keys overwritten.
        Clear();

        // DTD processing is allowed while a null XmlResolver stops external resources from being
        // fetched.
        XmlReaderSettings settings = new XmlReaderSettings
                                     {
                                         ProhibitDtd = false,
                                         XmlResolver = null
                                     };


        using (XmlReader reader = XmlReader.Create(file, settings))
            Load(reader);
    }

    public void Load(System.Xml.Linq.XDocument doc)
    {
        // Expects a root plist element holding a dict; if either is missing, Element returns null
        // and the next access throws NullReferenceException.
        XElement plist = doc.Element("plist");
        XElement dict = plist.Element("dict");

        var elements = dict.Elements();
        Parse(this, elements);
    }

    public void Load(System.Xml.XmlReader reader)
    {
        Load(XDocument.Load(reader));
    }

    void Parse(PList dict, IEnumerable<XElement> elements)
    {
        // Parse XML array into dictionary
        for (var i = 0; i < elements.Count(); i += 2)
        {
            // Children must alternate key and value; an odd count makes ElementAt(i+1) throw, and
            // the key element's text becomes the dictionary key.
            XElement key =  elements.ElementAt(i);
            XElement val = elements.ElementAt(i+1);

            // The indexer overwrites, so a repeated key keeps its last value.
            dict[key.Value] = ParseValue(val);
        }
    }

    List<object> ParseArray(IEnumerable<XElement> elements)
    {
        List<object> list = new List<object>();
        foreach (var item in elements)
        {
            object val = ParseValue(item);
            list.Add(val);
        }
        return list;
    } 

    /// <summary>
    /// The boxed type depends on the tag: integer gives int, real gives float, double gives double.
    /// Callers must unbox with exactly that type, because (double) on a boxed float throws
    /// InvalidCastException. An empty number becomes zero. Numbers are parsed with the invariant
    /// culture, as the plist writes them.
    /// </summary>
    object ParseValue(XElement val)
    {
        string type = val.Name.ToString();

        switch (type)
        {
            case "string":
                return val.Value == null ? string.Empty : val.Value;
            case "integer":
            case "int":
                return val.Value == null || val.Value == string.Empty ? 0 : int.Parse(val.Value, System.Globalization.CultureInfo.InvariantCulture);
            case "real":
            case "float":
                return val.Value == null || val.Value == string.Empty ? 0.0f : float.Parse(val.Value, System.Globalization.CultureInfo.InvariantCulture);
            case "double":
                return val.Value == null || val.Value == string.Empty ? 0.0 : double.Parse(val.Value, System.Globalization.CultureInfo.InvariantCulture);
            case "true":
                return true;
            case "false":
                return false;
            case "dict":
                var dict = new PList();
                Parse(dict, val.Elements());
                return dict;
            case "array":
                return ParseArray(val.Elements());
        }
        // Any other tag, such as date or data, throws ArgumentException.
        throw new ArgumentException("Unsupported");
    }
}
