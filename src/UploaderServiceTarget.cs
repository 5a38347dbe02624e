/*
 * Reports whether the named Windows service is in the Running state by comparing its status text.
 */
using System;
using System.Reflection;
using System.ServiceProcess;

namespace ObsaDex.Uploader.Configurator
{
	internal class UploaderServiceTarget
	{
		public string ServiceName => "ObsaDex Uploader Service";

		public bool isRunning()
		{
            var method = String.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name);
            // If no such service exists, reading Status throws InvalidOperationException, which
            // the worker reports as a failure.
            using (var sc = new ServiceController(ServiceName))
            {
                Logger.GetInstance().Log(String.Format("{0} Target service ({1}) status is {2}.", method, ServiceName, sc.Status));
				if (string.CompareOrdinal(sc.Status.ToString(), "Running") != 0)
				{
					return false;
				}
            }

			return true;
		}
	}
}
