#pragma warning disable 1591

namespace obroRex
{
    partial class EdgeRectanglePropertyPageController
    {
        private System.Windows.Forms.CheckBox checkBox1;

        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (MotherController != null)
            {
                MotherController.UpdateControl(true, false);
            }
        }

        private static System.Collections.ObjectModel.Collection<int> propertyPageNodes_ = new System.Collections.ObjectModel.Collection<int>();

    }
}
