/*
 * Subclass of Models.Eanp adding no members; its constructor only runs the base one.
 */
namespace EvviRio.Models.Mod
{
  public class Eanp : EvviRio.Models.Eanp
  {
    public Eanp() : base() { }
  }
}
