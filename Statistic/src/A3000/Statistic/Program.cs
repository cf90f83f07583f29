using System;
using System.Windows.Forms;

namespace A3000.Statistic
{
	static class Program
	{
		/// <summary>
		/// Arguments as the manager passes them: "&lt;net or ecc file&gt;" ["&lt;ECC address&gt;" ["&lt;module name&gt;"]].
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (args.Length > 0)
				Statistic.prmDb = args[0];
			if (args.Length > 1)
				Statistic.prmEcc = args[1];
			if (args.Length > 2)
				Statistic.prmEm = args[2];
			Application.Run(new Statistic());
		}
	}
}
