/*
 * Turns one absolute URI string into its query parameters, and sets QueryParamsCollection to null
 * and logs when the string cannot be parsed as a Uri.
 */
using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Web;

namespace ObsaDex.Uploader.Configurator
{
    internal class QueryStringParser
    {
        public NameValueCollection QueryParamsCollection { get; private set; }

        public void set(string arg)
        {
            var method = String.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name);
            Logger.GetInstance().Log($"{method} {arg}");

            try
            {
                var uri = new Uri(arg);
                var query = uri.Query;

                // ParseQueryString drops the leading question mark and URL-decodes names and
                // values.
                QueryParamsCollection = HttpUtility.ParseQueryString(query);
            }
            catch (Exception e)
            {
                QueryParamsCollection = null;
                Logger.GetInstance().Log(string.Format("{0} EXCEPTION: {1}", method, e.Message));
            }
        }
    }
}
