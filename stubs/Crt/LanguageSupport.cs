// Declaration-only shell standing in for the C++ runtime of the original mixed assembly: the
// module-startup types of the C++/CLI runtime (namespace CrtImplementationDetails, beside
// ModuleUninitializer) that src/Module1.cs names. Never called at run time: the startup and unload
// paths that use them (LoadModuleSafely, HandleUnloadFailure, ...) are not reached by the program.
//
// Only the members Module1 uses are declared.

namespace CrtImplementationDetails
{
	using System;

	internal enum Progress
	{
		NotStarted = 0
	}

	/// <summary>
	/// The native startup record. Module1 only passes pointers to it around and views its first
	/// word as a GcRootString.
	/// </summary>
	internal struct LanguageSupport { }

	/// <summary>Marker type: Module1 takes typeof(ThisModule).Module for its module handle.</summary>
	internal static class ThisModule { }

	internal class ModuleLoadException : Exception
	{
		public ModuleLoadException(string message) : base(message)
		{
		}

		public ModuleLoadException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
		{
			NestedException = nestedException;
		}

		/// <summary>The exception raised while handling the one that made the load fail.</summary>
		public Exception NestedException { get; }
	}
}
