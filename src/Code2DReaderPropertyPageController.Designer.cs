#pragma warning disable 1591

namespace obroRex
{
    partial class Code2DReaderPropertyPageController
    {
        private static System.Collections.ObjectModel.Collection<int> propertyPageNodes_ = new System.Collections.ObjectModel.Collection<int>();
    }
}
