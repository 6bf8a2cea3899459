/*
 * Disposes objects while tolerating null: SafeDispose skips a null reference, and DisposeAll walks
 * a sequence and disposes each element through that same check.
 */
using System;
using System.Collections.Generic;

namespace Telvimex.AccuChekConnect.Core.Extensions.Disposable
{
  public static class DisposableExtensions
  {
    public static void SafeDispose(this IDisposable source)
    {
      if (source == null)
        return;
      source.Dispose();
    }

    public static void DisposeAll<T>(this IEnumerable<T> items) where T : IDisposable
    {
      foreach (T source in items)
        source.SafeDispose();
    }
  }
}
