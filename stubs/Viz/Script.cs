// Stand-in for the native image-processing engine (not the real engine): its code generation
// (EngineGenerateCode). The script holds one line per operation, in the engine's order: the call
// of the operation with its arguments' variables by name, the values of the settings it owns in a
// comment after them (for a tool, its properties), and its outputs last.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Viz
{
    public unsafe partial struct Engine
    {
        /// <summary>
        /// EngineGenerateCode: writes the script of operation operationIndex, or of every operation
        /// with Int32.MinValue, in the language asked for.
        /// </summary>
        public static void GenerateCode(Engine* engine, TextWriter writer, Languages language, int operationIndex)
        {
            List<OperationState> operations = Operations(engine);
            for (int k = 0; k < operations.Count; k++)
                if (operationIndex == Int32.MinValue || operationIndex == k)
                    writer.WriteLine(Call(operations[k], language));
        }

        /// <summary>
        /// "Name(input, setting /* value */, out output);" in C#, "&amp;output" in C++; an argument
        /// bound to no variable is null (nullptr).
        /// </summary>
        private static string Call(OperationState operation, Languages language)
        {
            StringBuilder line = new StringBuilder(Identifier(Catalogue.Get(operation.Node).Name));
            line.Append('(');
            for (int i = 0; i < operation.Arguments.Length; i++)
            {
                if (i > 0)
                    line.Append(", ");
                Variable variable = operation.Arguments[i];
                Node argument = operation.Argument(i);
                if (variable == null)
                {
                    line.Append(language == Languages.Cpp ? "nullptr" : "null");
                    continue;
                }
                if (!argument.IsInput)
                    line.Append(language == Languages.Cpp ? "&" : "out ");
                line.Append(variable.Name);
                if (argument.IsInput && operation.Owned.Contains(variable))
                {
                    string settings = Settings(variable);
                    if (settings.Length > 0)
                        line.Append(" /* ").Append(settings).Append(" */");
                }
            }
            line.Append(");");
            return line.ToString();
        }

        /// <summary>
        /// What a setting holds: its value; for a tool, the properties of the page its value
        /// names ("Square: Size = 5, …"), or else its value and every page's properties.
        /// </summary>
        private static string Settings(Variable variable)
        {
            int[] pages = Catalogue.GetPages(variable.Type);
            if (pages.Length == 0)
                return variable.Value == null ? "" : Format(variable.Type, variable.Value);

            foreach (int page in pages)
                if (Catalogue.Get(page).Name.Equals(variable.Value))
                    return Catalogue.Get(page).Name + ": " + Properties(variable, page, false);

            List<string> parts = new List<string>();
            if (variable.Value != null)
                parts.Add(Format(Catalogue.Get(variable.Node).Type, variable.Value));
            foreach (int page in pages)
                parts.Add(Properties(variable, page, pages.Length > 1));
            return string.Join(", ", parts.ToArray());
        }

        private static string Properties(Variable variable, int page, bool withPage)
        {
            List<string> parts = new List<string>();
            foreach (int property in Catalogue.GetChildren(page))
            {
                Node node = Catalogue.Get(property);
                parts.Add((withPage ? Catalogue.Get(page).Name + "." : "") + node.Name + " = " + Format(node.Type, variable.Get(property)));
            }
            return string.Join(", ", parts.ToArray());
        }

        /// <summary>A value as the script shows it: strings quoted and escaped, numbers in the invariant culture.</summary>
        private static string Format(parameterType type, object value)
        {
            if (value == null)
                return "null";
            if (type == parameterType.String)
                return "\"" + value.ToString().Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            if (value is bool)
                return (bool)value ? "true" : "false";
            if (value is Point2D)
            {
                Point2D point = (Point2D)value;
                return "(" + Format(parameterType.Float, point.x_) + ", " + Format(parameterType.Float, point.y_) + ")";
            }
            if (value is RgbPixel)
            {
                RgbPixel pixel = (RgbPixel)value;
                return "(" + pixel.r_ + ", " + pixel.g_ + ", " + pixel.b_ + ")";
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>A catalogue name as an identifier, its words joined: "Read from File" → "ReadFromFile".</summary>
        private static string Identifier(string name)
        {
            StringBuilder identifier = new StringBuilder();
            bool isWordStart = true;
            foreach (char c in name)
            {
                if (!char.IsLetterOrDigit(c))
                {
                    isWordStart = true;
                    continue;
                }
                identifier.Append(isWordStart ? char.ToUpperInvariant(c) : c);
                isWordStart = false;
            }
            return identifier.ToString();
        }
    }
}
