namespace obroRex
{
    /// <summary>
    /// State of a controller. The order counts: everything before Selected is not selected,
    /// child controllers hide below eLocked (Editable), and PinedWindow lies above the
    /// open-window threshold that openned and unPinedPreviouslyPined mark.
    /// </summary>
    public enum controllerState
    {
        NotSelected,
        Hover,
        Selected,
        Locked,
        eLocked = Locked,
        Editable = Locked,
        LockedAndSelected,
        UPDATE,
        openned,
        unPinedPreviouslyPined,
        PinedWindow
    }
}
