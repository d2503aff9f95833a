using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace obroRex
{
	public partial class XYWidget : System.Windows.Forms.UserControl
	{
        #region Methods

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
		{
            try
            {
                if (disposing)
                {
                    this.DisposeComponents();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
		}
		#region Component Designer generated code

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 3);
			this.label1.Margin = new System.Windows.Forms.Padding(0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "label1";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(160, 3);
			this.label2.Margin = new System.Windows.Forms.Padding(0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(2, 15);
			this.label2.TabIndex = 5;
			// 
			// textBox1
			// 
			this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.textBox1.Location = new System.Drawing.Point(160, 0);
			this.textBox1.Margin = new System.Windows.Forms.Padding(0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(60, 20);
			this.textBox1.TabIndex = 1;
			this.textBox1.Text = "0";
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.numericUpDown1.DecimalPlaces = 2;
			this.numericUpDown1.Location = new System.Drawing.Point(160, 0);
			this.numericUpDown1.Margin = new System.Windows.Forms.Padding(0);
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(60, 20);
			this.numericUpDown1.TabIndex = 4;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label3.Location = new System.Drawing.Point(240, 3);
			this.label3.Margin = new System.Windows.Forms.Padding(0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(2, 15);
			this.label3.TabIndex = 8;
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.numericUpDown2.DecimalPlaces = 2;
			this.numericUpDown2.Location = new System.Drawing.Point(240, 0);
			this.numericUpDown2.Margin = new System.Windows.Forms.Padding(0);
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(60, 20);
			this.numericUpDown2.TabIndex = 7;
			// 
			// textBox2
			// 
			this.textBox2.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.textBox2.Location = new System.Drawing.Point(240, 0);
			this.textBox2.Margin = new System.Windows.Forms.Padding(0);
			this.textBox2.Name = "textBox2";
			this.textBox2.Size = new System.Drawing.Size(60, 20);
			this.textBox2.TabIndex = 6;
			this.textBox2.Text = "0";
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(145, 3);
			this.label4.Margin = new System.Windows.Forms.Padding(0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(14, 13);
			this.label4.TabIndex = 9;
			this.label4.Text = "X";
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(224, 3);
			this.label5.Margin = new System.Windows.Forms.Padding(0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(14, 13);
			this.label5.TabIndex = 10;
			this.label5.Text = "Y";
			// 
			// XYWidget
			// 
			this.CausesValidation = false;
			this.Controls.Add(this.label5);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.numericUpDown2);
			this.Controls.Add(this.textBox2);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.numericUpDown1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.textBox1);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "XYWidget";
			this.Size = new System.Drawing.Size(352, 30);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion

        public void SetState([MarshalAs(UnmanagedType.U1)]bool isInput, attributeValue style)
        {			
            // Set input or output mode
            if (isInput == true)
            {
                label2.Visible = false;
                label3.Visible = false;
                textBox1.Enabled = true;
                textBox2.Enabled = true;
 
                if ((style & attributeValue._TINY) != 0)
                {
                    numericUpDown1.Visible = false;
                    numericUpDown2.Visible = false;
                    textBox1.Visible = true;
                    textBox2.Visible = true;
                    this.Size = new Size(290, 20);
                    label1.Location = new Point(12, 3);
                    textBox1.Location = new Point(160, 0);
                    label4.Location = new Point(138, 3);
                    textBox2.Location = new Point(240, 0);
                    label5.Location = new Point(218, 3);
                }
                else if ((style & attributeValue._SUPER) != 0)
                {
                    textBox1.Visible = false;
                    textBox2.Visible = false;
                    numericUpDown1.Visible = true;
                    numericUpDown2.Visible = true;
                    this.Size = new Size(290, 20);
                    label1.Location = new Point(12, 3);
                    numericUpDown1.Location = new Point(160, 0);
                    label4.Location = new Point(138, 3);
                    numericUpDown2.Location = new Point(240, 0);
                    label5.Location = new Point(218, 3);
                    
                }
                else 
                {
                    textBox1.Visible = true;
                    textBox2.Visible = true;
                    numericUpDown1.Visible = false;
                    numericUpDown2.Visible = false;
                }
            }
            else
            {
                textBox1.Enabled = false;
                textBox2.Enabled = false;
                textBox1.Visible = false;
                textBox2.Visible = false;
                numericUpDown1.Visible = false;
                numericUpDown2.Visible = false;
                label2.Visible = true;
                label3.Visible = true;			
                this.Size = new System.Drawing.Size(290, 20);
                label1.Location = new Point(12, 3);
                textBox1.Location = new Point(160, 0);
                label4.Location = new Point(138, 3);
                textBox2.Location = new Point(240, 0);
                label5.Location = new Point(218, 3);
            }
        }

        #endregion

        #region Properties

        [ CategoryAttribute("Appearance"),
        Description("The orientation of the control.") ]
		public Orientation Orientation 
		{ 
			get { return m_Orientation; } 
			set { m_Orientation = value; } 
		}

		[ CategoryAttribute("Appearance"),
		Description("The label1 text of the floating-point box.") ]
		public string Label 
		{ 
			get { return label1.Text; } 
			set { label1.Text = value; } 
		}
        
        [CategoryAttribute("Behavior"),
        Description("The step value of the floating-point box track bar.")]
		protected double Step 
		{
            get { return m_Increment; } 
            set
            {
                m_Increment = value;
                this.numericUpDown1.Increment = Convert.ToDecimal(value);
                this.numericUpDown2.Increment = Convert.ToDecimal(m_Increment);

            } 
		}

        /// <summary>
        /// Minimum vector X value
        /// </summary>
        [CategoryAttribute("Behavior"), 
        Description("The minimum value associated with the floating-point X box")] 
        public double MinimumX
        {
            get { return m_MinimumX; }
            set
            {
                m_MinimumX = value;
                this.numericUpDown1.Minimum = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Maximum vector X value
        /// </summary>
        [CategoryAttribute("Behavior"), 
        Description("The maximum value associated with the floating-point X box")] 
        public double MaximumX
        {
            get { return m_MaximumX; }
            set
            {
                m_MaximumX = value;
                this.numericUpDown1.Maximum = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Minimum vector Y value
        /// </summary>
        [CategoryAttribute("Behavior"), 
        Description("The minimum value associated with the floating-point Y box")] 
        public double MinimumY
        {
            get { return m_MinimumY; }
            set
            {
                m_MinimumY = value;
                this.numericUpDown2.Minimum = Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Maximum vector Y value
        /// </summary>
        [CategoryAttribute("Behavior"), 
        Description("The maximum value associated with the floating-point Y box")] 
        public double MaximumY
        {
            get { return m_MaximumY; }
            set
            {
                m_MaximumY = value;
                this.numericUpDown2.Maximum = Convert.ToDecimal(value);
            }
        }
        #endregion

        #region Fields

        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.Label label5;

        #region mutex

        //Mutual exclusion system for widget update
        public bool executionMutex_;
        #endregion

        protected int numberOfDecimal_;
		private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.TextBox textBox1;
        protected System.Windows.Forms.NumericUpDown numericUpDown1;

        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.NumericUpDown numericUpDown2;
        protected System.Windows.Forms.TextBox textBox2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components;
        private unsafe Viz.Point2D* m_Value;
        private Orientation m_Orientation;
        protected double m_Increment;
        public double m_MinimumX;
        public double m_MaximumX;
        public double m_MinimumY;
        public double m_MaximumY;
        #endregion
	}
}
