/*
 * Declares queue handling, credential refresh and a full upload, with a settable Action<bool>
 * DoneCallback.
 */
using System;

namespace Telvimex.AccuChekConnect.Core.Web
{
    public interface IWebUploadAgent
    {
        Action<bool> DoneCallback { get; set; }

        void ManageWebRecordQueue();        
        bool QueueIsEmpty();
        bool TryRefreshCredentials();
        bool SendAllDataToWeb(Action<bool> doneCallbackAction);
    }
}
