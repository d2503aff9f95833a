// Stand-in for the native image-processing engine (not the real engine): its catalogue, in one
// place and its plainest form. Menus hold classes, classes hold operations, operations hold
// arguments; a tool type holds property pages, which hold properties. Node ids are ints.
using System;
using System.Collections.Generic;

namespace Viz
{
    public enum NodeKinds { Menu, Class, Operation, Argument, Page, Property }

    /// <summary>One node of the catalogue.</summary>
    public sealed class Node
    {
        public int Id;
        public NodeKinds Kind;
        public string Name;
        public string Legend;
        public int Parent = -1;
        public List<int> Children = new List<int>();

        // Arguments and properties
        public parameterType Type;
        public bool IsInput = true;
        public attributeValue Attributes;
        public double Min;
        public double Max;
        public object Default;
        public string[] Items;

        // Operations: what a run computes from the arguments.
        public Action<Variable[]> Function;
    }

    public static partial class Catalogue
    {
        private static readonly List<Node> nodes_ = new List<Node>();
        private static readonly List<int> menus_ = new List<int>();
        private static readonly Dictionary<parameterType, List<int>> pages_ = new Dictionary<parameterType, List<int>>();

        static Catalogue()
        {
            int file = Menu("File", "Reading and writing of images.");
            int image = Class(file, "Image", "Images read from files.");
            int read = Operation(image, "Read from File", "Reads an image file (any format) as an 8-bit grey image.", ReadFromFile);
            Argument(read, "File Name", parameterType.String, true, "", "Path of the image file.");
            Argument(read, "Image", parameterType.Image, false, null, "The image read.");
            AddMorphology();
            AddEdgePoint();
            AddGauging();
            AddAnalysis();
            AddMatchingAndReading();
        }

        public static Node Get(int node)
        {
            return nodes_[node];
        }

        /// <summary>The top menus, in order.</summary>
        public static int[] GetMenus()
        {
            return menus_.ToArray();
        }

        public static int[] GetChildren(int node)
        {
            return nodes_[node].Children.ToArray();
        }

        /// <summary>The property pages of a tool type, in page order.</summary>
        public static int[] GetPages(parameterType type)
        {
            List<int> pages;
            return pages_.TryGetValue(type, out pages) ? pages.ToArray() : new int[0];
        }

        /// <summary>The class of that name in the menu of that name, each found by name or made the first time.</summary>
        private static int MenuClass(string menuName, string menuLegend, string className, string classLegend)
        {
            int menu = -1;
            foreach (int m in menus_)
                if (nodes_[m].Name == menuName)
                    menu = m;
            if (menu < 0)
                menu = Menu(menuName, menuLegend);
            foreach (int c in nodes_[menu].Children)
                if (nodes_[c].Name == className)
                    return c;
            return Class(menu, className, classLegend);
        }

        private static Node Add(NodeKinds kind, int parent, string name, string legend)
        {
            Node node = new Node { Id = nodes_.Count, Kind = kind, Parent = parent, Name = name, Legend = legend };
            nodes_.Add(node);
            if (parent >= 0)
                nodes_[parent].Children.Add(node.Id);
            return node;
        }

        private static int Menu(string name, string legend)
        {
            int id = Add(NodeKinds.Menu, -1, name, legend).Id;
            menus_.Add(id);
            return id;
        }

        private static int Class(int menu, string name, string legend)
        {
            return Add(NodeKinds.Class, menu, name, legend).Id;
        }

        private static int Operation(int parentClass, string name, string legend, Action<Variable[]> function)
        {
            Node node = Add(NodeKinds.Operation, parentClass, name, legend);
            node.Function = function;
            return node.Id;
        }

        private static Node Argument(int operation, string name, parameterType type, bool isInput, object defaultValue, string legend)
        {
            Node node = Add(NodeKinds.Argument, operation, name, legend);
            node.Type = type;
            node.IsInput = isInput;
            node.Default = defaultValue;
            return node;
        }

        private static int Page(parameterType type, string name, string legend)
        {
            Node node = Add(NodeKinds.Page, -1, name, legend);
            node.Type = type;
            if (!pages_.ContainsKey(type))
                pages_[type] = new List<int>();
            pages_[type].Add(node.Id);
            return node.Id;
        }

        private static Node Property(int page, string name, parameterType type, object defaultValue, string legend)
        {
            Node node = Add(NodeKinds.Property, page, name, legend);
            node.Type = type;
            node.Default = defaultValue;
            return node;
        }

        private static void ReadFromFile(Variable[] arguments)
        {
            ImageData image = ImageData.Read((string)arguments[0].Value);
            arguments[1].SetImage(image);
        }
    }
}
