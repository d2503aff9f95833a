// Stand-in for the native image-processing engine (not the real engine): the engine object, its
// operations, their arguments and runs, and the error of the last run.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Viz
{
    /// <summary>An operation of an engine: its catalogue node, its arguments and its last run.</summary>
    public sealed unsafe class OperationState
    {
        private static readonly Dictionary<int, OperationState> all_ = new Dictionary<int, OperationState>();
        private static int nextId_ = 1;

        public readonly int Node;
        public readonly Variable[] Arguments;
        /// <summary>The arguments the operation made and owns: its outputs and its settings.</summary>
        public readonly List<Variable> Owned = new List<Variable>();
        public double Time;
        public int[] RunVersions;
        public readonly Operation* Native;

        internal OperationState(int node)
        {
            Node = node;
            Arguments = new Variable[Catalogue.GetChildren(node).Length];
            Native = (Operation*)Marshal.AllocHGlobal(sizeof(Operation));
            Native->id_ = nextId_++;
            all_[Native->id_] = this;
        }

        public static OperationState Of(Operation* operation)
        {
            return all_[operation->id_];
        }

        public Node Argument(int index)
        {
            return Catalogue.Get(Catalogue.GetChildren(Node)[index]);
        }
    }

    public unsafe partial struct Engine
    {
        private static readonly Dictionary<int, List<OperationState>> engines_ = new Dictionary<int, List<OperationState>>();
        private static int nextId_ = 1;

        /// <summary>ConstructEngine: an engine with no operation, in memory the caller gives.</summary>
        public static Engine* Construct(Engine* engine)
        {
            engine->count_ = 0;
            engine->id_ = nextId_++;
            engines_[engine->id_] = new List<OperationState>();
            return engine;
        }

        /// <summary>A new engine in unmanaged memory.</summary>
        public static Engine* New()
        {
            return Construct((Engine*)Marshal.AllocHGlobal(sizeof(Engine)));
        }

        public static List<OperationState> Operations(Engine* engine)
        {
            return engines_[engine->id_];
        }

        /// <summary>
        /// EngineInsertOperation: puts the operation at index. Each input takes the latest earlier
        /// output of its type; the other arguments get new variables with their defaults.
        /// </summary>
        public static void InsertOperation(Engine* engine, Operation* operation, int index)
        {
            List<OperationState> operations = Operations(engine);
            OperationState state = OperationState.Of(operation);
            operations.Insert(index, state);
            engine->count_ = operations.Count;
            for (int i = 0; i < state.Arguments.Length; i++)
            {
                Node argument = state.Argument(i);
                Variable input = argument.IsInput ? LatestOutput(operations, index, argument.Type) : null;
                if (input == null)
                {
                    input = new Variable(NewName(engine, argument), argument);
                    state.Owned.Add(input);
                }
                state.Arguments[i] = input;
            }
        }

        /// <summary>EngineRemoveOperation: later inputs bound to its outputs fall back to earlier ones.</summary>
        public static void RemoveOperation(Engine* engine, int index)
        {
            List<OperationState> operations = Operations(engine);
            OperationState removed = operations[index];
            operations.RemoveAt(index);
            engine->count_ = operations.Count;
            for (int k = index; k < operations.Count; k++)
                for (int i = 0; i < operations[k].Arguments.Length; i++)
                    if (removed.Owned.Contains(operations[k].Arguments[i]))
                        operations[k].Arguments[i] = LatestOutput(operations, k, operations[k].Argument(i).Type);
            foreach (Variable variable in removed.Owned)
                variable.Free();
        }

        public static Operation* GetOperation(Engine* engine, int index)
        {
            return Operations(engine)[index].Native;
        }

        public static int IndexOf(Engine* engine, Operation* operation)
        {
            return Operations(engine).IndexOf(OperationState.Of(operation));
        }

        /// <summary>EngineArgumentCount</summary>
        public static int ArgumentCount(Engine* engine, int index)
        {
            return Operations(engine)[index].Arguments.Length;
        }

        /// <summary>The variable bound to an argument, or null when none is.</summary>
        public static AnyVariable* GetArgument(Engine* engine, int index, int argumentIndex)
        {
            Variable variable = Operations(engine)[index].Arguments[argumentIndex];
            return variable == null ? null : variable.Native;
        }

        /// <summary>EngineSetArgument: binds an input to an earlier output of its type.</summary>
        public static bool SetArgument(Engine* engine, int index, int argumentIndex, AnyVariable* variable)
        {
            OperationState state = Operations(engine)[index];
            Variable value = Variable.Of(variable);
            if (!state.Argument(argumentIndex).IsInput || value.Type != state.Argument(argumentIndex).Type)
                return false;
            state.Arguments[argumentIndex] = value;
            return true;
        }

        /// <summary>EngineListVariables: the outputs of the given type that operation index may read.</summary>
        public static AnyVariable*[] ListVariables(Engine* engine, int index, parameterType type)
        {
            List<OperationState> operations = Operations(engine);
            List<IntPtr> found = new List<IntPtr>();
            for (int k = 0; k < index && k < operations.Count; k++)
                for (int i = 0; i < operations[k].Arguments.Length; i++)
                    if (!operations[k].Argument(i).IsInput && operations[k].Arguments[i].Type == type)
                        found.Add((IntPtr)operations[k].Arguments[i].Native);
            AnyVariable*[] variables = new AnyVariable*[found.Count];
            for (int i = 0; i < variables.Length; i++)
                variables[i] = (AnyVariable*)found[i];
            return variables;
        }

        /// <summary>True when the argument holds a variable of its own operation: a setting or an output.</summary>
        public static bool IsOwnArgument(Engine* engine, int index, int argumentIndex)
        {
            OperationState state = Operations(engine)[index];
            return state.Owned.Contains(state.Arguments[argumentIndex]);
        }

        /// <summary>EngineFindVariable: the variable of that name, or null.</summary>
        public static AnyVariable* FindVariable(Engine* engine, string name)
        {
            foreach (OperationState operation in Operations(engine))
                foreach (Variable variable in operation.Owned)
                    if (variable.Name == name)
                        return variable.Native;
            return null;
        }

        private static Variable LatestOutput(List<OperationState> operations, int before, parameterType type)
        {
            for (int k = before - 1; k >= 0; k--)
                for (int i = operations[k].Arguments.Length - 1; i >= 0; i--)
                    if (!operations[k].Argument(i).IsInput && operations[k].Arguments[i] != null && operations[k].Arguments[i].Type == type)
                        return operations[k].Arguments[i];
            return null;
        }

        /// <summary>The argument's name as an identifier, numbered to be unique in the engine.</summary>
        private static string NewName(Engine* engine, Node argument)
        {
            string stem = "";
            foreach (string word in argument.Name.Split(' '))
                if (word.Length > 0)
                    stem += stem.Length == 0 ? char.ToLowerInvariant(word[0]) + word.Substring(1) : char.ToUpperInvariant(word[0]) + word.Substring(1);
            for (int n = 1; ; n++)
                if (FindVariable(engine, stem + n) == null)
                    return stem + n;
        }
    }

    public unsafe partial struct Operation
    {
        /// <summary>ConstructOperation: a new operation of the catalogue's operation node.</summary>
        public static Operation* New(int node)
        {
            return new OperationState(node).Native;
        }

        public static int GetNode(Operation* operation)
        {
            return OperationState.Of(operation).Node;
        }

        /// <summary>The time of the operation's last run, in milliseconds.</summary>
        public static double GetTime(Operation* operation)
        {
            return OperationState.Of(operation).Time;
        }

        /// <summary>
        /// Runs operation id, after every earlier operation whose inputs changed since it last ran,
        /// so that id reads up-to-date inputs. A failure stops the run and becomes the error.
        /// </summary>
        public static void Run(Engine* engine, int operationID)
        {
            List<OperationState> operations = Engine.Operations(engine);
            Error.Clear();
            for (int k = 0; k <= operationID && k < operations.Count; k++)
            {
                OperationState state = operations[k];
                int[] versions = Versions(state);
                if (k != operationID && state.RunVersions != null && Same(versions, state.RunVersions))
                    continue;
                Stopwatch watch = Stopwatch.StartNew();
                try
                {
                    foreach (Variable argument in state.Arguments)
                        if (argument == null)
                            throw new EngineException(ErrorCodes.BadArgument, Catalogue.Get(state.Node).Name + ": an input has no variable.");
                    Catalogue.Get(state.Node).Function(state.Arguments);
                }
                catch (EngineException e)
                {
                    Error.Report(e.Code, e.Message);
                }
                state.Time = watch.Elapsed.TotalMilliseconds;
                state.RunVersions = Versions(state);
                if (Error.GetErrorCode() != 0)
                    return;
            }
        }

        /// <summary>Before every run the engine drops what its last run left behind: its error.</summary>
        public static void Clean(PredefinedBehaviors behavior)
        {
            if (behavior == PredefinedBehaviors.HIDDENVAR)
                Error.Clear();
        }

        /// <summary>Marks the variable changed, so the operations reading it run again.</summary>
        public static void SetModifiedAnyVariable(Engine* engine, AnyVariable* variable)
        {
            Variable.Of(variable).Version++;
        }

        private static int[] Versions(OperationState state)
        {
            int[] versions = new int[state.Arguments.Length];
            for (int i = 0; i < versions.Length; i++)
                versions[i] = state.Arguments[i] == null ? -1 : state.Arguments[i].Id * 100000 + state.Arguments[i].Version;
            return versions;
        }

        private static bool Same(int[] a, int[] b)
        {
            for (int i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }

    public unsafe partial struct AnyVariable
    {
        public static string GetName(AnyVariable* variable)
        {
            return Variable.Of(variable).Name;
        }

        public static void SetName(AnyVariable* variable, string name)
        {
            Variable.Of(variable).Name = name;
        }

        public static parameterType GetType(AnyVariable* variable)
        {
            return variable->type_;
        }

        /// <summary>The value, or the property of that node for a tool.</summary>
        public static object Get(AnyVariable* variable, int node)
        {
            return Variable.Of(variable).Get(node);
        }

        public static void Set(AnyVariable* variable, int node, object value)
        {
            Variable.Of(variable).Set(node, value);
        }

        /// <summary>Back to the catalogue's defaults.</summary>
        public static void Reset(AnyVariable* variable)
        {
            Variable.Of(variable).Reset();
        }

        /// <summary>The tool's native structure (EdgePoint*, Blobs*, …), or null for a plain value.</summary>
        public static void* GetTool(AnyVariable* variable)
        {
            return variable->tool_;
        }

        public static Image* GetImage(AnyVariable* variable)
        {
            return variable->image_;
        }
    }

    public static unsafe class Error
    {
        private static ErrorCodes code_;
        private static char* message_ = (char*)Marshal.StringToHGlobalUni("");

        public static int GetErrorCode()
        {
            return (int)code_;
        }

        public static char* GetErrorMsg()
        {
            return message_;
        }

        public static void Report(ErrorCodes code, string message)
        {
            code_ = code;
            Marshal.FreeHGlobal((IntPtr)message_);
            message_ = (char*)Marshal.StringToHGlobalUni(message);
        }

        public static void Clear()
        {
            Report(ErrorCodes.None, "");
        }
    }

    public unsafe partial struct Image
    {
        private static int nextId_ = 1;

        /// <summary>A new, empty image.</summary>
        public static Image* New()
        {
            Image* image = (Image*)Marshal.AllocHGlobal(sizeof(Image));
            image->id_ = nextId_++;
            image->width_ = 0;
            image->height_ = 0;
            return image;
        }

        /// <summary>Gives the image a new black content of that size (8-bit grey is the only type).</summary>
        public static void Create(Image* image, int width, int height, PixelTypes type, int p4, int p5, int p6)
        {
            Assign(image, new ImageData(width, height));
        }

        internal static void Assign(Image* image, ImageData data)
        {
            ImageData.Store(image->id_, data);
            image->width_ = data == null ? 0 : data.Width;
            image->height_ = data == null ? 0 : data.Height;
        }

        /// <summary>ImageDraw: draws the image at 1:1 into the caller's bitmap.</summary>
        public static void Draw(Image* image, System.Drawing.Bitmap target)
        {
            ImageData data = ImageData.Of(image);
            if (data != null)
                data.Draw(target);
        }
    }
}
