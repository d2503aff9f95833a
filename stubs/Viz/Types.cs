// Stand-in for the native image-processing engine (Viz, "miriRex" in older files): not the real
// engine and not a rebuild of it. These are the engine's own types that the program names; the
// native structures are plain unmanaged structs in memory from Marshal.AllocHGlobal, and the
// managed state behind them lives in this library behind the id each struct keeps.
using System;
using System.Runtime.InteropServices;

/// <summary>Kind of an operation argument; it picks the controller that edits it.</summary>
public enum parameterType
{
    Image, String, Int, Float, Bool, Enum, XY, RGB,
    Morpho, Mask, Histogram, Profile, Blobs, EdgePoint, EdgeLine, EdgeArc, EdgeEllipse, EdgeRectangle,
    EdgeMap, SnakeGauge, Path, Comparator, Locator, ShapeMatcher, Code1DReader, Code2DReader,
    CharReader, Geometry, Region, Quad, IntProfil, IntThicknessProfil, XYProfil
}

/// <summary>Display bits of the value widgets and styles of the enum widgets.</summary>
[Flags]
public enum attributeValue
{
    None = 0,
    DontShowHorizontalSlider = 1,
    TEXT_ONLY_INPUT = DontShowHorizontalSlider,
    _TINY = DontShowHorizontalSlider,
    DontShowTextEditBox = 2,
    SPIN_BUTTON = DontShowTextEditBox,
    _SUPER = DontShowTextEditBox,
    ToBeAdaptedRange = 4,
    DYNAMIC_RANGE = ToBeAdaptedRange,
    ATTR_STYLE_MIXED = 0x100,
    ATTR_STYLE_VIEWER = 0x200,
    ATTR_STYLE_SCANNER = 0x400,
    AutoButton = 0x10000
}

namespace Viz
{
    public enum PixelTypes { miriRex_UInt8, miriRex_UInt16, miriRex_Float, miriRex_Rgb, miriRex_Rgba, miriRex_Gradient }
    public enum PredefinedBehaviors { NONE, HIDDENVAR }
    public enum PredefinedColors { Black, White, Red, Green, Blue, Yellow, Cyan, Magenta, Gray, Orange, Purple, Brown, Pink, Lime, Navy, Teal }
    public enum DraggingHandles { None, Move, Start, End, Width, Height, Radius, Angle, Corner, Point }
    public enum Polarities { Any, Rising, Falling }
    public enum ROITypes { Rectangle, Ellipse }
    public enum Languages { CSharp, Cpp }
    public enum ErrorCodes { None, FileNotFound, BadFormat, BadArgument }
    public enum KeyTypes { None, Key }
    public enum Features { Area, CenterX, CenterY, Left, Top, Width, Height }

    /// <summary>The engine: the number of operations at offset 0, then its id.</summary>
    [StructLayout(LayoutKind.Sequential)] public partial struct Engine { public int count_; public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Operation { public int id_; }
    /// <summary>
    /// A variable: its id, its type, its image when it is one, its tool's native structure when it
    /// is a tool (whose first int is the variable's id), and a region at byte 28.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 64)]
    public unsafe partial struct AnyVariable
    {
        [FieldOffset(0)] public int id_;
        [FieldOffset(4)] public parameterType type_;
        [FieldOffset(8)] public Image* image_;
        [FieldOffset(16)] public void* tool_;
        [FieldOffset(28)] public Region region_;
    }
    [StructLayout(LayoutKind.Sequential)] public partial struct Image { public int id_; public int width_; public int height_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Point2D { public double x_; public double y_; }
    [StructLayout(LayoutKind.Sequential)] public struct Pose { public double x_; public double y_; public double angle_; public double score_; }
    [StructLayout(LayoutKind.Sequential)] public struct Edge { public double x_; public double y_; public double contrast_; public int polarity_; }
    [StructLayout(LayoutKind.Sequential)] public struct Gradient { public short dx_; public short dy_; }
    [StructLayout(LayoutKind.Sequential)] public struct RgbPixel { public byte r_; public byte g_; public byte b_; }
    [StructLayout(LayoutKind.Sequential)] public struct RgbaPixel { public byte r_; public byte g_; public byte b_; public byte a_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Limits { public int left_; public int top_; public int right_; public int bottom_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgePlot { public int visible_; public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Region { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public struct Kernel { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Morpho { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Histogram { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Profile { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Blobs { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgePoint { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgeLine { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgeArc { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgeEllipse { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgeRectangle { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct EdgeMap { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct SnakeGauge { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Path { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Site { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Comparator { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Locator { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct ShapeMatcher { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Code1DReader { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Code2DReader { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct CharReader { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Geometry { public int id_; }
    [StructLayout(LayoutKind.Sequential)] public partial struct Quad { public int id_; }
}
