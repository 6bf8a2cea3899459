using System;
using System.Threading.Tasks;

namespace Telvimex.AccuChekConnect.Core.Application.Background
{
    /// <summary>
    /// Asks a network time server for the current time; null when no answer came.
    /// </summary>
    public interface ISntpClient
    {
        Task<DateTimeOffset?> RequestTimeAsync();
    }
}
