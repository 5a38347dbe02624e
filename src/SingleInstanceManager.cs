/*
 * Entry point that uses the Visual Basic application framework to keep a single instance: the
 * first launch runs the WPF App, and a later launch passes its arguments to that running App.
 */
using Microsoft.VisualBasic.ApplicationServices;
using System;
using System.Linq;
using System.Reflection;

namespace ObsaDex.Uploader.Configurator
{
	public sealed class SingleInstanceManager : WindowsFormsApplicationBase
	{
		[STAThread]
		public static void Main(string[] args)
		{
			var methodInfo = MethodBase.GetCurrentMethod();
			Logger.GetInstance().Log(methodInfo.Name);

			new SingleInstanceManager().Run(args);
		}

		private SingleInstanceManager()
		{
			IsSingleInstance = true;
		}

		private App App { get; set; }

		protected override bool OnStartup(StartupEventArgs eventArgs)
		{
			App = new App();
			App.Run();
			// App.Run blocks until the WPF application shuts down; returning false then stops the
			// base class from running its own main form.
			return false;
		}

		protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
		{
			var methodInfo = MethodBase.GetCurrentMethod();
			Logger.GetInstance().Log(methodInfo.Name);
			base.OnStartupNextInstance(eventArgs);

			App.MyWindow.Activate();
			App.ProcessArgs(eventArgs.CommandLine.ToArray(), false);
		}
	}
}
