using System;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    /// <summary>
    /// String entry: a label, a text box for free text and a list box for choosing one of a set
    /// of strings. The list box is shown only for input when it holds items; free text input also
    /// has a "..." button beside the text box to pick a file.
    /// </summary>
    public class StringInputWidget : UserControl
    {
        protected System.Windows.Forms.TextBox textBox1;
        protected System.Windows.Forms.ListBox listBox1;
        protected System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label label1;
        private string m_Value;

        public StringInputWidget()
        {
            m_Value = "";
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 8);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "label1";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(160, 5);
            this.textBox1.Margin = new System.Windows.Forms.Padding(0);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(190, 20);
            this.textBox1.TabIndex = 0;
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(160, 28);
            this.listBox1.Margin = new System.Windows.Forms.Padding(0);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(190, 56);
            this.listBox1.TabIndex = 1;
            this.listBox1.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(326, 4);
            this.button1.Margin = new System.Windows.Forms.Padding(0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(26, 22);
            this.button1.TabIndex = 3;
            this.button1.Text = "...";
            this.button1.Visible = false;
            // 
            // StringInputWidget
            // 
            this.CausesValidation = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.button1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "StringInputWidget";
            this.Size = new System.Drawing.Size(360, 30);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Input shows an editable text box, and the list box below it when there are items to
        /// choose from, or else the "..." button beside it; output shows the text box read-only.
        /// </summary>
        public void SetState(bool isInput, attributeValue style)
        {
            if (isInput)
            {
                textBox1.Enabled = true;
                if (listBox1.Items.Count > 0)
                {
                    listBox1.Visible = true;
                    SetButtonVisible(false);
                    this.Size = new Size(360, 90);
                }
                else
                {
                    listBox1.Visible = false;
                    SetButtonVisible(true);
                    this.Size = new Size(360, 30);
                }
            }
            else
            {
                textBox1.Enabled = false;
                listBox1.Visible = false;
                SetButtonVisible(false);
                this.Size = new Size(360, 30);
            }
        }

        /// <summary>
        /// The text box leaves room for the button when it is shown.
        /// </summary>
        private void SetButtonVisible(bool isVisible)
        {
            button1.Visible = isVisible;
            textBox1.Width = isVisible ? 162 : 190;
        }

        /// <summary>
        /// The text box is written only when its text differs, so an unchanged value raises no
        /// TextChanged event.
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            set
            {
                m_Value = value == null ? "" : value;
                if (string.CompareOrdinal(m_Value, textBox1.Text) != 0)
                {
                    textBox1.Text = m_Value;
                    textBox1.Select(m_Value.Length, 0);
                }
            }
        }

        public string Label
        {
            get { return label1.Text; }
            set { label1.Text = value; }
        }
    }
}
