/*
 * Validates the raw worker argument and exposes the parsed query parameters by name. Valid must
 * run first, because it alone fills _paramsCollection, which getValue reads.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;

namespace ObsaDex.Uploader.Configurator
{
    internal class ParameterHolder
    {
        private readonly QueryStringParser _queryStringParser;
        private readonly object _args;

        private NameValueCollection _paramsCollection;

        public ParameterHolder(object o)
        {
            _args = o;
            _queryStringParser = new QueryStringParser();
        }

        public string getValue(string key)
        {
            return _paramsCollection[key];
        }

        public bool Valid(string[] expected)
        {
            var method = String.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name);

            // The argument arrives from BackgroundWorker as object, so a missing or differently
            // typed value fails here instead of throwing.
            var args = _args as string[];
            if (args == null)
            {
                Logger.GetInstance().Log($"{method} Command line parameter is not a string array.");
                return false;
            }

            var count = args.Length;
            // Exactly one argument is accepted: the whole URI that carries the parameters.
            if (count != 1)
            {
                Logger.GetInstance().Log($"{method} Incorrect number of command line arguments ({count}), should be 1.");
                return false;
            }

            Logger.GetInstance().Log($"{method} queryString[0] = {args[0]}.");

            _queryStringParser.set(args[0]);

            _paramsCollection = _queryStringParser.QueryParamsCollection;
            // Null means QueryStringParser could not build a Uri; a URI with no query gives an
            // empty collection instead, which fails the count check below.
            if (_paramsCollection == null)
            {
                Logger.GetInstance().Log($"{method} Parameter string is null.");
                return false;
            }

            Logger.GetInstance().Log($"{method} {_paramsCollection.Count} parameters:");
            foreach (var key in _paramsCollection.AllKeys)
                Logger.GetInstance().Log($"{method}    {key} : {_paramsCollection[key]}");

            // Extra parameters are allowed and only fewer than expected fails; Count counts
            // distinct keys, so a key given twice counts once.
            if (_paramsCollection.Count < expected.Length)
            {
                Logger.GetInstance().Log($"{method} Parameter count ({_paramsCollection.Count}) does not match expected ({expected.Length}).");
                return false;
            }

            // Returns at the first expected key that is missing or blank; for example, a teamId
            // with an empty value fails here even though the count check passed.
            foreach (var s in expected.Where(s => string.IsNullOrWhiteSpace(_paramsCollection[s])))
            {
                Logger.GetInstance().Log($"{method} Expected parameter ({s}) not found or does not have a value.");
                return false;
            }

            return true;
        }
    }
}
