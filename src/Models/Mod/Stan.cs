namespace EvviRio.Models.Mod
{
    /// <summary>
    /// Adds no members to EvviRio.Models.Stan and is internal to this assembly.
    /// </summary>
    class Stan : EvviRio.Models.Stan
    {
    }
}
