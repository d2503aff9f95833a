// Declaration-only shell standing in for the C++ runtime of the original mixed assembly: the
// CRT / vcstartup globals and the native C++ runtime and standard-library functions that
// src/Module1.cs uses but does not declare. Never called at run time: only Module1's startup,
// unload and container helpers reach them, and the program runs none of those.
//
// Functions are bodiless externs in Module1's own style; the parameter and return types are
// the ones Module1's call sites imply. Functions whose result Module1 ignores return void.

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
	// vcstartup state

	internal static __scrt_native_startup_state __scrt_current_native_startup_state;

	internal static uint __scrt_native_dllmain_reason;

	// Startup flags and the count of loaded module instances (Interlocked by the unload path).

	internal static bool bdi;

	internal static bool bdo;

	internal static bool bdl;

	internal static bool bdg;

	internal static int bdj;

	// The process-wide atexit table: encoded begin, end, capacity in entries.

	internal unsafe static delegate*<void>* bfp;

	internal unsafe static delegate*<void>* bft;

	internal static ulong bfq;

	// CRT startup and shutdown

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _app_exit_callback();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void _exit_callback();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void cag();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool cap();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static extern bool caq();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void cat();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void cbh(CrtImplementationDetails.LanguageSupport* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void cbk();

	// The lock object of the exit lists

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void cbx(object p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern object cby();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void cbz();

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void __ehvec_dtor(
		void* p0,
		ulong p1,
		ulong p2,
		delegate*<void*, void> p3);

	// Allocation: count, element size, and (for bik) whether to throw on failure

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void* bik(
		ulong p0,
		ulong p1,
		[MarshalAs(UnmanagedType.U1)] bool p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bil(void* p0, ulong p1, ulong p2);

	// Standard-library helpers

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int bhw(char* p0, char* p1, ulong p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bjp(std.cp* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bky(std.Record24* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bmr(std.ev* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void boo(
		std.Record24* p0,
		std.gc* p1,
		std.aw p2,
		ulong p3,
		std.az* p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern int brm(std.cq* p0, std.cq* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bru(std.cp* p0, std.SmallRecord* p1, std.Record40* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void brv(std.LargeRecord* p0, std.SmallRecord* p1, std.cq* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void bsz(
		std.az* p0,
		ulong p1,
		std.az* p2,
		std.fu* p3,
		std.ay p4);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.fx* bti(std.fh* p0, long p1, long p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void btm(std.cp* p0, std.bc* p1, std.cq* p2);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern ulong buk(std.at* p0, std.cq* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern std.az* bww(
		std.az* p0,
		std.az* p1,
		std.az* p2,
		std.fu* p3,
		std._General_ptr_iterator_tag p4,
		std._Any_tag p5);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void byb(std.UnsafeRecord40* p0, std.Record40* p1);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	internal unsafe static extern void byc(
		std.gk* p0,
		std.UnsafeRecord40* p1,
		std.piecewise_construct_t* p2,
		std.TinyRecord* p3,
		std.NativeCopyable* p4);
}
