/*
 * Root of the XML data, with root element Inventeurs, holding the lists of parts, associations and
 * periods. It has helpers that write it to a file and read it back from a file or a string;
 * CardShop reads it through LoadFromText.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

[System.Serializable]
[XmlRoot("Inventeurs")]
public class DataFile
{
    public List<Character> Characters = new List<Character>();
    public List<Craft> Crafts = new List<Craft>();
    public List<Invention> Inventions = new List<Invention>();

    // Description des liens
    public List<Association> Associations = new List<Association>();

    // Periods
    public List<Period> Periods = new List<Period>();

    public void Save(string path)
    {
        Encoding utf8 = Encoding.GetEncoding ( "UTF-8" );

        // With append false, StreamWriter overwrites any existing file at path.
        bool append = false;

        XmlSerializer x = new XmlSerializer ( typeof(DataFile) );

        using ( StreamWriter sw = new StreamWriter( path , append , utf8 ) )
        {
            x.Serialize( sw , this );
        }
    }

    public static DataFile Load(string path)
    {
        XmlSerializer s = new XmlSerializer(typeof(DataFile));

        using ( FileStream fs = new FileStream( path , FileMode.Open ) )
        {
            // Malformed XML makes Deserialize throw InvalidOperationException, and the using block
            // closes the file either way.
            return s.Deserialize( fs ) as DataFile;
        }
    }

    public static DataFile LoadFromText(string text)
    {
        XmlSerializer s = new XmlSerializer(typeof(DataFile));

        return s.Deserialize( new StringReader( text ) ) as DataFile;
    }
}
