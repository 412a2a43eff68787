/*
 * Empty subclass of EvviRio.Models.Oper that adds no members.
 */
namespace EvviRio.Models.Mod
{
    public class Oper : EvviRio.Models.Oper
    {

    }
}
