/*
 * Shows a read-only summary of a license as a fixed form of checkboxes, one per feature, each
 * paired with a text label. The constructor builds the layout through InitializeComponent. A
 * caller then passes an integer mask to GetMask, which ticks each box from one bit of that mask,
 * fills in the version line and, when not allowed, greys out every box and writes a red warning.
 * Dispose frees the component container before the base form.
 */
using System.Runtime.ExceptionServices;

namespace obroRex;

public class LicenseSet : System.Windows.Forms.Form
{
    private System.Windows.Forms.Label _Version;
    private System.Windows.Forms.CheckBox _Framework;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label _Warning;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox _Workbench;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox _ImageAnalysis;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.CheckBox _ImageProcessing;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.CheckBox _GeometricMatching;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.CheckBox _PatternMatching;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.CheckBox _EdgeGauging;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.CheckBox _ImageCalibration;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.CheckBox _PrintVerification;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.CheckBox _DotCodeReading;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.CheckBox _BarCodeReading;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.CheckBox _CharacterReading;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.CheckBox _Regional;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.CheckBox _Inspection;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.CheckBox _3DInspection;
    /// <summary>
    /// Disposed by DisposeComponents only when it is non-null.
    /// </summary>
    private System.ComponentModel.Container components;

    /// <summary>
    /// If InitializeComponent throws, flag stays false and the finally block disposes the
    /// half-built form before the exception propagates.
    /// </summary>
    public LicenseSet()
    {
        bool flag = false;
        try
        {
            InitializeComponent();
            flag = true;
        }
        finally
        {
            if (!flag)
            {
                base.Dispose(true);
            }
        }
    }

    private void DisposeComponents()
    {
        System.ComponentModel.Container container = components;
        if (container != null)
        {
            container.Dispose();
        }
    }

