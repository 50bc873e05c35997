/*
 * Drives the window's TCP receive against a local Board that streams the counting pattern. It
 * checks the binary file, the formatted text file and text box, and the end of a receive when the
 * board closes. It also checks how the file name and format box follow the check boxes. Each test
 * gets its own temporary directory, and Dispose closes the window and reloads saved settings so
 * changes don't carry into the next test. Expected text is built by Line, which mirrors the
 * formatter for the format "2-2:3,".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Device;
using SiTcpUtil.Properties;
using Xunit;

namespace SiTcpUtil.Tests
{
    public class ReceiveTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp folder keeps each test instance's files apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        formSiTcpCfg form;

        public ReceiveTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            if (form != null) form.Dispose();
            // Reload reads the stored settings back, discarding unsaved changes the test made,
            // such as OpMode.
            Settings.Default.Reload();
        }

        formSiTcpCfg Open(Board board)
        {
            // This is set before the window is built, since the window picks its tabs from OpMode
            // when it opens.
            Settings.Default["OpMode"] = "USER";
            return form = Ui.Open(board);
        }

        static string Line(int unit)
        {
            // Each unit is seven bytes starting at unit * 7, cast to byte so they wrap like the
            // board's pattern. For example, unit 36 covers bytes 252 to 258 and gives
            // "FCFD-FEFF:000102," plus CRLF.
            Func<int, string> hex = i => ((byte)(unit * 7 + i)).ToString("X2");
            return hex(0) + hex(1) + "-" + hex(2) + hex(3) + ":" + hex(4) + hex(5) + hex(6) + ",\r\n";
        }

        [Fact]
        public void ReceiveWritesTheRawBytesToABinaryFile()
        {
            Open(new Board(0, 0, 10000, false));
            string file = Path.Combine(dir, "data.bin");
            Ui.Find<TextBox>(form, "textDataFile").Text = file;
            // With conversion and display both off, the file gets the received bytes unchanged.
            Ui.Find<CheckBox>(form, "checkBoxConvertToText").Checked = false;
            Ui.Find<CheckBox>(form, "checkBoxDispData").Checked = false;
            var size = Ui.Find<Label>(form, "labelReceive");

            Ui.Click(form, "tabPageTCP", "buttonStartReceive");
            // While a receive runs, the button caption switches to its stop text.
            Assert.Equal("受信停止", Ui.Find<Button>(form, "buttonStartReceive").Text);
            // The size label counts bytes with a thousands separator, so waiting on it ensures all
            // 10000 bytes arrived before stopping.
            Assert.True(Ui.Until(() => size.Text == "受信サイズ=10,000 Bytes"));
            Ui.Click(form, "tabPageTCP", "buttonStartReceive");

            Assert.Equal("受信開始", Ui.Find<Button>(form, "buttonStartReceive").Text);
            Assert.Equal(Enumerable.Range(0, 10000).Select(i => (byte)i), File.ReadAllBytes(file));
        }

        [Fact]
        public void ReceiveWritesWholeFormattedUnitsToTheTextFileAndTheBox()
        {
            Open(new Board(0, 0, 10000, false));
            string file = Path.Combine(dir, "data.txt");
            Ui.Find<TextBox>(form, "textDataFile").Text = file;
            Ui.Find<TextBox>(form, "textBoxFormat").Text = "2-2:3,";
            var box = Ui.Find<TextBox>(form, "textBoxRcvData");

            Ui.Click(form, "tabPageTCP", "buttonStartReceive");
            // 10000 / 7 is 1428 whole 7-byte units. The 4 bytes left over never form a unit, so
            // the file and box hold exactly 1428 lines.
            Assert.True(Ui.Until(() => box.Lines.Length > 10000 / 7));
            Ui.Click(form, "tabPageTCP", "buttonStartReceive");

            string expected = string.Concat(Enumerable.Range(0, 10000 / 7).Select(Line));
            Assert.Equal(expected, File.ReadAllText(file, Encoding.GetEncoding("shift_jis")));
            Assert.Equal(expected, box.Text);
        }

        /// <summary>
        /// Starts a receive into file, then waits for any window other than the main one. That
        /// window is closed on its own thread through Invoke. The receive counts as over once the
        /// button caption is back to its start text.
        /// </summary>
        void ReceiveUntilTheBoardCloses(string file)
        {
            Ui.Find<TextBox>(form, "textDataFile").Text = file;
            Ui.Click(form, "tabPageTCP", "buttonStartReceive");
            Form message = null;
            Assert.True(Ui.Until(() => (message = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form)) != null));
            message.Invoke(new Action(message.Close));
            Assert.True(Ui.Until(() => Ui.Find<Button>(form, "buttonStartReceive").Text == "受信開始"));
        }

        [Fact]
        public void ABoardThatClosesEndsTheReceiveWithTheFileComplete()
        {
            Open(new Board(0, 0, 5000, true));
            Ui.Find<TextBox>(form, "textBoxFormat").Text = "2-2:3,";
            // The buttons are reset on the window's own thread.
            var threads = new List<int>();
            // Records the thread of every caption change so they can all be compared with the
            // test's thread, which created the window.
            Ui.Find<Button>(form, "buttonStartReceive").TextChanged += (o, a) => threads.Add(Environment.CurrentManagedThreadId);
            Ui.Find<CheckBox>(form, "checkBoxConvertToText").Checked = false;
            // The same window runs two receives in turn, binary then text, and each ends when the
            // board closes after 5000 bytes.
            ReceiveUntilTheBoardCloses(Path.Combine(dir, "data.bin"));
            Ui.Find<CheckBox>(form, "checkBoxConvertToText").Checked = true;
            ReceiveUntilTheBoardCloses(Path.Combine(dir, "data.txt"));
            Assert.All(threads, id => Assert.Equal(Environment.CurrentManagedThreadId, id));

            Assert.Equal(Enumerable.Range(0, 5000).Select(i => (byte)i), File.ReadAllBytes(Path.Combine(dir, "data.bin")));
            // 5000 / 7 gives 714 whole units, and the last 2 bytes are left out of the text.
            string expected = string.Concat(Enumerable.Range(0, 5000 / 7).Select(Line));
            Assert.Equal(expected, File.ReadAllText(Path.Combine(dir, "data.txt"), Encoding.GetEncoding("shift_jis")));

            // The older receiver class, in text mode with no file, also ends when the board closes.
            TextReader stdin = Console.In;
            // Console input is replaced by an empty reader and restored in finally, so any console
            // read during the run meets end of input at once.
            Console.SetIn(new StringReader(""));
            try {
                using (var client = new TcpClient("127.0.0.1", new Board(0, 0, 5000, true).TcpPort)) {
                    var receiver = new TcpReceiver(client.GetStream(), null, new SimpleTextFormatter("2-2:3,"));
                    receiver.SetConvertText(true);
                    // Run must return by itself within 10 seconds once the board closes.
                    Assert.True(Task.Run(() => receiver.Run()).Wait(10000));
                    // The total counts every received byte, including the 2 that form no unit.
                    Assert.Equal(5000UL, receiver.GetTotalSize());
                }
            } finally {
                Console.SetIn(stdin);
            }
        }

        [Fact]
        public void FileNameAndFormatBoxFollowTheCheckBoxes()
        {
            Open(new Board(0, 0, 0, false));
            var name = Ui.Find<TextBox>(form, "textDataFile");
            var convert = Ui.Find<CheckBox>(form, "checkBoxConvertToText");
            var display = Ui.Find<CheckBox>(form, "checkBoxDispData");
            var format = Ui.Find<TextBox>(form, "textBoxFormat");
            // Starting from a .bin name makes the extension swaps below visible.
            name.Text = "/data/run.bin";

            convert.Checked = false;
            Assert.Equal("/data/run.bin", name.Text);
            display.Checked = false;
            Assert.False(format.Enabled);
            Assert.False(Ui.Find<TextBox>(form, "textBoxRcvData").Enabled);
            // Turning conversion on swaps the extension to .txt and turning it off restores .bin.
            // The format box stays enabled while either conversion or display is on.
            convert.Checked = true;
            Assert.Equal("/data/run.txt", name.Text);
            Assert.True(format.Enabled);
            convert.Checked = false;
            Assert.Equal("/data/run.bin", name.Text);
            Assert.False(format.Enabled);
            display.Checked = true;
            Assert.True(format.Enabled);
        }

        [Fact]
        public void FormatterKeepsPartialUnitsAndParsesEveryCount()
        {
            var formatter = new SimpleTextFormatter("2-2:3,");
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            formatter.SetTextWriter(writer);
            byte[] bytes = Enumerable.Range(0, 21).Select(i => (byte)i).ToArray();
            // 3 bytes are fewer than one 7-byte unit, so nothing is written and 0 is returned, but
            // the bytes are kept.
            Assert.Equal(0, formatter.WriteBytes(bytes, 3));
            // The 3 kept bytes plus these 11 make 14, which is two whole units, and the return
            // value counts them all.
            Assert.Equal(14, formatter.WriteBytes(bytes.Skip(3).ToArray(), 11));
            // 7 more bytes make one more unit, so 21 bytes in all give three lines.
            Assert.Equal(7, formatter.WriteBytes(bytes.Skip(14).ToArray(), 7));
            writer.Flush();
            Assert.Equal(Line(0) + Line(1) + Line(2), Encoding.UTF8.GetString(stream.ToArray()));

            var noUnit = new SimpleTextFormatter("-:,");
            // A format with no counts has a unit of 0, and WriteBytes must still return within 5
            // seconds.
            Assert.Equal(0, noUnit.GetByteUnit());
            Assert.True(Task.Run(() => noUnit.WriteBytes(bytes, 3)).Wait(5000));
            // A multi-digit count is read whole, here 40000.
            Assert.Equal(40000, new SimpleTextFormatter("40000,").GetByteUnit());
        }
    }
}
