/*
 * Path settings for an action: path name, speed and an optional end rotation.
 */
using System.Xml.Serialization;

public class Waypoint
{
    [XmlAttribute] public string Name { get; set; }

    [XmlAttribute] public float Speed { get; set; }

    [XmlAttribute] public string Rotation { get; set; }
}
