/*
 * Singleton that appends timestamped lines to a log file under the common application data folder,
 * opening and closing the file on every call so each line is on disk once Log returns.
 */
using System;
using System.IO;

namespace ObsaDex.Uploader.Configurator
{
    internal class Logger
    {
        private static readonly Logger _instance = new Logger();

        /// <summary>
        /// These statics have no initializers, so the values the constructor sets while _instance
        /// is built are kept.
        /// </summary>
        private static string _path;
        private static bool _writeToFile;
        private static bool _writeToConsole;

        public static Logger GetInstance()
        {
            return _instance;
        }

        private Logger() // private constructor
        {
            // StreamWriter does not create directories, so the log folder is created here.
            _path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ObsaDex", "Uploader", "UploaderConfigurator.log");
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            _writeToFile = true;
            _writeToConsole = false;
        }

        public void Log(string message)
        {
            // Hours, minutes, seconds and milliseconds are all separated by colons.
            var line = DateTime.Now.ToString("yyyy-MM-dd HH':'mm':'ss':'fff") + " " + message;
            if (_writeToFile)
            {
                var w = new StreamWriter(_path, true);
                w.WriteLine(line);
                w.Close();
            }

            if (_writeToConsole)
                Console.WriteLine(line);
        }
    }
}
