/*
 * Starts the program: the usual Windows Forms set-up, then BlacksmithForm as the main window.
 */
#region Using Directives

using System;
using System.Windows.Forms;

#endregion

namespace BriveRa
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new BlacksmithForm());
		}
	}
}
