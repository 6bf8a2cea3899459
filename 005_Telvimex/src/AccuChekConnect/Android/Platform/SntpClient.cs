/*
 * Gets the current UTC time from a fixed public time server with a single SNTP request over UDP.
 * RequestTimeAsync sends a 48-byte client packet, races the reply against a five-second delay, and
 * turns the reply's transmit timestamp into a DateTimeOffset. A timeout, a reply shorter than 48
 * bytes or a socket error gives null.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using Telvimex.AccuChekConnect.Core.Application.Background;

namespace Telvimex.AccuChekConnect.Android.Platform
{
    /// <summary>
    /// Asks a network time server for the time over SNTP (RFC 4330); no answer within the timeout
    /// gives null.
    /// </summary>
    public class SntpClient : ISntpClient
    {
        private const string TimeServer = "time.nist.gov";
        private const int NtpPort = 123;
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(5);
        private static readonly DateTime NtpEpoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public async Task<DateTimeOffset?> RequestTimeAsync()
        {
            try
            {
                using (var udp = new UdpClient())
                {
                    var request = new byte[48];
                    // Leap indicator 0, version 3, mode 3 (client).
                    request[0] = 0x1B;
                    await udp.SendAsync(request, request.Length, TimeServer, NtpPort).ConfigureAwait(false);
                    var receive = udp.ReceiveAsync();
                    // If the delay finishes first, the pending receive is left behind and null is
                    // returned; the using block still disposes the client.
                    if (await Task.WhenAny(receive, Task.Delay(Timeout)).ConfigureAwait(false) != receive)
                        return null;
                    var answer = receive.Result.Buffer;
                    if (answer.Length < 48)
                        return null;
                    // The transmit timestamp: seconds and fraction since 1900, big-endian.
                    ulong seconds = ReadUInt32(answer, 40);
                    ulong fraction = ReadUInt32(answer, 44);
                    // The fraction counts units of 1/2^32 second, so seconds 3,900,000,000 with
                    // fraction 0x80000000 give 3,900,000,000,000 plus 500 milliseconds after 1900.
                    var milliseconds = seconds * 1000 + fraction * 1000 / 0x100000000UL;
                    return new DateTimeOffset(NtpEpoch.AddMilliseconds(milliseconds));
                }
            }
            catch (SocketException)
            {
                return null;
            }
        }

        private static uint ReadUInt32(byte[] buffer, int offset)
        {
            // The bytes are combined most significant first, as network byte order requires.
            return (uint)(buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3]);
        }
    }
}
