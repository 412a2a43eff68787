/*
 * Reuses the location model in another namespace without adding members.
 */
namespace EvviRio.Models.Mod
{
    public class Lok : EvviRio.Models.Lok
    {

    }
}
