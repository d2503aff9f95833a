namespace obroRex
{
    /// <summary>Where the next window opens: TLO is the top left origin.</summary>
    public enum windowPosition
    {
        TLO
    }
}
