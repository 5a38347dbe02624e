/*
 * Checks that the parsed arguments hold an endpoint and a teamId that parses as a Guid, then sends
 * them to the service as two pipe requests. The holder is static, so the static send methods read
 * whatever the most recently constructed instance parsed. Valid must succeed before Send is
 * called.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace ObsaDex.Uploader.Configurator
{
    internal class UploaderParameters
    {
        private static ParameterHolder _parameterHolder;

        public UploaderParameters(object o)
        {
            _parameterHolder = new ParameterHolder(o);
        }

        public bool Valid()
        {
            var names = new[]
           {
                "endpoint", "teamId"
            };
            if (!_parameterHolder.Valid(names))
                return false;

            if (!TeamIdIsValid())
                return false;

            return true;
        }


        public bool Send()
        {
            // Send the parameters to the service:
            if (!SendSetTeamIdRequest()) return false;
            // Runs only after the team id request has succeeded; the first failure stops Send.
            if (!SendSetEndpointRequest()) return false;
            return true;
        }

        private bool TeamIdIsValid()
        {
            var method = String.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name);

            var pTeamId = _parameterHolder.getValue("teamId");
            // A teamId key given twice yields comma-joined values and fails here.
            if (!Guid.TryParse(pTeamId, out _))
            {
                Logger.GetInstance().Log(string.Format("{0} teamId parameter ({1}) is not a valid Guid.", method, pTeamId));
                return false;
            }
            return true;
        }

        private static bool SendSetTeamIdRequest() {
            var task = "SetTeamId";
            // The team id is sent as plain text, not as XML.
            var payload = _parameterHolder.getValue("teamId");
            return NamedPipeCommunicator.GetInstance().SubmitRequest(task, payload);
        }

        private static bool SendSetEndpointRequest()
        {
            var endpoint = @"https://" + _parameterHolder.getValue("endpoint") + "/relay/rest.ashx";
            var declaration = new XDeclaration("1.0", @"UTF-8", null);
            var root = new XDocument(declaration,
                new XElement("SetEndpoint", new XElement("Sync", "true"), new XElement("Endpoint", endpoint)));

            // XDocument.ToString leaves out the declaration, so it is prepended; the payload reads
            // <?xml version="1.0"
            // encoding="UTF-8"?><SetEndpoint><Sync>true</Sync><Endpoint>...</Endpoint></SetEndpoint>.
            var payload = new StringBuilder(root.Declaration.ToString());
            payload.Append(root.ToString(SaveOptions.DisableFormatting));

            var task = "SetEndpoint";
            return NamedPipeCommunicator.GetInstance().SubmitRequest(task, payload.ToString());
        }
    }
}
