namespace obroRex
{
    /// <summary>Tag of an operation node and of a choice radio button.</summary>
    public class operationItemInfo
    {
        public int ClassNode;
        public int ChoiceNode;
    }
}
