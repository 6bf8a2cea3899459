/*
 * Holds startup flags, where ImportAttempted is derived and is true exactly when ImportData holds
 * a non-null Uri.
 */
using System;
using Telvimex.PclSupport;

namespace Telvimex.AccuChekConnect.Core
{
    public class StartupState 
    {
        public bool ImportAttempted
        {
            get { return ImportData != null; }
        }

        public Uri ImportData { get; set; }

        public bool IntegrityCheckDone { get; set; }
    }
}
