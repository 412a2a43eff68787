/*
 * Derives from Models.Ret and adds no members.
 */
namespace EvviRio.Models.Mod
{
    public class Ret: EvviRio.Models.Ret
    {
    }
  
}
