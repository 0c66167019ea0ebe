/*
 * Final result for one player, written to XML as a Score element whose four properties become
 * attributes.
 */
using System.Xml.Serialization;

namespace Matching_Pairs.GameModes.Objects
{
    [XmlRoot("Score")]
    public class Score
    {
        [XmlAttribute] public string PlayerName { get; set; }
        [XmlAttribute] public int Matches { get; set; }
        [XmlAttribute] public int Guesses { get; set; }
        [XmlAttribute] public int TotalTimeMilliseconds { get; set; }
    }
}
