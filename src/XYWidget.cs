using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
	/// <summary>
	/// Point entry: X and Y each as a text box or a spin box (see SetState). The point is kept in
	/// unmanaged memory (m_Value), freed when the control is disposed.
	/// </summary>
	public partial class XYWidget
	{
		/// <summary>
		/// The range is set wide before use, as FloatWidget does, so text is not clamped to the
		/// spin boxes' default 0..100.
		/// </summary>
		public unsafe XYWidget()
		{
			m_Value = (Viz.Point2D*)Marshal.AllocHGlobal(sizeof(Viz.Point2D));
			m_Value->x_ = 0;
			m_Value->y_ = 0;
			m_Orientation = Orientation.Horizontal;
			m_Increment = 1;
			this.Disposed += new EventHandler(XYWidget_Disposed);

			InitializeComponent();

			MinimumX = -999999;
			MaximumX = 999999;
			MinimumY = -999999;
			MaximumY = 999999;
			Step = 1;
			Value = *m_Value;
		}

		private unsafe void XYWidget_Disposed(object sender, EventArgs e)
		{
			if (m_Value != null)
			{
				Marshal.FreeHGlobal((IntPtr)m_Value);
				m_Value = null;
			}
		}

		/// <summary>
		/// Shown with at most three decimals; a text box or spin box is written only when its text
		/// differs, so an unchanged coordinate raises no TextChanged event. While the boxes are
		/// written, textBox_TextChanged leaves the value alone, so the Y box's old text is not read
		/// back after X has been written.
		/// </summary>
		[System.ComponentModel.Category("Behavior"), System.ComponentModel.Description("The X and Y values.")]
		public unsafe Viz.Point2D Value
		{
			get { return *m_Value; }
			set
			{
				*m_Value = value;
				bool isSettingValue = m_IsSettingValue;
				m_IsSettingValue = true;
				try
				{
					ShowCoordinate(textBox1, numericUpDown1, value.x_);
					ShowCoordinate(textBox2, numericUpDown2, value.y_);
				}
				finally
				{
					m_IsSettingValue = isSettingValue;
				}
			}
		}

		private static void ShowCoordinate(TextBox textBox, NumericUpDown upDown, double coordinate)
		{
			string text = coordinate.ToString("0.###");
			if (text.CompareTo(textBox.Text) != 0)
			{
				textBox.Text = text;
				textBox.Select(text.Length, 0);
			}
			if (text.CompareTo(upDown.Text) != 0)
			{
				upDown.Text = text;
			}
		}

		/// <summary>
		/// Reads both text boxes into the value, confined to the X and Y ranges. A coordinate whose
		/// text is not a number (for instance while it is being typed) keeps its value.
		/// </summary>
		protected unsafe void textBox_TextChanged()
		{
			if (m_IsSettingValue)
				return;
			double x, y;
			if (double.TryParse(textBox1.Text, out x))
				m_Value->x_ = x < m_MinimumX ? m_MinimumX : x > m_MaximumX ? m_MaximumX : x;
			if (double.TryParse(textBox2.Text, out y))
				m_Value->y_ = y < m_MinimumY ? m_MinimumY : y > m_MaximumY ? m_MaximumY : y;
		}

		/// <summary>
		/// Takes both spin boxes as the new value; Value then writes the text boxes, whose change
		/// events report the edit. While Value writes the boxes, a spin box's change is its own
		/// and is left alone (the other spin box may not hold the new value yet).
		/// </summary>
		protected void numericUpDown_ValueChanged()
		{
			if (m_IsSettingValue)
				return;
			Viz.Point2D point;
			point.x_ = (double)numericUpDown1.Value;
			point.y_ = (double)numericUpDown2.Value;
			Value = point;
		}

		private bool m_IsSettingValue;
	}
}
