/*
 * Runs the supplied action when the returned IDisposable is disposed, for example at the end of a
 * using block; each Dispose call runs it again.
 */
using System;

namespace Telvimex.AccuChekConnect.Core
{
    public class Disposable : IDisposable
    {
        private readonly Action _onDispose;

        public static IDisposable Create(Action onDispose)
        {
            return new Disposable(onDispose);
        }

        private Disposable(Action onDispose)
        {
            _onDispose = onDispose;
        }

        void IDisposable.Dispose()
        {
            _onDispose();
        }
    }
}
