// Stand-in for the Windows service "ObsaDex Uploader Service", which is not to be had off Windows.
// It serves the named pipe RelayUploaderService in the configurator's request format, does the
// SetTeamId and SetEndpoint tasks on what arrives, and keeps the team id and endpoint it was given.
using System;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace ObsaDex.Uploader.ServiceStub
{
    public class UploaderService : IDisposable
    {
        private const string PipeName = "RelayUploaderService";
        private const int TaskBytes = 80;
        private const int RequestBytes = 10320;

        private NamedPipeServerStream _listening;
        private volatile bool _stopped;

        public string TeamId { get; private set; }
        public string Endpoint { get; private set; }

        public static void Main()
        {
            Console.WriteLine("Uploader service stand-in serving pipe " + PipeName + "; Ctrl+C ends it.");
            new UploaderService().Serve();
        }

        public UploaderService()
        {
            _listening = Listen();
        }

        /// <summary>Serves the pipe on a background thread until Dispose.</summary>
        public UploaderService Start()
        {
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose()
        {
            _stopped = true;
            // Wakes the waiting instance, which then closes instead of answering.
            using (var client = new NamedPipeClientStream(".", PipeName, PipeDirection.InOut))
                client.Connect(1000);
        }

        private static NamedPipeServerStream Listen()
        {
            return new NamedPipeServerStream(PipeName, PipeDirection.InOut,
                NamedPipeServerStream.MaxAllowedServerInstances);
        }

        private void Serve()
        {
            while (true)
            {
                var pipe = _listening;
                pipe.WaitForConnection();
                if (_stopped)
                {
                    pipe.Dispose();
                    return;
                }

                // The configurator sends its next request at once, so the next instance listens
                // before this one answers.
                _listening = Listen();
                using (pipe)
                {
                    var request = new byte[RequestBytes];
                    var read = 0;
                    int n;
                    while (read < request.Length && (n = pipe.Read(request, read, request.Length - read)) > 0)
                        read += n;

                    var reply = Encoding.Unicode.GetBytes(Do(
                        UpToNul(Encoding.Unicode.GetString(request, 0, TaskBytes)),
                        UpToNul(Encoding.ASCII.GetString(request, TaskBytes, RequestBytes - TaskBytes))) + "\0");
                    pipe.Write(reply, 0, reply.Length);
                }
            }
        }

        private static string UpToNul(string text)
        {
            var end = text.IndexOf('\0');
            return end < 0 ? text : text.Remove(end);
        }

        /// <summary>Returns an empty text when the task was done, else the reason it was not.</summary>
        private string Do(string task, string payload)
        {
            switch (task)
            {
                case "SetTeamId":
                    Guid teamId;
                    if (!Guid.TryParse(payload, out teamId))
                        return "Team id is not a Guid: " + payload;
                    TeamId = payload;
                    Console.WriteLine("Team id: " + TeamId);
                    return string.Empty;
                case "SetEndpoint":
                    XElement endpoint;
                    try
                    {
                        endpoint = XDocument.Parse(payload).Root.Element("Endpoint");
                    }
                    catch (XmlException e)
                    {
                        return "Endpoint XML does not parse: " + e.Message;
                    }

                    if (endpoint == null)
                        return "Endpoint XML has no Endpoint.";
                    Endpoint = endpoint.Value;
                    Console.WriteLine("Endpoint: " + Endpoint);
                    return string.Empty;
                default:
                    return "Unknown task: " + task;
            }
        }
    }
}
