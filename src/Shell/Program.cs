using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Modules;

namespace PELDEBEX.Client.Shell
{
    public static class Program
    {
        // Starts the client against the server stand-in: the data file is the first argument, else the shipped sample.
        [STAThread]
        public static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ServerProvider.Connect(args.Length > 0 ? args[0] : null);
            StandInModule.RegisterAll();
            var frmMain = new FrmMain();
            Global.Global.FrmMain = frmMain;
            Application.Run(frmMain);
        }
    }
}
