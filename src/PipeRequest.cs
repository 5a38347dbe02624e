/*
 * Packs a task name and a payload into one fixed-size pipe message: the name as UTF-16 from offset
 * 0, the payload as ASCII from offset 80, and all remaining bytes zero.
 */
using System;
using System.Text;

namespace ObsaDex.Uploader.Configurator
{
    public class PipeRequest
    {
        private const int TASKBUFFERBYTES = 80;
        public const int PIPEBUFFERBYTES = 10240;
        private readonly string _method;
        private readonly string _payload;

        public PipeRequest(string method, string payload)
        {
            _method = method;
            _payload = payload;
        }

        public byte[] GetBuffer()
        {
            // The buffer is 10320 bytes; SetTeamId, for example, fills bytes 0 to 17 and leaves
            // bytes 18 to 79 zero.
            var buffer = new byte[TASKBUFFERBYTES + PIPEBUFFERBYTES];
            Array.Copy(Encoding.Unicode.GetBytes(_method), 0,
                buffer, 0, Encoding.Unicode.GetBytes(_method).Length);
            Array.Copy(Encoding.ASCII.GetBytes(_payload), 0,
                buffer, TASKBUFFERBYTES, Encoding.ASCII.GetBytes(_payload).Length);
            return buffer;
        }
    }
}
