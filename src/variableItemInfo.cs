namespace obroRex
{
    /// <summary>Tag of an argument node of the operation list.</summary>
    public class variableItemInfo
    {
        public string VariableIdentifier;
        public int ControllerIndex;
    }
}
