using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ObsaDex.Uploader.Configurator;
using ObsaDex.Uploader.ServiceStub;
using Xunit;

// The tests share the pipe RelayUploaderService and the log file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObsaDex.Uploader.Configurator.Tests
{
    public class ConfiguratorTests
    {
        private const string TeamId = "0f8fad5b-d9cb-469f-a165-70867728950e";

        /// <summary>
        /// Only the first case is valid; the others cover no argument, an extra argument, a link
        /// without the scheme, and a missing or empty endpoint, missing team id or non-Guid team
        /// id.
        /// </summary>
        [Theory]
        [InlineData(true, "obsadex://configure/?endpoint=relay.example.com&teamId=" + TeamId)]
        [InlineData(false)]
        [InlineData(false, "obsadex://configure/?endpoint=relay.example.com&teamId=" + TeamId, "x")]
        [InlineData(false, "endpoint=relay.example.com&teamId=" + TeamId)]
        [InlineData(false, "obsadex://configure/?teamId=" + TeamId + "&other=1")]
        [InlineData(false, "obsadex://configure/?endpoint=&teamId=" + TeamId)]
        [InlineData(false, "obsadex://configure/?endpoint=relay.example.com&other=1")]
        [InlineData(false, "obsadex://configure/?endpoint=relay.example.com&teamId=not-a-guid")]
        public void Link_rules(bool valid, params string[] args)
        {
            Assert.Equal(valid, new UploaderParameters(args).Valid());
        }

        [Fact]
        public void Request_layout()
        {
            var buffer = new PipeRequest("SetTeamId", TeamId).GetBuffer();

            // 10320 and 80 match the service's RequestBytes and TaskBytes, so both sides agree on
            // where the payload starts.
            Assert.Equal(10320, buffer.Length);
            // "SetTeamId" has 9 characters at 2 UTF-16 bytes each, giving 18 bytes.
            Assert.Equal(Encoding.Unicode.GetBytes("SetTeamId"), buffer.Take(18));
            Assert.Equal(Encoding.ASCII.GetBytes(TeamId), buffer.Skip(80).Take(TeamId.Length));
            // Zero padding after both fields is what lets the service's UpToNul cut each field at
            // its first NUL.
            Assert.All(buffer.Skip(18).Take(62).Concat(buffer.Skip(80 + TeamId.Length)), b => Assert.Equal(0, b));
        }

        [Fact]
        public void Log_appends_time_stamp_and_message()
        {
            var message = "test line " + Guid.NewGuid();
            Logger.GetInstance().Log(message);

            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                "ObsaDex", "Uploader", "UploaderConfigurator.log");
            // The time stamp puts milliseconds after a colon, and only the last line is checked,
            // since the log is appended to.
            Assert.Matches("^\\d{4}-\\d\\d-\\d\\d \\d\\d:\\d\\d:\\d\\d:\\d{3} " + Regex.Escape(message) + "$",
                File.ReadLines(path).Last());
        }

        [Fact]
        public void German_users_get_German_strings()
        {
            var culture = CultureInfo.CurrentCulture;
            var uiCulture = CultureInfo.CurrentUICulture;
            try
            {
                // Only CurrentCulture changes here, yet Apply is still expected to give German
                // strings.
                CultureInfo.CurrentCulture = new CultureInfo("de-AT");
                CultureSelector.GetInstance().Apply();
                Assert.Equal("Der Uploader wurde konfiguriert.", Properties.Resources.SUCCESS_MSG);

                // Clears the German culture left by the step before, so the fr-FR case shows the
                // English fallback.
                Properties.Resources.Culture = null;
                CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
                CultureSelector.GetInstance().Apply();
                Assert.Equal("The uploader was configured.", Properties.Resources.SUCCESS_MSG);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                CultureInfo.CurrentUICulture = uiCulture;
                Properties.Resources.Culture = null;
            }
        }

        [Fact]
        public void Link_configures_the_uploader_service()
        {
            using (var service = new UploaderService().Start())
            {
                var parameters = new UploaderParameters(new[]
                    { "obsadex://configure/?endpoint=relay.example.com&teamId=" + TeamId });

                Assert.True(parameters.Valid());
                Assert.True(parameters.Send());
                Assert.Equal(TeamId, service.TeamId);
                // The host from the link comes back as a full https URL, which the service reads
                // from the Endpoint element.
                Assert.Equal("https://relay.example.com/relay/rest.ashx", service.Endpoint);
            }
        }

        [Fact]
        public void Request_fails_on_reply_text_and_without_service()
        {
            // The service answers an unknown task with reason text, and a non-empty reply counts
            // as failure.
            using (new UploaderService().Start())
                Assert.False(NamedPipeCommunicator.GetInstance().SubmitRequest("NoSuchTask", string.Empty));

            // Dispose stopped the service thread, so no instance is listening and the request
            // fails.
            Assert.False(NamedPipeCommunicator.GetInstance().SubmitRequest("SetTeamId", TeamId));
        }
    }
}
