// Stand-in for the Path Creator asset: the PathSpace and EndOfPathInstruction enums.
namespace PathCreation
{
    /// <summary>The space the anchor points live in (xy and xz flatten the other axis to 0).</summary>
    public enum PathSpace
    {
        xyz,
        xy,
        xz
    }

    /// <summary>What a distance past either end of the path means.</summary>
    public enum EndOfPathInstruction
    {
        Loop,
        Reverse,
        Stop
    }
}
