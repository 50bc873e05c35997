/*
 * Starts the application by running the configuration window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace SiTcpUtil
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new formSiTcpCfg());
        }
    }
}
