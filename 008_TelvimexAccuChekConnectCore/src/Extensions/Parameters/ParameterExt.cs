/*
 * Argument guards that throw on null or empty input and otherwise return the argument unchanged,
 * so checks can be chained inline in an expression.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Telvimex.AccuChekConnect.Core.Extensions.Parameters
{
  public static class ParameterExt
  {
    public static T CheckParameter<T>(this T parameter, string parameterName) where T : class
    {
      if (object.Equals(parameter, null))
        throw new System.ArgumentNullException(parameterName);
      return parameter;
    }

    public static IEnumerable<T> CheckSequenceNotEmpty<T>(this IEnumerable<T> sequence, string parameterName)
    {
      sequence.CheckParameter(parameterName);
      // Any starts an enumeration, so a deferred sequence is evaluated here and again later by the
      // caller.
      if (!sequence.Any())
        throw new System.ArgumentException("Parameter cannot be empty.", parameterName);
      return sequence;
    }

    public static string CheckNullOrEmpty(this string parameter, string parameterName)
    {
      // An empty string raises ArgumentNullException too, not ArgumentException.
      if (string.IsNullOrEmpty(parameter))
        throw new System.ArgumentNullException(parameterName);
      return parameter;
    }

    public static string CheckNullOrWhitespace(this string parameter, string parameterName)
    {
      // Whitespace-only input such as three spaces is rejected the same way as null.
      if (string.IsNullOrWhiteSpace(parameter))
        throw new System.ArgumentNullException(parameterName);
      return parameter;
    }
  }
}
