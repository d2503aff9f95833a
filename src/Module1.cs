/*
 * Holds the program's entry point, a large set of calls into native code, small pointer helpers,
 * and the bookkeeping that loads and unloads this mixed native and managed module. Main starts a
 * Windows Forms message loop on an STA thread. The extern methods take raw pointers to native
 * image, edge, blob, engine and drawing structures. Most pointer helpers read or write the first 4
 * or 8 bytes of a native object, step by fixed byte sizes (1, 2, 8, 16 or 56), or hand their
 * arguments to routines such as bil, bik and bww. Module loading goes through LoadModuleSafely,
 * which keeps an error message in a GCHandle slot, counts loads in bdj with Interlocked, and on
 * failure runs the exit callback before throwing; HandleUnloadEvent undoes that count once per
 * signal. The lock helpers share the LockDepth counter, and the exit-table initializers allocate
 * 256-byte tables whose start is stored through EncodePointer.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using Viz;

internal partial class Module1
{
	/// <summary>
	/// Each static field here carries FixedAddressValueType, which keeps the field at one address
	/// for the life of the app domain, so native code holding a pointer to it stays valid.
	/// UnloadSignaled moves from 0 to 1 through Interlocked.Exchange in HandleUnloadEvent, so the
	/// unload work runs only for the first signal; only ResetUnloadSignaled sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static int UnloadSignaled;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress ThreadProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress StartupProgress;

	/// <summary>
	/// HandleUnloadEvent does nothing while this count is 0. In this class it is only read there
	/// and cleared by ResetUnloadHookCount.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static int UnloadHookCount;

	[FixedAddressValueType]
	internal unsafe static bool IsInitialized;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress AppDomainProgress;

	[FixedAddressValueType]
	internal static CrtImplementationDetails.Progress ShutdownProgress;

	/// <summary>
	/// _initatexit_app_domain stores the same encoded pointer here as in __onexitbegin_app_domain,
	/// so begin equal to end means the table has no entries yet.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// GetStoredValue turns a non-null value here into a GCHandle with GCHandle.FromIntPtr, and
	/// StoreValue clears it to null before calling cbx.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* StoredHandle;

	/// <summary>
	/// Nesting depth for EnterLockScope and ExitLockScope. EnterLockScope resets it to 0 whenever
	/// HasStoredValue is false and then adds 1. ExitLockScope calls cbz when it drops back to 0, so
	/// calls must pair up: an extra exit runs cbz early, and a missing exit keeps it from running.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static int LockDepth;

	/// <summary>
	/// Capacity in entries, not bytes: 32 entries of 8 bytes fill the 256 bytes that
	/// _initatexit_app_domain allocates.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Holds an encoded pointer, so it has to go through DecodePointer before it can be
	/// dereferenced.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Windows API that reverses EncodePointer and returns the usable pointer. The reliability
	/// contract lets it be called inside constrained execution regions.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, PreserveSig = true, EntryPoint = "DecodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* DecodePointer(void* _Ptr);

	/// <summary>
	/// Windows API that mixes a pointer with a per-process value, so the stored form is not the raw
	/// address and only DecodePointer in the same process recovers it. Both exit-table initializers
	/// pass their AllocHGlobal block through it before storing.
	/// </summary>
	[DllImport("KERNEL32.dll", CallingConvention = CallingConvention.StdCall, PreserveSig = true, EntryPoint = "EncodePointer")]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* EncodePointer(void* _Ptr);

	/// <summary>
	/// Externs marked MethodImplOptions.Unmanaged are implemented in native code inside this module
	/// rather than bound through DllImport. SuppressUnmanagedCodeSecurity skips the code-access
	/// stack walk on each call. Nothing checks at compile time that the argument count, order or
	/// types match the native side. wcsncmp compares at most p2 wide characters, as in the C
	/// library.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int wcsncmp(char* p0, char* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void _invalid_parameter_noinfo_noreturn();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int __CxxQueryExceptionSize();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void _CxxThrowException(
		void* p0,
		_s__ThrowInfo* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int __CxxDetectRethrow(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void __CxxUnregisterExceptionObject(
		void* p0,
		int p1);

	/// <summary>
	/// Called by wcschr. The U2 marshaling passes the character as a 2-byte unsigned value, the
	/// size of a C# char.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static char* NativeFindWideChar(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int __CxxExceptionFilter(
		void* p0,
		void* p1,
		int p2,
		void* p3);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int iswalpha(ushort p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void __ExceptionPtrDestroy(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void delete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void __std_exception_copy(
		__std_exception_data* p0,
		__std_exception_data* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int iswdigit(ushort p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int iswspace(ushort p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void ThrowLengthError(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void ThrowOutOfRange(sbyte* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void ThrowBadAlloc();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void __ExceptionPtrCopy(void* p0, void* p1);

	/// <summary>
	/// The @ prefix lets the C# keyword new serve as the method name. It takes a byte count as
	/// ulong and returns raw native memory.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* @new(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static ushort putwchar([MarshalAs(UnmanagedType.U2)] char p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int __CxxRegisterExceptionObject(
		void* p0,
		void* p1);

	/// <summary>
	/// Standard C memmove: copies p2 bytes and allows the source and destination to overlap.
	/// wmemmove, MoveWideChars and MoveBytes all end here.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void* memmove(void* p0, void* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void NativeDelete(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static void __std_exception_destroy(__std_exception_data* p0);

	/// <summary>
	/// C fopen_s writes the opened stream into *p0 and returns 0 on success or an error number
	/// otherwise. EngineGenerateCode takes an _iobuf* of the same type, and fclose releases a
	/// stream.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int fopen_s(_iobuf** p0, sbyte* p1, sbyte* p2);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int fclose(_iobuf* p0);

	/// <summary>
	/// Most shape types have a HitTest extern returning a DraggingHandles value plus a matching
	/// Drag extern: Comparator, Profile, EdgeRectangle, Site, EdgeArc, EdgePlot, EdgePoint, Image,
	/// Point2D, EdgeLine and EdgeEllipse. CharReader has a HitTest but its other call is
	/// CharReaderSelect. ComparatorHitTest takes a third int after the two coordinates.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles ComparatorHitTest(Comparator* p0, int p1, int p2, int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ComparatorDrag(Comparator* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Engine* ConstructEngine(Engine* p0);

	/// <summary>
	/// Bool results and parameters marked U1 cross the boundary as a single byte, matching a
	/// one-byte native bool rather than the 4-byte default bool marshaling. The same attribute
	/// appears on every bool in these declarations.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool EngineFindVariable(
		Engine* p0,
		AnyVariable* p1,
		char* p2,
		[MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineGenerateCode(
		Engine* p0,
		_iobuf* p1,
		Languages p2,
		int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles ProfileHitTest(Profile* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ProfileDrag(Profile* p0, int p1, int p2);

	/// <summary>
	/// Unlike the other hit tests, EdgeRectangle uses double coordinates here and in
	/// EdgeRectangleDrag, which also takes two more ints.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles EdgeRectangleHitTest(EdgeRectangle* p0, double p1, double p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EdgeRectangleGetCount(EdgeRectangle* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeRectangleDrag(EdgeRectangle* p0, double p1, double p2, int p3, int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles SiteHitTest(Site* p0, int p1, int p2);

	/// <summary>
	/// SiteDrag is the only Drag call that also takes an Image*.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SiteDrag(Site* p0, int p1, int p2, Image* p3);

	/// <summary>
	/// GetErrorText, GetVersionText and BlobsFeatureName return char*, which points to 2-byte
	/// characters. HistogramLabel, ProfileLabel and ReportError use sbyte*, which points to 1-byte
	/// characters, so the two kinds of text are read differently on the managed side.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* GetErrorText(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* GetVersionText();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SetPredefinedBehavior(PredefinedBehaviors p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ReportError(
		ErrorCodes p0,
		sbyte* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ClearErrors();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles EdgeArcHitTest(EdgeArc* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EdgeArcGetCount(EdgeArc* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeArcDrag(EdgeArc* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void AssignImage(int p0, Image* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles EdgePlotHitTest(
		EdgePlot* p0,
		int p1,
		int p2,
		EdgePoint* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePlotDrag(
		EdgePlot* p0,
		int p1,
		int p2,
		EdgePoint* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void CharReaderSelect(CharReader* p0, int p1);

	/// <summary>
	/// Eight ints and a one-byte bool follow the reader pointer. Their order has to match the
	/// native declaration exactly, because a swap still compiles.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles CharReaderHitTest(
		CharReader* p0,
		int p1,
		int p2,
		int p3,
		int p4,
		int p5,
		int p6,
		int p7,
		int p8,
		[MarshalAs(UnmanagedType.U1)] bool p9);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles EdgePointHitTest(EdgePoint* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EdgePointGetCount(EdgePoint* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePointDrag(EdgePoint* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool TestFlag(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoApply(Morpho* p0, Image* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyImage(Image* p0);

	/// <summary>
	/// A second DestroyImage takes void*, so a call with an untyped pointer binds here rather than
	/// to the Image* overload.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyImage(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Image* ConstructImage(Image* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ImageSetData(
		Image* p0,
		int p1,
		int p2,
		PixelTypes p3,
		byte* p4,
		int p5,
		int p6);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ImageContainsRect(Image* p0, int p1, int p2, int p3, int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ImageRelease(Image* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ImageIsEmpty(Image* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool ImageContainsPoint(Image* p0, int p1, int p2);

	/// <summary>
	/// The per-pixel accessors return pointers into native image memory, not copies, so a write
	/// through the result changes the image itself.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern byte* ImagePixel8(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ushort* ImagePixel16(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Gradient* ImageGradientPixel(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern RgbPixel* ImageRgbPixel(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern RgbaPixel* ImageRgbaPixel(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ImageDraw(
		Image* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles ImageHitTest(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ImageDrag(Image* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void** GetInstanceTable();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ParseKeys(sbyte* p0, KeyTypes* p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Point2D* ConstructPoint2D(Point2D* p0, double p1, double p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles PointHitTest(Point2D* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PointDrag(Point2D* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles EdgeLineHitTest(EdgeLine* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EdgeLineGetCount(EdgeLine* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeLineDrag(EdgeLine* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int BlobsFindAt(Blobs* p0, int p1, int p2, int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern DraggingHandles EdgeEllipseHitTest(
		EdgeEllipse* p0,
		int p1,
		int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EdgeEllipseGetCount(EdgeEllipse* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeEllipseDrag(EdgeEllipse* p0, int p1, int p2);

	/// <summary>
	/// Point2D is passed by value here and in SnakeGaugeMovePoint, unlike the Point2D* parameters
	/// elsewhere, so the native side receives its own copy.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SnakeGaugeAddPoint(SnakeGauge* p0, Point2D p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SnakeGaugeMovePoint(SnakeGauge* p0, Point2D p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void KernelSetAll(Kernel* p0, double p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern PixelTypes BlobsFeatureType(Blobs* p0, Features p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern char* BlobsFeatureName(Blobs* p0, Features p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool BlobsFeatureBool(Blobs* p0, int p1, Features p2);

	/// <summary>
	/// BlobsFeatureInt and BlobsFeatureFloat return pointers rather than values. The number is read
	/// from native memory when the pointer is dereferenced, not when the call returns.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int* BlobsFeatureInt(Blobs* p0, int p1, Features p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern float* BlobsFeatureFloat(Blobs* p0, int p1, Features p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawItem(
		Blobs* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2,
		[MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawOutline(
		Blobs* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawBounds(Blobs* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawHoles(
		Blobs* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawCenter(Blobs* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsPaint(Blobs* p0, Image* p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsPaintMasked(
		Blobs* p0,
		Image* p1,
		int p2,
		[MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawAxes(
		Blobs* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawRuns(
		Blobs* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void BlobsDrawLabel(
		Blobs* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Features BlobsFeatureAt(Blobs* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool EngineGetInput(
		Engine* p0,
		AnyVariable* p1,
		int p2,
		AnyVariable* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool EngineGetOutput(
		Engine* p0,
		AnyVariable* p1,
		int p2,
		AnyVariable* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyVariable(AnyVariable* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void CharReaderDraw(
		CharReader* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void CharReaderDrawResults(
		CharReader* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void CharReaderDrawCell(
		CharReader* p0,
		int p1,
		int p2,
		int p3,
		int p4,
		int p5,
		int p6,
		[MarshalAs(UnmanagedType.U1)] bool p7,
		[MarshalAs(UnmanagedType.U1)] bool p8,
		[MarshalAs(UnmanagedType.U1)] bool p9);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void Code1DReaderDraw(
		Code1DReader* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2,
		[MarshalAs(UnmanagedType.U1)] bool p3,
		[MarshalAs(UnmanagedType.U1)] bool p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void Code2DReaderDraw(
		Code2DReader* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2,
		[MarshalAs(UnmanagedType.U1)] bool p3,
		[MarshalAs(UnmanagedType.U1)] bool p4);

	/// <summary>
	/// The int* and AnyVariable*** parameters are pointers the native code can write through, which
	/// lets it hand back a count and an array of variable pointers in one call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineListVariables(
		Engine* p0,
		int* p1,
		AnyVariable*** p2,
		int p3,
		parameterType p4,
		[MarshalAs(UnmanagedType.U1)] bool p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void NativeDelete(void* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ComparatorDraw(
		Comparator* p0,
		ROITypes p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeArcSet(
		EdgeArc* p0,
		Point2D* p1,
		double p2,
		double p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeArcDraw(
		EdgeArc* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern EdgePlot* ConstructEdgePlot(EdgePlot* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePlotSetRect(
		EdgePlot* p0,
		int p1,
		int p2,
		int p3,
		int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePlotDraw(EdgePlot* p0, EdgePoint* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePointMeasure(EdgePoint* p0, Image* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeEllipseSet(
		EdgeEllipse* p0,
		Point2D* p1,
		double p2,
		double p3,
		double p4,
		double p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeEllipseDraw(
		EdgeEllipse* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeLineSet(
		EdgeLine* p0,
		Point2D* p1,
		double p2,
		double p3,
		double p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeLineDraw(
		EdgeLine* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeMapSelect(EdgeMap* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePointSet(
		EdgePoint* p0,
		Point2D* p1,
		double p2,
		double p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EdgePointCount(
		EdgePoint* p0,
		Polarities p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Edge* EdgePointGetEdge(
		EdgePoint* p0,
		Edge* p1,
		int p2,
		Polarities p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgePointDraw(
		EdgePoint* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeRectangleSet(
		EdgeRectangle* p0,
		Point2D* p1,
		Point2D* p2,
		double p3,
		double p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EdgeRectangleDraw(
		EdgeRectangle* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	/// <summary>
	/// C float math routines, wrapped by floor and Log10 further down.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static float floorf(float p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static float log10f(float p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void GeometryDraw(
		Geometry* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2,
		int p3,
		[MarshalAs(UnmanagedType.U1)] bool p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void HistogramDraw(
		Histogram* p0,
		int p1,
		int p2,
		int p3,
		int p4,
		[MarshalAs(UnmanagedType.U1)] bool p5,
		int p6,
		int p7,
		int* p8,
		int p9);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* HistogramLabel(Histogram* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ImageDrawFrame(
		Image* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ProfileMeasure(Profile* p0, Image* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ProfileDraw(
		Profile* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void KernelResize(Kernel* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern double* KernelCoefficient(Kernel* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Pose* LocatorPose(Locator* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void LocatorDraw(
		Locator* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2,
		double p3,
		int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void RegionDraw(Region* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetShape(Morpho* p0, int p1, int p2, int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetSize(Morpho* p0, int p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetOperation(Morpho* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetIterations(Morpho* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetBorder(Morpho* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetMode(Morpho* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void MorphoSetKernel(Morpho* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineInsertOperation(Engine* p0, Operation* p1, int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool EngineRun(
		Engine* p0,
		int p1,
		int* p2,
		int* p3,
		[MarshalAs(UnmanagedType.U1)] bool p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineRemoveOperation(Engine* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool EngineSetArgument(
		Engine* p0,
		int p1,
		int p2,
		AnyVariable* p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int EngineArgumentCount(Engine* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineAddVariable(Engine* p0, AnyVariable* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineRemoveVariable(Engine* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void EngineClear(Engine* p0);

	/// <summary>
	/// Returns a pointer to native storage rather than a copy of the code, so a later dereference
	/// sees the value current at that time.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ErrorCodes* GetLastErrorCode();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Operation* ConstructOperation(Operation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void OperationDraw(
		Operation* p0,
		Engine* p1,
		int p2,
		[MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void OperationExecute(
		Operation* p0,
		Engine* p1,
		int p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void DestroyOperation(Operation* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PathDraw(
		Path* p0,
		int p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ProfileDrawPlot(
		Profile* p0,
		int p1,
		int p2,
		int p3,
		int p4,
		[MarshalAs(UnmanagedType.U1)] bool p5,
		int p6,
		int p7,
		int* p8,
		int p9);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern sbyte* ProfileLabel(Profile* p0, int p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void QuadSet(Quad* p0, int p1, int p2, int p3, int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void QuadDraw(
		Quad* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern RgbPixel* ConstructRgbPixel(RgbPixel* p0, int p1, int p2, int p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern Limits* ConstructLimits(
		Limits* p0,
		int p1,
		int p2,
		int p3,
		int p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void ShapeMatcherDraw(
		ShapeMatcher* p0,
		Limits* p1,
		int p2,
		[MarshalAs(UnmanagedType.U1)] bool p3,
		[MarshalAs(UnmanagedType.U1)] bool p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SiteDraw(
		Site* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SnakeGaugeDraw(
		SnakeGauge* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2,
		[MarshalAs(UnmanagedType.U1)] bool p3);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void SnakeGaugeDrawPoints(
		SnakeGauge* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void PointDraw(
		Point2D* p0,
		[MarshalAs(UnmanagedType.U1)] bool p1);

	/// <summary>
	/// C runtime startup queries and setters. InitializeCrt pairs each startup query with its
	/// setter: file mode, commit mode and thread locale mode.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static _crt_argv_mode _get_startup_argv_mode();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _set_fmode(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _get_startup_file_mode();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static char** _get_initial_wide_environment();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static HINSTANCE__* GetModuleHandleW(char* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _configure_wide_argv(_crt_argv_mode p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _get_startup_thread_locale_mode();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _configthreadlocale(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _get_startup_new_mode();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void _set_app_type(_crt_app_type p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _get_startup_commit_mode();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int* __p__commode();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int _seh_filter_exe(uint p0, _EXCEPTION_POINTERS* p1);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static int _set_new_mode(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* _getFiberPtrId();

	/// <summary>
	/// Runs C runtime exit processing without ending the process. ProcessExitCallback calls it only
	/// while bdl is set.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void _cexit();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void Sleep(uint p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void abort();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void __security_init_cookie();

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe extern static int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal extern static void terminate();

	/// <summary>
	/// Keeps the C library name wcschr, but the search itself is done by NativeFindWideChar.
	/// </summary>
	internal static unsafe char* wcschr(char* _String, [MarshalAs(UnmanagedType.U2)] char _C)
	{
		return NativeFindWideChar(_String, _C);
	}

	/// <summary>
	/// _N counts characters, so it is doubled to get bytes for memmove: 10 characters move 20
	/// bytes. Overlapping ranges are allowed because memmove handles overlap.
	/// </summary>
	internal static unsafe char* wmemmove(char* _S1, char* _S2, ulong _N)
	{
		return (char*)memmove(_S1, _S2, _N * 2uL);
	}

	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self)
	{
		__ExceptionPtrDestroy(self);
	}

	/// <summary>
	/// Copies _Rhs into self through __ExceptionPtrCopy and returns self so assignments can chain.
	/// </summary>
	[SpecialName]
	internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(self, _Rhs);
		return self;
	}

	/// <summary>
	/// Returns _Where unchanged and ignores _Size. No memory is allocated; the storage already has
	/// to exist.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong _Size, void* _Where)
	{
		return _Where;
	}

	internal static unsafe void delete(void* ptr, void* place)
	{
	}

	/// <summary>
	/// _Count counts 2-byte characters. A count of 0 returns _First1 at once without calling
	/// memmove, so neither pointer is touched in that case. Otherwise 3 characters move 6 bytes.
	/// </summary>
	internal static unsafe char* MoveWideChars(char* _First1, char* _First2, ulong _Count)
	{
		if (_Count == 0)
		{
			return _First1;
		}
		return (char*)memmove(_First1, _First2, _Count * 2uL);
	}

	/// <summary>
	/// Copies exactly one 2-byte character through ushort pointers.
	/// </summary>
	internal static unsafe void CopyWideChar(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	/// <summary>
	/// Byte version of MoveWideChars: _Count is already in bytes, and 0 returns _First1 without
	/// touching memory.
	/// </summary>
	internal static unsafe sbyte* MoveBytes(sbyte* _First1, sbyte* _First2, ulong _Count)
	{
		if (_Count == 0)
		{
			return _First1;
		}
		return (sbyte*)memmove(_First1, _First2, _Count);
	}

	internal static unsafe void CopyByte(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal static unsafe void DestroyContainerBase(std._Container_base0* self)
	{
	}

	internal static unsafe void DestroyIteratorBase(std._Iterator_base0* self, void* unused)
	{
	}

	internal static unsafe std._Container_base0* NullContainerBase(std._Iterator_base0* self)
	{
		return null;
	}

	/// <summary>
	/// Writes 0 into the first 8 bytes of self and ignores other, so after this call self no longer
	/// holds any earlier pointer.
	/// </summary>
	[SpecialName]
	internal static unsafe std._Container_base12* AssignContainerBase(std._Container_base12* self, std._Container_base12* other)
	{
		*(long*)self = 0L;
		return self;
	}

	/// <summary>
	/// Copies the first 8 bytes of _Parent into self only when _Parent is non-null. A null parent
	/// leaves self holding whatever it held before.
	/// </summary>
	internal static unsafe void InitIteratorFromContainer(std._Iterator_base12* self, std._Container_base12* _Parent)
	{
		if (_Parent != null)
		{
			*(long*)self = *(long*)_Parent;
		}
	}

	[SpecialName]
	internal static unsafe std.cc* AssignNoOp(std.cc* self, std.cc* other)
	{
		return self;
	}

	internal static unsafe std.NativeCopyable* PassThroughCe(std.NativeCopyable* self)
	{
		return self;
	}

	[SpecialName]
	internal static unsafe std.NativeCopyable* AssignPassThroughCe(std.NativeCopyable* self, std.NativeCopyable* other)
	{
		return self;
	}

	/// <summary>
	/// Returns A only when it is strictly greater, so ties return B. The float and double overloads
	/// follow the same rule. Because any comparison with NaN is false, Maximum(NaN, 1) gives 1 but
	/// Maximum(1, NaN) gives NaN.
	/// </summary>
	internal static int Maximum(int A, int B)
	{
		int result;
		if (A > B)
		{
			result = A;
		}
		else
		{
			result = B;
		}
		return result;
	}

	internal static float Maximum(float A, float B)
	{
		float result;
		if (A > B)
		{
			result = A;
		}
		else
		{
			result = B;
		}
		return result;
	}

	internal static double Maximum(double A, double B)
	{
		double result;
		if (A > B)
		{
			result = A;
		}
		else
		{
			result = B;
		}
		return result;
	}

	/// <summary>
	/// Mirrors Maximum with a strict less-than, so ties return B. A NaN in A yields B, while a NaN
	/// in B comes back as is. For doubles, Minimum(-0.0, 0.0) returns 0.0 because the two compare
	/// equal.
	/// </summary>
	internal static int Minimum(int A, int B)
	{
		int result;
		if (A < B)
		{
			result = A;
		}
		else
		{
			result = B;
		}
		return result;
	}

	internal static float Minimum(float A, float B)
	{
		float result;
		if (A < B)
		{
			result = A;
		}
		else
		{
			result = B;
		}
		return result;
	}

	internal static double Minimum(double A, double B)
	{
		double result;
		if (A < B)
		{
			result = A;
		}
		else
		{
			result = B;
		}
		return result;
	}

	/// <summary>
	/// Negates only when A &lt; 0, so -0.0 comes back as -0.0 and NaN passes through unchanged.
	/// Both 3.5 and -3.5 give 3.5.
	/// </summary>
	internal static double Absolute(double A)
	{
		double result;
		if (A < 0.0)
		{
			result = -A;
		}
		else
		{
			result = A;
		}
		return result;
	}

	/// <summary>
	/// A plain product, so very large inputs overflow to infinity: 1e200 squared is
	/// PositiveInfinity.
	/// </summary>
	internal static double Square(double A)
	{
		return A * A;
	}

	/// <summary>
	/// Math.Sqrt returns NaN for a negative argument instead of throwing: SquareRoot(-4) is NaN.
	/// </summary>
	internal static double SquareRoot(double A)
	{
		return Math.Sqrt(A);
	}

	internal static unsafe void HonorArgument(
		char* Text,
		int ArgBeg,
		int ArgEnd)
	{
	}

	internal static unsafe void AssignProperty(
		char* Text,
		int InstanceBeg,
		int InstanceEnd,
		int MemberBeg,
		int MemberEnd)
	{
	}

	internal static unsafe void ReleaseMapNode(std.LargeRecord* self)
	{
		bjp((std.cp*)self);
	}

	internal static unsafe void ReleaseEjNode(std.ej* self)
	{
	}

	internal static unsafe void ReleaseEkNode(std.ek* self)
	{
	}

	internal static unsafe void ReleaseEnNode(std.en* self)
	{
	}

	internal static unsafe void ReleaseEoNode(std.eo* self)
	{
	}

	internal static unsafe void ReleaseErNode(std.er* self)
	{
	}

	internal static unsafe void ReleaseEsNode(std.es* self)
	{
	}

	internal static unsafe void ReleaseEtNode(std.Record24* self)
	{
		bky(self);
	}

	/// <summary>
	/// The first 8 bytes of self hold a node pointer, which InitBcFromNode stores there. The value
	/// starts 16 bytes into that node, so a node at 4096 yields 4112. GetBcValueSlot,
	/// GetBbValueSlot, GetValueFromAz and GetValueFromBa use the same +16 offset, so a change to
	/// the node layout has to reach all of them.
	/// </summary>
	internal static unsafe std.UnsafeRecord40* GetValueFromBc(std.bc* self)
	{
		return (std.UnsafeRecord40*)(*(long*)self + 16L);
	}

	/// <summary>
	/// Writes 0 into the first 4 bytes as a float. _Hasharg and _Keyeqarg arrive by value and are
	/// not stored.
	/// </summary>
	internal static unsafe std.ew* InitFloatHashNode(std.ew* self, std.at _Hasharg, std.ar _Keyeqarg)
	{
		*(float*)self = 0f;
		return self;
	}

	internal static unsafe std.ex* PassThroughEx(std.ex* self)
	{
		return self;
	}

	internal static unsafe void ReleaseErBxty(std.er._Bxty* self)
	{
	}

	internal static unsafe void ReleaseEsBxty(std.es._Bxty* self)
	{
	}

	/// <summary>
	/// Returns source, not self, unlike the Assign helpers that return self.
	/// </summary>
	internal static unsafe std.ey* AssignEy(std.ey* self, std.ey* source, std._Nil unused)
	{
		return source;
	}

	internal static unsafe std.ey* CastEkToEy(std.ek* self)
	{
		return (std.ey*)self;
	}

	internal static unsafe std.ey* CastToEyFromEk(std.ek* self)
	{
		return (std.ey*)self;
	}

	/// <summary>
	/// Passes the pointer stored in the first 8 bytes of self to bil with a count of 1 and an
	/// element size of 56. ReleaseFhNode does the same, and 56 is also the element size given to
	/// bik in AllocateFxGe and AllocateFxGk.
	/// </summary>
	internal static unsafe void ReleaseFdNode(std.fd* self)
	{
		bil((void*)*(long*)self, 1uL, 56uL);
	}

	internal static unsafe std.UnsafeRecord40* PassThroughEu(std.UnsafeRecord40* _Val)
	{
		return _Val;
	}

	internal static unsafe std.UnsafeRecord40* GetBcValueSlot(std.bc* self)
	{
		return (std.UnsafeRecord40*)(*(long*)self + 16L);
	}

	internal static unsafe void ReleaseFhNode(std.fh* self)
	{
		bil((void*)*(long*)self, 1uL, 56uL);
	}

	internal static unsafe void ReleaseEvNode(std.ev* self)
	{
		bmr(self);
	}

	internal static unsafe float* CastCpToFloatPtr(std.cp* self)
	{
		return (float*)self;
	}

	/// <summary>
	/// bil receives the element count and the element size separately. The size is 2 here and in
	/// AssignFrChars for wide characters, 1 in the byte variants, 8 in the az variants and 56 in
	/// the fx variants.
	/// </summary>
	internal static unsafe void AssignFnChars(std.fn* self, char* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 2uL);
	}

	internal static unsafe std.er._Bxty* CastEjToErBxty(std.ej* self)
	{
		return (std.er._Bxty*)self;
	}

	internal static unsafe std.er* CastEjToEr(std.ej* self)
	{
		return (std.er*)self;
	}

	internal static unsafe std.fn* CastEjToFn(std.ej* self)
	{
		return (std.fn*)self;
	}

	internal static unsafe std.ey* CastEoToEy(std.eo* self)
	{
		return (std.ey*)self;
	}

	internal static unsafe std.ey* CastToEyFromEo(std.eo* self)
	{
		return (std.ey*)self;
	}

	internal static unsafe std.fq* AssignFq(std.fq* self, std.fq* _Al)
	{
		return self;
	}

	internal static unsafe void AssignEyBytes(std.ey* self, sbyte* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 1uL);
	}

	internal static unsafe std.es._Bxty* CastEkToEsBxty(std.ek* self)
	{
		return (std.es._Bxty*)self;
	}

	internal static unsafe std.es* CastEkToEs(std.ek* self)
	{
		return (std.es*)self;
	}

	internal static unsafe std.es* CastToEsFromEk(std.ek* self)
	{
		return (std.es*)self;
	}

	internal static unsafe void AssignFuAz(std.fu* self, std.az* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 8uL);
	}

	internal static unsafe std.az** GetFwAzPointer(std.fw* self)
	{
		return (std.az**)self;
	}

	internal static unsafe std.fu* CastFwToFu(std.fw* self)
	{
		return (std.fu*)self;
	}

	internal static unsafe void ReleaseFwNode(std.fw* self)
	{
	}

	internal static unsafe void ReleaseEtRange(std.Record24* self, std.az* _First, std.az* _Last)
	{
	}

	internal static unsafe std.UnsafeRecord40* GetBbValueSlot(std.bb* self)
	{
		return (std.UnsafeRecord40*)(*(long*)self + 16L);
	}

	internal static unsafe std.fx** GetFhFxPointer(std.fh* self)
	{
		return (std.fx**)self;
	}

	internal static unsafe void ReleaseFhNodeWithPtr(std.fh* self, std.fx* _Pnode)
	{
		bil(_Pnode, 1uL, 56uL);
	}

	internal static unsafe float* CastEwToFloatPtr(std.ew* self)
	{
		return (float*)self;
	}

	internal static unsafe std.er* CastEnToEr(std.en* self)
	{
		return (std.er*)self;
	}

	internal static unsafe std.fn* CastEnToFn(std.en* self)
	{
		return (std.fn*)self;
	}

	internal static unsafe std.er* CastToErFromEj(std.ej* self)
	{
		return (std.er*)self;
	}

	internal static unsafe std.fn* CastToFnFromEj(std.ej* self)
	{
		return (std.fn*)self;
	}

	internal static unsafe std.es* CastEoToEs(std.eo* self)
	{
		return (std.es*)self;
	}

	internal static unsafe std.es* CastToEsFromEo(std.eo* self)
	{
		return (std.es*)self;
	}

	/// <summary>
	/// Fixed limit equal to long.MaxValue - 1. self is not read.
	/// </summary>
	internal static unsafe ulong MaxSizeCq(std.cq* self)
	{
		return 9223372036854775806uL;
	}

	/// <summary>
	/// Fixed limit equal to ulong.MaxValue - 1. self is not read.
	/// </summary>
	internal static unsafe ulong MaxSizeCd(std.cd* self)
	{
		return 18446744073709551614uL;
	}

	internal static unsafe void AssignFrChars(std.fr* self, char* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 2uL);
	}

	[SpecialName]
	internal static unsafe std.fr* AssignFr(std.fr* self, std.fr* other)
	{
		return self;
	}

	internal static unsafe void AssignFqBytes(std.fq* self, sbyte* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 1uL);
	}

	[SpecialName]
	internal static unsafe std.fq* AssignFq2(std.fq* self, std.fq* other)
	{
		return self;
	}

	internal static unsafe std.fu* CastGaToFu(std.ga* self)
	{
		return (std.fu*)self;
	}

	internal static unsafe std.gb* CastFwToGb(std.fw* self)
	{
		return (std.gb*)self;
	}

	/// <summary>
	/// Passes every argument to boo, which receives result, and then returns that same result
	/// pointer so the caller can use it directly.
	/// </summary>
	internal static unsafe std.gc* CopyFillEt(std.Record24* self, std.gc* result, std.aw _Where, ulong _Count, std.az* _Val)
	{
		boo(self, result, _Where, _Count, _Val);
		return result;
	}

	/// <summary>
	/// 2305843009213693951 is ulong.MaxValue / 8, rounded down. The same 8 is the element size bil
	/// and bik receive in the az helpers, and several other MaxSize helpers return this value.
	/// </summary>
	internal static unsafe ulong MaxSizeEt(std.Record24* self)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Copies only the first 8 bytes of self into result.
	/// </summary>
	internal static unsafe std.gc* CopyEt(std.Record24* self, std.gc* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe void AssignFfAz(std.ff* self, std.az* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 8uL);
	}

	internal static unsafe void ReleaseGeNodes(std.ge* self, std.fx* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 56uL);
	}

	internal static unsafe std.gd* CastFhToGd(std.fh* self)
	{
		return (std.gd*)self;
	}

	internal static unsafe std.ge* CastFhToGe(std.fh* self)
	{
		return (std.ge*)self;
	}

	internal static unsafe std.fx** GetFxPointer(std.fx* _Pnode)
	{
		return (std.fx**)_Pnode;
	}

	internal static unsafe std.az* CopyEv(std.ev* self, std.az* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe std.gh* CastGgToGh(std.gg* self)
	{
		return (std.gh*)self;
	}

	internal static unsafe float* CastGhToFloatPtr(std.gh* self)
	{
		return (float*)self;
	}

	internal static unsafe std.er* CastToErFromEn(std.en* self)
	{
		return (std.er*)self;
	}

	internal static unsafe std.fn* CastToFnFromEn(std.en* self)
	{
		return (std.fn*)self;
	}

	/// <summary>
	/// Fixed limit equal to long.MaxValue. Both arguments are ignored.
	/// </summary>
	internal static unsafe ulong MaxSizeFn(std.fn* self, std._Nil unused)
	{
		return 9223372036854775807uL;
	}

	/// <summary>
	/// bik receives the count in characters and the element size 2 separately, so the
	/// multiplication into bytes is left to bik. The byte, az and fx allocators below pass 1, 8 and
	/// 56 in the same position.
	/// </summary>
	internal static unsafe char* AllocateChars(std.fn* self, ulong _Count)
	{
		return (char*)bik(_Count, 2uL, true);
	}

	internal static unsafe ulong MaxSizeEy(std.ey* self, std._Nil unused)
	{
		return ulong.MaxValue;
	}

	internal static unsafe sbyte* AllocateBytes(std.ey* self, ulong _Count)
	{
		return (sbyte*)bik(_Count, 1uL, true);
	}

	internal static unsafe std.gb* CastGaToGb(std.ga* self)
	{
		return (std.gb*)self;
	}

	/// <summary>
	/// Stores _Parg as a raw 8-byte value. _Pvector is accepted but not stored.
	/// </summary>
	internal static unsafe std.gc* InitGcFromAz(std.gc* self, std.az* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe ulong MaxSizeFu(std.fu* self, std._Nil unused)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe std.az* AllocateAz(std.fu* self, ulong _Count)
	{
		return (std.az*)bik(_Count, 8uL, true);
	}

	internal static unsafe std.az** GetFwAzPointerAlt(std.fw* self)
	{
		return (std.az**)self;
	}

	internal static unsafe std.fu* CastToFuFromFw(std.fw* self)
	{
		return (std.fu*)self;
	}

	internal static unsafe void ReleaseGiRange(std.gi* self, std.az* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 8uL);
	}

	internal static unsafe std.gd* CastGjToGd(std.gj* self)
	{
		return (std.gd*)self;
	}

	internal static unsafe std.ge* CastGjToGe(std.gj* self)
	{
		return (std.ge*)self;
	}

	internal static unsafe std.az* InitAzFromNode(std.az* self, std.fx* _Pnode, std.gd* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe std.fx** GetFxPointerAlt(std.fx* _Pnode)
	{
		return (std.fx**)_Pnode;
	}

	internal static unsafe void ReleaseGkNodes(std.gk* self, std.fx* _Ptr, ulong _Count)
	{
		bil(_Ptr, _Count, 56uL);
	}

	internal static unsafe ulong MaxSizeFr(std.fr* _Al)
	{
		return 9223372036854775807uL;
	}

	internal static unsafe ulong MaxSizeFq(std.fq* _Al)
	{
		return ulong.MaxValue;
	}

	internal static unsafe char* AllocateWideChars(std.fr* self, ulong _Count)
	{
		return (char*)bik(_Count, 2uL, true);
	}

	internal static unsafe sbyte* AllocateFqBytes(std.fq* self, ulong _Count)
	{
		return (sbyte*)bik(_Count, 1uL, true);
	}

	internal static unsafe std.fu* CastToFuFromGa(std.ga* self)
	{
		return (std.fu*)self;
	}

	internal static unsafe std.aw* InitAwFromAz(std.aw* self, std.az* _Parg, std._Container_base0* _Pvector)
	{
		*(long*)self = (long)_Parg;
		return self;
	}

	internal static unsafe ulong MaxSizeFf(std.ff* _Al)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe std.gb* CastFwToGbAlt(std.fw* self)
	{
		return (std.gb*)self;
	}

	internal static unsafe void NoOpEtRange(std.Record24* self, std.az* first, std.az* last)
	{
	}

	internal static unsafe std.az* AllocateAzFf(std.ff* self, ulong _Count)
	{
		return (std.az*)bik(_Count, 8uL, true);
	}

	internal static unsafe std.ba* InitBaFromNode(std.ba* self, std.fx* _Pnode, std.gd* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe ulong MaxSizeFrAlt(std.fr* self)
	{
		return 9223372036854775807uL;
	}

	internal static unsafe ulong MaxSizeFqAlt(std.fq* self)
	{
		return ulong.MaxValue;
	}

	internal static unsafe std.gb* CastGaToGbAlt(std.ga* self)
	{
		return (std.gb*)self;
	}

	/// <summary>
	/// _Off counts 8-byte elements: an offset of 3 adds 24 bytes to the stored pointer and -2
	/// subtracts 16. AdvanceAw steps the same way.
	/// </summary>
	internal static unsafe std.gc* AdvanceGc(std.gc* self, long _Off)
	{
		*(long*)self = *(long*)self + _Off * 8L;
		return self;
	}

	internal static unsafe std.az* AllocateAzGi(std.gi* self, ulong _Count)
	{
		return (std.az*)bik(_Count, 8uL, true);
	}

	internal static unsafe std.aw* AdvanceAw(std.aw* self, long _Off)
	{
		*(long*)self = *(long*)self + _Off * 8L;
		return self;
	}

	internal static void DoNothingA()
	{
	}

	internal static void DoNothingB()
	{
	}

	/// <summary>
	/// Reinterprets self as std.cp, lets bru fill result, and returns result.
	/// </summary>
	internal static unsafe std.SmallRecord* CopyConstructGs(std.LargeRecord* self, std.SmallRecord* result, std.Record40* _Val)
	{
		bru((std.cp*)self, result, _Val);
		return result;
	}

	internal static unsafe std.cq* ReturnCq(std.cq* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.SmallRecord* CopyKeyvalGs(std.LargeRecord* self, std.SmallRecord* result, std.cq* _Keyval)
	{
		brv(self, result, _Keyval);
		return result;
	}

	internal static unsafe std.ey* ReturnEy(std.ey* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ff* ReturnFf(std.ff* self, std.ex* _Right)
	{
		return self;
	}

	/// <summary>
	/// Copies the float at value into the first 4 bytes of self. value is dereferenced, so it
	/// cannot be null. The tag, hasher and key-equality arguments are not stored.
	/// </summary>
	internal static unsafe std.gg* InitGgFromArgs(std.gg* self, std._One_then_variadic_args_t tag, std.at* hasher, std._One_then_variadic_args_t* innerTag, std.ar* keyEq, float* value)
	{
		*(float*)self = *value;
		return self;
	}

	internal static unsafe std.ey* AssignEyFq(std.ey* self, std.fq* _Right)
	{
		return self;
	}

	internal static unsafe char** ReturnWidePtrPtr(char** _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpFnWide(std.fn* self, char** _Ptr)
	{
	}

	internal static unsafe char* ReturnWidePtr(char* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe std.cq* ReturnCqAlt(std.cq* _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte** ReturnBytePtrPtr(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpEyNarrow(std.ey* self, sbyte** _Ptr)
	{
	}

	internal static unsafe sbyte* ReturnBytePtr(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Copies the 8-byte pointer in *source into *_Ptr only when _Ptr is non-null. source is
	/// dereferenced only in that case, so a null _Ptr leaves everything untouched. The Fn, Fq, Fr,
	/// Ge and Gk pointer variants below follow the same rule.
	/// </summary>
	internal static unsafe void AssignEyPtrs(std.ey* self, sbyte** _Ptr, sbyte** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.UnsafeRecord40* ReturnEu(std.UnsafeRecord40* _Val)
	{
		return _Val;
	}

	internal static unsafe void AssignFnPtrs(std.fn* self, char** _Ptr, char** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.fn* ReturnFn(std.fn* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpAzRange(std.az* _First, std.az* _Last, std.fu* _Al)
	{
	}

	internal static unsafe std.fx** ReturnFxPtrPtr(std.fx** _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpGeFx(std.ge* self, std.fx** _Ptr)
	{
	}

	/// <summary>
	/// Reinterprets self as std.fu and calls bww with two tag locals whose contents are not set
	/// here. The result is whatever bww returns. MoveRangeAz and CopyRangeAzAl make the same call
	/// with a caller-supplied std.fu.
	/// </summary>
	internal static unsafe std.az* FindAzRange(std.Record24* self, std.az* _First, std.az* _Last, std.az* _Ptr)
	{
		std._Any_tag anyTag;
		std._General_ptr_iterator_tag ptrTag;
		return bww(_First, _Last, _Ptr, (std.fu*)self, ptrTag, anyTag);
	}

	internal static unsafe std.az* ReturnAz(std.az* _Val)
	{
		return _Val;
	}

	internal static unsafe std.az* ReturnAzAlt(std.az* _Val)
	{
		return _Val;
	}

	internal static unsafe ulong MaxSizeFfAlt(int unused, std.ff* _Al)
	{
		return 2305843009213693951uL;
	}

	/// <summary>
	/// Hands the range start, count, value pointer and std.fu to bsz together with a tag local that
	/// is not set here.
	/// </summary>
	internal static unsafe void FillAzRange(std.az* _First, ulong _Count, std.az* _Pval, std.fu* _Al)
	{
		std.ay _Tag;
		bsz(_First, _Count, _Pval, _Al, _Tag);
	}

	internal static unsafe ulong MaxSizeFfAlt2(std.ff* self, std._Nil unused)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe std.fn* PassThroughFn(std.fn* self)
	{
		return self;
	}

	internal static unsafe std.fr* PassThroughFr(std.fr* self)
	{
		return self;
	}

	internal static unsafe ulong MaxSizeGi(std.gi* _Al)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe std.er._Bxty* ReturnErBxty(std.er._Bxty* self)
	{
		return self;
	}

	internal static unsafe std.es._Bxty* ReturnEsBxty(std.es._Bxty* self)
	{
		return self;
	}

	/// <summary>
	/// Orders two wide-character ranges by their shared prefix first and their lengths second,
	/// returning a negative, zero or positive int.
	/// </summary>
	internal static unsafe int CompareWideRanges(char* _Left, ulong _Left_size, char* _Right, ulong _Right_size)
	{
		// The shorter of the two sizes; for sizes 2 and 3 this is 2.
		ulong prefixLength;
		if (_Left_size < _Right_size)
		{
			prefixLength = _Left_size;
		}
		else
		{
			prefixLength = _Right_size;
		}
		// bhw compares only the shared prefix length, so neither range is read past its own size.
		// Any nonzero result is returned as is.
		int prefixOrder = bhw(_Left, _Right, prefixLength);
		if (prefixOrder != 0)
		{
			return prefixOrder;
		}
		// With equal prefixes, the longer range sorts after the shorter. "ab" against "abc"
		// returns -1, "abc" against "ab" returns 1, and two equal 2-character ranges return 0.
		if (_Left_size >= _Right_size)
		{
			if (_Left_size <= _Right_size)
			{
				return 0;
			}
			return 1;
		}
		return -1;
	}

	internal static unsafe ulong MaxSizeGiAlt(std.gi* self)
	{
		return 2305843009213693951uL;
	}

	internal static unsafe parameterType* ReturnParameter(parameterType* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.Record40* ReturnCo(std.Record40* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ey* ReturnEyAlt(std.ey* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ex* ReturnEx(std.ex* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.gi* PassThroughGi(std.gi* self, std.ex* other)
	{
		return self;
	}

	internal static unsafe std.at* ReturnAt(std.at* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std._One_then_variadic_args_t* ReturnOneThenVariadic(std._One_then_variadic_args_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ar* ReturnAr(std.ar* _Arg)
	{
		return _Arg;
	}

	internal static unsafe float* ReturnFloatPtr(float* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Same as InitGgFromArgs without the hasher: copies the float at value into the first 4 bytes
	/// of self, and value must be non-null.
	/// </summary>
	internal static unsafe std.gh* InitGhFromArgs(std.gh* self, std._One_then_variadic_args_t tag, std.ar* keyEq, float* value)
	{
		*(float*)self = *value;
		return self;
	}

	internal static unsafe std.fq* ReturnFq(std.fq* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void NoOpFrWide(std.fr* _Al, char** _Ptr)
	{
	}

	internal static unsafe void NoOpFqNarrow(std.fq* _Al, sbyte** _Ptr)
	{
	}

	internal static unsafe sbyte** ReturnBytePtrPtrAlt(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignFqPtrs(std.fq* _Al, sbyte** _Ptr, sbyte** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.ff* ReturnFf(std.ff* _Arg)
	{
		return _Arg;
	}

	internal static unsafe char** ReturnWidePtrPtrAlt(char** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignFrPtrs(std.fr* _Al, char** _Ptr, char** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.fn* ReturnFnAlt(std.fn* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void ReleaseRange(std.az* _First, std.az* _Last, std.fu* _Al, std.ay tag)
	{
	}

	internal static unsafe void NoOpGkPtr(std.gk* _Al, std.fx** _Ptr)
	{
	}

	internal static unsafe std.az* MoveRangeAz(std.az* _First, std.az* _Last, std.az* _Dest, std.fu* _Al)
	{
		std._Any_tag anyTag;
		std._General_ptr_iterator_tag ptrTag;
		return bww(_First, _Last, _Dest, _Al, ptrTag, anyTag);
	}

	internal static unsafe std.az* ReturnAzSource(std.az* _Src)
	{
		return _Src;
	}

	internal static unsafe std._Trivially_copyable_ptr_iterator_tag* ReturnTagPtr(std._Trivially_copyable_ptr_iterator_tag* self, std.az** first, std.az** last)
	{
		return self;
	}

	/// <summary>
	/// Compares the stored pointers only, not what they point to. IsEqualBa and IsNotEqualBa work
	/// the same way.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqualBb(std.bb* self, std.bb* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	/// <summary>
	/// Calls bti on self with two zero offsets and returns its result.
	/// </summary>
	internal static unsafe std.fx* GetFxFromFh(std.fh* self)
	{
		return bti(self, 0L, 0L);
	}

	/// <summary>
	/// Lets btm fill result from _Keyval and returns result.
	/// </summary>
	internal static unsafe std.bc* CopyKeyvalCp(std.cp* self, std.bc* result, std.cq* _Keyval)
	{
		btm(self, result, _Keyval);
		return result;
	}

	internal static unsafe std.fn* PassThroughFn(std.fn* self, std.fn* _Right)
	{
		return self;
	}

	internal static unsafe std.ey* ReturnEyRhs(std.ey* self, std.ey* _Right)
	{
		return self;
	}

	internal static unsafe std.bc* CopyEvToBc(std.ev* self, std.bc* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe std.UnsafeRecord40* GetValueFromAz(std.az* self)
	{
		return (std.UnsafeRecord40*)(*(long*)self + 16L);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsNotEqualBa(std.ba* self, std.ba* _Right)
	{
		return *(long*)self != *(long*)_Right;
	}

	internal static unsafe std.bc* InitBcFromNode(std.bc* self, std.fx* _Pnode, std.gd* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe std.fx* AllocateFxGe(std.ge* self, ulong _Count)
	{
		return (std.fx*)bik(_Count, 56uL, true);
	}

	/// <summary>
	/// Returns true when brm returns nonzero. bug and IsEqualCq below use the opposite test and
	/// return true when brm returns 0, so the three cannot be swapped without inverting the result.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool KeysEqualEw(std.ew* self, std.cq* _Keyval1, std.cq* _Keyval2)
	{
		return brm(_Keyval1, _Keyval2) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqualBa(std.ba* self, std.ba* _Right)
	{
		return *(long*)self == *(long*)_Right;
	}

	internal static unsafe std.UnsafeRecord40* GetValueFromBa(std.ba* self)
	{
		return (std.UnsafeRecord40*)(*(long*)self + 16L);
	}

	internal static unsafe std.bb* InitBbFromNode(std.bb* self, std.fx* _Pnode, std.gd* _Plist)
	{
		*(long*)self = (long)_Pnode;
		return self;
	}

	internal static unsafe std.fx* AllocateFxGk(std.gk* self, ulong _Count)
	{
		return (std.fx*)bik(_Count, 56uL, true);
	}

	internal static unsafe std.ar* CastEwToAr(std.ew* self)
	{
		return (std.ar*)self;
	}

	/// <summary>
	/// Reinterprets self as std.at and returns the value buk computes for _Keyval.
	/// </summary>
	internal static unsafe ulong HashKeyEw(std.ew* self, std.cq* _Keyval)
	{
		return buk((std.at*)self, _Keyval);
	}

	/// <summary>
	/// True exactly when brm returns 0.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool bug(std.ar* self, std.cq* _Left, std.cq* _Right)
	{
		return brm(_Left, _Right) == 0;
	}

	/// <summary>
	/// Indexes 8-byte elements from the base pointer held in the first 8 bytes of self: position 3
	/// on a base of 4096 gives 4120.
	/// </summary>
	internal static unsafe std.az* buh(std.Record24* self, ulong _Pos)
	{
		return (std.az*)((long)(_Pos * 8uL) + *(long*)self);
	}

	internal static unsafe std.gd* CastToGdFromFh(std.fh* self)
	{
		return (std.gd*)self;
	}

	internal static unsafe std.gh* CastToGhFromGg(std.gg* self)
	{
		return (std.gh*)self;
	}

	internal static unsafe std.ar* CastGhToAr(std.gh* self)
	{
		return (std.ar*)self;
	}

	internal static unsafe std.at* CastEwToAt(std.ew* self)
	{
		return (std.at*)self;
	}

	internal static unsafe std.gd* CastToGdFromGj(std.gj* self)
	{
		return (std.gd*)self;
	}

	internal static unsafe std.at* CastGgToAt(std.gg* self)
	{
		return (std.at*)self;
	}

	internal static unsafe std.az* ReturnAzPtr(std.az* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Stores the pointer value itself, not a copy of what it points to. SetGzFromCq writes the
	/// same slot, and GetCqFromGz reads it back.
	/// </summary>
	internal static unsafe std.TinyRecord* InitGzFromCq(std.TinyRecord* self, std.cq* value)
	{
		*(long*)self = (long)value;
		return self;
	}

	internal static unsafe std.NativeCopyable* ReturnCe(std.NativeCopyable* self)
	{
		return self;
	}

	internal static unsafe void NoOpFrPtrs(std.fr* self, char** _Ptr)
	{
	}

	internal static unsafe void NoOpFqPtrs(std.fq* self, sbyte** _Ptr)
	{
	}

	internal static unsafe void AssignFqPtrsAlt(std.fq* self, sbyte** _Ptr, sbyte** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.fu* ReturnFu(std.fu* self, std.ff* _Right)
	{
		return self;
	}

	internal static unsafe void AssignFrPtrsAlt(std.fr* self, char** _Ptr, char** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe void NoOpFuAz(std.fu* self, std.az* _Ptr)
	{
	}

	internal static unsafe void NoOpGkFxPtrs(std.gk* self, std.fx** _Ptr)
	{
	}

	internal static unsafe std.az* CopyRangeAzAl(std.az* _First, std.az* _Last, std.az* _Dest, std.fu* _Al)
	{
		std._Any_tag anyTag;
		std._General_ptr_iterator_tag ptrTag;
		return bww(_First, _Last, _Dest, _Al, ptrTag, anyTag);
	}

	internal static unsafe std.az** StoreAzPointer(std.az** _Dest, std.az* _Src)
	{
		*(long*)_Dest = (long)_Src;
		return _Dest;
	}

	internal static unsafe void AssignGeFxPtrs(std.ge* self, std.fx** _Ptr, std.fx** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	internal static unsafe std.cq* CastEuToCq(std.UnsafeRecord40* _Val)
	{
		return (std.cq*)_Val;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsEqualCq(std.cq* _Left, std.cq* _Right)
	{
		return brm(_Left, _Right) == 0;
	}

	[SpecialName]
	internal static unsafe std.ff* AssignFf(std.ff* self, std.ff* _Right)
	{
		return self;
	}

	/// <summary>
	/// Clears the stored pointer to 0. ZeroBa does the same for std.ba.
	/// </summary>
	internal static unsafe std.az* ZeroAzPointer(std.az* self)
	{
		*(long*)self = 0L;
		return self;
	}

	[SpecialName]
	internal static unsafe std.gi* AssignGi(std.gi* self, std.gi* other)
	{
		return self;
	}

	internal static unsafe std.fx* GetFxFromBa(std.ba* self)
	{
		return (std.fx*)*(long*)self;
	}

	internal static unsafe std.ba* ZeroBa(std.ba* self)
	{
		*(long*)self = 0L;
		return self;
	}

	internal static unsafe float ReadFloat(std.cp* self)
	{
		return *(float*)self;
	}

	internal static unsafe std.az* CopyBcToAz(std.bc* self, std.az* result)
	{
		*(long*)result = *(long*)self;
		return result;
	}

	internal static unsafe float* CastCpToFloatPtrAlt(std.cp* self)
	{
		return (float*)self;
	}

	internal static unsafe float* CastEwToFloatPtr2(std.ew* self)
	{
		return (float*)self;
	}

	internal static unsafe float* CastGhToFloatPtr2(std.gh* self)
	{
		return (float*)self;
	}

	internal static unsafe std.UnsafeRecord40* ReturnEuArg(std.UnsafeRecord40* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.TinyRecord* SetGzFromCq(std.TinyRecord* self, std.cq* _This_arg)
	{
		*(long*)self = (long)_This_arg;
		return self;
	}

	internal static unsafe std.piecewise_construct_t* ReturnPiecewise(std.piecewise_construct_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.TinyRecord* ReturnGz(std.TinyRecord* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeCopyable* ReturnCeAlt(std.NativeCopyable* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.bc* ReturnBc(std.bc* _Arg)
	{
		return _Arg;
	}

	internal static unsafe bool* ReturnBoolPtr(bool* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ge* PassThroughGe(std.ge* self, std.ex* _Right)
	{
		return self;
	}

	internal static unsafe void NoOpFfAz(std.ff* _Al, std.az* _Ptr)
	{
	}

	internal static unsafe std._Any_tag* ReturnAnyTagPtr(std._Any_tag* self, std.ay* other)
	{
		return self;
	}

	internal static unsafe std.az* ReturnAzArg(std.az* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.fx** ReturnFxPtrPtrAlt(std.fx** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignGkFxPtrs(std.gk* _Al, std.fx** _Ptr, std.fx** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	/// <summary>
	/// 329406144173384850 is ulong.MaxValue / 56, rounded down. MaxSizeGe, MaxSizeGk and
	/// MaxSizeGkAlt return the same value, and 56 is the element size used with bik and bil in the
	/// fx helpers.
	/// </summary>
	internal static unsafe ulong MaxSizeEv(std.ev* self)
	{
		return 329406144173384850uL;
	}

	internal static unsafe ulong MaxSizeGe(std.ge* self, std._Nil unused)
	{
		return 329406144173384850uL;
	}

	internal static unsafe std.ge* CastToGeFromFh(std.fh* self)
	{
		return (std.ge*)self;
	}

	internal static unsafe std.ge* CastToGeFromGj(std.gj* self)
	{
		return (std.ge*)self;
	}

	internal static unsafe ulong MaxSizeGk(std.gk* _Al)
	{
		return 329406144173384850uL;
	}

	internal static unsafe ulong MaxSizeGkAlt(std.gk* self)
	{
		return 329406144173384850uL;
	}

	internal static unsafe std.az* ReturnAzThird(std.az* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.bc* ReturnBcAlt(std.bc* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeCopyable* PassThroughCeExact(std.NativeCopyable* self, std._Exact_args_t tag)
	{
		return self;
	}

	internal static unsafe std.ha* InitHaFromCq(std.ha* self, std.cq* _Arg)
	{
		*(long*)self = (long)_Arg;
		return self;
	}

	internal static unsafe std.gk* PassThroughGk(std.gk* self, std.ex* other)
	{
		return self;
	}

	internal static unsafe void NoOpFfGdTag(std.ff* allocator, std.az* _Ptr, std.bd tag)
	{
	}

	internal static unsafe void AssignGkFxPtrsAlt(std.gk* self, std.fx** _Ptr, std.fx** source)
	{
		if (_Ptr != null)
		{
			*(long*)_Ptr = *(long*)source;
		}
	}

	/// <summary>
	/// byb runs only when _Ptr is non-null. AssignGkCo and AssignGkCoAlt follow the same rule.
	/// </summary>
	internal static unsafe void AssignGeCo(std.ge* self, std.UnsafeRecord40* _Ptr, std.Record40* value)
	{
		if (_Ptr != null)
		{
			byb(_Ptr, value);
		}
	}

	internal static unsafe std.az* ReturnAzFourth(std.az* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignGkCo(std.gk* _Al, std.UnsafeRecord40* _Ptr, std.Record40* value)
	{
		if (_Ptr != null)
		{
			byb(_Ptr, value);
		}
	}

	/// <summary>
	/// Reinterprets self from std.ge to std.gk and hands the element slot and construction
	/// arguments to byc.
	/// </summary>
	internal static unsafe void ConstructGkElement(std.ge* self, std.UnsafeRecord40* _Ptr, std.piecewise_construct_t* piecewise, std.TinyRecord* keyArgs, std.NativeCopyable* valueArgs)
	{
		byc((std.gk*)self, _Ptr, piecewise, keyArgs, valueArgs);
	}

	internal static unsafe void AssignGkCoAlt(std.gk* self, std.UnsafeRecord40* _Ptr, std.Record40* value)
	{
		if (_Ptr != null)
		{
			byb(_Ptr, value);
		}
	}

	internal static unsafe void ConstructGkElementAlloc(std.gk* _Al, std.UnsafeRecord40* _Ptr, std.piecewise_construct_t* piecewise, std.TinyRecord* keyArgs, std.NativeCopyable* valueArgs)
	{
		byc(_Al, _Ptr, piecewise, keyArgs, valueArgs);
	}

	internal static unsafe parameterType* ReturnParameterAlt(parameterType* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.TinyRecord* ReturnGzArg(std.TinyRecord* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.cq* GetCqFromGz(std.TinyRecord* _Tuple)
	{
		return (std.cq*)*(long*)_Tuple;
	}

	internal static unsafe std.cq* ReturnCqArg(std.cq* _Arg)
	{
		return _Arg;
	}

	internal static unsafe RgbPixel* ReturnRgbPixel(RgbPixel* self)
	{
		return self;
	}

	internal static unsafe RgbaPixel* ReturnRgbaPixel(RgbaPixel* self)
	{
		return self;
	}

	/// <summary>
	/// OperationList, ArgList and CharHolder each keep a pointer in their first 8 bytes. These
	/// getters return that pointer without copying what it points to.
	/// </summary>
	internal static unsafe Operation** GetOperationPtrs(OperationList* self)
	{
		return (Operation**)*(long*)self;
	}

	internal static unsafe Arg* GetArg(ArgList* self)
	{
		return (Arg*)*(long*)self;
	}

	internal static unsafe char* GetChars(CharHolder* self)
	{
		return (char*)*(long*)self;
	}

	/// <summary>
	/// Reads the first 4 bytes as an int and casts it to PixelTypes. A C# enum cast accepts any
	/// int, so an undefined value passes through unchecked. GetDraggingHandles works the same way.
	/// </summary>
	internal static unsafe PixelTypes GetPixelType(PixelTypeHolder* self)
	{
		return (PixelTypes)(*(int*)self);
	}

	internal static unsafe int GetInt(IntHolder* self)
	{
		return *(int*)self;
	}

	internal static unsafe DraggingHandles GetDraggingHandles(DragHandleHolder* self)
	{
		return (DraggingHandles)(*(int*)self);
	}

	/// <summary>
	/// Stores only the pointer, so the characters are not copied and stay owned by whoever
	/// allocated them.
	/// </summary>
	internal static unsafe void SetChars(CharHolder* self, char* Assign)
	{
		*(long*)self = (long)Assign;
	}

	/// <summary>
	/// Each Dispose*Variable helper reinterprets its holder as an AnyVariable and calls
	/// DestroyVariable. This relies on the holder's memory starting with an AnyVariable layout.
	/// </summary>
	internal static unsafe void DisposeKlVariable(AnyValueHolderA* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe void DisposeOhVariable(AnyValueHolderB* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	/// <summary>
	/// Uses the float C routine, so floor(-1.5f) gives -2 and floor(2.7f) gives 2.
	/// </summary>
	internal static float floor(float _Xx)
	{
		return floorf(_Xx);
	}

	/// <summary>
	/// log10f of 100 gives 2. As in the C standard, 0 gives negative infinity and a negative input
	/// gives NaN.
	/// </summary>
	internal static float Log10(float _Xx)
	{
		return log10f(_Xx);
	}

	internal static unsafe void DisposeOtVariable(AnyValueHolderC* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe void DisposeOuVariable(AnyValueHolderD* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	/// <summary>
	/// Returns false when the keystroke passes and true when it fails. For '-' and '.', it checks
	/// the text the box would hold after the key is applied.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool FilterKeystrokes([MarshalAs(UnmanagedType.U2)] char KeyChar, TextBox textBox, [MarshalAs(UnmanagedType.U1)] bool AllowFloat)
	{
		switch (KeyChar)
		{
			// Backspace and carriage return always pass, without looking at the text.
			case '\b':
			case '\r':
				return false;
			case '-':
			case '.':
				break;
			default:
				// Digits pass at once without a text check. Any other character fails.
				if (KeyChar >= '0' && KeyChar <= '9')
				{
					return false;
				}
				return true;
		}
		// A '.' fails outright when AllowFloat is false. A '-' still goes on to the text check.
		if (KeyChar == '.' && !AllowFloat)
		{
			return true;
		}
		// Builds the prospective text by replacing the current selection with the key. With Text
		// "12", SelectionStart 1 and SelectionLength 0, typing '.' gives "1.2"; with "123" and the
		// middle digit selected, typing '-' gives "1-3".
		string text = textBox.Text.Substring(0, textBox.SelectionStart) + KeyChar + textBox.Text.Substring(textBox.SelectionLength + textBox.SelectionStart);
		// Scans the prospective text once. Ready covers the first character only, Integer means no
		// '.' has been seen yet, and Float means one has.
		c.__l2.States state = c.__l2.States.Ready;
		for (int i = 0; i < text.Length; i++)
		{
			switch (state)
			{
				case c.__l2.States.Ready:
					// The first character may be '-', '.' or anything else. Only '.' moves to
					// Float, so "-5" and ".5" both pass this step.
					state = (text[i] == '.') ? c.__l2.States.Float : c.__l2.States.Integer;
					break;
				case c.__l2.States.Integer:
					// A '-' after the first character fails, as in "12-" or "1-3".
					if (text[i] == '-')
					{
						return true;
					}
					state = (text[i] == '.') ? c.__l2.States.Float : c.__l2.States.Integer;
					break;
				case c.__l2.States.Float:
					// After a '.', any further '-' or '.' fails, as in "1.2.3" or "1.-2".
					if (text[i] == '-' || text[i] == '.')
					{
						return true;
					}
					break;
			}
		}
		// Text such as "-12", "-.5" or "3.25" gets here and passes.
		return false;
	}

	internal static unsafe Site* ReturnSite(Site* self)
	{
		return self;
	}

	/// <summary>
	/// STAThread is required for Windows Forms. EnableVisualStyles and
	/// SetCompatibleTextRenderingDefault have to come before the first window is created; otherwise
	/// SetCompatibleTextRenderingDefault throws InvalidOperationException. Run blocks until the
	/// main form closes, and the method then returns 0 whatever happened in the UI.
	/// </summary>
	[STAThread]
	internal static int Main(string[] args) {
		Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new obroRex.MainForm());
		return 0;
	}

	/// <summary>
	/// The unsigned comparison accepts A only when 0 &lt;= A &lt; Max for a non-negative Max,
	/// because a negative A becomes a huge unsigned value. With Max 3, A 1 stays 1, A 5 becomes 2
	/// and A -4 becomes 0. With Max 0, A 0 gives -1. With a negative Max such as -1, any
	/// non-negative A is returned unchanged, because (uint)-1 is the largest unsigned value.
	/// </summary>
	internal static int ClampIndex(int A, int Max)
	{
		int result;
		if ((uint)A < (uint)Max)
		{
			result = A;
		}
		else
		{
			if (A < 0)
			{
				result = 0;
			}
			else
			{
				result = Max - 1;
			}
		}
		return result;
	}

	internal static unsafe void DisposeWyVariable(AnyValueHolderE* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe void DisposeYwVariable(AnyValueHolderF* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe void DisposeYxVariable(AnyValueHolderG* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe void DisposeYyVariable(AnyValueHolderH* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe void DisposeYzVariable(AnyValueHolderI* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	internal static unsafe Point2D* ReturnXY(Point2D* self)
	{
		return self;
	}

	internal static unsafe void DisposeZsVariable(AnyValueHolderJ* self)
	{
		DestroyVariable((AnyVariable*)self);
	}

	/// <summary>
	/// Calls cag first, then copies three C runtime startup settings into effect in a fixed order:
	/// file mode, commit mode written through the __p__commode pointer, and thread locale mode.
	/// </summary>
	[SecurityCritical]
	internal static unsafe void InitializeCrt()
	{
		cag();
		_set_fmode(_get_startup_file_mode());
		*__p__commode() = _get_startup_commit_mode();
		_configthreadlocale(_get_startup_thread_locale_mode());
	}

	/// <summary>
	/// Throws a ModuleLoadExceptionHandlerException that keeps both the first failure and the
	/// failure that happened while handling it. Either one may be null.
	/// </summary>
	internal static void ThrowModuleLoadHandlerException(
		Exception innerException,
		Exception nestedException)
	{
		throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds handler to the ModuleUninitializer. RegisterUnloadEvents uses it to hook
	/// HandleUnloadEvent.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Returns false while __scrt_native_dllmain_reason is 0 or 1 (unsigned, so only those two
	/// values) and true for 2 and above.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
		int result;
		if (__scrt_native_dllmain_reason <= 1u)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result != 0;
	}

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	/// <summary>
	/// True when cap() holds and bdi is false, or when caq() holds, bdo is false and the native
	/// startup state is still uninitialized. The second half is checked only when the first fails.
	/// </summary>
	[SecuritySafeCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupPending()
	{
		int result;
		if ((cap() && !bdi) || (caq() && !bdo && __scrt_current_native_startup_state == __scrt_native_startup_state.uninitialized))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result != 0;
	}

	/// <summary>
	/// Reports bdg without changing it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsNativeInitialized()
	{
		return bdg;
	}

	/// <summary>
	/// The Reset helpers each put one of the fixed-address fields back to 0, false or
	/// Progress.NotStarted. They touch nothing else.
	/// </summary>
	internal static void ResetUnloadHookCount()
	{
		UnloadHookCount = 0;
	}

	internal static void ResetUnloadSignaled()
	{
		UnloadSignaled = 0;
	}

	internal static void ResetInitialized()
	{
		IsInitialized = false;
	}

	internal static void ResetAppDomainProgress()
	{
		AppDomainProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetThreadProgress()
	{
		ThreadProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetShutdownProgress()
	{
		ShutdownProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	internal static void ResetStartupProgress()
	{
		StartupProgress = CrtImplementationDetails.Progress.NotStarted;
	}

	/// <summary>
	/// Sets the failure message before calling cat. Until the next SetLoadFailureMessage on the
	/// same supp, GetLoadFailureMessage returns this text, so a failure reported for supp after
	/// this point carries it.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static void ThrowIfDefaultAppDomainFailed(CrtImplementationDetails.LanguageSupport* supp)
	{
		SetLoadFailureMessage((GcRootString*)supp, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		cat();
	}

	/// <summary>
	/// Sets the message first, so a failure during registration is reported with this text, and
	/// then hooks HandleUnloadEvent.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void RegisterUnloadEvents(CrtImplementationDetails.LanguageSupport* supp)
	{
		SetLoadFailureMessage((GcRootString*)supp, "The C++ module failed to load during registration for the unload events.\n");
		RegisterUninitializer(new EventHandler(HandleUnloadEvent));
	}

	[SecurityCritical]
	internal static void RunAppExitCallback()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs _exit_callback and clears bdi. If bdl is set, it also runs _cexit, marks native startup
	/// as uninitialized again and clears bdl, so a second call skips _cexit. bdo is cleared in
	/// every case, and the result is 0.
	/// </summary>
	[SecurityCritical]
	internal unsafe static int ProcessExitCallback(void* cookie)
	{
		_exit_callback();
		bdi = false;
		if (bdl)
		{
			_cexit();
			__scrt_current_native_startup_state = __scrt_native_startup_state.uninitialized;
			bdl = false;
		}
		bdo = false;
		return 0;
	}

	/// <summary>
	/// Acts only when UnloadHookCount is nonzero. Interlocked.Exchange lets only the first caller
	/// that finds UnloadSignaled at 0 go on, even when several threads signal at once. That caller
	/// decrements bdj and runs the app exit callback; cbk runs only when the decrement reached 0.
	/// For example, with two loads counted, the first unload leaves bdj at 1 and skips cbk.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SecurityCritical]
	[PrePrepareMethod]
	internal static void HandleUnloadEvent(object sender, EventArgs args)
	{
		if (UnloadHookCount != 0 && Interlocked.Exchange(ref UnloadSignaled, 1) == 0)
		{
			bool lastReference = Interlocked.Decrement(ref bdj) == 0;
			RunAppExitCallback();
			if (lastReference)
			{
				cbk();
			}
		}
	}

	/// <summary>
	/// Undoes the bdj count taken by LoadModuleSafely, in the same way HandleUnloadEvent does. If
	/// that cleanup throws, the cleanup exception is wrapped together with innerException. The
	/// untyped catch covers exceptions that do not derive from Exception, and for those the nested
	/// slot is null.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void HandleUnloadFailure(CrtImplementationDetails.LanguageSupport* supp, Exception innerException)
	{
		try
		{
			bool lastReference = Interlocked.Decrement(ref bdj) == 0;
			RunAppExitCallback();
			if (lastReference)
			{
				cbk();
			}
		}
		catch (Exception ex)
		{
			ThrowModuleLoadHandlerException(innerException, ex);
		}
		catch
		{
			ThrowModuleLoadHandlerException(innerException, null);
		}
	}

	/// <summary>
	/// Allocates the GCHandle slot that SetLoadFailureMessage and GetLoadFailureMessage use. It has
	/// to run before either of them on the same supp, and FreeHandleSlot releases it afterwards.
	/// </summary>
	[SecurityCritical]
	internal unsafe static CrtImplementationDetails.LanguageSupport* AllocateHandleSlot(CrtImplementationDetails.LanguageSupport* supp)
	{
		AllocGcHandle((GcRootString*)supp);
		return supp;
	}

	[SecurityCritical]
	internal unsafe static void FreeHandleSlot(CrtImplementationDetails.LanguageSupport* supp)
	{
		FreeGcHandle((GcRootString*)supp);
	}

	/// <summary>
	/// Counts one load in bdj and then runs cbh. If anything throws, the count is undone only when
	/// it was actually taken, and a ModuleLoadException carrying the last message set on supp is
	/// thrown.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void LoadModuleSafely(CrtImplementationDetails.LanguageSupport* supp)
	{
		bool successfulIncrement = false;
		// Prepares the constrained region so that the finally block below is compiled ahead of
		// time and cannot fail for lack of preparation.
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			SetLoadFailureMessage((GcRootString*)supp, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The empty try with the work in finally means a thread abort cannot land between the
			// increment and setting successfulIncrement. Either both happen or neither does.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref bdj);
				successfulIncrement = true;
			}
			// Any earlier SetLoadFailureMessage call inside cbh replaces the generic text set
			// above, so the thrown exception names the step that failed.
			cbh(supp);
		}
		catch (Exception innerException)
		{
			// Skipping the undo when the increment never happened keeps bdj from being decremented
			// below its real count.
			if (successfulIncrement)
			{
				HandleUnloadFailure(supp, innerException);
			}
			ThrowModuleLoadException(GetLoadFailureMessage((GcRootString*)supp), innerException);
		}
		catch
		{
			if (successfulIncrement)
			{
				HandleUnloadFailure(supp, null);
			}
			ThrowModuleLoadException(GetLoadFailureMessage((GcRootString*)supp), null);
		}
	}

	/// <summary>
	/// The first pointer-sized field of context holds a GCHandle. Its Target is cast to string, so
	/// anything other than a string or null in the slot makes the cast throw InvalidCastException.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static string GetLoadFailureMessage(GcRootString* context)
	{
		return (string)((GCHandle)new IntPtr(*(void**)context)).Target;
	}

	/// <summary>
	/// Replaces the handle's target in place and returns context. The handle itself stays the same,
	/// so earlier copies of the slot see the new message.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static GcRootString* SetLoadFailureMessage(GcRootString* context, string errorMessage)
	{
		GCHandle handle = (GCHandle)new IntPtr(*(void**)context);
		handle.Target = errorMessage;
		return context;
	}

	/// <summary>
	/// Frees the handle and then writes null into the slot. The order matters because the handle is
	/// read from the slot before it is cleared.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeGcHandle(GcRootString* context)
	{
		((GCHandle)new IntPtr(*(void**)context)).Free();
		*(void**)context = null;
	}

	/// <summary>
	/// GCHandle.Alloc(null) makes a normal handle with no target yet and stores it in the first
	/// pointer-sized field of context. Any earlier handle in that slot is overwritten, not freed.
	/// </summary>
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal unsafe static GcRootString* AllocGcHandle(GcRootString* context)
	{
		*(void**)context = ((IntPtr)GCHandle.Alloc(null)).ToPointer();
		return context;
	}

	/// <summary>
	/// Widens count to ulong and calls the ulong overload. A negative count becomes a very large
	/// value: -1 turns into 18446744073709551615.
	/// </summary>
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	internal unsafe static void __ehvec_dtor(void* ptr, ulong size, int count, delegate*<void*, void> destructor)
	{
		__ehvec_dtor(ptr, size, (ulong)count, destructor);
	}

	/// <summary>
	/// A stored handle comes back boxed as a GCHandle value, and no stored handle gives null.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static ValueType GetStoredValue()
	{
		if (StoredHandle != null)
		{
			return GCHandle.FromIntPtr(new IntPtr(StoredHandle));
		}
		return null;
	}

	/// <summary>
	/// Clears StoredHandle first and then passes value to cbx.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void StoreValue(object value)
	{
		StoredHandle = null;
		cbx(value);
	}

	/// <summary>
	/// True when cby() returns a non-null object. EnterLockScope and the TryEnter/TryExit helpers
	/// base their choices on this.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasStoredValue()
	{
		int result;
		if (cby() == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result != 0;
	}

	/// <summary>
	/// The first entry, or any entry made while nothing is stored, creates a fresh object through
	/// StoreValue and restarts the depth at 0 before the increment. Two nested entries leave
	/// LockDepth at 2.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void EnterLockScope()
	{
		if (!HasStoredValue())
		{
			StoreValue(new object());
			LockDepth = 0;
		}
		LockDepth = LockDepth + 1;
	}

	/// <summary>
	/// Only the exit that brings LockDepth to exactly 0 calls cbz. Starting from 2, the first exit
	/// leaves 1 and the second triggers cbz.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitLockScope()
	{
		LockDepth = LockDepth - 1;
		if (LockDepth == 0)
		{
			cbz();
		}
	}

	/// <summary>
	/// Locks on the object cby() returns. Monitor.Enter throws ArgumentNullException on null, which
	/// TryEnterMonitor avoids by checking HasStoredValue first.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void EnterMonitor()
	{
		Monitor.Enter(cby());
	}

	/// <summary>
	/// Monitor.Exit throws SynchronizationLockException if the current thread does not hold the
	/// lock, so calls must follow a matching EnterMonitor on the same thread.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ExitMonitor()
	{
		Monitor.Exit(cby());
	}

	/// <summary>
	/// Enters the monitor only when an object is stored and reports whether it did, so a false
	/// result means no lock was taken and none should be released.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterMonitor()
	{
		bool result = false;
		if (HasStoredValue())
		{
			EnterMonitor();
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitMonitor()
	{
		bool result = false;
		if (HasStoredValue())
		{
			ExitMonitor();
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Enters one lock scope, which may create the stored object, and then reports whether an
	/// object is stored. Each call raises LockDepth by 1.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool InitializeLockAndCheck()
	{
		EnterLockScope();
		return HasStoredValue();
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static void ReleaseLockScope()
	{
		ExitLockScope();
	}

	/// <summary>
	/// Allocates 256 bytes of unmanaged memory, which AllocHGlobal does not zero, and stores the
	/// encoded start in both bfp and bft, so the table starts empty. bfq records 32 entries, which
	/// is 256 bytes at 8 bytes per entry. It returns 1 only when InitializeLockAndCheck succeeded
	/// and 0 otherwise.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static int _initatexit_m()
	{
		int result = 0;
		if (InitializeLockAndCheck())
		{
			bfp = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			bft = bfp;
			bfq = 32uL;
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Same allocation as _initatexit_m, but for the app-domain table fields, and it returns 1
	/// whether or not the table was set up.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		if (InitializeLockAndCheck())
		{
			__onexitbegin_app_domain = (delegate*<void>*)EncodePointer(Marshal.AllocHGlobal(256).ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	/// <summary>
	/// Uses the module that defines ThisModule, which is this module, so tokens resolved through it
	/// belong to this code.
	/// </summary>
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
	}

	/// <summary>
	/// Treats the value of methodToken as a metadata token, truncated to 32 bits, resolves it
	/// against this module and returns the native entry point of the resolved method. A value that
	/// is not a valid method token here makes ResolveMethodHandle throw.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
	{
		IntPtr functionPointer = GetThisModuleHandle().ResolveMethodHandle((int)(long)(void*)methodToken).GetFunctionPointer();
		return (delegate*<void*>)functionPointer.ToPointer();
	}
}
