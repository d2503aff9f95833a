using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>A line of help text in the operation and help forms.</summary>
    public class HelpWidget : Label
    {
        public HelpWidget(string text, int fontSize, FontStyle style)
        {
            Text = text;
            Font = new Font(FontFamily.GenericSansSerif, fontSize, style, GraphicsUnit.Pixel);
            AutoSize = true;
            MaximumSize = new Size(420, 0);
            Margin = new Padding(6, 3, 6, 3);
        }
    }
}
