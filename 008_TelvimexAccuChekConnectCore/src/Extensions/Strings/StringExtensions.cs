/*
 * String helpers for ordinal case-insensitive comparison and whitespace normalisation, using two
 * regular expressions built once and shared by every call.
 */
using System;
using System.Text.RegularExpressions;

namespace Telvimex.AccuChekConnect.Core.Extensions.Strings
{
  public static class StringExtensions
  {
    private static readonly Regex _internalTrim = new Regex("\\s\\s+");
    private static readonly Regex _whitespace = new Regex("\\s+");

    public static bool EqualsIgnoreCase(this string value, string other)
    {
      return value.Equals(other, StringComparison.OrdinalIgnoreCase);
    }

    public static string WhitespaceCompress(this string input)
    {
      // The ends are trimmed, and runs of two or more whitespace characters become one space,
      // while a single tab between words is kept as a tab.
      return StringExtensions._internalTrim.Replace(input.Trim(), " ");
    }

    public static string RemoveWhitespace(this string input)
    {
      return StringExtensions._whitespace.Replace(input, "");
    }
  }
}
