#pragma warning disable 1591

namespace obroRex
{
    partial class ProfilePropertyPageController
    {
        private System.Windows.Forms.PictureBox pictureBox_;
        private System.Windows.Forms.ContextMenu contextMenu;
        private static System.Collections.ObjectModel.Collection<int> propertyPageNodes_ = new System.Collections.ObjectModel.Collection<int>();
    }
}
