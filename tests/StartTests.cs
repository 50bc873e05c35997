using System.Collections.Specialized;
using System.Linq;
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
            var tabs = (TabControl)formSiTcpCfg.FindControl(form, "tabTCP");
            return tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
        }

        [Fact]
        public void WindowOpensWithTabsByOpModeAndAddressHistory()
        {
            Settings.Default.addressList = new StringCollection { "10", "FFFFFF00" };
            try {
                Settings.Default["OpMode"] = "USER";
                using (var form = new formSiTcpCfg()) {
                    form.Show();
                    Assert.Equal(new[] { "General", "UDP", "TCP" }, TabTexts(form));
                    var history = (ComboBox)formSiTcpCfg.FindControl(form, "cmdRegAddr");
                    Assert.Equal(new[] { "10", "FFFFFF00" }, history.Items.Cast<object>().Select(o => o.ToString()));
                }
                Settings.Default["OpMode"] = "SYSAFEN";
                using (var form = new formSiTcpCfg()) {
                    form.Show();
                    Assert.Equal(new[] { "General", "UDP", "TCP", "SYSAFEN" }, TabTexts(form));
                }
            } finally {
                Settings.Default.Reload();
            }
        }
    }
}
