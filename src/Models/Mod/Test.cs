/*
 * Subclass of Models.Test that adds no members and inherits everything unchanged.
 */
namespace EvviRio.Models.Mod
{
    public class Test : EvviRio.Models.Test
    {
    }
}
