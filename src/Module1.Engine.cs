using Viz;

/// <summary>
/// The names other files use on Module1 that its declarations lack; each hands on to the engine
/// stand-in.
/// </summary>
internal partial class Module1
{
	/// <summary>The selected blob index handed to the engine after each run.</summary>
	internal static int SelectedBlobIndex
	{
		get { return Blobs.Selected; }
		set { Blobs.Selected = value; }
	}

	/// <summary>The engine's licence version.</summary>
	internal unsafe static int* bhm = License.Version();

	/// <summary>The current drawing colour.</summary>
	internal static PredefinedColors DrawingColor
	{
		get { return Region.Color; }
		set { Region.Color = value; }
	}

	/// <summary>Draws a region, as RegionDraw does.</summary>
	internal unsafe static void DrawRegion(Region* region)
	{
		Region.Draw(region);
	}
}
