namespace EvviRio.Models.Mod
{
    /// <summary>
    /// Adds no members; behaves exactly like EvviRio.Models.Zam under this namespace.
    /// </summary>
    public class Zam : EvviRio.Models.Zam
    {
    }
}
