// Stand-in for the column formulas of Infragistics.Win.UltraWinGrid, written from this project's callers:
// same-row expressions of [column] references, numbers, + - * / ^ and parentheses, plus SUM([column])
// for a formula summary. Evaluated here so that the bound table's schema stays as it is.
using System;
using System.Collections.Generic;
using System.Globalization;
using Infragistics.Win.CalcEngine;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>A parsed formula.</summary>
    internal abstract class FormulaExpression
    {
        /// <summary>Parses a formula; throws FormatException on bad syntax.</summary>
        public static FormulaExpression Parse(string text)
        {
            var parser = new Parser(text);
            FormulaExpression e = parser.ParseSum();
            parser.SkipSpace();
            if (!parser.AtEnd)
                throw new FormatException("Unexpected text in formula: " + text);
            return e;
        }

        /// <summary>Evaluates with a resolver for [column] operands.</summary>
        public abstract double Evaluate(Func<string, UltraCalcValue> operand);

        /// <summary>The number a cell value stands for, or null (empty or not a number).</summary>
        public static double? ToNumber(object value)
        {
            if (value == null || value is DBNull)
                return null;
            if (value is string)
            {
                double d;
                if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.CurrentCulture, out d)
                    || double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    return d;
                return null;
            }
            if (value is bool)
                return (bool)value ? 1 : 0;
            if (value is UltraCalcValue)
                return ((UltraCalcValue)value).IsError ? (double?)null : ((UltraCalcValue)value).ToDouble();
            if (value is IConvertible)
            {
                try
                {
                    return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                {
                    return null;
                }
            }
            return null;
        }

        /// <summary>Evaluates a summary formula such as "SUM([col])" over rows.</summary>
        public static object EvaluateSummary(string formula, List<UltraGridRow> rows)
        {
            try
            {
                double d = Parse(formula).Evaluate(name => UltraCalcValue.Error, rows);
                return double.IsNaN(d) || double.IsInfinity(d) ? (object)DBNull.Value : d;
            }
            catch (FormatException)
            {
                return DBNull.Value;
            }
        }

        public virtual double Evaluate(Func<string, UltraCalcValue> operand, List<UltraGridRow> rows)
        {
            return Evaluate(operand);
        }

        private sealed class Number : FormulaExpression
        {
            private readonly double value;

            public Number(double value)
            {
                this.value = value;
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand)
            {
                return value;
            }
        }

        private sealed class Reference : FormulaExpression
        {
            public readonly string Name;

            public Reference(string name)
            {
                Name = name;
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand)
            {
                UltraCalcValue v = operand(Name);
                return v == null || v.IsError ? double.NaN : v.ToDouble();
            }
        }

        private sealed class Unary : FormulaExpression
        {
            private readonly FormulaExpression inner;

            public Unary(FormulaExpression inner)
            {
                this.inner = inner;
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand)
            {
                return -inner.Evaluate(operand);
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand, List<UltraGridRow> rows)
            {
                return -inner.Evaluate(operand, rows);
            }
        }

        private sealed class Binary : FormulaExpression
        {
            private readonly char op;
            private readonly FormulaExpression left, right;

            public Binary(char op, FormulaExpression left, FormulaExpression right)
            {
                this.op = op;
                this.left = left;
                this.right = right;
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand)
            {
                return Apply(left.Evaluate(operand), right.Evaluate(operand));
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand, List<UltraGridRow> rows)
            {
                return Apply(left.Evaluate(operand, rows), right.Evaluate(operand, rows));
            }

            private double Apply(double a, double b)
            {
                switch (op)
                {
                    case '+': return a + b;
                    case '-': return a - b;
                    case '*': return a * b;
                    // A zero divisor gives NaN here, whereas the Infragistics calc engine gives a
                    // #DIV/0! error value for it.
                    case '/': return b == 0 ? double.NaN : a / b;
                    default: return Math.Pow(a, b);
                }
            }
        }

        /// <summary>SUM([col]) over the rows of a summary.</summary>
        private sealed class Sum : FormulaExpression
        {
            private readonly Reference column;

            public Sum(Reference column)
            {
                this.column = column;
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand)
            {
                return double.NaN;
            }

            public override double Evaluate(Func<string, UltraCalcValue> operand, List<UltraGridRow> rows)
            {
                double sum = 0;
                foreach (UltraGridRow row in rows)
                {
                    UltraGridColumn c = row.Band.Columns.Find(column.Name);
                    double? d = c == null ? null : ToNumber(row.GetCellValue(c));
                    if (d.HasValue && !double.IsNaN(d.Value))
                        sum += d.Value;
                }
                return sum;
            }
        }

        private sealed class Parser
        {
            private readonly string text;
            private int pos;

            public Parser(string text)
            {
                this.text = text ?? string.Empty;
            }

            public bool AtEnd { get { return pos >= text.Length; } }

            public void SkipSpace()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                    pos++;
            }

            private bool Take(char c)
            {
                SkipSpace();
                if (pos < text.Length && text[pos] == c)
                {
                    pos++;
                    return true;
                }
                return false;
            }

            public FormulaExpression ParseSum()
            {
                FormulaExpression e = ParseProduct();
                while (true)
                {
                    if (Take('+'))
                        e = new Binary('+', e, ParseProduct());
                    else if (Take('-'))
                        e = new Binary('-', e, ParseProduct());
                    else
                        return e;
                }
            }

            private FormulaExpression ParseProduct()
            {
                FormulaExpression e = ParseUnary();
                while (true)
                {
                    if (Take('*'))
                        e = new Binary('*', e, ParseUnary());
                    else if (Take('/'))
                        e = new Binary('/', e, ParseUnary());
                    else
                        return e;
                }
            }

            private FormulaExpression ParseUnary()
            {
                if (Take('-'))
                    return new Unary(ParseUnary());
                if (Take('+'))
                    return ParseUnary();
                return ParsePower();
            }

            private FormulaExpression ParsePower()
            {
                FormulaExpression e = ParseAtom();
                if (Take('^'))
                    return new Binary('^', e, ParseUnary());
                return e;
            }

            private FormulaExpression ParseAtom()
            {
                SkipSpace();
                if (AtEnd)
                    throw new FormatException("Formula ends too early: " + text);
                char c = text[pos];
                if (c == '(')
                {
                    pos++;
                    FormulaExpression e = ParseSum();
                    if (!Take(')'))
                        throw new FormatException("Missing ) in formula: " + text);
                    return e;
                }
                if (c == '[')
                {
                    int end = text.IndexOf(']', pos);
                    if (end < 0)
                        throw new FormatException("Missing ] in formula: " + text);
                    string name = text.Substring(pos + 1, end - pos - 1).Trim();
                    pos = end + 1;
                    return new Reference(name);
                }
                if (char.IsDigit(c) || c == '.' || c == ',')
                    return new Number(ParseNumber());
                if (char.IsLetter(c))
                {
                    int start = pos;
                    while (pos < text.Length && char.IsLetter(text[pos]))
                        pos++;
                    string name = text.Substring(start, pos - start);
                    // SUM is the only function name this stub reads. Any other name, or SUM
                    // without an opening parenthesis, falls through to the FormatException below.
                    // The Infragistics calc engine instead offers a library of spreadsheet-style
                    // functions.
                    if (string.Equals(name, "SUM", StringComparison.OrdinalIgnoreCase) && Take('('))
                    {
                        var reference = ParseAtom() as Reference;
                        if (reference == null || !Take(')'))
                            throw new FormatException("SUM takes one [column]: " + text);
                        return new Sum(reference);
                    }
                }
                throw new FormatException("Unexpected '" + c + "' in formula: " + text);
            }

            /// <summary>A number; a comma between digits is read as the decimal separator (culture-made text).</summary>
            private double ParseNumber()
            {
                int start = pos;
                while (pos < text.Length && char.IsDigit(text[pos]))
                    pos++;
                if (pos + 1 < text.Length && (text[pos] == '.' || text[pos] == ',') && char.IsDigit(text[pos + 1]))
                {
                    pos++;
                    while (pos < text.Length && char.IsDigit(text[pos]))
                        pos++;
                }
                else if (pos < text.Length && text[pos] == '.')
                {
                    pos++;
                }
                if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
                {
                    int save = pos++;
                    if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
                        pos++;
                    if (pos < text.Length && char.IsDigit(text[pos]))
                    {
                        while (pos < text.Length && char.IsDigit(text[pos]))
                            pos++;
                    }
                    else
                    {
                        pos = save;
                    }
                }
                string s = text.Substring(start, pos - start).Replace(',', '.');
                double d;
                if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    throw new FormatException("Bad number '" + s + "' in formula: " + text);
                return d;
            }
        }
    }
}
