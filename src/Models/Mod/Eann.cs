/*
 * Subclass of EvviRio.Models.Eann in the Mod namespace, with no added members.
 */
using EvviRio.Models;

namespace EvviRio.Models.Mod
{
    public class Eann:EvviRio.Models.Eann
    {

    }
}
