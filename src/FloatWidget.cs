/*
 * Edits one floating-point value through a text box, a spin box or a slider, and SetState picks
 * which of them are shown. The Value property keeps them in step: it stores the number, rewrites
 * each box only when its text differs, and maps the number to a slider position counted from
 * Minimum in steps of Step. trackBar_Scroll maps a position back to a number. Typing only parses
 * the text into the stored value, which is clamped to the range unless dynamic range is on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace obroRex
{
	public class FloatWidget : System.Windows.Forms.UserControl
	{
		protected int numberOfDecimal_;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.TextBox textBox1;
		protected System.Windows.Forms.NumericUpDown numericUpDown1;
		protected System.Windows.Forms.TrackBar trackBar1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// These fields are set before InitializeComponent because the property setters below read
		/// each other's fields, and the Maximum setter divides by the step.
		/// </summary>
		private double m_Value;
		private double m_Increment;
		private double m_Minimum;
		private double m_Maximum;
		private bool m_DynamicRange;
		private Orientation m_Orientation;

		public FloatWidget()
		{
			m_Value = 0;
			m_Increment = .1;
			m_Minimum = 0;
			m_Maximum = 1;
			m_DynamicRange = false;
			m_Orientation = Orientation.Horizontal;

			try
			{
				InitializeComponent();
				Value = 0;
				Orientation = Orientation.Horizontal;
				// Order matters here: the range is widened before Step rebuilds the slider, which
				// gives (999999 - -999999) / 0.1, about 20 million positions.
				Minimum = -999999;
				Maximum = 999999;
				Step = 0.1;
			}
			catch (System.Exception)
			{
				// If setup fails, what was already created is released and the exception still
				// reaches the caller.
				Dispose();
				throw;
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(11, 8);
			this.label1.Margin = new System.Windows.Forms.Padding(0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "label1";
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.textBox1.Location = new System.Drawing.Point(160, 5);
			this.textBox1.Margin = new System.Windows.Forms.Padding(0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(60, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "0";
			this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.numericUpDown1.DecimalPlaces = 2;
			this.numericUpDown1.Location = new System.Drawing.Point(160, 5);
			this.numericUpDown1.Margin = new System.Windows.Forms.Padding(0);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(85, 20);
			this.numericUpDown1.TabIndex = 4;
			// 
			// trackBar1
			// 
			this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.trackBar1.Location = new System.Drawing.Point(215, 2);
			this.trackBar1.Margin = new System.Windows.Forms.Padding(0);
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Size = new System.Drawing.Size(145, 45);
			this.trackBar1.TabIndex = 0;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
			// 
			// FloatWidget
			// 
			this.CausesValidation = false;
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.trackBar1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "FloatWidget";
			this.Size = new System.Drawing.Size(350, 35);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected void trackBar_Scroll()
		{
			// This is the inverse of the mapping in the Value setter: with Minimum 0 and Step 0.5,
			// position 6 gives 3.
			double i = trackBar1.Value;
			Value = m_Increment * i + m_Minimum;
		}

		unsafe public void SetState(bool isInput, attributeValue style)
		{
			// An input gets one editor, chosen by style flag, with text-only taking priority over
			// spin button; otherwise the text box and slider are shown together. An output is
			// shown read-only in a disabled text box.
			if (isInput)
			{
				textBox1.Enabled = true;

				if ((style & attributeValue.TEXT_ONLY_INPUT) != 0)
				{
					this.trackBar1.Visible = false;
					numericUpDown1.Visible = false;
					this.Size = new Size(220, 30);
					this.textBox1.Visible = true;
				}
				else if ((style & attributeValue.SPIN_BUTTON) != 0)
				{
					textBox1.Visible = false;
					this.trackBar1.Visible = false;
					this.Size = new Size(245, 30);
					numericUpDown1.Visible = true;
				}
				else
				{
					numericUpDown1.Visible = false;
					this.Size = new Size(360, 30);
					this.textBox1.Visible = true;
					this.trackBar1.Visible = true;
				}
			}
			else
			{
				textBox1.Enabled = false;
				this.trackBar1.Visible = false;
				numericUpDown1.Visible = false;
				this.Size = new Size(220, 30);
				this.textBox1.Visible = true;
			}


			// Dynamic range lifts the spin box's ceiling: the Maximum setter then leaves it alone,
			// the slider grows in the Value setter, and typed values are not clamped.
			if ((style & attributeValue.DYNAMIC_RANGE) != 0)
			{
				m_DynamicRange = true;
				numericUpDown1.Maximum = System.Int32.MaxValue;
			}
		}


		[Description("The floating-point value."), Category("Behavior")]
		public double Value
		{
			get { return m_Value; }
			set
			{
				m_Value = value;
				// Up to three decimals are shown, so 1.23456 reads "1.235". Comparing first avoids
				// rewriting a box whose text already matches, and avoids moving its caret.
				string new_value = value.ToString("0.###");
				if (new_value.CompareTo(textBox1.Text) != 0)
				{
					// only update the textbox if it changed.
					textBox1.Text = new_value;
					textBox1.Select(new_value.Length, 0);
				}

				if (new_value.CompareTo(numericUpDown1.Text) != 0)
				{
					//only update the numericupdown box if it changed.
					numericUpDown1.Text = new_value;
					numericUpDown1.Select(new_value.Length, 0);
				}

				// A hidden slider is not moved. The position is truncated, so with Minimum 0 and
				// Step 0.5, the value 3.2 gives position 6.
				if (trackBar1.Visible)
				{
					int new_pos = (int) ((m_Value - m_Minimum) / m_Increment);
					try
					{
						trackBar1.Value = new_pos;
					}
					catch (ArgumentException)
					{
						// An out-of-range position is ignored unless dynamic range is on and it lies
						// above the maximum, in which case the slider maximum is doubled past it.
						if (m_DynamicRange && new_pos > trackBar1.Maximum)
						{
							// resize to get new position...
							long newMax = (long) new_pos * 2;
							trackBar1.Maximum = newMax >= System.Int32.MaxValue ? System.Int32.MaxValue : (int) newMax;
							trackBar1.Value = new_pos;
						}
					}
				}
			}
		}

		[Category("Appearance"), Description("The number of positions between tick marks.")]
		public int TickFrequency
		{
			set { trackBar1.TickFrequency = value; }
			get { return trackBar1.TickFrequency; }
		}
		[Category("Appearance"), Description("The orientation of the control.")]
		public Orientation Orientation
		{
			get { return m_Orientation; }

			set
			{
				m_Orientation = value;
				trackBar1.Orientation = value;
			}
		}

		[Category("Appearance"), Description("The label1 text of the floating-point box.")]
		public string Label
		{
			set { label1.Text = value; }
			get { return label1.Text; }
		}

		[Category("Behavior"), Description("The step value of the floating-point box track bar.")]
		protected double Step
		{
			get { return m_Increment; }
			set
			{
				m_Increment = value;
				numericUpDown1.Increment = Convert.ToDecimal(value);

				trackBar1.Minimum = 0;
				trackBar1.Maximum = (int) ((m_Maximum - m_Minimum) / m_Increment);
			}
		}

		protected void textBox_TextChanged()
		{
			try
			{
				// The text is parsed into the field rather than through Value, so the text being
				// typed is not rewritten. Text that cannot be parsed falls back to Minimum, except
				// "Auto", which is stored as Int32.MinValue and skips clamping.
				m_Value = Convert.ToDouble(textBox1.Text);
			}
			catch (FormatException)
			{
				if (string.Compare(textBox1.Text, "Auto") == 0)
				{
					m_Value = System.Int32.MinValue;
					return;
				}
				else
					m_Value = m_Minimum;
			}

			// confine the value to the allowed range
			double temp = m_Value;

			// The value is clamped here, so 1500 typed with Maximum 1000 is stored as 1000 while
			// the box still shows 1500.
			if (!m_DynamicRange)
			{
				temp = temp < Minimum ? Minimum : temp > Maximum ? Maximum : temp;
				if (temp != m_Value)
				{
					m_Value = temp;
				}
			}
		}

		protected void numericUpDown_ValueChanged()
		{
			Value = (double)numericUpDown1.Value;
		}

		[Category("Behavior"), Description("The minimum value associated with the floating-point box")]
		public double Minimum
		{
			get { return m_Minimum; }
			set
			{
				// The slider's maximum is not recomputed here, so Minimum has to be set before
				// Maximum or Step for the slider range to use it.
				m_Minimum = value;
				numericUpDown1.Minimum = Convert.ToDecimal(value);
				trackBar1.Minimum = 0;
			}
		}

		[Category("Behavior"), Description("The maximum value associated with the floating-point box")]
		public double Maximum
		{
			get { return m_Maximum; }
			set
			{
				m_Maximum = value;
				if (!m_DynamicRange)
				{
					numericUpDown1.Maximum = Convert.ToDecimal(value);
				}
				// With Minimum 0, Maximum 10 and Step 0.5, the slider maximum is 20.
				trackBar1.Maximum = (int) ((m_Maximum - m_Minimum) / m_Increment);
			}
		}

		private void textBox1_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// A keystroke is swallowed when FilterKeystrokes returns true for it.
			e.Handled = Module1.FilterKeystrokes(e.KeyChar, textBox1, true);
		}

		private void textBox1_Leave(object sender, System.EventArgs e)
		{
		}
	}
}
