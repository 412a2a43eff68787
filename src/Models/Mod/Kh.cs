/*
 * Empty subclass of EvviRio.Models.Kh that adds no members.
 */
using EvviRio.AppCode;
using EvviRio.AppCode.Proc;
using EvviRio.AppCode.TransportLayer;

namespace EvviRio.Models.Mod
{
    public class Kh : EvviRio.Models.Kh
    {
    }
}
