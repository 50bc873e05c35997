/*
 * Checks what the window shows when it opens: its tabs by OpMode, its address history from
 * settings, and that the link label starts an external program with the maker's page. Parallel
 * runs are turned off for the whole assembly because all test classes share Settings.Default and
 * the application's open forms.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SiTcpUtil.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SiTcpUtil.Tests
{
    public class StartTests
    {
        static string[] TabTexts(Form form)
        {
            // Returns the captions of the tabTCP control's pages in display order.
            var tabs = (TabControl)formSiTcpCfg.FindControl(form, "tabTCP");
            return tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void WindowOpensWithTabsByOpModeAndAddressHistory()
        {
            // The history combo box must list the saved addresses in stored order.
            Settings.Default.addressList = new StringCollection { "10", "FFFFFF00" };
            try {
                Settings.Default["OpMode"] = "USER";
                using (var form = new formSiTcpCfg()) {
                    form.Show();
                    Assert.Equal(new[] { "General", "UDP", "TCP" }, TabTexts(form));
                    var history = (ComboBox)formSiTcpCfg.FindControl(form, "cmdRegAddr");
                    Assert.Equal(new[] { "10", "FFFFFF00" }, history.Items.Cast<object>().Select(o => o.ToString()));
                }
                // SYSAFEN adds a fourth tab after the three USER tabs.
                Settings.Default["OpMode"] = "SYSAFEN";
                using (var form = new formSiTcpCfg()) {
                    form.Show();
                    Assert.Equal(new[] { "General", "UDP", "TCP", "SYSAFEN" }, TabTexts(form));
                }
            } finally {
                // Reload restores the stored settings, whatever the test changed.
                Settings.Default.Reload();
            }
        }

        [Fact]
        public void LinkStartsIExploreWithTheMakersPage()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            string opened = Path.Combine(dir, "opened");
            // A shell script with the program's name writes its arguments to a file. Its folder
            // goes first on PATH, so starting that program runs the script.
            File.WriteAllText(Path.Combine(dir, "IExplore"), "#!/bin/sh\necho \"$@\" > " + opened + "\n");
            Process.Start("chmod", "+x " + Path.Combine(dir, "IExplore")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try {
                using (var form = new formSiTcpCfg()) {
                    form.Show();
                    var link = Ui.Find<LinkLabel>(form, "linkLabelSYSAFEN");
                    // OnLinkClicked is protected, so reflection calls it to raise the click as a
                    // user would.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    // echo ends its output with a newline, so the file holds the page address plus
                    // one.
                    Assert.True(Ui.Until(() => File.Exists(opened) && File.ReadAllText(opened) == "http://www.vendor.example\n"));
                }
            } finally {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }
    }
}
