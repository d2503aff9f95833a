// Stand-in for the native image-processing engine (not the real engine): the engine object, its
// operations and the errors of the last run.
using System;
using System.Runtime.InteropServices;

namespace Viz
{
    public partial struct Engine
    {
        /// <summary>ConstructEngine: an engine with no operation, in memory the caller gives.</summary>
        public static unsafe Engine* Construct(Engine* engine)
        {
            engine->count_ = 0;
            engine->id_ = 0;
            return engine;
        }

        /// <summary>A new engine in unmanaged memory.</summary>
        public static unsafe Engine* New()
        {
            return Construct((Engine*)Marshal.AllocHGlobal(sizeof(Engine)));
        }
    }

    public partial struct Operation
    {
        public static unsafe void Run(Engine* engine, int operationID)
        {
            throw new NotImplementedException();
        }

        public static void Clean(PredefinedBehaviors behavior)
        {
            throw new NotImplementedException();
        }

        public static unsafe void SetModifiedAnyVariable(Engine* engine, AnyVariable* variable)
        {
            throw new NotImplementedException();
        }
    }

    public static class Error
    {
        public static int GetErrorCode()
        {
            throw new NotImplementedException();
        }

        public static unsafe char* GetErrorMsg()
        {
            throw new NotImplementedException();
        }
    }

    public partial struct Image
    {
        public static unsafe Image* New()
        {
            throw new NotImplementedException();
        }

        public static unsafe void Create(Image* image, int width, int height, PixelTypes type, int p4, int p5, int p6)
        {
            throw new NotImplementedException();
        }
    }
}
