/*
 * Entry point that starts the application's message loop with a NumCounter window.
 */
using System;
using System.Windows.Forms;

namespace 康康的实用工具包 {
	static class Program {
		[STAThread]
		static void Main() {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new NumCounter());
		}
	}
}
