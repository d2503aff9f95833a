// Stand-in for the native image-processing engine (not the real engine): the managed state of a
// variable behind its native AnyVariable, and the images behind their native Image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Viz
{
    /// <summary>A variable: an output of an operation, or a setting an operation owns.</summary>
    public sealed unsafe class Variable
    {
        private static readonly Dictionary<int, Variable> all_ = new Dictionary<int, Variable>();
        private static int nextId_ = 1;

        public readonly int Id;
        public string Name;
        public readonly parameterType Type;
        /// <summary>The argument node it was made for.</summary>
        public readonly int Node;
        public object Value;
        /// <summary>A tool's properties by property node.</summary>
        public readonly Dictionary<int, object> Properties = new Dictionary<int, object>();
        /// <summary>Raised on every change, so runs know what to recompute.</summary>
        public int Version;
        public readonly AnyVariable* Native;

        internal Variable(string name, Node argument)
        {
            Id = nextId_++;
            Name = name;
            Type = argument.Type;
            Node = argument.Id;
            Reset();
            Native = (AnyVariable*)Marshal.AllocHGlobal(sizeof(AnyVariable));
            *Native = new AnyVariable();
            Native->id_ = Id;
            Native->type_ = Type;
            if (Type == parameterType.Image)
                Native->image_ = Viz.Image.New();
            if (Catalogue.GetPages(Type).Length > 0)
            {
                Native->tool_ = (void*)Marshal.AllocHGlobal(64);
                for (int i = 0; i < 16; i++)
                    ((int*)Native->tool_)[i] = 0;
                *(int*)Native->tool_ = Id;
            }
            all_[Id] = this;
        }

        /// <summary>Back to the defaults of the catalogue.</summary>
        public void Reset()
        {
            Value = Catalogue.Get(Node).Default;
            foreach (int page in Catalogue.GetPages(Type))
                foreach (int property in Catalogue.GetChildren(page))
                    Properties[property] = Catalogue.Get(property).Default;
            Version++;
        }

        public static Variable Of(AnyVariable* variable)
        {
            return variable == null ? null : all_[variable->id_];
        }

        /// <summary>The variable of a tool's native structure, whose first int is the variable's id.</summary>
        public static Variable OfTool(void* tool)
        {
            return all_[*(int*)tool];
        }

        public ImageData Image
        {
            get { return Native->image_ == null ? null : ImageData.Of(Native->image_); }
        }

        public void SetImage(ImageData image)
        {
            Viz.Image.Assign(Native->image_, image);
            Version++;
        }

        /// <summary>The value of the variable, or of one of its properties when node is a property.</summary>
        public object Get(int node)
        {
            object value;
            return Properties.TryGetValue(node, out value) ? value : Value;
        }

        public void Set(int node, object value)
        {
            if (Properties.ContainsKey(node))
                Properties[node] = value;
            else
                Value = value;
            Version++;
        }

        internal void Free()
        {
            all_.Remove(Id);
            if (Native->tool_ != null)
                Marshal.FreeHGlobal((IntPtr)Native->tool_);
            Marshal.FreeHGlobal((IntPtr)Native);
        }
    }

    /// <summary>An 8-bit grey image.</summary>
    public sealed class ImageData
    {
        private static readonly Dictionary<int, ImageData> all_ = new Dictionary<int, ImageData>();

        public readonly int Width;
        public readonly int Height;
        public readonly byte[] Pixels;

        public ImageData(int width, int height)
        {
            Width = width;
            Height = height;
            Pixels = new byte[width * height];
        }

        public byte this[int x, int y]
        {
            get { return Pixels[y * Width + x]; }
            set { Pixels[y * Width + x] = value; }
        }

        public static unsafe ImageData Of(Image* image)
        {
            ImageData data;
            return all_.TryGetValue(image->id_, out data) ? data : null;
        }

        internal static void Store(int id, ImageData data)
        {
            all_[id] = data;
        }

        /// <summary>Reads any file System.Drawing reads, as grey levels.</summary>
        public static ImageData Read(string path)
        {
            if (string.IsNullOrEmpty(path) || !System.IO.File.Exists(path))
                throw new EngineException(ErrorCodes.FileNotFound, "File not found: " + path);
            Bitmap bitmap;
            try
            {
                bitmap = new Bitmap(path);
            }
            catch (Exception)
            {
                throw new EngineException(ErrorCodes.BadFormat, "Unreadable image file: " + path);
            }
            using (bitmap)
            {
                ImageData image = new ImageData(bitmap.Width, bitmap.Height);
                using (Bitmap rgb = bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), PixelFormat.Format32bppArgb))
                {
                    BitmapData data = rgb.LockBits(new Rectangle(0, 0, rgb.Width, rgb.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                    byte[] row = new byte[data.Stride];
                    for (int y = 0; y < image.Height; y++)
                    {
                        Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, data.Stride);
                        for (int x = 0; x < image.Width; x++)
                            image[x, y] = (byte)((row[4 * x + 2] * 299 + row[4 * x + 1] * 587 + row[4 * x] * 114 + 500) / 1000);
                    }
                    rgb.UnlockBits(data);
                }
                return image;
            }
        }

        /// <summary>Draws the image at 1:1 into the caller's bitmap.</summary>
        public void Draw(Bitmap target)
        {
            int width = Math.Min(Width, target.Width);
            int height = Math.Min(Height, target.Height);
            BitmapData data = target.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            int[] row = new int[width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int g = this[x, y];
                    row[x] = unchecked((int)0xFF000000) | (g << 16) | (g << 8) | g;
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, width);
            }
            target.UnlockBits(data);
        }
    }

    /// <summary>An error of a run: its code and its text.</summary>
    public sealed class EngineException : Exception
    {
        public readonly ErrorCodes Code;

        public EngineException(ErrorCodes code, string message) : base(message)
        {
            Code = code;
        }
    }
}
