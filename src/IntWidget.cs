namespace obroRex
{
  using System;
  using System.Drawing;
  using System.Windows.Forms;
  using System.Data;
  using System.ComponentModel;

  /// <summary>
  /// Integer input control combining a text box, a numeric up-down box and a track bar.
  /// </summary>
  public class IntWidget : UserControl
  {
    /// <summary>
    /// Only shown when bit 16 of the style passed to SetState is set; clicking it sets the value to
    /// the Auto sentinel.
    /// </summary>
    private System.Windows.Forms.Button button1;
    
/// <summary>
/// Starts true at the end of the constructor so that a controller subclass can skip the first text
/// change event after construction.
/// </summary>
public bool executionMutex_;
    protected System.Windows.Forms.TextBox textBox1;

    private System.Windows.Forms.Label label1;
    protected System.Windows.Forms.TrackBar trackBar1;
    protected System.Windows.Forms.NumericUpDown numericUpDown1;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components;

    /// <summary>
    /// Fields are set before InitializeComponent because the property setters called afterwards
    /// read m_Minimum and m_Increment, and Maximum divides by m_Increment.
    /// </summary>
    public IntWidget()
    {
      m_Value = 0;
      m_Minimum = 0;
      m_Maximum = 255;
      m_DynamicRange = false;
      m_Orientation = Orientation.Horizontal;

      m_Increment = 1;
      // If building the child controls fails, the partly built control is disposed before the
      // exception is rethrown.
      try
      {
        InitializeComponent();

        // Value is assigned while the track bar range is still 0 to 10, so position 0 is accepted.
        Value = 0;
        Orientation = Orientation.Horizontal;

        // Minimum must be set before Maximum, because the Maximum setter takes the track bar range
        // from the current Minimum.
        Minimum = -214748364;
        // With these bounds the range is 429,496,727, which still fits in an int. With the full
        // int range, the subtraction would overflow.
        Maximum = 214748363;

        executionMutex_ = true;
      }catch
      {
        base.Dispose(true);
        throw;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    private void DisposeComponents()
    {
      if (components != null)
      {
        components.Dispose();
      }
    }

#region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.textBox1 = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.trackBar1 = new System.Windows.Forms.TrackBar();
      this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
      this.button1 = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
      this.SuspendLayout();
      // 
      // textBox1
      // 
      this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.textBox1.Location = new System.Drawing.Point(160, 25);
      this.textBox1.Margin = new System.Windows.Forms.Padding(0);
      this.textBox1.Name = "textBox1";
      this.textBox1.Size = new System.Drawing.Size(60, 20);
      this.textBox1.TabIndex = 1;
      this.textBox1.Text = "0";
      // 
      // label1
      // 
      this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(11, 28);
      this.label1.Margin = new System.Windows.Forms.Padding(0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(35, 13);
      this.label1.TabIndex = 3;
      this.label1.Text = "label1";
      // 
      // trackBar1
      // 
      this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.trackBar1.Location = new System.Drawing.Point(215, 22);
      this.trackBar1.Margin = new System.Windows.Forms.Padding(0);
      this.trackBar1.Name = "trackBar1";
      this.trackBar1.Size = new System.Drawing.Size(145, 45);
      this.trackBar1.TabIndex = 0;
      this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
      // 
      // numericUpDown1
      // 
      this.numericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.numericUpDown1.Location = new System.Drawing.Point(160, 25);
      this.numericUpDown1.Margin = new System.Windows.Forms.Padding(0);
      this.numericUpDown1.Name = "numericUpDown1";
      this.numericUpDown1.Size = new System.Drawing.Size(85, 20);
      this.numericUpDown1.TabIndex = 4;
      // 
      // button1
      // 
      this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.button1.Location = new System.Drawing.Point(143, 25);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(13, 20);
      this.button1.TabIndex = 6;
      this.button1.UseVisualStyleBackColor = true;
      this.button1.Visible = false;
      this.button1.Click += new System.EventHandler(this.button1_Click);
      // 
      // IntWidget
      // 
      this.CausesValidation = false;
      this.Controls.Add(this.button1);
      this.Controls.Add(this.numericUpDown1);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.textBox1);
      this.Controls.Add(this.trackBar1);
      this.Margin = new System.Windows.Forms.Padding(0);
      this.Name = "IntWidget";
      this.Size = new System.Drawing.Size(350, 55);
      ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
#endregion
    
    /// <summary>
    /// Handlers for the trackbar.
    /// </summary>
    protected void trackBar_Scroll()
    {
      // The track bar position counts steps of m_Increment above m_Minimum. For example, with a
      // minimum of 10, an increment of 5 and position 4, the value is 30.
      int positon = trackBar1.Value * m_Increment;
      Value = m_Minimum + positon;
    }

    /// <summary>
    /// Sets the ability of the control to receive input as well as a corresponding in/out style.
    /// </summary>
    /// <param name="isInput">Set to true if the control can receive input</param>
    /// <param name="style">An integer corresponding to the style</param>
    public void SetState(bool isInput, attributeValue style)
    {
      // Used as the up-down maximum when the range can grow, so the up-down box no longer caps the
      // value at Maximum.
      int max = int.MaxValue;

      // Evaluate input states.
      if (isInput)
      {
        // Enable textboxes in all cases and a button if desired for automatic/reset values.
        textBox1.Enabled = true;
        // The AutoButton bit shows the Auto button.
        button1.Visible = (style & attributeValue.AutoButton) != 0;

        // DontShowHorizontalSlider takes precedence over DontShowTextEditBox when both are set.
        // Only the text box is then shown.
        if ((style & attributeValue.DontShowHorizontalSlider) != 0)
        {
          trackBar1.Visible = false;
          numericUpDown1.Visible = false;
          this.Size = new Size(220, 30);
          textBox1.Visible = true;
        }
        else if ((style & attributeValue.DontShowTextEditBox) != 0)
        {
          textBox1.Visible = false;
          trackBar1.Visible = false;
          // The up-down box is used as the only editor here, which is 85 pixels wide compared with
          // 60 for the text box.
          this.Size = new Size(245, 30);
          numericUpDown1.Visible = true;
        }
        else
        {
          numericUpDown1.Visible = false;
          this.Size = new Size(360, 30);
          textBox1.Visible = true;
          trackBar1.Visible = true;
        }
      }

      // Output parameters are shown read-only in the text box.
      else
      {
        textBox1.Enabled = false;
        trackBar1.Visible = false;
        numericUpDown1.Visible = false;
        this.Size = new Size(220, 30);
        textBox1.Visible = true;
      }

      // Check for special attributes.
      if ((style & attributeValue.ToBeAdaptedRange) != 0)
      {
        // Once set, the range stays dynamic for the life of the control. The Maximum setter then
        // leaves the up-down maximum alone, and the track bar maximum can grow on demand.
        m_DynamicRange = true;
        numericUpDown1.Maximum = max;
      }
    }

    /// <summary>
    /// Interface to the value of the control itself and the trackbar.
    /// </summary>
    [Category("Behavior"), Description("The integer value.")]
    public int Value
    {
      get
      {
        return m_Value;
      }
      set
      {
        m_Value = value;

        // Handle the case of Auto and automatic values properly.
        if (value == int.MinValue)
        {
          // int.MinValue is the sentinel for an automatic value. It is shown as text and the track
          // bar is left untouched.
          textBox1.Text = "Auto";
          numericUpDown1.Text = "Auto";
        }
        else if (value == int.MaxValue)
        {
          // int.MaxValue is the sentinel for the maximum value and is handled the same way as
          // Auto.
          textBox1.Text = "MaxInt";
          numericUpDown1.Text = "MaxInt";
        }
        else
        {
          string text = value.ToString();

          // Text is only written when it differs, so unchanged values raise no TextChanged event.
          // The caret is then put at the end of the text.
          if (text.CompareTo(textBox1.Text) != 0)
          {
            textBox1.Text = text;
            textBox1.Select(text.Length, 0);
          }

          if (text.CompareTo(numericUpDown1.Text) != 0)
          {
            numericUpDown1.Text = text;
            numericUpDown1.Select(text.Length, 0);
          }

          // Update the trackbar, increasing the trackbar maximum as it is needed.
          if (trackBar1.Visible)
          {
            // This is the inverse of trackBar_Scroll. For example, with a value of 30, a minimum
            // of 10 and an increment of 5, the position is 4.
            int rposition = (m_Value - m_Minimum) / m_Increment;
            try
            {
              // TrackBar throws ArgumentException when the position lies outside Minimum..Maximum.
              trackBar1.Value = rposition;
            }
            catch (ArgumentException)
            {
              // Without a dynamic range, or below the minimum, an out-of-range value leaves the
              // track bar at its old position.
              if (m_DynamicRange && rposition > trackBar1.Maximum)
              {
                // The maximum is doubled past the needed position so that later growth needs fewer
                // resizes, up to int.MaxValue. For example, position 300 gives a maximum of 600.
                long newMax = (long)rposition * 2;
                trackBar1.Maximum = newMax >= int.MaxValue ? int.MaxValue : (int)newMax;
                trackBar1.Value = rposition;
              }
            }
          }
        }
      }
    }
    private int m_Value;

    /// <summary>
    /// Property to set/get the orientation of the control.
    /// </summary>
    [Category("Appearance"), Description("The orientation of the control.")]
    public System.Windows.Forms.Orientation Orientation
    {
      get
      {
        return m_Orientation;
      }
      set
      {
        m_Orientation = value;
        trackBar1.Orientation = value;
      }
    }
    private System.Windows.Forms.Orientation m_Orientation;

    /// <summary>
    /// Sets the label attached to the control.
    /// </summary>
    [Category("Appearance"), Description("The label text of the integer box.")]
    public string Label
    {
      get
      {
        return label1.Text;
      }
      set
      {
        label1.Text = value;
      }
    }

    /// <summary>
    /// Event handler for the text box changed event.
    /// </summary>
    protected void textBox_TextChanged()
    {
      try
      {
        // Text that is not a number falls back to the sentinel words. Anything else falls back to
        // m_Minimum. A number beyond the int range is taken as the bound on its side.
        m_Value = Convert.ToInt32(textBox1.Text);
      }catch(OverflowException)
      {
        m_Value = textBox1.Text.TrimStart().StartsWith("-") ? m_Minimum : m_Maximum;
      }catch(FormatException)
      {
        // The comparison is case-sensitive, so only the exact spellings "Auto" and "MaxInt" map
        // back to their sentinels.
        if (string.Compare(textBox1.Text, "Auto") == 0)
        {
          m_Value = int.MinValue;
          // A sentinel returns early so that the clamping below does not replace it with a
          // boundary value.
          return;
        }
        else if (string.Compare(textBox1.Text, "MaxInt") == 0)
        {
          m_Value = int.MaxValue;
          return;
        }
        else
        {
          m_Value = m_Minimum;
        }
      }

      // Check the range of the initial value
      int initial = m_Value;
      // With a dynamic range, typed values are kept even above Maximum.
      if (!m_DynamicRange)
      {
        // The value is clamped into [m_Minimum, m_Maximum]. For example, with bounds 0..255, an
        // input of 300 is stored as 255.
        int value = initial < m_Minimum ? m_Minimum : initial > m_Maximum ? m_Maximum : initial;
        if (value != initial)
        {
          m_Value = value;
        }
      }
    }

    /// <summary>
    /// Event handler for when the numeric textbox is changed.
    /// </summary>
    protected void numericUpDown_ValueChanged()
    {
      // This goes through the Value setter, so the text box and the track bar follow the up-down
      // box.
      Value = Convert.ToInt32(numericUpDown1.Value);
    }

    /// <summary>
    /// Gets or sets the current minimum parameter used to build the track bar.
    /// </summary>
    [Category("Behavior"), Description("The minimum value associated with the integer box")]
    public int Minimum
    {
      get
      {
        return m_Minimum;
      }
      set
      {
        m_Minimum = value;
        numericUpDown1.Minimum = value;
        // The track bar always starts at 0. Its positions are offsets from m_Minimum measured in
        // steps.
        trackBar1.Minimum = 0;
      }
    }

    /// <summary>
    /// Gets or sets the current maximum parameter used to build the track bar.
    /// </summary>
    [Category("Behavior"), Description("The maximum value associated with the integer box")]
    public int Maximum
    {
      get
      {
        return m_Maximum;
      }
      set
      {
        m_Maximum = value;
        if (!m_DynamicRange)
        {
          numericUpDown1.Maximum = value;
        }

        // The track bar maximum is the number of whole steps. For example, a range of 100 with an
        // increment of 3 gives 33.
        trackBar1.Maximum = (m_Maximum - Minimum) / m_Increment;
      }
    }

    /// <summary>
    /// Gets or sets the current stepping value used to build the track bar.
    /// </summary>
    [Category("Behavior"), Description("The increment value associated with the integer box")]
    public int Increment
    {
      set
      {
        m_Increment = value;

        // Set the step sizes according to the step size
        numericUpDown1.Increment = value;
        // The same step count as in Maximum is recomputed here. A value of zero would throw
        // DivideByZeroException.
        trackBar1.Minimum = 0;
        trackBar1.Maximum = (m_Maximum - Minimum) / m_Increment;
      }
    }

    private void button1_Click(object sender, EventArgs e)
    {
      // Sets the Auto sentinel.
      Value = int.MinValue;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
          DisposeComponents();
        }
        finally
        {
          // The base dispose runs even if releasing the components throws.
          base.Dispose(true);
        }
      }
      else
      {
        base.Dispose(disposing);
      }
    }

    private int m_Minimum, m_Maximum;
    private bool m_DynamicRange;
    /// <summary>
    /// This field is public, so a write here bypasses the track bar update that Increment performs.
    /// </summary>
    public int m_Increment;
  }
}
