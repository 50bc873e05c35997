/*
 * Works the window's register pages against a local Board over UDP: Show and Update on the General
 * tab, Read and Write dumps on the UDP tab, and the SYSAFEN tab's read and write of the settings
 * block. Each test opens a window with the given OpMode and an empty address history, and Dispose
 * reloads saved settings. The block sits at 0xFFFFFF00 in memory and at 0xFFFFFC00 in the E2PROM
 * copy, with the same layout. Its offsets are MAC 0x12, IP 0x18, TCP data port 0x1C, MSS 0x20 and
 * UDP port 0x22, with big-endian 16-bit fields.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Device;
using SiTcpUtil.Properties;
using Xunit;

namespace SiTcpUtil.Tests
{
    public class RegisterTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own Board on free ports
        /// with a fresh settings block.
        /// </summary>
        readonly Board board = new Board(0, 0, 0, false);
        formSiTcpCfg form;

        formSiTcpCfg Open(string opMode)
        {
            Settings.Default["OpMode"] = opMode;
            // An empty history lets the Read test check exactly which address gets saved.
            Settings.Default.addressList = new StringCollection();
            return form = Ui.Open(board);
        }

        public void Dispose()
        {
            form.Dispose();
            Settings.Default.Reload();
        }

        static byte[] Pattern(int length, int step)
        {
            // Byte i is i * step mod 256. For example, Pattern(20, 37) has byte 7 equal to 259 mod
            // 256 = 0x03.
            return Enumerable.Range(0, length).Select(i => (byte)(i * step)).ToArray();
        }

        static byte[] Port(int port)
        {
            // Gives a big-endian 16-bit value, the way the block stores ports: 4660 becomes 0x12,
            // 0x34.
            return new[] { (byte)(port >> 8), (byte)port };
        }

        [Fact]
        public void ShowDecodesMemoryBlockOrE2promCopy()
        {
            Open("USER");
            // Only the E2PROM copy gets port 4660, so the two Show results reveal which block was
            // decoded.
            board.Write(0xFFFFFC1C, Port(4660));
            var current = Ui.Find<TextBox>(form, "textBoxCurrent");

            Ui.Click(form, "tabPageGeneral", "buttonShow");
            Assert.Contains("MAC Address : 02:00:00:00:00:01\r\nIP Address : 127.0.0.1\r\nTCP Data Port : " + board.TcpPort + "\r\n", current.Text);
            Assert.Contains("UDP Port : " + board.UdpPort + "\r\n", current.Text);
            // The disconnect timeout is stored in units of 256 msec, so the stored 19 shows as 19
            // * 256 = 4864msec.
            Assert.Contains("TCP Timeout (Disconnect) : 4864msec", current.Text);

            Ui.Find<CheckBox>(form, "checkBoxWriteE2PROM").Checked = true;
            Ui.Click(form, "tabPageGeneral", "buttonShow");
            Assert.Contains("TCP Data Port : 4660\r\n", current.Text);
        }

        [Fact]
        public void UpdateWritesIpAndPortsToMemoryOrE2prom()
        {
            Open("USER");
            board.Write(0xFFFFFF18, new byte[4]);
            Ui.Find<TextBox>(form, "textBoxIpAddressW").Text = "127.0.0.1";
            Ui.Find<TextBox>(form, "textBoxTcpPortW").Text = "5001";
            Ui.Find<TextBox>(form, "textBoxUdpPortW").Text = "5002";
            Ui.Click(form, "tabPageGeneral", "buttonUpdate");
            // The test pumps messages until the new UDP port is in memory, then checks the other
            // fields.
            Assert.True(Ui.Until(() => board.Read(0xFFFFFF22, 2).SequenceEqual(Port(5002))));
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, board.Read(0xFFFFFF18, 4));
            Assert.Equal(Port(5001), board.Read(0xFFFFFF1C, 2));
            // After a memory update, the window's access fields follow the new ports.
            Assert.Equal("5001", Ui.Find<TextBox>(form, "textTcpPort").Text);
            Assert.Equal("5002", Ui.Find<TextBox>(form, "textUdpPort").Text);

            // E2PROM: written between the enable and disable writes; the access fields stay.
            Ui.Find<TextBox>(form, "textUdpPort").Text = board.UdpPort.ToString();
            // The UDP access field had moved to 5002, where no board listens, so it was pointed
            // back at the board's real port before this E2PROM update.
            Ui.Find<CheckBox>(form, "checkBoxWriteE2PROM").Checked = true;
            Ui.Find<TextBox>(form, "textBoxTcpPortW").Text = "6001";
            Ui.Click(form, "tabPageGeneral", "buttonUpdate");
            // The E2PROM fields are checked without waiting. The UDP port there takes 5002, still
            // in its write box.
            Assert.Equal(Port(6001), board.Read(0xFFFFFC1C, 2));
            Assert.Equal(Port(5002), board.Read(0xFFFFFC22, 2));
            // After the update, the byte at offset 0xFF of the E2PROM area holds 0xFF.
            Assert.Equal(new byte[] { 0xFF }, board.Read(0xFFFFFCFF, 1));
            // An E2PROM update leaves the access fields alone, so TCP stays 5001, not 6001.
            Assert.Equal("5001", Ui.Find<TextBox>(form, "textTcpPort").Text);
        }

        [Fact]
        public void ReadShowsSixteenToALineAndSavesTheAddress()
        {
            Open("USER");
            // The address box takes hex, so "10" means address 0x10.
            board.Write(0x10, Pattern(20, 1));
            Ui.Find<ComboBox>(form, "cmdRegAddr").Text = "10";
            Ui.Find<ComboBox>(form, "cmbLength").Text = "20";
            var data = Ui.Find<TextBox>(form, "txtData");

            Ui.Click(form, "tabPageUDP", "buttonRead");
            // Each byte is two hex digits and a space, with CRLF after every 16th byte. 20 bytes
            // give one full line and 4 bytes on the next.
            Assert.Equal("00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F \r\n10 11 12 13 ", data.Text);

            Ui.Find<CheckBox>(form, "checkBoxAddress").Checked = true;
            Ui.Click(form, "tabPageUDP", "buttonRead");
            // With addresses on, each line starts with its 8-digit hex address: 0x10, then 0x10 +
            // 16 = 0x20.
            Assert.Equal("00000010 : 00 01 02 03 04 05 06 07 08 09 0A 0B 0C 0D 0E 0F \r\n00000020 : 10 11 12 13 ", data.Text);

            // Reload reads the stored settings, so this proves Read saved the address to storage.
            Settings.Default.Reload();
            Assert.Equal(new[] { "10" }, Settings.Default.addressList.Cast<string>());
        }

        [Fact]
        public void WriteTakesAPastedReadDumpBackAsTheSameBytes()
        {
            Open("USER");
            byte[] bytes = Pattern(20, 37);
            board.Write(0x100, bytes);
            Ui.Find<CheckBox>(form, "checkBoxAddress").Checked = true;
            Ui.Find<ComboBox>(form, "cmbLength").Text = "20";
            Ui.Find<ComboBox>(form, "cmdRegAddr").Text = "100";
            Ui.Click(form, "tabPageUDP", "buttonRead");

            // The dump, with its address prefixes, stays in txtData. Write must skip the prefixes
            // and put the same 20 bytes at 0x200.
            Ui.Find<ComboBox>(form, "cmdRegAddr").Text = "200";
            Ui.Click(form, "tabPageUDP", "btnWrite");
            Assert.True(Ui.Until(() => board.Read(0x200, 20).SequenceEqual(bytes)));

            // Fewer bytes typed than the length: only those are written.
            board.Write(0x300, Pattern(4, 0x11));
            Ui.Find<ComboBox>(form, "cmbLength").Text = "4";
            Ui.Find<ComboBox>(form, "cmdRegAddr").Text = "300";
            Ui.Find<TextBox>(form, "txtData").Text = "AA BB";
            Ui.Click(form, "tabPageUDP", "btnWrite");
            // Pattern(4, 0x11) is 00 11 22 33, so only the two typed bytes replace the first two.
            Assert.True(Ui.Until(() => board.Read(0x300, 4).SequenceEqual(new byte[] { 0xAA, 0xBB, 0x22, 0x33 })));
        }

        [Fact]
        public void ReadOf255BytesReturnsEveryByte()
        {
            Open("USER");
            // OR-ing with 1 makes every byte nonzero, so none can match the zero that unset board
            // memory returns.
            byte[] bytes = Pattern(255, 7).Select(b => (byte)(b | 1)).ToArray();
            board.Write(0x1000, bytes);
            var length = Ui.Find<ComboBox>(form, "cmbLength");
            // The length is chosen as a list item, so the list must offer 255.
            length.SelectedItem = "255";
            Ui.Find<ComboBox>(form, "cmdRegAddr").Text = "1000";
            Ui.Click(form, "tabPageUDP", "buttonRead");

            // Spaces and line breaks are stripped so the dump compares as one hex string.
            string hex = Ui.Find<TextBox>(form, "txtData").Text.Replace(" ", "").Replace("\r\n", "");
            Assert.Equal(BitConverter.ToString(bytes).Replace("-", ""), hex);
        }

        [Fact]
        public void SysafenReadFillsTheFieldsAndWriteStoresThemWhereShowFindsThem()
        {
            Open("SYSAFEN");
            Ui.Click(form, "tabSYSAFEN", "buttonReadSYSAFEN");
            Assert.Equal("02:00:00:00:00:01", Ui.Find<TextBox>(form, "textMacAddrSYSAFEN").Text);
            Assert.Equal("127.0.0.1", Ui.Find<TextBox>(form, "textIpAddrSYSAFEN").Text);
            Assert.Equal(board.TcpPort.ToString(), Ui.Find<TextBox>(form, "textTcpDataSYSAFEN").Text);
            // Read shows the disconnect timeout converted to msec, 19 * 256.
            Assert.Equal("4864", Ui.Find<TextBox>(form, "textTimeoutDisconnect").Text);

            Ui.Find<TextBox>(form, "textMaxSegmentSize").Text = "1400";
            Ui.Find<TextBox>(form, "textUdpDataSYSAFEN").Text = "6000";
            Ui.Find<TextBox>(form, "textTimeoutDisconnect").Text = "5200";
            Ui.Find<CheckBox>(form, "checkBoxE2promSYSAFEN").Checked = false;
            Ui.Click(form, "tabSYSAFEN", "buttonWriteSYSAFEN");
            Assert.True(Ui.Until(() => board.Read(0xFFFFFF22, 2).SequenceEqual(Port(6000))));

            Ui.Click(form, "tabPageGeneral", "buttonShow");
            string current = Ui.Find<TextBox>(form, "textBoxCurrent").Text;
            Assert.Contains("MAC Address : 02:00:00:00:00:01\r\nIP Address : 127.0.0.1\r\n", current);
            Assert.Contains("TCP Max Segment Size : 1400\r\nUDP Port : 6000\r\n", current);
            // 5200 is stored as 5200 / 256 = 20 units, truncated, so it reads back as 20 * 256 =
            // 5120msec.
            Assert.Contains("TCP Timeout (Disconnect) : 5120msec", current);

            // E2PROM: the whole block at 0xFFFFFC00, between the enable and disable writes.
            Ui.Find<CheckBox>(form, "checkBoxE2promSYSAFEN").Checked = true;
            Ui.Click(form, "tabSYSAFEN", "buttonWriteSYSAFEN");
            // Before this write the E2PROM copy still held the original MSS of 1460, so seeing
            // 1400 there shows this write arrived.
            Assert.True(Ui.Until(() => board.Read(0xFFFFFCFF, 1)[0] == 0xFF && board.Read(0xFFFFFC20, 2).SequenceEqual(Port(1400))));
            // The first 48 bytes of both blocks match, so the whole block was copied and not only
            // the changed fields.
            Assert.Equal(board.Read(0xFFFFFF00, 48), board.Read(0xFFFFFC00, 48));

            // An empty MAC is written as zeros; the fields after it keep their offsets.
            Ui.Find<TextBox>(form, "textMacAddrSYSAFEN").Text = "";
            Ui.Find<CheckBox>(form, "checkBoxE2promSYSAFEN").Checked = false;
            Ui.Click(form, "tabSYSAFEN", "buttonWriteSYSAFEN");
            // The six MAC bytes at offset 0x12 become zero, and the IP and UDP port checks that
            // follow show the later fields didn't shift.
            Assert.True(Ui.Until(() => board.Read(0xFFFFFF12, 6).All(b => b == 0)));
            Assert.Equal(new byte[] { 127, 0, 0, 1 }, board.Read(0xFFFFFF18, 4));
            Assert.Equal(Port(6000), board.Read(0xFFFFFF22, 2));
        }
    }
}
