/*
 * Singleton client that sends one fixed-size request to a local named pipe. The exchange counts as
 * successful only when the server replies with at least one byte whose text, cut at the first null
 * character, is empty. SubmitRequest builds the buffer with PipeRequest and logs the outcome,
 * while SendRequest does the connect, the write and a single read.
 */
using System;
using System.IO.Pipes;
using System.Reflection;
using System.Text;

namespace ObsaDex.Uploader.Configurator
{
    internal class NamedPipeCommunicator
    {
        private static readonly NamedPipeCommunicator _instance = new NamedPipeCommunicator();

        private NamedPipeCommunicator()
        {
        }

        public static NamedPipeCommunicator GetInstance()
        {
            return _instance;
        }

        public bool SubmitRequest(string task, string xml)
        {
            var method = String.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name);

            Logger.GetInstance().Log(String.Format("{0} Submitting request {1} = {2}", method, task, xml));
            var request = new PipeRequest(task, xml);
            var response = String.Empty;
            // Any non-empty reply text counts as failure and is logged as the response. For
            // example, a reply of all zero bytes decodes to null characters, is cut to "" and
            // succeeds.
            if (SendRequest(request.GetBuffer(), ref response) && response == string.Empty)
            {
                // success
                Logger.GetInstance().Log(String.Format("{0} Successfully sent {1} = {2}", method, task, xml));
                return true;
            }

            // fail
            Logger.GetInstance().Log(String.Format("{0} FAILED sending {1} = {2}, response = {3}", method, task, xml, response));
            return false;
        }

        private bool SendRequest(byte[] bytes, ref string response)
        {
            var method = String.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name);
            var sent = false;
            try
            {
                using (var pipeClient =
                    new NamedPipeClientStream(".", "RelayUploaderService", PipeDirection.InOut))
                {
                    // Waits at most 60 milliseconds for the server; a timeout throws, is caught
                    // below and leaves the result false.
                    pipeClient.Connect(60);
                    pipeClient.Write(bytes, 0, bytes.Length);

                    var rBytes = new byte[PipeRequest.PIPEBUFFERBYTES];
                    // Reads once, up to 10240 bytes; a reply of zero bytes leaves sent false.
                    var numBytesRead = pipeClient.Read(rBytes, 0, rBytes.Length);
                    if (numBytesRead > 0)
                    {
                        // Decoded as UTF-16 little-endian, the same encoding PipeRequest uses for
                        // the task name.
                        response = Encoding.Unicode.GetString(rBytes, 0, numBytesRead);

                        // Get the location of the first \0 character:
                        var nullTerminator = response.IndexOf('\0');
                        // If there was a null terminator, remove it and everything that came after it. 
                        if (nullTerminator != -1)
                            response = response.Remove(nullTerminator);
                        sent = true;
                    }

                    pipeClient.Close();
                }
            }
            catch (Exception e)
            {
                Logger.GetInstance().Log(string.Format("{0} EXCEPTION: {1}", method, e.Message));
            }

            return sent;
        }
    }
}
