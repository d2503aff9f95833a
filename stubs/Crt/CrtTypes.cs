// Declaration-only shell standing in for the C++ runtime of the original mixed assembly: the
// global CRT / vcstartup types and the native holder structs that src/Module1.cs names in its
// signatures. Never called at run time; nothing here has code.
//
// Module1 reaches every struct below only through a pointer, reading the native layout by
// hand (*(long*)self, *(int*)self, a cast to AnyVariable*), and nothing takes their size, so
// they stay empty. The enums list only the members Module1 uses.
//
// The one name the program does use at run time is c.__l2.States, the small state machine of
// Module1.FilterKeystrokes (the original's function-local enum).

internal struct _iobuf { }

internal struct __std_exception_data { }

internal struct _s__ThrowInfo { }

internal struct HINSTANCE__ { }

internal struct _EXCEPTION_POINTERS { }

// Holds a GC handle to the load-failure message string in its first word, as C++/CLI's
// gcroot<String^> does. Module1 views a CrtImplementationDetails.LanguageSupport as one.
internal struct GcRootString { }

internal enum _crt_argv_mode { }

internal enum _crt_app_type { }

internal enum __scrt_native_startup_state
{
	uninitialized = 0
}

// Native holders Module1 reinterprets: the AnyValueHolders as AnyVariable, the others by
// their first word.

internal struct AnyValueHolderA { }

internal struct AnyValueHolderB { }

internal struct AnyValueHolderC { }

internal struct AnyValueHolderD { }

internal struct AnyValueHolderE { }

internal struct AnyValueHolderF { }

internal struct AnyValueHolderG { }

internal struct AnyValueHolderH { }

internal struct AnyValueHolderI { }

internal struct AnyValueHolderJ { }

internal struct CharHolder { }

internal struct IntHolder { }

internal struct PixelTypeHolder { }

internal struct DragHandleHolder { }

internal struct OperationList { }

internal struct ArgList { }

internal struct Arg { }

namespace c
{
	internal static class __l2
	{
		/// <summary>States of Module1.FilterKeystrokes while it scans the candidate text.</summary>
		internal enum States
		{
			Ready,
			Integer,
			Float
		}
	}
}
