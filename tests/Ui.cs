using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Device;

namespace SiTcpUtil.Tests
{
    /// <summary>Opens the program's window on a board stand-in and works its controls.</summary>
    static class Ui
    {
        public static formSiTcpCfg Open(Board board)
        {
            var form = new formSiTcpCfg();
            form.Show();
            Find<TextBox>(form, "textIpAddress").Text = "127.0.0.1";
            Find<TextBox>(form, "textUdpPort").Text = board.UdpPort.ToString();
            Find<TextBox>(form, "textTcpPort").Text = board.TcpPort.ToString();
            return form;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)formSiTcpCfg.FindControl(form, name);
        }

        public static void Click(Form form, string tabPage, string button)
        {
            // The tab is selected first because PerformClick does nothing for a button that can't
            // be selected, such as one on a hidden tab page.
            Find<TabControl>(form, "tabTCP").SelectedTab = Find<TabPage>(form, tabPage);
            Find<Button>(form, button).PerformClick();
        }

        /// <summary>Pumps messages until the condition holds; false after 10 s.</summary>
        public static bool Until(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition()) {
                if (watch.Elapsed > TimeSpan.FromSeconds(10)) return false;
                // DoEvents runs the window's pending messages on this thread so posted updates
                // take effect, and the short sleep keeps the loop from spinning.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }
    }
}
