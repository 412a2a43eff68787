/*
 * Subclass of Models.Palp that adds no members of its own.
 */
using System.Xml.Serialization;

namespace EvviRio.Models.Mod
{
    public class Palp : EvviRio.Models.Palp
    {
    }
}
