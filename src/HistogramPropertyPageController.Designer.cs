#pragma warning disable 1591

namespace obroRex
{
    partial class HistogramPropertyPageController
    {
        private static System.Collections.ObjectModel.Collection<int> propertyPageNodes_ = new System.Collections.ObjectModel.Collection<int>();
    }
}
