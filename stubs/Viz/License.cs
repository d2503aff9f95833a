// Stand-in for the native engine's licence reader (not the real one). It always refuses: no
// module is licensed (mask 0), no version, not allowed. Nothing sets it otherwise.
namespace Viz
{
    public static unsafe class License
    {
        private static readonly int* version_ = (int*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(int));

        /// <summary>Reads the licence: always refused.</summary>
        public static void Read(int* mask, int* version, bool* allowed)
        {
            *mask = 0;
            *version = 0;
            *allowed = false;
        }

        /// <summary>The engine's own licence version, which a licence's version is compared to.</summary>
        public static int* Version()
        {
            *version_ = 0;
            return version_;
        }
    }
}
