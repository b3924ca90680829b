using System;
using System.Windows.Forms;

namespace TELNEREX
{
    static class Program
    {
        /// <summary>
        /// TELNEREX.exe [/remote] [name]
        ///   /remote  DVR-hosted remote mode (starts minimised, autoruns the saved channels).
        ///   name     instance name: its own settings key (TELNEREX-name) and overlay file.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool lb_remote = false;
            string ls_name = "";
            foreach (string ls_arg in args)
            {
                if (String.Equals(ls_arg, "/remote", StringComparison.OrdinalIgnoreCase)) lb_remote = true;
                else if (!ls_arg.StartsWith("/") && ls_name == "") ls_name = ls_arg;
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(true);
            Application.Run(new TELNEREXForm(lb_remote, ls_name));
        }
    }
}