    /// <summary>
    /// Checkboxes sit at x=15 (x=14 for the last one) and labels at x=36, with rows about 26 to 29
    /// pixels apart. Paired tab indexes (checkbox n, label n+1) keep keyboard order matching the
    /// visual rows, which run Framework, Regional, Workbench and so on down to 3D Inspection.
    /// _Warning starts empty at width 0 and grows through AutoSize when text is set.
    /// </summary>
    private void InitializeComponent()
    {
        _Version = new System.Windows.Forms.Label();
        _Framework = new System.Windows.Forms.CheckBox();
        label1 = new System.Windows.Forms.Label();
        _Warning = new System.Windows.Forms.Label();
        label2 = new System.Windows.Forms.Label();
        _Workbench = new System.Windows.Forms.CheckBox();
        label3 = new System.Windows.Forms.Label();
        _ImageAnalysis = new System.Windows.Forms.CheckBox();
        label4 = new System.Windows.Forms.Label();
        _ImageProcessing = new System.Windows.Forms.CheckBox();
        label5 = new System.Windows.Forms.Label();
        _GeometricMatching = new System.Windows.Forms.CheckBox();
        label6 = new System.Windows.Forms.Label();
        _PatternMatching = new System.Windows.Forms.CheckBox();
        label7 = new System.Windows.Forms.Label();
        _EdgeGauging = new System.Windows.Forms.CheckBox();
        label8 = new System.Windows.Forms.Label();
        _ImageCalibration = new System.Windows.Forms.CheckBox();
        label9 = new System.Windows.Forms.Label();
        _PrintVerification = new System.Windows.Forms.CheckBox();
        label10 = new System.Windows.Forms.Label();
        _DotCodeReading = new System.Windows.Forms.CheckBox();
        label11 = new System.Windows.Forms.Label();
        _BarCodeReading = new System.Windows.Forms.CheckBox();
        label12 = new System.Windows.Forms.Label();
        _CharacterReading = new System.Windows.Forms.CheckBox();
        label13 = new System.Windows.Forms.Label();
        _Regional = new System.Windows.Forms.CheckBox();
        label14 = new System.Windows.Forms.Label();
        _Inspection = new System.Windows.Forms.CheckBox();
        label15 = new System.Windows.Forms.Label();
        _3DInspection = new System.Windows.Forms.CheckBox();
        SuspendLayout();
        _Version.AutoSize = true;
        _Version.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point = _Version.Location = new System.Drawing.Point(12, 9);
        _Version.Name = "_Version";
        System.Drawing.Size size = _Version.Size = new System.Drawing.Size(61, 16);
        _Version.TabIndex = 0;
        _Version.Text = "Version -";
        _Framework.AutoSize = true;
        _Framework.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point2 = _Framework.Location = new System.Drawing.Point(15, 35);
        _Framework.Name = "_Framework";
        System.Drawing.Size size2 = _Framework.Size = new System.Drawing.Size(15, 14);
        _Framework.TabIndex = 1;
        _Framework.UseVisualStyleBackColor = true;
        label1.AutoSize = true;
        label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point3 = label1.Location = new System.Drawing.Point(36, 33);
        label1.Name = "label1";
        System.Drawing.Size size3 = label1.Size = new System.Drawing.Size(75, 16);
        label1.TabIndex = 2;
        label1.Text = "Framework";
        _Warning.AutoSize = true;
        _Warning.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Color color = _Warning.ForeColor = System.Drawing.Color.Red;
        System.Drawing.Point point4 = _Warning.Location = new System.Drawing.Point(12, 373);
        _Warning.Name = "_Warning";
        System.Drawing.Size size4 = _Warning.Size = new System.Drawing.Size(0, 16);
        _Warning.TabIndex = 3;
        label2.AutoSize = true;
        label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point5 = label2.Location = new System.Drawing.Point(36, 87);
        label2.Name = "label2";
        System.Drawing.Size size5 = label2.Size = new System.Drawing.Size(77, 16);
        label2.TabIndex = 5;
        label2.Text = "Workbench";
        _Workbench.AutoSize = true;
        _Workbench.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point6 = _Workbench.Location = new System.Drawing.Point(15, 89);
        _Workbench.Name = "_Workbench";
        System.Drawing.Size size6 = _Workbench.Size = new System.Drawing.Size(15, 14);
        _Workbench.TabIndex = 4;
        _Workbench.UseVisualStyleBackColor = true;
        label3.AutoSize = true;
        label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point7 = label3.Location = new System.Drawing.Point(36, 140);
        label3.Name = "label3";
        System.Drawing.Size size7 = label3.Size = new System.Drawing.Size(100, 16);
        label3.TabIndex = 9;
        label3.Text = "Image Analysis";
        _ImageAnalysis.AutoSize = true;
        _ImageAnalysis.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point8 = _ImageAnalysis.Location = new System.Drawing.Point(15, 142);
        _ImageAnalysis.Name = "_ImageAnalysis";
        System.Drawing.Size size8 = _ImageAnalysis.Size = new System.Drawing.Size(15, 14);
        _ImageAnalysis.TabIndex = 8;
        _ImageAnalysis.UseVisualStyleBackColor = true;
        label4.AutoSize = true;
        label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point9 = label4.Location = new System.Drawing.Point(36, 114);
        label4.Name = "label4";
        System.Drawing.Size size9 = label4.Size = new System.Drawing.Size(117, 16);
        label4.TabIndex = 7;
        label4.Text = "Image Processing";
        _ImageProcessing.AutoSize = true;
        _ImageProcessing.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point10 = _ImageProcessing.Location = new System.Drawing.Point(15, 116);
        _ImageProcessing.Name = "_ImageProcessing";
        System.Drawing.Size size10 = _ImageProcessing.Size = new System.Drawing.Size(15, 14);
        _ImageProcessing.TabIndex = 6;
        _ImageProcessing.UseVisualStyleBackColor = true;
        label5.AutoSize = true;
        label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point11 = label5.Location = new System.Drawing.Point(36, 246);
        label5.Name = "label5";
        System.Drawing.Size size11 = label5.Size = new System.Drawing.Size(127, 16);
        label5.TabIndex = 17;
        label5.Text = "Geometric Matching";
        _GeometricMatching.AutoSize = true;
        _GeometricMatching.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point12 = _GeometricMatching.Location = new System.Drawing.Point(15, 248);
        _GeometricMatching.Name = "_GeometricMatching";
        System.Drawing.Size size12 = _GeometricMatching.Size = new System.Drawing.Size(15, 14);
        _GeometricMatching.TabIndex = 16;
        _GeometricMatching.UseVisualStyleBackColor = true;
        label6.AutoSize = true;
        label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point13 = label6.Location = new System.Drawing.Point(36, 220);
        label6.Name = "label6";
        System.Drawing.Size size13 = label6.Size = new System.Drawing.Size(107, 16);
        label6.TabIndex = 15;
        label6.Text = "Pattern Matching";
        _PatternMatching.AutoSize = true;
        _PatternMatching.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point14 = _PatternMatching.Location = new System.Drawing.Point(15, 222);
        _PatternMatching.Name = "_PatternMatching";
        System.Drawing.Size size14 = _PatternMatching.Size = new System.Drawing.Size(15, 14);
        _PatternMatching.TabIndex = 14;
        _PatternMatching.UseVisualStyleBackColor = true;
        label7.AutoSize = true;
        label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point15 = label7.Location = new System.Drawing.Point(36, 193);
        label7.Name = "label7";
        System.Drawing.Size size15 = label7.Size = new System.Drawing.Size(95, 16);
        label7.TabIndex = 13;
        label7.Text = "Edge Gauging";
        _EdgeGauging.AutoSize = true;
        _EdgeGauging.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point16 = _EdgeGauging.Location = new System.Drawing.Point(15, 195);
        _EdgeGauging.Name = "_EdgeGauging";
        System.Drawing.Size size16 = _EdgeGauging.Size = new System.Drawing.Size(15, 14);
        _EdgeGauging.TabIndex = 12;
        _EdgeGauging.UseVisualStyleBackColor = true;
        label8.AutoSize = true;
        label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point17 = label8.Location = new System.Drawing.Point(36, 167);
        label8.Name = "label8";
        System.Drawing.Size size17 = label8.Size = new System.Drawing.Size(113, 16);
        label8.TabIndex = 11;
        label8.Text = "Image Calibration";
        _ImageCalibration.AutoSize = true;
        _ImageCalibration.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point18 = _ImageCalibration.Location = new System.Drawing.Point(15, 169);
        _ImageCalibration.Name = "_ImageCalibration";
        System.Drawing.Size size18 = _ImageCalibration.Size = new System.Drawing.Size(15, 14);
        _ImageCalibration.TabIndex = 10;
        _ImageCalibration.UseVisualStyleBackColor = true;
        label9.AutoSize = true;
        label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point19 = label9.Location = new System.Drawing.Point(36, 351);
        label9.Name = "label9";
        System.Drawing.Size size19 = label9.Size = new System.Drawing.Size(103, 16);
        label9.TabIndex = 25;
        label9.Text = "Print Verification";
        _PrintVerification.AutoSize = true;
        _PrintVerification.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point20 = _PrintVerification.Location = new System.Drawing.Point(15, 353);
        _PrintVerification.Name = "_PrintVerification";
        System.Drawing.Size size20 = _PrintVerification.Size = new System.Drawing.Size(15, 14);
        _PrintVerification.TabIndex = 24;
        _PrintVerification.UseVisualStyleBackColor = true;
        label10.AutoSize = true;
        label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point21 = label10.Location = new System.Drawing.Point(36, 325);
        label10.Name = "label10";
        System.Drawing.Size size21 = label10.Size = new System.Drawing.Size(120, 16);
        label10.TabIndex = 23;
        label10.Text = "Dot Code Reading";
        _DotCodeReading.AutoSize = true;
        _DotCodeReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point22 = _DotCodeReading.Location = new System.Drawing.Point(15, 327);
        _DotCodeReading.Name = "_DotCodeReading";
        System.Drawing.Size size22 = _DotCodeReading.Size = new System.Drawing.Size(15, 14);
        _DotCodeReading.TabIndex = 22;
        _DotCodeReading.UseVisualStyleBackColor = true;
        label11.AutoSize = true;
        label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point23 = label11.Location = new System.Drawing.Point(36, 298);
        label11.Name = "label11";
        System.Drawing.Size size23 = label11.Size = new System.Drawing.Size(120, 16);
        label11.TabIndex = 21;
        label11.Text = "Bar Code Reading";
        _BarCodeReading.AutoSize = true;
        _BarCodeReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point24 = _BarCodeReading.Location = new System.Drawing.Point(15, 300);
        _BarCodeReading.Name = "_BarCodeReading";
        System.Drawing.Size size24 = _BarCodeReading.Size = new System.Drawing.Size(15, 14);
        _BarCodeReading.TabIndex = 20;
        _BarCodeReading.UseVisualStyleBackColor = true;
        label12.AutoSize = true;
        label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point25 = label12.Location = new System.Drawing.Point(36, 272);
        label12.Name = "label12";
        System.Drawing.Size size25 = label12.Size = new System.Drawing.Size(121, 16);
        label12.TabIndex = 19;
        label12.Text = "Character Reading";
        _CharacterReading.AutoSize = true;
        _CharacterReading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point26 = _CharacterReading.Location = new System.Drawing.Point(15, 274);
        _CharacterReading.Name = "_CharacterReading";
        System.Drawing.Size size26 = _CharacterReading.Size = new System.Drawing.Size(15, 14);
        _CharacterReading.TabIndex = 18;
        _CharacterReading.UseVisualStyleBackColor = true;
        label13.AutoSize = true;
        label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point27 = label13.Location = new System.Drawing.Point(36, 59);
        label13.Name = "label13";
        System.Drawing.Size size27 = label13.Size = new System.Drawing.Size(63, 16);
        label13.TabIndex = 27;
        label13.Text = "Regional";
        _Regional.AutoSize = true;
        _Regional.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point28 = _Regional.Location = new System.Drawing.Point(15, 61);
        _Regional.Name = "_Regional";
        System.Drawing.Size size28 = _Regional.Size = new System.Drawing.Size(15, 14);
        _Regional.TabIndex = 26;
        _Regional.UseVisualStyleBackColor = true;
        label14.AutoSize = true;
        label14.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point29 = label14.Location = new System.Drawing.Point(36, 379);
        label14.Name = "label14";
        System.Drawing.Size size29 = label14.Size = new System.Drawing.Size(69, 16);
        label14.TabIndex = 29;
        label14.Text = "Inspection";
        _Inspection.AutoSize = true;
        _Inspection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point30 = _Inspection.Location = new System.Drawing.Point(15, 381);
        _Inspection.Name = "_Inspection";
        System.Drawing.Size size30 = _Inspection.Size = new System.Drawing.Size(15, 14);
        _Inspection.TabIndex = 28;
        _Inspection.UseVisualStyleBackColor = true;
        label15.AutoSize = true;
        label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point31 = label15.Location = new System.Drawing.Point(36, 408);
        label15.Name = "label15";
        System.Drawing.Size size31 = label15.Size = new System.Drawing.Size(89, 16);
        label15.TabIndex = 30;
        label15.Text = "3D Inspection";
        _3DInspection.AutoSize = true;
        _3DInspection.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular,
            System.Drawing.GraphicsUnit.Point, 0);
        System.Drawing.Point point32 = _3DInspection.Location = new System.Drawing.Point(14, 409);
        _3DInspection.Name = "_3DInspection";
        System.Drawing.Size size32 = _3DInspection.Size = new System.Drawing.Size(15, 14);
        _3DInspection.TabIndex = 31;
        _3DInspection.UseVisualStyleBackColor = true;
        System.Drawing.SizeF sizeF = AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        System.Drawing.Size size33 = base.ClientSize = new System.Drawing.Size(185, 437);
        base.Controls.Add(_3DInspection);
        base.Controls.Add(label15);
        base.Controls.Add(label14);
        base.Controls.Add(_Inspection);
        base.Controls.Add(label13);
        base.Controls.Add(_Regional);
        base.Controls.Add(label9);
        base.Controls.Add(_PrintVerification);
        base.Controls.Add(label10);
        base.Controls.Add(_DotCodeReading);
        base.Controls.Add(label11);
        base.Controls.Add(_BarCodeReading);
        base.Controls.Add(label12);
        base.Controls.Add(_CharacterReading);
        base.Controls.Add(label5);
        base.Controls.Add(_GeometricMatching);
        base.Controls.Add(label6);
        base.Controls.Add(_PatternMatching);
        base.Controls.Add(label7);
        base.Controls.Add(_EdgeGauging);
        base.Controls.Add(label8);
        base.Controls.Add(_ImageCalibration);
        base.Controls.Add(label3);
        base.Controls.Add(_ImageAnalysis);
        base.Controls.Add(label4);
        base.Controls.Add(_ImageProcessing);
        base.Controls.Add(label2);
        base.Controls.Add(_Workbench);
        base.Controls.Add(_Warning);
        base.Controls.Add(label1);
        base.Controls.Add(_Framework);
        base.Controls.Add(_Version);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "LicenseSet";
        Text = "License Set";
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// Sets no internal state beyond the controls, so calling it again overwrites the checks and
    /// text; disabling, however, is never undone.
    /// </summary>
    public unsafe void GetMask(int Mask, int Version, bool Allowed)
    {
        string text;
        if (Mask == 0)
        {
            text = "Version -";
        }
        else
        {
            // Version is shifted down by 48, so Version 53 shows "Version 5.*"; a zero mask
            // ignores Version entirely.
            text = string.Format("Version {0}.*", Version - 48);
        }
        _Version.Text = text;
        // Bit positions do not follow screen order. Bits 0 to 11 map to Framework through Print
        // Verification, bit 13 to Regional, bit 14 to 3D Inspection and bit 15 to Inspection. For
        // example, Mask 0x2003 ticks Framework, Workbench and Regional only.
        byte value = (byte)(Mask & 1);
        _Framework.Checked = value != 0;
        byte value2 = (byte)(Mask >>> 13 & 1);
        _Regional.Checked = value2 != 0;
        byte value3 = (byte)(Mask >>> 1 & 1);
        _Workbench.Checked = value3 != 0;
        byte value4 = (byte)(Mask >>> 2 & 1);
        _ImageProcessing.Checked = value4 != 0;
        byte value5 = (byte)(Mask >>> 3 & 1);
        _ImageAnalysis.Checked = value5 != 0;
        byte value6 = (byte)(Mask >>> 4 & 1);
        _ImageCalibration.Checked = value6 != 0;
        byte value7 = (byte)(Mask >>> 5 & 1);
        _EdgeGauging.Checked = value7 != 0;
        byte value8 = (byte)(Mask >>> 6 & 1);
        _PatternMatching.Checked = value8 != 0;
        byte value9 = (byte)(Mask >>> 7 & 1);
        _GeometricMatching.Checked = value9 != 0;
        byte value10 = (byte)(Mask >>> 8 & 1);
        _CharacterReading.Checked = value10 != 0;
        byte value11 = (byte)(Mask >>> 9 & 1);
        _BarCodeReading.Checked = value11 != 0;
        byte value12 = (byte)(Mask >>> 10 & 1);
        _DotCodeReading.Checked = value12 != 0;
        byte value13 = (byte)(Mask >>> 11 & 1);
        _PrintVerification.Checked = value13 != 0;
        byte value14 = (byte)(Mask >>> 15 & 1);
        _Inspection.Checked = value14 != 0;
        byte value15 = (byte)(Mask >>> 14 & 1);
        _3DInspection.Checked = value15 != 0;
        // The boxes are disabled only here, so an allowed mask leaves them clickable and _Warning
        // stays empty.
        if (!Allowed)
        {
            _Framework.Enabled = false;
            _Regional.Enabled = false;
            _Workbench.Enabled = false;
            _ImageProcessing.Enabled = false;
            _ImageAnalysis.Enabled = false;
            _ImageCalibration.Enabled = false;
            _EdgeGauging.Enabled = false;
            _PatternMatching.Enabled = false;
            _GeometricMatching.Enabled = false;
            _CharacterReading.Enabled = false;
            _BarCodeReading.Enabled = false;
            _DotCodeReading.Enabled = false;
            _PrintVerification.Enabled = false;
            _Inspection.Enabled = false;
            _3DInspection.Enabled = false;
            string text2;
            if (Mask == 0)
            {
                text2 = "No license registered !";
            }
            else
            {
                string text3;
                // Reads the int that Module1.bhm points to. An equal version yields the signature
                // message, and any other value yields the version message.
                if (Version == *Module1.bhm)
                {
                    text3 = "Wrong Signature !";
                }
                else
                {
                    text3 = "Wrong Version !";
                }
                text2 = text3;
            }
            _Warning.Text = text2;
        }
    }

    /// <summary>
    /// The attribute lets corrupted-state exceptions raised during disposal reach this method's
    /// handlers. The finally block makes sure the base form is disposed even if freeing the
    /// container throws.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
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
                base.Dispose(true);
            }
        }
        else
        {
            base.Dispose(false);
        }
    }
}
