// Declaration-only shell standing in for the C++ runtime of the original mixed assembly: the
// C++ standard-library types (std::) that src/Module1.cs names in the signatures of its
// container helpers. Never called at run time; nothing the program runs reaches these helpers.
//
// Only the names exist. Module1 reaches every one of them through a pointer and reads the
// native layout by hand (*(long*)self and the like), and nothing takes their size, so all
// stay empty. _Any_tag, _General_ptr_iterator_tag and ay must stay empty in any case:
// Module1 passes unassigned locals of them, which C# accepts only for field-less structs.

namespace std
{
	internal struct LargeRecord { }
	internal struct NativeCopyable { }
	internal struct Record24 { }
	internal struct Record40 { }
	internal struct SmallRecord { }
	internal struct TinyRecord { }
	internal struct UnsafeRecord40 { }
	internal struct _Any_tag { }
	internal struct _Container_base0 { }
	internal struct _Container_base12 { }
	internal struct _Exact_args_t { }
	internal struct _General_ptr_iterator_tag { }
	internal struct _Iterator_base0 { }
	internal struct _Iterator_base12 { }
	internal struct _Nil { }
	internal struct _One_then_variadic_args_t { }
	internal struct _Trivially_copyable_ptr_iterator_tag { }
	internal struct ar { }
	internal struct at { }
	internal struct aw { }
	internal struct ay { }
	internal struct az { }
	internal struct ba { }
	internal struct bb { }
	internal struct bc { }
	internal struct bd { }
	internal struct cc { }
	internal struct cd { }
	internal struct cp { }
	internal struct cq { }
	internal struct ej { }
	internal struct ek { }
	internal struct en { }
	internal struct eo { }
	internal struct er
	{
		internal struct _Bxty { }
	}
	internal struct es
	{
		internal struct _Bxty { }
	}
	internal struct ev { }
	internal struct ew { }
	internal struct ex { }
	internal struct exception_ptr { }
	internal struct ey { }
	internal struct fd { }
	internal struct ff { }
	internal struct fh { }
	internal struct fn { }
	internal struct fq { }
	internal struct fr { }
	internal struct fu { }
	internal struct fw { }
	internal struct fx { }
	internal struct ga { }
	internal struct gb { }
	internal struct gc { }
	internal struct gd { }
	internal struct ge { }
	internal struct gg { }
	internal struct gh { }
	internal struct gi { }
	internal struct gj { }
	internal struct gk { }
	internal struct ha { }
	internal struct piecewise_construct_t { }
}
