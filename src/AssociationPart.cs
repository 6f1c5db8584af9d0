/*
 * Holds the XML attributes shared by characters, crafts, inventions and periods, plus runtime
 * state, and can build a Period from a part's dates.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public abstract class AssociationPart
{
    [XmlAttribute("name")]
    public string Name;
    [XmlAttribute("id")]
    public string Id;
    [XmlAttribute("from")]
    public int From;
    [XmlAttribute("to")]
    public int To;
    [XmlAttribute("periodDate")]
    public int UsedDate;
    [XmlAttribute("legends")]
    public string Legends;
    [XmlAttribute("order")]
    public int Order;

    [XmlIgnore]
    public bool IsOpened;
    [XmlIgnore, HideInInspector]
    public Association Association { get; internal set; }

    [XmlIgnore]
    public int Index;

    /// <summary>
    /// A Character gets "1900 - 1950", or "1900" when From equals To; every other part uses
    /// UsedDate. The Id gets the "_Period" suffix that Association looks up.
    /// </summary>
    public Period GeneratePeriod( )
    {
        Period period = new Period();
        if(this is Character )
        {
            period.Name = From == To ? To.ToString() : From.ToString() + " - " + To.ToString();
        }
        else
        {
            period.Name = UsedDate.ToString();
        }

        period.Id = Id + "_Period";
        period.From = From;
        period.To = To;
        period.UsedDate = UsedDate;

        return period;
    }

    public string[] GetLegends()
    {
        // Splits on '|' and drops empty pieces, so "a||b|" gives two legends. A null Legends makes
        // Split throw, so callers check for null or empty first.
        return Legends.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
