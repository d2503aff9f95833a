/*
 * Presents one choice among named items as a grid of radio buttons, a list view or a combo box, or
 * in output mode as two labels. SetState records the style flags and shows the matching control,
 * and every later method reads that stored style to decide which control to act on, so SetState
 * has to come before items are added. Each item has a display name and a tag: radio buttons hold
 * their own tag, while list and combo entries keep theirs in the tags_ collection at the same
 * index. For radio buttons the working order is the AddItem calls, an optional AddCustomItem, then
 * CreateItemGroup to lay them out and AddMenuHandler to wire selection notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace obroRex
{
    public class RadioButtonGroupWidget : UserControl
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// Buttons from AddItem and AddCustomItem in insertion order; this index is what
        /// GetSelectedIdx and SelectItemFromIndex use in radio mode.
        /// </summary>
        protected Collection<RadioButton> radioButtons_;
        /// <summary>
        /// Tags for list view or combo box entries, kept at the same index as the matching entry;
        /// it exists only after SetState picks the viewer or scanner style.
        /// </summary>
        protected Collection<object> tags_;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Panel panel;
        protected System.Windows.Forms.NumericUpDown numericUpDown;
        protected System.Windows.Forms.ComboBox comboBox1;
        protected System.Windows.Forms.ListView listView1;
        protected System.Windows.Forms.ColumnHeader columnHeader1;
        /// <summary>
        /// When true, AddCustomItem puts a custom radio button and a numeric box inside panel, and
        /// CreateItemGroup places that panel in the last grid cell.
        /// </summary>
        protected bool isMixed_;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Style flags from the last SetState call; the selection and item methods test the viewer
        /// flag first, then the scanner flag, and otherwise treat the widget as radio buttons.
        /// </summary>
        private attributeValue style_;
        /// <summary>
        /// Callback raised when a radio button becomes checked; it is only reached from buttons
        /// that AddMenuHandler has subscribed.
        /// </summary>
        public CheckedChanged checkedChanged_;

        public delegate void CheckedChanged(object sender, System.EventArgs e);

        //constructor
        public RadioButtonGroupWidget()
        {
            // InitializeComponent adds only the two labels to the widget; the list view, combo box
            // or group box is added later by SetState according to the style.
            InitializeComponent();
            radioButtons_ = new Collection<RadioButton>();
            // Gives style_ and the visible controls a starting input layout before any explicit
            // SetState call.
            SetState(true, attributeValue.ATTR_STYLE_MIXED);
            isMixed_ = false;
        }


        #region Private Functions

        /// <summary>
        /// CheckedChanged fires for the button losing the check and for the one gaining it;
        /// forwarding only the checked one gives a single notification per change.
        /// </summary>
        private void  radioButton_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            RadioButton button = (RadioButton)sender;
            if (checkedChanged_ != null)
            {
                if (button.Checked)
                {
                    checkedChanged_(sender, e);
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Each input branch adds its own control to Controls and resizes the widget to fit it
        /// while hiding the rest; output mode adds nothing and shows just the two labels.
        /// </summary>
        public void  SetState(bool isInput, attributeValue style)
        {
            style_ = style;
            //sets state for input or output attributes
            if (isInput)
            {
                // The viewer flag is tested before the scanner flag, so a style carrying both is
                // handled as a viewer.
                if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
                {
                    //set up for viewer selection
                    tags_ = new Collection<object>();

                    Controls.Add(listView1);
                    Size = new Size(340, 64);

                    label1.Visible = false;
                    groupBox1.Visible = false;
                    tableLayoutPanel1.Visible = false;
                    comboBox1.Visible = false;

                    label2.Visible = true;
                    listView1.Visible = true;
                }
                else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
                {
                    // As in the viewer branch, a fresh tag list replaces any earlier tags, so
                    // items have to be added after this call.
                    tags_ = new Collection<object>();

                    Controls.Add(comboBox1);
                    Size = new Size(320, 22);

                    label1.Visible = false;
                    listView1.Visible = false;
                    groupBox1.Visible = false;
                    tableLayoutPanel1.Visible = false;

                    label2.Visible = true;
                    comboBox1.Visible = true;
                }
                else
                {
                    // Radio mode shows the group box that holds the table layout; the buttons
                    // themselves are placed only by CreateItemGroup.
                    Controls.Add(groupBox1);
                    Size = new Size(150, 37);

                    comboBox1.Visible = false;
                    listView1.Visible = false;

                    label1.Visible = false;
                    label2.Visible = false;
                    groupBox1.Visible = true;
                    tableLayoutPanel1.Visible = true;
                }
            }
            else
            {
                Size = new Size(205, 20);

                comboBox1.Visible = false;
                listView1.Visible = false;
                groupBox1.Visible = false;
                tableLayoutPanel1.Visible = false;

                label1.Visible = true;
                label2.Visible = true;
            }
        }

        /// <summary>
        /// Writes the text to both the group box caption and label2, but reads it back from the
        /// group box alone.
        /// </summary>
        public string Label                                                                                                                                  
        {                                                                                                                                                           
            get { return groupBox1.Text; }                                                                                                                          
            set { groupBox1.Text = value; label2.Text = value; }                                                                                                    
        }

        /// <summary>
        /// Returns the visible text of the current choice; the viewer branch expects a selected
        /// row, and radio mode returns an empty string when no button is checked.
        /// </summary>
        public string GetSelectedItemName()
        {//returns the user friendly name, if this is a state attribute 
            attributeValue style = style_;
            //returns the user friendly name
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                return listView1.SelectedItems[0].Text;
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                return comboBox1.SelectedItem.ToString();
            }
            else
            {
                int i;
                for (i = 0; i < radioButtons_.Count; ++i)
                {
                    if (radioButtons_[i].Checked)
                    {
                        return radioButtons_[i].Text;
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// Looks up the selected row or combo index in tags_, or reads the checked button's Tag,
        /// and casts it to string; radio mode returns null when no button is checked.
        /// </summary>
        public string GetItemTag()
        {
            int i;
            //returns the name used internally
            string str = null;
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                str = (string)(tags_[listView1.SelectedItems[0].Index]);
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                str = (string)(tags_[comboBox1.SelectedIndex]);
            }
            else
            {
                for (i = 0; i < radioButtons_.Count; ++i)
                {
                    if (radioButtons_[i].Checked)
                    {
                        str = (string)(radioButtons_[i].Tag);
                        break;
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// In radio mode an unchecked group yields 0, the same as the first button; the combo box
        /// reports -1 when nothing is selected.
        /// </summary>
        public int GetSelectedIdx()
        {
            int i;
            int idx = 0;
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                idx = listView1.SelectedItems[0].Index;
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                idx = comboBox1.SelectedIndex;
            }
            else
            {
                for (i = 0; i < radioButtons_.Count; ++i)
                {
                    if (radioButtons_[i].Checked)
                    {
                        idx = i;
                        break;
                    }
                }
            }
            return idx;
        }

        /// <summary>
        /// Selects by display text rather than tag, comparing with culture-sensitive CompareTo, and
        /// reports whether a match was found.
        /// </summary>
        public bool SelectItem(string value)
        {
            int i;
            //sets the selected radio button from the internal name
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                listView1.Focus();
                foreach (ListViewItem item in listView1.Items)
                {
                    if (item.Text.CompareTo(value) == 0)
                    {
                        item.Selected = true;
                        item.EnsureVisible();
                        return true;
                    }
                }
                return false;
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                // A value not in the list leaves the selection unchanged and reports failure.
                comboBox1.SelectedItem = value;
                return comboBox1.Items.Contains(value);
            }
            else
            {
                for (i = 0; i < radioButtons_.Count; ++i)
                {
                    // Setting Checked raises CheckedChanged, so the callback also fires here once
                    // AddMenuHandler has wired the buttons.
                    if (radioButtons_[i].Text.CompareTo(value) == 0)
                    {
                        radioButtons_[i].Checked = true;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects the entry whose tag equals value, scanning in the order entries were added.
        /// </summary>
        public void SelectItemFromTag(string value)
        {
            int i;
            //sets the selected radio button from the internal name
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                for (i = 0; i < tags_.Count; ++i)
                {
                    if (((string)(tags_[i])).CompareTo(value) == 0)
                    {
                        listView1.Focus();
                        listView1.Items[i].Selected = true;
                        listView1.Items[i].EnsureVisible();
                        break;
                    }
                }
                // No match leaves i at tags_.Count, and the last entry, which AddCustomItem
                // appends, is taken as the custom one. Example: tags a, b, Custom with value x end
                // at i = 3, so row 2 is selected and the numeric box enabled.
                if (i == tags_.Count)
                {//custom item selected
                    if (numericUpDown != null)
                    {
                        numericUpDown.Enabled = true;
                    }
                    listView1.Focus();
                    listView1.Items[tags_.Count - 1].Selected = true;
                    listView1.Items[tags_.Count - 1].EnsureVisible();
                }
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                for (i = 0; i < tags_.Count; ++i)
                {
                    if (((string)(tags_[i])).CompareTo(value) == 0)
                    {
                        comboBox1.SelectedIndex = i;
                        break;
                    }
                }
                // Same fallback as the viewer branch, selecting the last combo entry.
                if (i == tags_.Count)
                {//custom item selected
                    if (numericUpDown != null)
                    {
                        numericUpDown.Enabled = true;
                    }
                    comboBox1.SelectedIndex = tags_.Count - 1;
                }
            }
            else
            {
                for (i = 0; i < radioButtons_.Count; ++i)
                {
                    // Each button's Tag is cast to string for the comparison.
                    if (((string)(radioButtons_[i].Tag)).CompareTo(value) == 0)
                    {
                        radioButtons_[i].Checked = true;
                        break;
                    }
                }
                if (i == radioButtons_.Count)
                {//custom item selected
                    if (numericUpDown != null)
                    {
                        numericUpDown.Enabled = true;
                    }

                    // Falls back to the last button, which in mixed mode is the custom one inside
                    // panel.
                    radioButtons_[radioButtons_.Count - 1].Checked = true;
                }
            }
        }

        /// <summary>
        /// Selects by position; an index at or past the item count is ignored without an error.
        /// </summary>
        public void SelectItemFromIndex(int index)
        {
            //sets the selected radio button from the index
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                if (index < listView1.Items.Count)
                {
                    listView1.Focus();
                    listView1.Items[index].Selected = true;
                    listView1.Items[index].EnsureVisible();
                }
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                if (index < comboBox1.Items.Count)
                {
                    comboBox1.SelectedIndex = index;
                }
            }
            else
            {
                if (index < radioButtons_.Count)
                {
                    radioButtons_[index].Checked = true;
                }
            }
        }

        /// <summary>
        /// Subscribes only the radio buttons that exist now; buttons added later get no handler,
        /// and a second call subscribes each button again.
        /// </summary>
        public void AddMenuHandler()
        {
            int i;
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) == 0 &&
                (style & attributeValue.ATTR_STYLE_SCANNER) == 0)
            {
                for (i = 0; i < radioButtons_.Count; ++i)
                {
                    radioButtons_[i].CheckedChanged += new System.EventHandler(radioButton_CheckedChanged);
                }
            }
        }

        /// <summary>
        /// In radio mode the new button is only stored; it appears once CreateItemGroup places it
        /// in the table layout.
        /// </summary>
        public void AddItem(string name, object tag)
        {
            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                // Tag and entry are appended together so their indices stay aligned for GetItemTag
                // and SelectItemFromTag.
                tags_.Add(tag);
                listView1.Items.Add(name);
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                tags_.Add(tag);
                comboBox1.Items.Add(name);
            }
            else
            {
                RadioButton radioButton = new RadioButton();
                radioButton.Text = name;
                radioButton.Tag = tag;
                radioButton.Checked = false;
                radioButton.AutoSize = true;
                radioButtons_.Add(radioButton);
            }
        }

        /// <summary>
        /// Appends a last entry with text Nth and tag Custom plus a disabled numeric box that
        /// SelectItemFromTag enables when a tag has no match; radio mode does nothing unless
        /// isMixed_ is true.
        /// </summary>
        public void AddCustomItem()
        {
            attributeValue style = style_;

            if ((style & attributeValue.ATTR_STYLE_VIEWER) != 0)
            {
                tags_.Add("Custom");
                // The row is appended like its tag, so item and tag indices stay the same.
                listView1.Items.Add("Nth");
                panel = new System.Windows.Forms.Panel();
                numericUpDown = new System.Windows.Forms.NumericUpDown();
                numericUpDown.AutoSize = true;
                // The list view starts at x 160 and is 140 wide, so x 305 sits just past its right
                // edge.
                numericUpDown.Location = new Point(305, 0);
                numericUpDown.Size = new Size(20, 60);
                numericUpDown.Enabled = false;

                Controls.Add(numericUpDown);
            }
            else if ((style & attributeValue.ATTR_STYLE_SCANNER) != 0)
            {
                tags_.Add("Custom");
                comboBox1.Items.Add("Nth");
                panel = new System.Windows.Forms.Panel();
                numericUpDown = new System.Windows.Forms.NumericUpDown();
                numericUpDown.AutoSize = true;
                // The combo box spans x 160 to 280, so the box sits just beyond it.
                numericUpDown.Location = new Point(285, 0);
                numericUpDown.Size = new Size(20, 60);
                numericUpDown.Enabled = false;

                Controls.Add(numericUpDown);
            }
            else if (isMixed_)
            {
                // This button goes into panel rather than straight into the table, so
                // CreateItemGroup places the panel in its place.
                RadioButton radioButton = new RadioButton();
                radioButton.Text = "Nth";
                radioButton.Tag = "Custom";
                radioButton.Checked = false;
                radioButton.AutoSize = true;
                radioButton.Margin = new Padding(0, 0, 0, 0);
                radioButtons_.Add(radioButton);

                panel = new System.Windows.Forms.Panel();
                numericUpDown = new System.Windows.Forms.NumericUpDown();
                panel.AutoSize = true;
                radioButton.AutoSize = true;
                numericUpDown.AutoSize = true;
                panel.Size = new Size(20, 120);
                numericUpDown.Location = new Point(40, 0);
                numericUpDown.Size = new Size(20, 60);
                numericUpDown.Enabled = false;

                // Both controls share panel, with the numeric box 40 pixels to the right of the
                // panel's origin.
                panel.Controls.Add(numericUpDown);

                panel.Controls.Add(radioButton);
            }
        }

        /// <summary>
        /// Places radio buttons in a five-column grid, filling each row left to right.
        /// </summary>
        public void CreateItemGroup()
        {
            //creates item group for radio buttons since addItem leaves it out
            int i, j, k;

            attributeValue style = style_;
            if ((style & attributeValue.ATTR_STYLE_VIEWER) == 0 &&
                (style & attributeValue.ATTR_STYLE_SCANNER) == 0)
            {
                // Layout is suspended so the table arranges once at the end. Rows are (n - 1) / 5
                // + 1: 7 buttons give 2 rows, and 0 buttons give 1 because integer division
                // truncates -1 / 5 to 0.
                SuspendRadioButtonGroupLayout();

                //layout
                tableLayoutPanel1.RowCount = (radioButtons_.Count - 1) / 5 + 1;
                tableLayoutPanel1.ColumnCount = 5;

                //radio buttons		
                if (isMixed_)
                {
                    // In mixed mode the last button lives inside panel, so the loop stops one
                    // short and the panel takes the last cell.
                    for (j = 0; j < radioButtons_.Count - 1; ++j)
                    {
                        k = j / 5;
                        // The column j - k * 5 is the remainder of j by 5; j = 6 gives row 1,
                        // column 1.
                        tableLayoutPanel1.Controls.Add(radioButtons_[j], j - k * 5, k);
                    }
                    // With 7 entries the panel lands at column 6 % 5 = 1, row 6 / 5 = 1, the cell
                    // the custom button would have taken.
                    tableLayoutPanel1.Controls.Add(panel, (radioButtons_.Count - 1) % 5, (radioButtons_.Count - 1) / 5);
                }
                else
                {
                    for (i = 0; i < radioButtons_.Count; ++i)
                    {
                        j = i / 5;
                        tableLayoutPanel1.Controls.Add(radioButtons_[i], i - j * 5, j);
                    }
                }
                ResumeRadioButtonGroupLayout();
            }
        }

        /// <summary>
        /// Suspends from the outermost control inward; each call has to be paired with
        /// ResumeRadioButtonGroupLayout.
        /// </summary>
        public void SuspendRadioButtonGroupLayout()
        {
            SuspendLayout();
            groupBox1.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
        }

        /// <summary>
        /// Resumes the innermost control first so the table sizes itself before the auto-sized
        /// group box and widget lay out around it.
        /// </summary>
        public void ResumeRadioButtonGroupLayout()
        {
            tableLayoutPanel1.ResumeLayout(true);
            groupBox1.ResumeLayout(true);
            ResumeLayout(true);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes of resources used by this RadioButtonGroupWidget
        /// </summary>
        private void DisposeComponents()
        {
            // Disposes the components container only when one is present.
            System.ComponentModel.Container container = components;
            if (container != null)
            {
                container.Dispose();
            }
        }

        /// <summary>
        /// Initializes the Label components of this RadioButtonGroupWidget
        /// </summary>
        protected void InitializeComponent()
        {
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            groupBox1 = new System.Windows.Forms.GroupBox();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            comboBox1 = new System.Windows.Forms.ComboBox();
            listView1 = new System.Windows.Forms.ListView();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            groupBox1.SuspendLayout();
            SuspendLayout();
            // _tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 1;
            tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.AddColumns;
            Point point = new Point(3, 16);
            tableLayoutPanel1.Location = point;
            Padding padding = new Padding(0);
            tableLayoutPanel1.Margin = padding;
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            Size size = new Size(72, 15);
            tableLayoutPanel1.Size = size;
            tableLayoutPanel1.TabIndex = 0;
            // 
            // _groupBox1
            // 
            groupBox1.AutoSize = true;
            groupBox1.Controls.Add(tableLayoutPanel1);
            point = new Point(12, 0);
            groupBox1.Location = point;
            padding = new Padding(0, 0, 3, 3);
            groupBox1.Margin = padding;
            groupBox1.Name = "groupBox1";
            size = new Size(78, 34);
            groupBox1.Size = size;
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "groupBox1";
            // 
            // _label1
            // 
            label1.AutoSize = true;
            label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            point = new Point(160, 3);
            label1.Location = point;
            padding = new Padding(0);
            label1.Margin = padding;
            label1.Name = "label1";
            size = new Size(2, 15);
            label1.Size = size;
            label1.TabIndex = 4;
            // 
            // _label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            point = new Point(12, 3);
            label2.Location = point;
            padding = new Padding(0);
            label2.Margin = padding;
            label2.Name = "label2";
            size = new Size(33, 13);
            label2.Size = size;
            label2.TabIndex = 5;
            label2.Text = "label2";
            // 
            // comboBox1
            // 
            comboBox1.FormattingEnabled = true;
            point = new Point(160, 0);
            comboBox1.Location = point;
            comboBox1.Name = "comboBox1";
            size = new Size(120, 21);
            comboBox1.Size = size;
            comboBox1.TabIndex = 6;
            // 
            // listView1
            // 
            listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeader1 });
            point = new Point(160, 0);
            listView1.Location = point;
            listView1.Name = "listView1";
            size = new Size(140, 63);
            listView1.Size = size;
            listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            listView1.MultiSelect = false;
            listView1.FullRowSelect = true;
            listView1.View = System.Windows.Forms.View.Details;
            listView1.TabIndex = 7;
            listView1.UseCompatibleStateImageBehavior = false;
            columnHeader1.Width = 110;
            // 
            // RadioButtonGroupWidget
            // 
            AutoSize = true;
            Controls.Add(label2);
            Controls.Add(label1);
            DoubleBuffered = true;
            padding = new Padding(0);
            Margin = padding;
            Name = "RadioButtonGroupWidget";
            size = new Size(300, 40);
            Size = size;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // base.Dispose sits in finally so the control is still released if disposing the
                // container throws.
                try
                {
                    DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // With disposing false the container is left alone and only the base class cleans
                // up.
                base.Dispose(false);
            }
        }

        #endregion
    }
}
