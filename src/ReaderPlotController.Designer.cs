#pragma warning disable 1591

namespace obroRex
{
    partial class ReaderPlotController
    {
        private System.Windows.Forms.CheckBox checkBox1;
        private bool isButtonLeftDown_;
        private int charIndex_;
        private int margin_;

        private void checkBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (controllerEventDelegate_ != null)
            {
                this.UpdateControl(false, false);
            }
            pictureBox2.Focus();
        }
    }
}
