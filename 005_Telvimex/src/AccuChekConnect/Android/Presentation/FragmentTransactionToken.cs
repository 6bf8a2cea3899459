/*
 * Begins a fragment transaction and commits it on Dispose, so a using block scopes the changes
 * made through Transaction.
 */
using System;
using AndroidX.Fragment.App;

namespace Telvimex.AccuChekConnect.Android.Presentation
{
    public class FragmentTransactionToken : IDisposable
    {
        public FragmentTransaction Transaction { get; private set; }

        private FragmentTransactionToken(FragmentTransaction transaction)
        {
            Transaction = transaction;
        }

        public static FragmentTransactionToken Create(FragmentManager manager)
        {
            return new FragmentTransactionToken(manager.BeginTransaction());
        }

        public void Dispose()
        {
            // Clearing Transaction after Commit makes a second Dispose do nothing instead of
            // committing again.
            if (Transaction != null)
            {
                Transaction.Commit();
                Transaction = null;
            }
        }
    }
}
