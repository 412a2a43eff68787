/*
 * Subclass of Models.Paln that adds no members and inherits everything unchanged.
 */
namespace EvviRio.Models.Mod
{
    public class Paln : EvviRio.Models.Paln
    {

    }
}
