/*
 * Provides a Windows Forms tool that reads and writes a board's register space through m_sibcp and
 * records a TCP data stream from the board. Every register handler first points m_sibcp at the IP
 * address and UDP port typed on the general tab, then reads or writes. The settings handlers use a
 * 64-byte block at 0xFFFFFF00, or at 0xFFFFFC00 after a one-byte enable write to 0xFFFFFCFF, and
 * the show, update, SYSAFEN read and SYSAFEN write handlers share the same fixed offsets. The
 * receive button toggles a session: it opens the output files and a TcpClient on the UI thread,
 * then starts TcpReceiver on a worker thread, which hands each chunk to the SimpleTextFormatter
 * and to the binary file. The two threads share m_bConnect, the byte counters and the tick stamps.
 * timerReceive shows these while the session runs, and the stop branch clears m_bConnect, ends the
 * thread and closes everything before showing the final figures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net.Sockets;

namespace SiTcpUtil
{
    /// <summary>
    /// A single form holds four tabs: general settings, raw register access, TCP receive, and the
    /// SYSAFEN settings page. All network state lives in fields of this form, so only one receive
    /// session can run at a time.
    /// </summary>
    public class formSiTcpCfg : System.Windows.Forms.Form
    {
        /// <summary>RBCPのバージョン</summary>
        const byte RBCP_VER = 0xff;
        /// <summary>RBCPの書き込みコマンド</summary>
        const byte RBCP_CMD_WR = 0x80;
        /// <summary>RBCPの書き込み応答コマンド</summary>
        const byte RBCP_CMD_WR_ACK = 0x84;
        /// <summary>RBCPの読み込みコマンド</summary>
        const byte RBCP_CMD_RD = 0xC0;
        /// <summary>RBCPの読み込み応答コマンド</summary>
        const byte RBCP_CMD_RD_ACK = 0xC4;
        #region 自動生成コード

        /// <summary>
        /// The container owns the two timers, which are created with it in InitializeComponent, so
        /// disposing it stops and releases them.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabTCP;
        private System.Windows.Forms.TabPage tabPageTCP;
        private System.Windows.Forms.TabPage tabPageUDP;
        private System.Windows.Forms.ComboBox cmbLength;
        /// <summary>
        /// The combo that takes the register address in hex. AddAddressToComboList and the Load
        /// handler fill its drop-down list with the saved history.
        /// </summary>
        private System.Windows.Forms.ComboBox cmdRegAddr;
        private System.Windows.Forms.Label RegAdr;
        private System.Windows.Forms.Label lblData;
        private System.Windows.Forms.TextBox txtData;
        private System.Windows.Forms.Label lblLen;
        private System.Windows.Forms.Button btnWrite;
        private System.Windows.Forms.TabPage tabPageGeneral;
        private System.Windows.Forms.TextBox textUdpPort;
        private System.Windows.Forms.Label labelTcpPort;
        private System.Windows.Forms.TextBox textTcpPort;
        private System.Windows.Forms.TextBox textIpAddress;
        private System.Windows.Forms.Label labelTcpAder;
        private System.Windows.Forms.Button buttonShow;
        private System.Windows.Forms.Label labelUdpPort;
        private System.Windows.Forms.Button buttonUpdate;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.CheckBox checkBoxWriteE2PROM;
        /// <summary>
        /// Shows the decoded settings block that buttonShow_Click builds.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxCurrent;
        private System.Windows.Forms.Button openFileTcpData;
        private System.Windows.Forms.TextBox textDataFile;
        private System.Windows.Forms.OpenFileDialog openFileDialogTcpData;
        private System.Windows.Forms.CheckBox checkBoxConvertToText;
        private System.Windows.Forms.Button openFile;
        private System.Windows.Forms.Button buttonStartReceive;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxUdpPortW;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxTcpPortW;
        private System.Windows.Forms.TextBox textBoxIpAddressW;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxAddress;
        private TabPage tabSYSAFEN;
        private Label labelNote;
        private CheckBox checkBoxE2promSYSAFEN;
        private Label labelUdp;
        private TextBox textUdpDataSYSAFEN;
        private Label labelTcpW;
        private TextBox textTcpCommandSYSAFEN;
        private TextBox textIpAddrSYSAFEN;
        private Label labelIpAddressW;
        private Button buttonWriteSYSAFEN;
        private GroupBox groupBoxAccess;
        private GroupBox groupBoxW;
        /// <summary>
        /// Fires once, 1500 ms after start. Every action handler starts it after enabling
        /// pictureSYSAFEN.
        /// </summary>
        private System.Windows.Forms.Timer timerImage;
        private System.Windows.Forms.PictureBox pictureSYSAFEN;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.LinkLabel linkLabelSYSAFEN;
        private System.Windows.Forms.TextBox textBoxFormat;
        /// <summary>
        /// No Interval is set, so it ticks at the Windows Forms default of 100 ms while a receive
        /// session runs.
        /// </summary>
        private System.Windows.Forms.Timer timerReceive;
        private Label labelReceive;
        private Label labelTCPd;
        private TextBox textTcpDataSYSAFEN;
        private Label labelMSS;
        private TextBox textMaxSegmentSize;
        private Label label6;
        private TextBox textKeepAliveDataInBuffer;
        private Label labelToC;
        private TextBox textTimeoutConnecting;
        private Label label7;
        private TextBox textKeepAliveBufferEmpty;
        private TextBox textMacAddrSYSAFEN;
        private Label label8;
        private GroupBox groupBox1;
        private Label label9;
        private TextBox textTimeoutDisconnect;
        private Label labelIntRetrans;
        private TextBox textReConnectInterval;
        private Label label11;
        private TextBox textTimerRetrans;
        private Button buttonReadSYSAFEN;
        private Label label16;
        private Label label15;
        private Label label14;
        private Label label13;
        private Label label12;
        private Label label10;
        private Label label5;
        private Label labelRate;
        private Label labelTime;
        private Label labelVersion;
        private TextBox textBoxRcvData;
        private CheckBox checkBoxDispData;
        private Label label17;
        private Label labelFormat;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Only the managed components are released when disposing is true. A finalizer call,
            // with disposing false, skips them and goes straight to the base class.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formSiTcpCfg));
            this.tabTCP = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.groupBoxAccess = new System.Windows.Forms.GroupBox();
            this.labelUdpPort = new System.Windows.Forms.Label();
            this.textUdpPort = new System.Windows.Forms.TextBox();
            this.labelTcpPort = new System.Windows.Forms.Label();
            this.textTcpPort = new System.Windows.Forms.TextBox();
            this.textIpAddress = new System.Windows.Forms.TextBox();
            this.labelTcpAder = new System.Windows.Forms.Label();
            this.buttonShow = new System.Windows.Forms.Button();
            this.textBoxCurrent = new System.Windows.Forms.TextBox();
            this.checkBoxWriteE2PROM = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBoxW = new System.Windows.Forms.GroupBox();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxUdpPortW = new System.Windows.Forms.TextBox();
            this.textBoxIpAddressW = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTcpPortW = new System.Windows.Forms.TextBox();
            this.tabPageUDP = new System.Windows.Forms.TabPage();
            this.checkBoxAddress = new System.Windows.Forms.CheckBox();
            this.buttonRead = new System.Windows.Forms.Button();
            this.btnWrite = new System.Windows.Forms.Button();
            this.lblData = new System.Windows.Forms.Label();
            this.txtData = new System.Windows.Forms.TextBox();
            this.lblLen = new System.Windows.Forms.Label();
            this.cmbLength = new System.Windows.Forms.ComboBox();
            this.cmdRegAddr = new System.Windows.Forms.ComboBox();
            this.RegAdr = new System.Windows.Forms.Label();
            this.tabPageTCP = new System.Windows.Forms.TabPage();
            this.labelFormat = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.checkBoxDispData = new System.Windows.Forms.CheckBox();
            this.textBoxRcvData = new System.Windows.Forms.TextBox();
            this.labelRate = new System.Windows.Forms.Label();
            this.labelTime = new System.Windows.Forms.Label();
            this.labelReceive = new System.Windows.Forms.Label();
            this.textBoxFormat = new System.Windows.Forms.TextBox();
            this.buttonStartReceive = new System.Windows.Forms.Button();
            this.checkBoxConvertToText = new System.Windows.Forms.CheckBox();
            this.openFile = new System.Windows.Forms.Button();
            this.openFileTcpData = new System.Windows.Forms.Button();
            this.textDataFile = new System.Windows.Forms.TextBox();
            this.tabSYSAFEN = new System.Windows.Forms.TabPage();
            this.buttonReadSYSAFEN = new System.Windows.Forms.Button();
            this.textMacAddrSYSAFEN = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textKeepAliveBufferEmpty = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textKeepAliveDataInBuffer = new System.Windows.Forms.TextBox();
            this.labelToC = new System.Windows.Forms.Label();
            this.textTimeoutConnecting = new System.Windows.Forms.TextBox();
            this.labelMSS = new System.Windows.Forms.Label();
            this.textMaxSegmentSize = new System.Windows.Forms.TextBox();
            this.labelTCPd = new System.Windows.Forms.Label();
            this.textTcpDataSYSAFEN = new System.Windows.Forms.TextBox();
            this.labelNote = new System.Windows.Forms.Label();
            this.checkBoxE2promSYSAFEN = new System.Windows.Forms.CheckBox();
            this.labelUdp = new System.Windows.Forms.Label();
            this.textUdpDataSYSAFEN = new System.Windows.Forms.TextBox();
            this.labelTcpW = new System.Windows.Forms.Label();
            this.textTcpCommandSYSAFEN = new System.Windows.Forms.TextBox();
            this.textIpAddrSYSAFEN = new System.Windows.Forms.TextBox();
            this.labelIpAddressW = new System.Windows.Forms.Label();
            this.buttonWriteSYSAFEN = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.textTimerRetrans = new System.Windows.Forms.TextBox();
            this.labelIntRetrans = new System.Windows.Forms.Label();
            this.textReConnectInterval = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textTimeoutDisconnect = new System.Windows.Forms.TextBox();
            this.openFileDialogTcpData = new System.Windows.Forms.OpenFileDialog();
            this.pictureSYSAFEN = new System.Windows.Forms.PictureBox();
            this.timerImage = new System.Windows.Forms.Timer(this.components);
            this.labelTitle = new System.Windows.Forms.Label();
            this.linkLabelSYSAFEN = new System.Windows.Forms.LinkLabel();
            this.timerReceive = new System.Windows.Forms.Timer(this.components);
            this.labelVersion = new System.Windows.Forms.Label();
            this.tabTCP.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.groupBoxAccess.SuspendLayout();
            this.groupBoxW.SuspendLayout();
            this.tabPageUDP.SuspendLayout();
            this.tabPageTCP.SuspendLayout();
            this.tabSYSAFEN.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSYSAFEN)).BeginInit();
            this.SuspendLayout();
            // 
            // tabTCP
            // 
            this.tabTCP.AccessibleDescription = null;
            this.tabTCP.AccessibleName = null;
            resources.ApplyResources(this.tabTCP, "tabTCP");
            this.tabTCP.BackgroundImage = null;
            this.tabTCP.Controls.Add(this.tabPageGeneral);
            this.tabTCP.Controls.Add(this.tabPageUDP);
            this.tabTCP.Controls.Add(this.tabPageTCP);
            this.tabTCP.Controls.Add(this.tabSYSAFEN);
            this.tabTCP.Font = null;
            this.tabTCP.Name = "tabTCP";
            this.tabTCP.SelectedIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.AccessibleDescription = null;
            this.tabPageGeneral.AccessibleName = null;
            resources.ApplyResources(this.tabPageGeneral, "tabPageGeneral");
            this.tabPageGeneral.BackgroundImage = null;
            this.tabPageGeneral.Controls.Add(this.groupBoxAccess);
            this.tabPageGeneral.Controls.Add(this.textBoxCurrent);
            this.tabPageGeneral.Controls.Add(this.checkBoxWriteE2PROM);
            this.tabPageGeneral.Controls.Add(this.label1);
            this.tabPageGeneral.Controls.Add(this.groupBoxW);
            this.tabPageGeneral.Font = null;
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBoxAccess
            // 
            this.groupBoxAccess.AccessibleDescription = null;
            this.groupBoxAccess.AccessibleName = null;
            resources.ApplyResources(this.groupBoxAccess, "groupBoxAccess");
            this.groupBoxAccess.BackgroundImage = null;
            this.groupBoxAccess.Controls.Add(this.labelUdpPort);
            this.groupBoxAccess.Controls.Add(this.textUdpPort);
            this.groupBoxAccess.Controls.Add(this.labelTcpPort);
            this.groupBoxAccess.Controls.Add(this.textTcpPort);
            this.groupBoxAccess.Controls.Add(this.textIpAddress);
            this.groupBoxAccess.Controls.Add(this.labelTcpAder);
            this.groupBoxAccess.Controls.Add(this.buttonShow);
            this.groupBoxAccess.Font = null;
            this.groupBoxAccess.Name = "groupBoxAccess";
            this.groupBoxAccess.TabStop = false;
            // 
            // labelUdpPort
            // 
            this.labelUdpPort.AccessibleDescription = null;
            this.labelUdpPort.AccessibleName = null;
            resources.ApplyResources(this.labelUdpPort, "labelUdpPort");
            this.labelUdpPort.Font = null;
            this.labelUdpPort.Name = "labelUdpPort";
            // 
            // textUdpPort
            // 
            this.textUdpPort.AccessibleDescription = null;
            this.textUdpPort.AccessibleName = null;
            resources.ApplyResources(this.textUdpPort, "textUdpPort");
            this.textUdpPort.BackgroundImage = null;
            this.textUdpPort.Font = null;
            this.textUdpPort.Name = "textUdpPort";
            // 
            // labelTcpPort
            // 
            this.labelTcpPort.AccessibleDescription = null;
            this.labelTcpPort.AccessibleName = null;
            resources.ApplyResources(this.labelTcpPort, "labelTcpPort");
            this.labelTcpPort.Font = null;
            this.labelTcpPort.Name = "labelTcpPort";
            // 
            // textTcpPort
            // 
            this.textTcpPort.AccessibleDescription = null;
            this.textTcpPort.AccessibleName = null;
            resources.ApplyResources(this.textTcpPort, "textTcpPort");
            this.textTcpPort.BackgroundImage = null;
            this.textTcpPort.Font = null;
            this.textTcpPort.Name = "textTcpPort";
            // 
            // textIpAddress
            // 
            this.textIpAddress.AccessibleDescription = null;
            this.textIpAddress.AccessibleName = null;
            resources.ApplyResources(this.textIpAddress, "textIpAddress");
            this.textIpAddress.BackgroundImage = null;
            this.textIpAddress.Font = null;
            this.textIpAddress.Name = "textIpAddress";
            // 
            // labelTcpAder
            // 
            this.labelTcpAder.AccessibleDescription = null;
            this.labelTcpAder.AccessibleName = null;
            resources.ApplyResources(this.labelTcpAder, "labelTcpAder");
            this.labelTcpAder.Font = null;
            this.labelTcpAder.Name = "labelTcpAder";
            // 
            // buttonShow
            // 
            this.buttonShow.AccessibleDescription = null;
            this.buttonShow.AccessibleName = null;
            resources.ApplyResources(this.buttonShow, "buttonShow");
            this.buttonShow.BackgroundImage = null;
            this.buttonShow.Font = null;
            this.buttonShow.Name = "buttonShow";
            this.buttonShow.UseVisualStyleBackColor = true;
            this.buttonShow.Click += new System.EventHandler(this.buttonShow_Click);
            // 
            // textBoxCurrent
            // 
            this.textBoxCurrent.AccessibleDescription = null;
            this.textBoxCurrent.AccessibleName = null;
            resources.ApplyResources(this.textBoxCurrent, "textBoxCurrent");
            this.textBoxCurrent.BackgroundImage = null;
            this.textBoxCurrent.Name = "textBoxCurrent";
            // 
            // checkBoxWriteE2PROM
            // 
            this.checkBoxWriteE2PROM.AccessibleDescription = null;
            this.checkBoxWriteE2PROM.AccessibleName = null;
            resources.ApplyResources(this.checkBoxWriteE2PROM, "checkBoxWriteE2PROM");
            this.checkBoxWriteE2PROM.BackgroundImage = null;
            this.checkBoxWriteE2PROM.Font = null;
            this.checkBoxWriteE2PROM.Name = "checkBoxWriteE2PROM";
            this.checkBoxWriteE2PROM.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // groupBoxW
            // 
            this.groupBoxW.AccessibleDescription = null;
            this.groupBoxW.AccessibleName = null;
            resources.ApplyResources(this.groupBoxW, "groupBoxW");
            this.groupBoxW.BackgroundImage = null;
            this.groupBoxW.Controls.Add(this.buttonUpdate);
            this.groupBoxW.Controls.Add(this.label2);
            this.groupBoxW.Controls.Add(this.label4);
            this.groupBoxW.Controls.Add(this.textBoxUdpPortW);
            this.groupBoxW.Controls.Add(this.textBoxIpAddressW);
            this.groupBoxW.Controls.Add(this.label3);
            this.groupBoxW.Controls.Add(this.textBoxTcpPortW);
            this.groupBoxW.Font = null;
            this.groupBoxW.Name = "groupBoxW";
            this.groupBoxW.TabStop = false;
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.AccessibleDescription = null;
            this.buttonUpdate.AccessibleName = null;
            resources.ApplyResources(this.buttonUpdate, "buttonUpdate");
            this.buttonUpdate.BackgroundImage = null;
            this.buttonUpdate.Font = null;
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.buttonUpdate_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // textBoxUdpPortW
            // 
            this.textBoxUdpPortW.AccessibleDescription = null;
            this.textBoxUdpPortW.AccessibleName = null;
            resources.ApplyResources(this.textBoxUdpPortW, "textBoxUdpPortW");
            this.textBoxUdpPortW.BackgroundImage = null;
            this.textBoxUdpPortW.Font = null;
            this.textBoxUdpPortW.Name = "textBoxUdpPortW";
            // 
            // textBoxIpAddressW
            // 
            this.textBoxIpAddressW.AccessibleDescription = null;
            this.textBoxIpAddressW.AccessibleName = null;
            resources.ApplyResources(this.textBoxIpAddressW, "textBoxIpAddressW");
            this.textBoxIpAddressW.BackgroundImage = null;
            this.textBoxIpAddressW.Font = null;
            this.textBoxIpAddressW.Name = "textBoxIpAddressW";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // textBoxTcpPortW
            // 
            this.textBoxTcpPortW.AccessibleDescription = null;
            this.textBoxTcpPortW.AccessibleName = null;
            resources.ApplyResources(this.textBoxTcpPortW, "textBoxTcpPortW");
            this.textBoxTcpPortW.BackgroundImage = null;
            this.textBoxTcpPortW.Font = null;
            this.textBoxTcpPortW.Name = "textBoxTcpPortW";
            // 
            // tabPageUDP
            // 
            this.tabPageUDP.AccessibleDescription = null;
            this.tabPageUDP.AccessibleName = null;
            resources.ApplyResources(this.tabPageUDP, "tabPageUDP");
            this.tabPageUDP.BackgroundImage = null;
            this.tabPageUDP.Controls.Add(this.checkBoxAddress);
            this.tabPageUDP.Controls.Add(this.buttonRead);
            this.tabPageUDP.Controls.Add(this.btnWrite);
            this.tabPageUDP.Controls.Add(this.lblData);
            this.tabPageUDP.Controls.Add(this.txtData);
            this.tabPageUDP.Controls.Add(this.lblLen);
            this.tabPageUDP.Controls.Add(this.cmbLength);
            this.tabPageUDP.Controls.Add(this.cmdRegAddr);
            this.tabPageUDP.Controls.Add(this.RegAdr);
            this.tabPageUDP.Font = null;
            this.tabPageUDP.Name = "tabPageUDP";
            this.tabPageUDP.UseVisualStyleBackColor = true;
            // 
            // checkBoxAddress
            // 
            this.checkBoxAddress.AccessibleDescription = null;
            this.checkBoxAddress.AccessibleName = null;
            resources.ApplyResources(this.checkBoxAddress, "checkBoxAddress");
            this.checkBoxAddress.BackgroundImage = null;
            this.checkBoxAddress.Font = null;
            this.checkBoxAddress.Name = "checkBoxAddress";
            this.checkBoxAddress.UseVisualStyleBackColor = true;
            // 
            // buttonRead
            // 
            this.buttonRead.AccessibleDescription = null;
            this.buttonRead.AccessibleName = null;
            resources.ApplyResources(this.buttonRead, "buttonRead");
            this.buttonRead.BackgroundImage = null;
            this.buttonRead.Font = null;
            this.buttonRead.Name = "buttonRead";
            this.buttonRead.UseVisualStyleBackColor = true;
            this.buttonRead.Click += new System.EventHandler(this.buttonRead_Click);
            // 
            // btnWrite
            // 
            this.btnWrite.AccessibleDescription = null;
            this.btnWrite.AccessibleName = null;
            resources.ApplyResources(this.btnWrite, "btnWrite");
            this.btnWrite.BackgroundImage = null;
            this.btnWrite.Font = null;
            this.btnWrite.Name = "btnWrite";
            this.btnWrite.UseVisualStyleBackColor = true;
            this.btnWrite.Click += new System.EventHandler(this.btnWrite_Click);
            // 
            // lblData
            // 
            this.lblData.AccessibleDescription = null;
            this.lblData.AccessibleName = null;
            resources.ApplyResources(this.lblData, "lblData");
            this.lblData.Font = null;
            this.lblData.Name = "lblData";
            // 
            // txtData
            // 
            this.txtData.AccessibleDescription = null;
            this.txtData.AccessibleName = null;
            resources.ApplyResources(this.txtData, "txtData");
            this.txtData.BackgroundImage = null;
            this.txtData.Name = "txtData";
            // 
            // lblLen
            // 
            this.lblLen.AccessibleDescription = null;
            this.lblLen.AccessibleName = null;
            resources.ApplyResources(this.lblLen, "lblLen");
            this.lblLen.Font = null;
            this.lblLen.Name = "lblLen";
            // 
            // cmbLength
            // 
            this.cmbLength.AccessibleDescription = null;
            this.cmbLength.AccessibleName = null;
            resources.ApplyResources(this.cmbLength, "cmbLength");
            this.cmbLength.BackgroundImage = null;
            this.cmbLength.Font = null;
            this.cmbLength.FormattingEnabled = true;
            this.cmbLength.Items.AddRange(new object[] {
            resources.GetString("cmbLength.Items"),
            resources.GetString("cmbLength.Items1"),
            resources.GetString("cmbLength.Items2"),
            resources.GetString("cmbLength.Items3"),
            resources.GetString("cmbLength.Items4"),
            resources.GetString("cmbLength.Items5"),
            resources.GetString("cmbLength.Items6")});
            this.cmbLength.Name = "cmbLength";
            // 
            // cmdRegAddr
            // 
            this.cmdRegAddr.AccessibleDescription = null;
            this.cmdRegAddr.AccessibleName = null;
            resources.ApplyResources(this.cmdRegAddr, "cmdRegAddr");
            this.cmdRegAddr.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cmdRegAddr.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.cmdRegAddr.BackgroundImage = null;
            this.cmdRegAddr.FormattingEnabled = true;
            this.cmdRegAddr.Name = "cmdRegAddr";
            // 
            // RegAdr
            // 
            this.RegAdr.AccessibleDescription = null;
            this.RegAdr.AccessibleName = null;
            resources.ApplyResources(this.RegAdr, "RegAdr");
            this.RegAdr.Font = null;
            this.RegAdr.Name = "RegAdr";
            // 
            // tabPageTCP
            // 
            this.tabPageTCP.AccessibleDescription = null;
            this.tabPageTCP.AccessibleName = null;
            resources.ApplyResources(this.tabPageTCP, "tabPageTCP");
            this.tabPageTCP.BackgroundImage = null;
            this.tabPageTCP.Controls.Add(this.labelFormat);
            this.tabPageTCP.Controls.Add(this.label17);
            this.tabPageTCP.Controls.Add(this.checkBoxDispData);
            this.tabPageTCP.Controls.Add(this.textBoxRcvData);
            this.tabPageTCP.Controls.Add(this.labelRate);
            this.tabPageTCP.Controls.Add(this.labelTime);
            this.tabPageTCP.Controls.Add(this.labelReceive);
            this.tabPageTCP.Controls.Add(this.textBoxFormat);
            this.tabPageTCP.Controls.Add(this.buttonStartReceive);
            this.tabPageTCP.Controls.Add(this.checkBoxConvertToText);
            this.tabPageTCP.Controls.Add(this.openFile);
            this.tabPageTCP.Controls.Add(this.openFileTcpData);
            this.tabPageTCP.Controls.Add(this.textDataFile);
            this.tabPageTCP.Font = null;
            this.tabPageTCP.Name = "tabPageTCP";
            this.tabPageTCP.UseVisualStyleBackColor = true;
            // 
            // labelFormat
            // 
            this.labelFormat.AccessibleDescription = null;
            this.labelFormat.AccessibleName = null;
            resources.ApplyResources(this.labelFormat, "labelFormat");
            this.labelFormat.Font = null;
            this.labelFormat.Name = "labelFormat";
            // 
            // label17
            // 
            this.label17.AccessibleDescription = null;
            this.label17.AccessibleName = null;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Font = null;
            this.label17.Name = "label17";
            // 
            // checkBoxDispData
            // 
            this.checkBoxDispData.AccessibleDescription = null;
            this.checkBoxDispData.AccessibleName = null;
            resources.ApplyResources(this.checkBoxDispData, "checkBoxDispData");
            this.checkBoxDispData.BackgroundImage = null;
            this.checkBoxDispData.Checked = true;
            this.checkBoxDispData.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDispData.Font = null;
            this.checkBoxDispData.Name = "checkBoxDispData";
            this.checkBoxDispData.UseVisualStyleBackColor = true;
            this.checkBoxDispData.CheckedChanged += new System.EventHandler(this.checkBoxDispData_CheckedChanged);
            // 
            // textBoxRcvData
            // 
            this.textBoxRcvData.AccessibleDescription = null;
            this.textBoxRcvData.AccessibleName = null;
            resources.ApplyResources(this.textBoxRcvData, "textBoxRcvData");
            this.textBoxRcvData.BackgroundImage = null;
            this.textBoxRcvData.Name = "textBoxRcvData";
            this.textBoxRcvData.ReadOnly = true;
            // 
            // labelRate
            // 
            this.labelRate.AccessibleDescription = null;
            this.labelRate.AccessibleName = null;
            resources.ApplyResources(this.labelRate, "labelRate");
            this.labelRate.Font = null;
            this.labelRate.Name = "labelRate";
            // 
            // labelTime
            // 
            this.labelTime.AccessibleDescription = null;
            this.labelTime.AccessibleName = null;
            resources.ApplyResources(this.labelTime, "labelTime");
            this.labelTime.Font = null;
            this.labelTime.Name = "labelTime";
            // 
            // labelReceive
            // 
            this.labelReceive.AccessibleDescription = null;
            this.labelReceive.AccessibleName = null;
            resources.ApplyResources(this.labelReceive, "labelReceive");
            this.labelReceive.Font = null;
            this.labelReceive.Name = "labelReceive";
            // 
            // textBoxFormat
            // 
            this.textBoxFormat.AccessibleDescription = null;
            this.textBoxFormat.AccessibleName = null;
            resources.ApplyResources(this.textBoxFormat, "textBoxFormat");
            this.textBoxFormat.BackgroundImage = null;
            this.textBoxFormat.Font = null;
            this.textBoxFormat.Name = "textBoxFormat";
            // 
            // buttonStartReceive
            // 
            this.buttonStartReceive.AccessibleDescription = null;
            this.buttonStartReceive.AccessibleName = null;
            resources.ApplyResources(this.buttonStartReceive, "buttonStartReceive");
            this.buttonStartReceive.BackgroundImage = null;
            this.buttonStartReceive.Font = null;
            this.buttonStartReceive.Name = "buttonStartReceive";
            this.buttonStartReceive.UseVisualStyleBackColor = true;
            this.buttonStartReceive.Click += new System.EventHandler(this.buttonStartReceive_Click);
            // 
            // checkBoxConvertToText
            // 
            this.checkBoxConvertToText.AccessibleDescription = null;
            this.checkBoxConvertToText.AccessibleName = null;
            resources.ApplyResources(this.checkBoxConvertToText, "checkBoxConvertToText");
            this.checkBoxConvertToText.BackgroundImage = null;
            this.checkBoxConvertToText.Checked = true;
            this.checkBoxConvertToText.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxConvertToText.Font = null;
            this.checkBoxConvertToText.Name = "checkBoxConvertToText";
            this.checkBoxConvertToText.UseVisualStyleBackColor = true;
            this.checkBoxConvertToText.CheckedChanged += new System.EventHandler(this.checkBoxConvertToText_CheckedChanged);
            // 
            // openFile
            // 
            this.openFile.AccessibleDescription = null;
            this.openFile.AccessibleName = null;
            resources.ApplyResources(this.openFile, "openFile");
            this.openFile.BackgroundImage = null;
            this.openFile.Font = null;
            this.openFile.Name = "openFile";
            this.openFile.UseVisualStyleBackColor = true;
            this.openFile.Click += new System.EventHandler(this.openFile_Click);
            // 
            // openFileTcpData
            // 
            this.openFileTcpData.AccessibleDescription = null;
            this.openFileTcpData.AccessibleName = null;
            resources.ApplyResources(this.openFileTcpData, "openFileTcpData");
            this.openFileTcpData.BackgroundImage = null;
            this.openFileTcpData.Font = null;
            this.openFileTcpData.Name = "openFileTcpData";
            this.openFileTcpData.UseVisualStyleBackColor = true;
            this.openFileTcpData.Click += new System.EventHandler(this.openFileTcpData_Click);
            // 
            // textDataFile
            // 
            this.textDataFile.AccessibleDescription = null;
            this.textDataFile.AccessibleName = null;
            resources.ApplyResources(this.textDataFile, "textDataFile");
            this.textDataFile.BackgroundImage = null;
            this.textDataFile.Font = null;
            this.textDataFile.Name = "textDataFile";
            // 
            // tabSYSAFEN
            // 
            this.tabSYSAFEN.AccessibleDescription = null;
            this.tabSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.tabSYSAFEN, "tabSYSAFEN");
            this.tabSYSAFEN.BackgroundImage = null;
            this.tabSYSAFEN.Controls.Add(this.buttonReadSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.textMacAddrSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.label8);
            this.tabSYSAFEN.Controls.Add(this.label7);
            this.tabSYSAFEN.Controls.Add(this.textKeepAliveBufferEmpty);
            this.tabSYSAFEN.Controls.Add(this.label6);
            this.tabSYSAFEN.Controls.Add(this.textKeepAliveDataInBuffer);
            this.tabSYSAFEN.Controls.Add(this.labelToC);
            this.tabSYSAFEN.Controls.Add(this.textTimeoutConnecting);
            this.tabSYSAFEN.Controls.Add(this.labelMSS);
            this.tabSYSAFEN.Controls.Add(this.textMaxSegmentSize);
            this.tabSYSAFEN.Controls.Add(this.labelTCPd);
            this.tabSYSAFEN.Controls.Add(this.textTcpDataSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.labelNote);
            this.tabSYSAFEN.Controls.Add(this.checkBoxE2promSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.labelUdp);
            this.tabSYSAFEN.Controls.Add(this.textUdpDataSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.labelTcpW);
            this.tabSYSAFEN.Controls.Add(this.textTcpCommandSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.textIpAddrSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.labelIpAddressW);
            this.tabSYSAFEN.Controls.Add(this.buttonWriteSYSAFEN);
            this.tabSYSAFEN.Controls.Add(this.groupBox1);
            this.tabSYSAFEN.Font = null;
            this.tabSYSAFEN.Name = "tabSYSAFEN";
            this.tabSYSAFEN.UseVisualStyleBackColor = true;
            // 
            // buttonReadSYSAFEN
            // 
            this.buttonReadSYSAFEN.AccessibleDescription = null;
            this.buttonReadSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.buttonReadSYSAFEN, "buttonReadSYSAFEN");
            this.buttonReadSYSAFEN.BackgroundImage = null;
            this.buttonReadSYSAFEN.Font = null;
            this.buttonReadSYSAFEN.Name = "buttonReadSYSAFEN";
            this.buttonReadSYSAFEN.UseVisualStyleBackColor = true;
            this.buttonReadSYSAFEN.Click += new System.EventHandler(this.buttonReadSYSAFEN_Click);
            // 
            // textMacAddrSYSAFEN
            // 
            this.textMacAddrSYSAFEN.AccessibleDescription = null;
            this.textMacAddrSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.textMacAddrSYSAFEN, "textMacAddrSYSAFEN");
            this.textMacAddrSYSAFEN.BackgroundImage = null;
            this.textMacAddrSYSAFEN.Font = null;
            this.textMacAddrSYSAFEN.Name = "textMacAddrSYSAFEN";
            // 
            // label8
            // 
            this.label8.AccessibleDescription = null;
            this.label8.AccessibleName = null;
            resources.ApplyResources(this.label8, "label8");
            this.label8.Font = null;
            this.label8.Name = "label8";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // textKeepAliveBufferEmpty
            // 
            this.textKeepAliveBufferEmpty.AccessibleDescription = null;
            this.textKeepAliveBufferEmpty.AccessibleName = null;
            resources.ApplyResources(this.textKeepAliveBufferEmpty, "textKeepAliveBufferEmpty");
            this.textKeepAliveBufferEmpty.BackgroundImage = null;
            this.textKeepAliveBufferEmpty.Font = null;
            this.textKeepAliveBufferEmpty.Name = "textKeepAliveBufferEmpty";
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // textKeepAliveDataInBuffer
            // 
            this.textKeepAliveDataInBuffer.AccessibleDescription = null;
            this.textKeepAliveDataInBuffer.AccessibleName = null;
            resources.ApplyResources(this.textKeepAliveDataInBuffer, "textKeepAliveDataInBuffer");
            this.textKeepAliveDataInBuffer.BackgroundImage = null;
            this.textKeepAliveDataInBuffer.Font = null;
            this.textKeepAliveDataInBuffer.Name = "textKeepAliveDataInBuffer";
            // 
            // labelToC
            // 
            this.labelToC.AccessibleDescription = null;
            this.labelToC.AccessibleName = null;
            resources.ApplyResources(this.labelToC, "labelToC");
            this.labelToC.Font = null;
            this.labelToC.Name = "labelToC";
            // 
            // textTimeoutConnecting
            // 
            this.textTimeoutConnecting.AccessibleDescription = null;
            this.textTimeoutConnecting.AccessibleName = null;
            resources.ApplyResources(this.textTimeoutConnecting, "textTimeoutConnecting");
            this.textTimeoutConnecting.BackgroundImage = null;
            this.textTimeoutConnecting.Font = null;
            this.textTimeoutConnecting.Name = "textTimeoutConnecting";
            // 
            // labelMSS
            // 
            this.labelMSS.AccessibleDescription = null;
            this.labelMSS.AccessibleName = null;
            resources.ApplyResources(this.labelMSS, "labelMSS");
            this.labelMSS.Font = null;
            this.labelMSS.Name = "labelMSS";
            // 
            // textMaxSegmentSize
            // 
            this.textMaxSegmentSize.AccessibleDescription = null;
            this.textMaxSegmentSize.AccessibleName = null;
            resources.ApplyResources(this.textMaxSegmentSize, "textMaxSegmentSize");
            this.textMaxSegmentSize.BackgroundImage = null;
            this.textMaxSegmentSize.Font = null;
            this.textMaxSegmentSize.Name = "textMaxSegmentSize";
            // 
            // labelTCPd
            // 
            this.labelTCPd.AccessibleDescription = null;
            this.labelTCPd.AccessibleName = null;
            resources.ApplyResources(this.labelTCPd, "labelTCPd");
            this.labelTCPd.Font = null;
            this.labelTCPd.Name = "labelTCPd";
            // 
            // textTcpDataSYSAFEN
            // 
            this.textTcpDataSYSAFEN.AccessibleDescription = null;
            this.textTcpDataSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.textTcpDataSYSAFEN, "textTcpDataSYSAFEN");
            this.textTcpDataSYSAFEN.BackgroundImage = null;
            this.textTcpDataSYSAFEN.Font = null;
            this.textTcpDataSYSAFEN.Name = "textTcpDataSYSAFEN";
            // 
            // labelNote
            // 
            this.labelNote.AccessibleDescription = null;
            this.labelNote.AccessibleName = null;
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Font = null;
            this.labelNote.Name = "labelNote";
            this.labelNote.Click += new System.EventHandler(this.labelNote_Click);
            // 
            // checkBoxE2promSYSAFEN
            // 
            this.checkBoxE2promSYSAFEN.AccessibleDescription = null;
            this.checkBoxE2promSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.checkBoxE2promSYSAFEN, "checkBoxE2promSYSAFEN");
            this.checkBoxE2promSYSAFEN.BackgroundImage = null;
            this.checkBoxE2promSYSAFEN.Checked = true;
            this.checkBoxE2promSYSAFEN.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxE2promSYSAFEN.Font = null;
            this.checkBoxE2promSYSAFEN.Name = "checkBoxE2promSYSAFEN";
            this.checkBoxE2promSYSAFEN.UseVisualStyleBackColor = true;
            // 
            // labelUdp
            // 
            this.labelUdp.AccessibleDescription = null;
            this.labelUdp.AccessibleName = null;
            resources.ApplyResources(this.labelUdp, "labelUdp");
            this.labelUdp.Font = null;
            this.labelUdp.Name = "labelUdp";
            // 
            // textUdpDataSYSAFEN
            // 
            this.textUdpDataSYSAFEN.AccessibleDescription = null;
            this.textUdpDataSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.textUdpDataSYSAFEN, "textUdpDataSYSAFEN");
            this.textUdpDataSYSAFEN.BackgroundImage = null;
            this.textUdpDataSYSAFEN.Font = null;
            this.textUdpDataSYSAFEN.Name = "textUdpDataSYSAFEN";
            // 
            // labelTcpW
            // 
            this.labelTcpW.AccessibleDescription = null;
            this.labelTcpW.AccessibleName = null;
            resources.ApplyResources(this.labelTcpW, "labelTcpW");
            this.labelTcpW.Font = null;
            this.labelTcpW.Name = "labelTcpW";
            // 
            // textTcpCommandSYSAFEN
            // 
            this.textTcpCommandSYSAFEN.AccessibleDescription = null;
            this.textTcpCommandSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.textTcpCommandSYSAFEN, "textTcpCommandSYSAFEN");
            this.textTcpCommandSYSAFEN.BackgroundImage = null;
            this.textTcpCommandSYSAFEN.Font = null;
            this.textTcpCommandSYSAFEN.Name = "textTcpCommandSYSAFEN";
            // 
            // textIpAddrSYSAFEN
            // 
            this.textIpAddrSYSAFEN.AccessibleDescription = null;
            this.textIpAddrSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.textIpAddrSYSAFEN, "textIpAddrSYSAFEN");
            this.textIpAddrSYSAFEN.BackgroundImage = null;
            this.textIpAddrSYSAFEN.Font = null;
            this.textIpAddrSYSAFEN.Name = "textIpAddrSYSAFEN";
            // 
            // labelIpAddressW
            // 
            this.labelIpAddressW.AccessibleDescription = null;
            this.labelIpAddressW.AccessibleName = null;
            resources.ApplyResources(this.labelIpAddressW, "labelIpAddressW");
            this.labelIpAddressW.Font = null;
            this.labelIpAddressW.Name = "labelIpAddressW";
            // 
            // buttonWriteSYSAFEN
            // 
            this.buttonWriteSYSAFEN.AccessibleDescription = null;
            this.buttonWriteSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.buttonWriteSYSAFEN, "buttonWriteSYSAFEN");
            this.buttonWriteSYSAFEN.BackgroundImage = null;
            this.buttonWriteSYSAFEN.Font = null;
            this.buttonWriteSYSAFEN.Name = "buttonWriteSYSAFEN";
            this.buttonWriteSYSAFEN.UseVisualStyleBackColor = true;
            this.buttonWriteSYSAFEN.Click += new System.EventHandler(this.buttonWriteSYSAFEN_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.textTimerRetrans);
            this.groupBox1.Controls.Add(this.labelIntRetrans);
            this.groupBox1.Controls.Add(this.textReConnectInterval);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.textTimeoutDisconnect);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label16
            // 
            this.label16.AccessibleDescription = null;
            this.label16.AccessibleName = null;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Font = null;
            this.label16.Name = "label16";
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Font = null;
            this.label15.Name = "label15";
            // 
            // label14
            // 
            this.label14.AccessibleDescription = null;
            this.label14.AccessibleName = null;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Font = null;
            this.label14.Name = "label14";
            // 
            // label13
            // 
            this.label13.AccessibleDescription = null;
            this.label13.AccessibleName = null;
            resources.ApplyResources(this.label13, "label13");
            this.label13.Font = null;
            this.label13.Name = "label13";
            // 
            // label12
            // 
            this.label12.AccessibleDescription = null;
            this.label12.AccessibleName = null;
            resources.ApplyResources(this.label12, "label12");
            this.label12.Font = null;
            this.label12.Name = "label12";
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Font = null;
            this.label10.Name = "label10";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            // 
            // textTimerRetrans
            // 
            this.textTimerRetrans.AccessibleDescription = null;
            this.textTimerRetrans.AccessibleName = null;
            resources.ApplyResources(this.textTimerRetrans, "textTimerRetrans");
            this.textTimerRetrans.BackgroundImage = null;
            this.textTimerRetrans.Font = null;
            this.textTimerRetrans.Name = "textTimerRetrans";
            // 
            // labelIntRetrans
            // 
            this.labelIntRetrans.AccessibleDescription = null;
            this.labelIntRetrans.AccessibleName = null;
            resources.ApplyResources(this.labelIntRetrans, "labelIntRetrans");
            this.labelIntRetrans.Font = null;
            this.labelIntRetrans.Name = "labelIntRetrans";
            // 
            // textReConnectInterval
            // 
            this.textReConnectInterval.AccessibleDescription = null;
            this.textReConnectInterval.AccessibleName = null;
            resources.ApplyResources(this.textReConnectInterval, "textReConnectInterval");
            this.textReConnectInterval.BackgroundImage = null;
            this.textReConnectInterval.Font = null;
            this.textReConnectInterval.Name = "textReConnectInterval";
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Font = null;
            this.label9.Name = "label9";
            // 
            // textTimeoutDisconnect
            // 
            this.textTimeoutDisconnect.AccessibleDescription = null;
            this.textTimeoutDisconnect.AccessibleName = null;
            resources.ApplyResources(this.textTimeoutDisconnect, "textTimeoutDisconnect");
            this.textTimeoutDisconnect.BackgroundImage = null;
            this.textTimeoutDisconnect.Font = null;
            this.textTimeoutDisconnect.Name = "textTimeoutDisconnect";
            // 
            // openFileDialogTcpData
            // 
            this.openFileDialogTcpData.FileName = "tpcData";
            resources.ApplyResources(this.openFileDialogTcpData, "openFileDialogTcpData");
            // 
            // pictureSYSAFEN
            // 
            this.pictureSYSAFEN.AccessibleDescription = null;
            this.pictureSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.pictureSYSAFEN, "pictureSYSAFEN");
            this.pictureSYSAFEN.BackgroundImage = null;
            this.pictureSYSAFEN.Font = null;
            this.pictureSYSAFEN.ImageLocation = null;
            this.pictureSYSAFEN.Name = "pictureSYSAFEN";
            this.pictureSYSAFEN.TabStop = false;
            // 
            // timerImage
            // 
            this.timerImage.Interval = 1500;
            this.timerImage.Tick += new System.EventHandler(this.timerImage_Tick);
            // 
            // labelTitle
            // 
            this.labelTitle.AccessibleDescription = null;
            this.labelTitle.AccessibleName = null;
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.Name = "labelTitle";
            // 
            // linkLabelSYSAFEN
            // 
            this.linkLabelSYSAFEN.AccessibleDescription = null;
            this.linkLabelSYSAFEN.AccessibleName = null;
            resources.ApplyResources(this.linkLabelSYSAFEN, "linkLabelSYSAFEN");
            this.linkLabelSYSAFEN.Font = null;
            this.linkLabelSYSAFEN.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelSYSAFEN.Name = "linkLabelSYSAFEN";
            this.linkLabelSYSAFEN.TabStop = true;
            this.linkLabelSYSAFEN.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSYSAFEN_LinkClicked);
            // 
            // timerReceive
            // 
            this.timerReceive.Tick += new System.EventHandler(this.timerReceive_Tick);
            // 
            // labelVersion
            // 
            this.labelVersion.AccessibleDescription = null;
            this.labelVersion.AccessibleName = null;
            resources.ApplyResources(this.labelVersion, "labelVersion");
            this.labelVersion.Name = "labelVersion";
            // 
            // formSiTcpCfg
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = null;
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.linkLabelSYSAFEN);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pictureSYSAFEN);
            this.Controls.Add(this.tabTCP);
            this.Font = null;
            this.Name = "formSiTcpCfg";
            this.Load += new System.EventHandler(this.formSiTcpCfg_Load);
            this.tabTCP.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageGeneral.PerformLayout();
            this.groupBoxAccess.ResumeLayout(false);
            this.groupBoxAccess.PerformLayout();
            this.groupBoxW.ResumeLayout(false);
            this.groupBoxW.PerformLayout();
            this.tabPageUDP.ResumeLayout(false);
            this.tabPageUDP.PerformLayout();
            this.tabPageTCP.ResumeLayout(false);
            this.tabPageTCP.PerformLayout();
            this.tabSYSAFEN.ResumeLayout(false);
            this.tabSYSAFEN.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSYSAFEN)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Set only from the OpMode setting at load. It unlocks the SYSAFEN tab and the top
        /// address range.
        /// </summary>
        private bool m_bSYSAFEN;
        private byte byID;
        /// <summary>
        /// The stream of m_tcpClient. The receive thread reads from it, and the stop branch or a
        /// disconnect closes it.
        /// </summary>
        private NetworkStream m_ns;
        /// <summary>
        /// Connected in the start branch of buttonStartReceive_Click. Its Socket is also polled by
        /// TcpReceiver to detect a close.
        /// </summary>
        private TcpClient m_tcpClient;
        /// <summary>
        /// Shared by the UI thread and the receive thread. It is true from a successful connect
        /// until the stop button or a peer disconnect clears it, and it decides whether the receive
        /// button starts or stops a session.
        /// </summary>
        private bool m_bConnect;
        /// <summary>
        /// Raw bytes received in the current session. It is reset at each start and written only by
        /// the receive thread.
        /// </summary>
        private ulong m_nTotalSize;
        /// <summary>
        /// The binary output file. It is open only when text conversion is off and a path was
        /// given, and it is null otherwise.
        /// </summary>
        private FileStream m_outfs;
        /// <summary>
        /// The Shift_JIS text output. The formatter writes to it, and it is closed by the stop
        /// branch or by a disconnect.
        /// </summary>
        private StreamWriter m_textWriter;
        /// <summary>
        /// Sum of the values returned by the formatter's WriteBytes during the session.
        /// </summary>
        private ulong m_nTextSize;
        /// <summary>
        /// DateTime ticks of the first received chunk. Zero means nothing has arrived yet, and
        /// TcpReceiver relies on that to stamp the start only once.
        /// </summary>
        private long m_lStartTicks;
        /// <summary>
        /// DateTime ticks of the latest chunk. The rate uses the span from m_lStartTicks to this
        /// value.
        /// </summary>
        private long m_lEndTicks;
        /// <summary>
        /// The worker running TcpReceiver. It is non-null from the start of a session until the
        /// stop branch clears it.
        /// </summary>
        private Thread m_thread;
        /// <summary>
        /// Built from the format text at each start, and only when text output or on-screen display
        /// is on.
        /// </summary>
        private SimpleTextFormatter m_formatter;
        /// <summary>
        /// A 4096-byte buffer that is reused for every read. WriteText and the binary write must
        /// consume it before the next Read overwrites it.
        /// </summary>
        private byte[] m_rcvBytes;
        /// <summary>
        /// Byte count of the last Read. It is zero or less when the peer closed.
        /// </summary>
        private int m_nRcvSize;

        /// <summary>目的の名前を持つ、子コントロールを見つける</summary>
        /// <param name="hParent">検索対象の親コントロール</param>
        /// <param name="stName">検索する名前</param>
        public static Control FindControl(Control hParent, string stName)
        {
            // The search is depth-first, and a match inside a child wins over a sibling further
            // on. It returns null when no control has the name.
            foreach (Control hWnd in hParent.Controls) {
                // A container's descendants are searched before the container's own name is
                // compared, so a nested control with the same name is returned instead of the
                // container.
                if (hWnd.HasChildren) {
                    Control hChild = FindControl(hWnd, stName);
                    if (hChild != null) return hChild;
                }
                //名前を比較して、同じなら、見つかったとする
                if (hWnd.Name == stName) return hWnd;
            }
            //見つからなかった時はnullを返す
            return null;
        }
        /// <summary>
        /// One instance serves every register handler. Each handler resets its target with
        /// SetIpAddress, so a change to the general tab's address or port takes effect on the next
        /// click.
        /// </summary>
        private SiBcpClass m_sibcp = new SiBcpClass();
        /// <summary>
        /// Copied from checkBoxConvertToText when a session starts, and read by the receive thread.
        /// </summary>
        private bool m_bTextConvert = true;
        /// <summary>
        /// Copied from checkBoxDispData when a session starts, and read by the receive thread.
        /// </summary>
        private bool m_bDispData = true;

        /// <summary>
        /// Only builds the controls. Settings, the address history and the SYSAFEN tab are handled
        /// in formSiTcpCfg_Load.
        /// </summary>
        public formSiTcpCfg()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// When the text holds a ':', only the hex digits after the first ':' on each line are
        /// kept, and each line break becomes "\r\n". For example "00000000 : 12 34\r\n" gives
        /// "1234\r\n\r\n", since '\r' and '\n' each end a line. Text with no ':' is returned
        /// unchanged, so a dump copied from the read display can be pasted straight back.
        /// </summary>
        private string ConvertWriteString(string text)
        {
            // Collects the output by string concatenation, one character at a time.
            string retStr = "";
            //strに':'が含まれているかどうか調べる
            if (text.Contains(':'))
            {
                // While this is true, characters are skipped until a ':' appears. So text before
                // the first ':' is dropped, and so is any line with no ':'. For example, "12
                // 34\r\n00: 56" gives "56", because the first line holds no ':'.
                bool bStart = true;	//最初の'：'が見つかって始まるかどうかを示すフラグ
                //文字を前から順に見ていく
                for (int index = 0; index < text.Length; index++)
                {
                    if (bStart)
                    {	//'：'が見つかって始まっているかどうか
                        //'：'を見つけると、true、終了はfalse	
                        if (text[index] == ':') bStart = false;
                    }
                    else
                    {	//見つけている状態でないときは、次のようにする
                        // A line break ends the current line, and the next ':' must be found
                        // before any more digits are taken. This skips the address prefix that the
                        // read display puts on each line.
                        if ((text[index] == '\r') || (text[index] == '\n'))
                        {	//改行コードならば
                            // Digits from different lines are kept apart by "\r\n" here, and
                            // btnWrite_Click later strips these breaks out again.
                            retStr += "\r\n";	//改行を入れる
                            //次の開始を待つ状態にする
                            bStart = true;
                        }
                        else if (Uri.IsHexDigit(text[index]))
                        {	//0-9,a-fなどの16進数の数字ならば、
                            //改行ではなく、16進数の数字ならば、追加する
                            retStr += text[index];
                        }
                    }
                }
            }
            else
            {	//'：'が含まれていないならば、何もしない。
                // Plain hex text such as "12 34" passes through. The caller then removes the
                // spaces.
                retStr = text;
            }
            // The result may be empty, for example when every ':' is followed only by non-hex
            // characters. btnWrite_Click then takes its "Invalid Data Format" path.
            return retStr;
        }
        /// <summary>書き込みボタンの処理</summary>
        private void btnWrite_Click(object sender, System.EventArgs e) {
            //タイマーイベントで表示
            pictureSYSAFEN.Enabled = true;
            // Restarting the timer gives the image a fresh 1500 ms before timerImage_Tick disables
            // it.
            timerImage.Start();

            // The address and UDP port are looked up by name on the general tab. They are the same
            // controls that the other handlers use directly.
            Control ctrlIpAddress = FindControl(tabPageGeneral, "textIpAddress");
            Control ctrlUdpPort = FindControl(tabPageGeneral, "textUdpPort");
            // The UDP port text is parsed as decimal.
            int Port = int.Parse(ctrlUdpPort.Text);
            m_sibcp.SetIpAddress(ctrlIpAddress.Text, Port);

            //長さ
            byte byLen = 0;
            // A chosen list item wins over typed text. The length is decimal, so "16" means
            // sixteen bytes.
            if (cmbLength.SelectedItem != null) {
                // The int is cast to byte, so the length must be 1 to 255 to be used as typed.
                byLen = (byte)int.Parse(cmbLength.SelectedItem.ToString());
            } else {
                // With nothing selected and no text, byLen stays 0, and the whole handler then
                // does nothing.
                if (!string.IsNullOrEmpty(cmbLength.Text)) {
                    byLen = (byte)int.Parse(cmbLength.Text);
                }
            }

            //アドレス
            uint uAddr = UInt32.MaxValue;
            // Holds the address as parsed so it can be added to the history, whatever happens to
            // uAddr later.
            uint addr4Save = 0;
            // A zero length skips everything below, so no message is shown and nothing is written.
            if (byLen > 0) {
                if (cmdRegAddr.SelectedItem != null) {
                    // The address is hex, so "100" is 0x100 (256).
                    uAddr = Convert.ToUInt32(cmdRegAddr.SelectedItem.ToString(), 16);
                } else {
                    if (!string.IsNullOrEmpty(cmdRegAddr.Text)) {
                        // Typed text is used only when no list item is selected.
                        uAddr = Convert.ToUInt32(cmdRegAddr.Text, 16);
                    }
                }
                // UInt32.MaxValue marks an unset address, so a typed FFFFFFFF also leads to the
                // "Set Register Address" message.
                if (uAddr != UInt32.MaxValue) {
                    // Outside SYSAFEN mode, writes to the top of the address space (above
                    // 0xffff0000) are refused. This is the range the settings tabs use for their
                    // configuration area.
                    if (!m_bSYSAFEN && uAddr > 0xffff0000) {
                        MessageBox.Show("Write access to the address range 0xffff0000 - 0xffffffff is prohibited.");
                        return;
                    }

                    // From here on uAddr and addr4Save hold the same value. Only addr4Save goes
                    // into the history.
                    addr4Save = uAddr;
                    //書き込みバイト数作成
                    byte[] wrdata = new byte[byLen];
                    // nCh is the next free index in wrdata and, at the end, the number of bytes
                    // parsed.
                    int nCh = 0;

                    //テキストをwrdataに変換
                    string strData = ConvertWriteString(txtData.Text);	//テキストボックスからテキストを取得
                    // An empty conversion result means there is nothing to send, and the error
                    // message below is shown.
                    if (strData.Length > 0)
                    {
                        // Every non-hex character, including spaces and the line breaks from
                        // ConvertWriteString, is removed. For example "12 34\r\n56" becomes
                        // "123456".
                        string strW = "";
                        int index;
                        for (index = 0; index < strData.Length; index++)
                        {	//16進数文字だけ取り出す
                            if (Uri.IsHexDigit(strData[index]))
                            {
                                strW += strData[index];
                            }
                        }
                        // strChs and strW hold the same characters. The pairs are read from strChs
                        // while the bound test uses strW.Length.
                        char[] strChs = strW.ToCharArray();	//文字配列に変換
                        int nTxt = 0;
                        string strCh1;
                        string strCh2;
                        // Worked example: byLen 4 with "AB CD EF" gives strW "ABCDEF". The pairs
                        // AB, CD and EF fill nCh to 3, then nTxt reaches 6 and 6 + 1 >= 6, so
                        // byLen becomes 3 and three bytes are sent.
                        while (true)
                        {
                            // Digits are taken in pairs, so a trailing odd digit is dropped and
                            // byLen shrinks to the number of whole bytes parsed. For example "123"
                            // gives one byte, 0x12.
                            if (nTxt + 1 >= strW.Length)
                            {	//長さオーバー
                                // When the digits run out before byLen bytes, the length shrinks
                                // to the bytes actually filled. An empty strW gives byLen 0 and an
                                // empty array.
                                byLen = (byte)nCh;
                                break;
                            }
                            //16進数を2文字づつ取り出す
                            strCh1 = (strChs[nTxt]).ToString();
                            strCh2 = (strChs[nTxt + 1]).ToString();
                            string strWord = strCh1 + strCh2;
                            // Two hex digits are at most 0xFF, so the cast to byte keeps the exact
                            // value.
                            byte data = (byte)Convert.ToInt16(strWord, 16);
                            wrdata[nCh++] = data;
                            // Digits beyond the requested length are ignored.
                            if (nCh >= byLen) break;
                            nTxt += 2;
                        }
                        // Only the bytes parsed are sent.
                        Array.Resize(ref wrdata, byLen);
                        //BCP で送る
                        if (m_sibcp.Write(uAddr, wrdata, true))
                        {
                            // Only an address that was written to successfully is added to the
                            // history.
                            AddAddressToComboList(addr4Save);
                        }
                    }
                    else
                    {	//文字ないので、エラー
                        // Reached when the data box yields no characters after ConvertWriteString.
                        MessageBox.Show("Invalid Data Format");
                    }
                }
                else
                {
                    // Reached when a length was given but the address combo is empty.
                    MessageBox.Show("Set Register Address.");
                }
            }
        }

        #region "一般設定"
        /// <summary>設定状態取得</summary>
        private void buttonShow_Click(object sender, System.EventArgs e) {
            //タイマーイベントで表示
            pictureSYSAFEN.Enabled = true;
            // This handler uses textIpAddress and textUdpPort directly rather than FindControl.
            // They are the same controls.
            timerImage.Start();

            // The UDP port text is parsed as decimal here.
            m_sibcp.SetIpAddress(textIpAddress.Text, int.Parse(textUdpPort.Text));
            //メモリ読み込み
            byte[] rcv_dat = null;
            if (checkBoxWriteE2PROM.Checked) {
                // The 64-byte settings block is read from 0xFFFFFC00 when the E2PROM box is
                // checked and from 0xFFFFFF00 otherwise. The offsets below (MAC at 18, IP at 24,
                // 16-bit fields from 28) must match the write layout used in
                // buttonWriteSYSAFEN_Click.
                rcv_dat = m_sibcp.Read(0xFFFFFC00, 64);
            } else {
                // Without the E2PROM box checked, the block is read from 0xFFFFFF00.
                rcv_dat = m_sibcp.Read(0xFFFFFF00, 64);
            }

            // A null read leaves textBoxCurrent as it was, and no message is shown.
            if (rcv_dat != null) {
                // The six MAC bytes at offsets 18 to 23 are shown as two-digit hex joined by ':'.
                // There is no colon after the last byte.
                string txt = "MAC Address : ";
                for (int id = 0; id < 6; id++) {
                    txt += String.Format("{0:X2}", rcv_dat[18 + id]);
                    if (id < 5) txt += ":";
                }
                txt += "\r\nIP Address : ";
                txt += Convert.ToString(rcv_dat[24], 10);
                txt += ".";
                txt += Convert.ToString(rcv_dat[25], 10);
                txt += ".";
                txt += Convert.ToString(rcv_dat[26], 10);
                txt += ".";
                txt += Convert.ToString(rcv_dat[27], 10);

                txt += "\r\nTCP Data Port : ";
                // Each 16-bit field is stored big-endian: bytes 0x12 and 0x34 give 0x1234, which
                // is 4660.
                UInt16 wd = rcv_dat[28];
                // Widening to UInt16 before the shift keeps the high byte. A byte shifted by 8 in
                // place would lose it.
                wd <<= 8;
                wd |= rcv_dat[29];
                txt += wd.ToString();

                txt += "\r\nTCP Command Port : ";
                wd = rcv_dat[30];
                wd <<= 8;
                wd |= rcv_dat[31];
                txt += wd.ToString();

                txt += "\r\nTCP Max Segment Size : ";
                wd = rcv_dat[32];
                wd <<= 8;
                wd |= rcv_dat[33];
                txt += wd.ToString();

                // The UDP port sits at offset 34, after the max segment size at 32, and not next
                // to the TCP ports.
                txt += "\r\nUDP Port : ";
                wd = rcv_dat[34];
                wd <<= 8;
                wd |= rcv_dat[35];
                txt += wd.ToString();

                txt += "\r\nTCP Keep Alive(buffer not empty) : ";
                wd = rcv_dat[36];
                wd <<= 8;
                wd |= rcv_dat[37];
                txt += wd.ToString();
                txt += "msec";

                txt += "\r\nTCP Keep Alive(buffer empty) : ";
                wd = rcv_dat[38];
                wd <<= 8;
                wd |= rcv_dat[39];
                txt += wd.ToString();
                txt += "msec";

                txt += "\r\nTCP Timeout (Connecting) : ";
                wd = rcv_dat[40];
                wd <<= 8;
                wd |= rcv_dat[41];
                txt += wd.ToString();
                txt += "msec";

                txt += "\r\nTCP Timeout (Disconnect) : ";
                // The disconnect timeout is stored in units of 256 ms. A ulong is used so the
                // multiply cannot wrap at 16 bits: bytes 0x01 and 0x00 give 256 × 256 = 65536
                // msec.
                ulong uwd = rcv_dat[42];
                uwd <<= 8;
                uwd |= rcv_dat[43];
                // Reversing the ×256 on write: a stored 19 is shown here as 4864 msec.
                uwd *= 256;
                txt += uwd.ToString();
                txt += "msec";

                txt += "\r\nTCP Re-Connect Interval : ";
                wd = rcv_dat[44];
                wd <<= 8;
                wd |= rcv_dat[45];
                txt += wd.ToString();
                txt += "msec";

                txt += "\r\nTCP Re-transmition Timer : ";
                wd = rcv_dat[46];
                wd <<= 8;
                wd |= rcv_dat[47];
                txt += wd.ToString();
                txt += "msec";

                // The whole block text replaces the box contents, so nothing from a previous read
                // remains.
                textBoxCurrent.Text = txt;	//現在の設定を表示
            }
        }

        /// <summary>設定変更</summary>
        private void buttonUpdate_Click(object sender, System.EventArgs e) {
            //タイマーイベントで表示
            pictureSYSAFEN.Enabled = true;
            // Restarts the image display, as the other action handlers do.
            timerImage.Start();

            // The target is set from the general tab's current address and port before any access
            // below.
            m_sibcp.SetIpAddress(textIpAddress.Text, int.Parse(textUdpPort.Text));	//IPアドレスとポート番号を設定
            byte[] rcv_dat = null;
            // Eprom_Addr0 is the base of the settings block written below. EnaAddr is the block
            // base used for the final disable write.
            uint Eprom_Addr0, EnaAddr;
            // A one-byte buffer reused for the enable value 0 and later for 0xff.
            byte[] Ena_Ver = { 0 };
            // Both addresses start at the memory area. They switch to the E2PROM area only after
            // the enable write succeeds.
            Eprom_Addr0 = EnaAddr = 0xFFFFFF00;
            //イネーブル書き込みアドレス
            if (checkBoxWriteE2PROM.Checked) {	//チェックがついているならば、
                //E2PROMの書き込みをイネーブルにする＆RBCPバージョンを0にする
                if (m_sibcp.Write(0xFFFFFCFF, Ena_Ver, !checkBoxWriteE2PROM.Checked)) {
                    //成功したら、以下を実行する
                    rcv_dat = m_sibcp.Read(0xFFFFFC00, 64);			//E2PROM領域からデータを読み出す
                    // Both bases move to 0xFFFFFC00 only when the enable write returned true. If
                    // it failed, rcv_dat stays null and nothing below runs.
                    Eprom_Addr0 = EnaAddr = 0xFFFFFC00;
                }
            } else {									//チェックがついていない時、
                // The read result is only used as a check that the board answers. Its bytes are
                // not used.
                rcv_dat = m_sibcp.Read(0xFFFFFF00, 64);		//メモリ領域からデータを読み出す
            }
            // If the read failed, nothing is written.
            if (rcv_dat != null) {
                //IPアドレスのサブネット
                char[] delimiterChars = { '.' };
                // Split keeps empty parts, so "192..1.2" yields four parts, one of them empty, and
                // Convert.ToInt16 then throws on the empty one.
                string[] words = textBoxIpAddressW.Text.Split(delimiterChars);
                byte[] wrdat;
                int index;
                // The IP is written only when the text splits into exactly four dotted parts. Any
                // other shape leaves the board's IP as it is.
                if (words.Length == 4) {
                    wrdat = new byte[4];
                    for (index = 0; index < 4; index++) {
                        // Each part is parsed as decimal. A part that is not a number makes
                        // Convert throw, and the handler ends before any port is written.
                        wrdat[index] = (byte)Convert.ToInt16(words[index]);
                    }//サブネットに分けられたIPアドレスをwrdatに変換
                    // Offsets 24, 28 and 34 are the IP, TCP data port and UDP port fields of the
                    // same block that buttonShow_Click decodes.
                    if (m_sibcp.Write(Eprom_Addr0 + 24, wrdat, !checkBoxWriteE2PROM.Checked)) {
                        // The general tab's address is changed only for the memory-area write.
                        // E2PROM writes leave it as it is.
                        if (!checkBoxWriteE2PROM.Checked) {
                            //BCPで、一気に書き込むときは、テキストを変更する
                            textIpAddress.Text = textBoxIpAddressW.Text;
                        }
                    }
                }
                //TCPポート
                byte[] rawData = new byte[2];
                //ポート番号をバイトに変換
                UInt16 port = Convert.ToUInt16(textBoxTcpPortW.Text);
                // High byte first, to match the big-endian layout: port 4660 is sent as 0x12 then
                // 0x34.
                rawData[1] = (byte)port; rawData[0] = (byte)(port >> 8);
                //Writeできているならば、
                if (m_sibcp.Write(Eprom_Addr0 + 28, rawData, !checkBoxWriteE2PROM.Checked)) {
                    if (!checkBoxWriteE2PROM.Checked) {
                        //BCPで、一気に書き込むときは、テキストを変更する
                        textTcpPort.Text = textBoxTcpPortW.Text;
                    }
                }
                //UDPポート
                //ポートの番号をバイトに変換
                port = Convert.ToUInt16(textBoxUdpPortW.Text);
                // The same two-byte buffer is refilled for the UDP port, high byte first.
                rawData[1] = (byte)port; rawData[0] = (byte)(port >> 8);
                //Writeできているならば、
                if (m_sibcp.Write(Eprom_Addr0 + 34, rawData, !checkBoxWriteE2PROM.Checked)) {
                    if (!checkBoxWriteE2PROM.Checked) {
                        //BCPで、一気に書き込むときは、テキストを変更する
                        textUdpPort.Text = textBoxUdpPortW.Text;
                    }
                }

                //イネーブル書き込みアドレスが0xFFFFFF00でないときは、
                if (EnaAddr != 0xFFFFFF00) {
                    //RBCPバージョンを255に設定する
                    Ena_Ver[0] = 0xff;
                    // 0xFFFFFC00 + 0x00FF is 0xFFFFFCFF, the same address as the enable write, now
                    // written with 0xff.
                    if (m_sibcp.Write(EnaAddr + 0x00FF, Ena_Ver, !checkBoxWriteE2PROM.Checked)) {
                        //E2PROM領域からメモリ領域にコピーする
                        rcv_dat = m_sibcp.Read(0xFFFFFC00, 64);
                    }
                }
            }
        }
        #endregion

        #region "RBCPアクセス"
        /// <summary>アドレスを履歴に登録</summary>
        private void AddAddressToComboList(uint address) {
            // Turns true once an existing entry has the same numeric value, which stops the search
            // early.
            bool bFound = false;
            //既に入っていないか確認する。
            for (int index = 0; index < cmdRegAddr.Items.Count; index++) {
                // Addresses are compared as numbers, so "10" and "0010" count as the same entry.
                uint uH = Convert.ToUInt32(cmdRegAddr.Items[index].ToString(), 16);
                if (uH == address) {
                    bFound = true;
                    break;
                }
            }
            //なかったら追加する。
            if (!bFound) {
                // The combo's current text is stored, not the parsed number, so the history shows
                // the address as the user typed it. The newest entry is first, and the list is cut
                // to 10.
                cmdRegAddr.Items.Insert(0, cmdRegAddr.Text);
                // Removing from the end drops the oldest entries. Eleven entries become ten.
                while (cmdRegAddr.Items.Count > 10) {
                    cmdRegAddr.Items.RemoveAt(cmdRegAddr.Items.Count - 1);
                }
            }

            //登録
            if (Properties.Settings.Default.addressList == null) {
                // On first use the setting has no collection yet, so one is created before it is
                // filled.
                Properties.Settings.Default.addressList = new System.Collections.Specialized.StringCollection();
            }
            // The saved list is rebuilt from the combo each time, so its order matches the
            // drop-down, newest first.
            Properties.Settings.Default.addressList.Clear();
            for (int index = 0; index < cmdRegAddr.Items.Count; index++) {
                Properties.Settings.Default.addressList.Add(cmdRegAddr.Items[index].ToString());
            }
            // Persists the history, and the Load handler reads it back on the next start.
            Properties.Settings.Default.Save();
        }
        /// <summary>読み込みボタンを押した時の処理</summary>
        private void buttonRead_Click(object sender, System.EventArgs e) {
            //タイマーイベントで表示
            pictureSYSAFEN.Enabled = true;
            // Restarts the image display, as the other action handlers do.
            timerImage.Start();

            //読み取り用Byte配列
            byte[] readdata;
            // The address and port are looked up on the general tab by control name.
            Control ctrlIpAddress = FindControl(tabPageGeneral, "textIpAddress");
            Control ctrlUdpPort = FindControl(tabPageGeneral, "textUdpPort");
            // An empty port is caught here because int.Parse would throw on it.
            if (ctrlUdpPort.Text.Length == 0) {
                MessageBox.Show("Inport Port Please.");
                return;
            }
            // Parsed as decimal. Non-numeric text would throw here, because only emptiness is
            // checked above.
            int Port = int.Parse(ctrlUdpPort.Text);
            m_sibcp.SetIpAddress(ctrlIpAddress.Text, Port);
            //長さ
            byte byLen = 0;
            // The length rules match btnWrite_Click: a list item first, then typed decimal text.
            if (cmbLength.SelectedItem != null) {
                byLen = (byte)int.Parse(cmbLength.SelectedItem.ToString());
            } else {
                if (!string.IsNullOrEmpty(cmbLength.Text)) {
                    byLen = (byte)int.Parse(cmbLength.Text);
                }
            }

            //アドレス
            uint uAddr = UInt32.MaxValue;
            // Keeps the start address for the history, because uAddr is advanced during display.
            uint addr4Save = 0;
            // A length of 0, or no length given, does nothing.
            if (byLen > 0) {
                if (cmdRegAddr.SelectedItem != null) {
                    try {
                        int nAddr;
                        // A hex text that fails to parse is reported and the read is abandoned.
                        nAddr = System.Convert.ToInt32(cmdRegAddr.SelectedItem.ToString(), 16);
                        uAddr = (uint)nAddr;
                        addr4Save = (uint)nAddr;
                    } catch (System.Exception ex) {
                        MessageBox.Show(ex.ToString());
                        return;
                    }
                } else {
                    if (!string.IsNullOrEmpty(cmdRegAddr.Text)) {
                        try {
                            int nAddr;
                            nAddr = System.Convert.ToInt32(cmdRegAddr.Text, 16);
                            uAddr = (uint)nAddr;
                            addr4Save = (uint)nAddr;
                        } catch (System.Exception ex) {
                            MessageBox.Show(ex.ToString());
                            return;
                        }
                    }
                }
                if (uAddr != UInt32.MaxValue) {
                    // Reads byLen bytes starting at uAddr. A null result shows nothing and adds
                    // nothing to the history.
                    readdata = m_sibcp.Read(uAddr, byLen);
                    if (readdata != null) {
                        string dispText = "";
                        int ByteCnt = 0;		//読んだ個数
                        // X8 pads to eight hex digits, so 0x100 gives "00000100 : ".
                        // ConvertWriteString later skips this prefix up to the ':'.
                        string strAddr = String.Format("{0:X8} : ", uAddr);
                        if (checkBoxAddress.Checked)
                            dispText = strAddr;
                        // Bytes are shown 16 to a line. With the address box checked, each new
                        // line is prefixed with the address advanced by 16. No break follows the
                        // last byte, so the text can be written back through ConvertWriteString.
                        for (int bid = 0; bid < readdata.Length; bid++) {
                            // Each byte is written as two hex digits and a space, so a line ends
                            // with a trailing space.
                            dispText += String.Format("{0:X2} ", readdata[bid]);
                            ByteCnt++;
                            //ByteCntが16の倍数のとき
                            if ((ByteCnt % 16) == 0) {
                                // The break is added only when more bytes follow. For example, 20
                                // bytes from 0x100 give "00000100 : " and 16 bytes, then
                                // "\r\n00000110 : " and 4 bytes, while exactly 32 bytes give a
                                // single break.
                                if (bid < readdata.Length - 1) {
                                    dispText += "\r\n";	//改行
                                    if (checkBoxAddress.Checked) {
                                        // Only the displayed address moves. addr4Save still holds
                                        // the start address.
                                        uAddr += 16;
                                        strAddr = String.Format("{0:X8} : ", uAddr);
                                        dispText += strAddr;	//改行前のアドレスを表示。
                                    }
                                }
                            }
                        }
                        // The dump replaces the data box, which is also the source text for
                        // btnWrite_Click.
                        txtData.Text = dispText;
                        //登録
                        AddAddressToComboList(addr4Save);
                    }
                } else {
                    // Reached when a length was given but no address was typed or chosen.
                    MessageBox.Show("Set the Regsiter Address");
                }
            }
        }
        #endregion

        /// <summary>ファイルを選択します。</summary>
        private void openFileTcpData_Click(object sender, System.EventArgs e) {
            // The filter and default file name follow the current output type.
            if (checkBoxConvertToText.Checked) {
                // The text filter is listed first when text output is on, and the default name
                // changes with it.
                openFileDialogTcpData.Filter = "Text ファイル(*.Txt;*.txt)|*.txt;*.txt|*.bin;*.bin||すべてのファイル(*.*)|*.*";
                openFileDialogTcpData.FileName = "tcpdata.txt";
            } else {
                openFileDialogTcpData.Filter = "Binary ファイル(*.Bin;*.bin)|*.bin;*.bin|*.txt;*.txt||すべてのファイル(*.*)|*.*";
                openFileDialogTcpData.FileName = "tcpdata.bin";
            }
            openFileDialogTcpData.Title = "ファイルを選択してください";
            //カレントディレクトリを復元するようにする
            openFileDialogTcpData.RestoreDirectory = true;

            //存在しないファイルやパスが指定されても警告を表示しない
            openFileDialogTcpData.CheckFileExists = false;
            // With both existence checks off, the dialog accepts a new file name for output, not
            // only existing files.
            openFileDialogTcpData.CheckPathExists = false;


            //ダイアログを表示する
            if (openFileDialogTcpData.ShowDialog() == DialogResult.OK) {
                // Cancelling the dialog leaves the current path unchanged.
                textDataFile.Text = openFileDialogTcpData.FileName;
            }
        }
        /// <summary>BBTの項目表示用</summary>
        private void pictureSYSAFEN_DoubleClick(object sender, System.EventArgs e) {
            //マウス情報取得
            System.Windows.Forms.MouseEventArgs mouse = (System.Windows.Forms.MouseEventArgs)e;
            //BBTの項目表示
            if (mouse.Button.CompareTo(Right) == 0) {
                tabSYSAFEN.Visible = true;
            }
        }

        /// <summary>
        /// Wired to labelNote's Click in InitializeComponent. The handler does nothing.
        /// </summary>
        private void labelNote_Click(object sender, EventArgs e) {
        }
        /// <summary>初回起動時の処理</summary>
        private void formSiTcpCfg_Load(object sender, EventArgs e) {
            // A failure while loading settings is shown and start-up goes on. The image timer
            // still starts below.
            try {
                // OpMode comes from the application settings. Any value other than "SYSAFEN"
                // leaves m_bSYSAFEN false.
                string opeMode = Properties.Settings.Default.OpMode;
                // The SYSAFEN tab stays only when OpMode is exactly "SYSAFEN".
                if (opeMode == "SYSAFEN") m_bSYSAFEN = true;
                //BBTモードでないならば、
                if (m_bSYSAFEN != true) {
                    //BBTの項目を削除
                    tabTCP.TabPages.Remove(tabSYSAFEN);
                }
                //保存したアドレスをコンボに読み込む
                var comboRegInput = (ComboBox)FindControl(tabPageUDP, "cmdRegAddr");
                // The combo is looked up by name on the UDP tab. With no saved list, the drop-down
                // stays empty.
                if ((comboRegInput != null) && (Properties.Settings.Default.addressList != null)) {
                    for (int index = 0; index < Properties.Settings.Default.addressList.Count; index++) {
                        // Saved entries are added in stored order, which is newest first as
                        // AddAddressToComboList writes them.
                        comboRegInput.Items.Add(Properties.Settings.Default.addressList[index]);
                    }
                }
            } catch (System.Exception ex) {
                // Any exception from the settings is shown as its full text, and start-up
                // continues.
                MessageBox.Show(ex.ToString());
            }
            //タイマーイベントでイメージを消す
            timerImage.Start();
        }
        /// <summary>
        /// Fires 1500 ms after start and hides the image again. Every action that shows the image
        /// restarts this timer.
        /// </summary>
        private void timerImage_Tick(object sender, EventArgs e) {
            // Stopping the timer makes this a one-shot. Each action handler starts it again.
            pictureSYSAFEN.Enabled = false;
            timerImage.Stop();
        }
        private void timerSleep_Tick(object sender, EventArgs e) {
            // Does the same as the start of each action handler: it enables the picture and starts
            // timerImage, which disables it again 1500 ms later.
            pictureSYSAFEN.Enabled = true;
            timerImage.Start();
        }

        private void linkLabelSYSAFEN_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Starts an external process with a fixed page address as its argument. Any failure to
            // start it is not caught here.
            System.Diagnostics.Process.Start("IExplore", "http://www.vendor.example");
        }

        /// <summary>
        /// While receiving (bStart true), the file, format and display settings are locked, because
        /// the receive thread uses the values taken at start.
        /// </summary>
        private void SetStartStatus(bool bStart)
        {
            // bnStart drives the controls that must be disabled during a session.
            bool bnStart = !bStart;
            if (bStart) {
                // The same button is used to start and stop, and its caption shows the action a
                // click will take.
                buttonStartReceive.Text = "受信停止";
            } else {
                buttonStartReceive.Text = "受信開始";
            }
            // Both file buttons are disabled while receiving, so the output path cannot be changed
            // under an open file.
            openFile.Enabled = bnStart;
            openFileTcpData.Enabled = bnStart;
            textDataFile.ReadOnly = bStart;
            checkBoxConvertToText.Enabled = bnStart;
            checkBoxDispData.Enabled = bnStart;
            // The format text is made read-only, not disabled, so it stays readable during a
            // session.
            textBoxFormat.ReadOnly = bStart;
        }

        private void buttonStartReceive_Click(object sender, EventArgs e) {
            // m_bConnect chooses the branch, so the same click starts a session when idle and
            // stops it when connected.
            if (!m_bConnect) {
                // Options are copied into fields at start, so changing the check boxes during a
                // receive does not affect the running thread.
                m_bTextConvert = checkBoxConvertToText.Checked;
                m_bDispData = checkBoxDispData.Checked;
                // References from the previous session are dropped. The stop branch or a
                // disconnect has already closed the writer.
                if (m_formatter != null) {
                    m_formatter = null;
                }
                if (m_textWriter != null) {
                    m_textWriter = null;
                }
                // With both options off, no formatter is built, and only the binary file, if any,
                // receives data.
                if (m_bTextConvert || m_bDispData) {
                    if (textBoxFormat.Text.Length == 0) {
                        // An empty format gets a default of sixteen 1s.
                        textBoxFormat.Text = "1 1 1 1 1 1 1 1 1 1 1 1 1 1 1 1";
                    }
                    // The formatter is built from the format text as it stands now, so a later
                    // edit has no effect until the next start.
                    m_formatter = new SimpleTextFormatter(textBoxFormat.Text);
                    // The formatter's byte unit must be between 1 and 1024, or the receive does
                    // not start.
                    if (m_formatter.GetByteUnit() == 0) {
                        string message = SiTcpUtil.Properties.Resources.ResourceManager.GetString("FORMAT_NO_NUMBER");
                        MessageBox.Show(message);
                        return;
                    }
                    if (m_formatter.GetByteUnit() > 1024) {
                        string message = SiTcpUtil.Properties.Resources.ResourceManager.GetString("FORMAT_NUMBER_TOO_BIG");
                        // "#,0" adds thousands separators, so a unit of 2048 is shown as "( 2,048
                        // Bytes)".
                        message += string.Format("( {0:#,0} Bytes)", m_formatter.GetByteUnit());
                        MessageBox.Show(message);
                        return;
                    }
                }
                // Clearing and refreshing before the connect keeps the previous session's text
                // from showing while the new one starts.
                textBoxRcvData.Text = "";
                textBoxRcvData.Refresh();
                // A text file is written only when conversion is on and a path is given. Display
                // alone writes no file.
                if (m_bTextConvert && textDataFile.Text.Length > 0) {
                    // The text output file is written in Shift_JIS and overwritten if it exists.
                    m_textWriter = new StreamWriter(textDataFile.Text, false, Encoding.GetEncoding("shift_jis"));
                    m_formatter.SetTextWriter(m_textWriter);
                }
                if (m_bDispData) {   //表示する場合はテキストボックスをフォーマッターに設定する。
                    // The formatter gets the form and the box that it writes the received text
                    // into.
                    m_formatter.SetTextBox(this, textBoxRcvData);
                }
                // With an empty path, no output file of either kind is opened.
                if (textDataFile.Text.Length > 0) {
                    try {
                        // A binary file is opened only when text conversion is off, so only one of
                        // the text file and the binary file is ever written.
                        if (!m_bTextConvert) {
                            if (textDataFile.Text.Length > 0) {
                                // FileMode.Create replaces an existing file of the same name.
                                m_outfs = new FileStream(textDataFile.Text, FileMode.Create);
                            } else {
                                m_outfs = null;
                            }
                        }
                    }
                    catch (System.Exception error) {
                        // If the binary file cannot be opened, the error is shown and the session
                        // still starts, without a binary file.
                        System.Windows.Forms.MessageBox.Show(error.ToString());
                    }
                }
                //TCPを開く。
                //送り先
                string ipaddr = textIpAddress.Text;
                // The IP address and TCP port come from the general tab's controls, found by name.
                Control ctrlIpAddress = FindControl(tabPageGeneral, "textIpAddress");
                Control ctrlTcpPort = FindControl(tabPageGeneral, "textTcpPort");
                // Files opened above are closed before returning, so an empty port leaves no file
                // held open.
                if (ctrlTcpPort.Text.Length == 0) {
                    // An empty TCP port aborts the start before any connect is tried.
                    MessageBox.Show("Inport Port Please.");
                    if (m_outfs != null) {
                        m_outfs.Close();
                        m_outfs = null;
                    }
                    if (m_textWriter != null) {
                        m_textWriter.Close();
                        m_textWriter = null;
                    }
                    return;
                }
                // Parsed as decimal. The connect below uses it as the TCP port.
                int iPort = int.Parse(ctrlTcpPort.Text);
                try {
                    // The TcpClient constructor connects before returning, so the UI thread waits
                    // here until the connect succeeds or throws.
                    m_tcpClient = new TcpClient(ctrlIpAddress.Text, iPort);
                    // Zero ticks mean nothing has arrived yet. TcpReceiver stamps the start at the
                    // first data, so connection wait time is not counted in the rate.
                    m_lStartTicks = m_lEndTicks = 0;	//まだ、受信していないことを記憶する。
                    m_ns = m_tcpClient.GetStream();
                    // Set before the thread starts, because TcpReceiver exits at once while
                    // m_bConnect is false.
                    m_bConnect = true;						//接続状態を記憶
                    // The display timer stops itself once m_bConnect turns false.
                    timerReceive.Start();					//受信情報を表示するタイマーを開始。
                    SetStartStatus(true);					//ボタン状態の設定
                    // The counters are reset before the receive thread starts, so it never adds to
                    // the previous session's totals.
                    m_nTotalSize = 0;						//受信したサイズを記憶
                    m_nTextSize = 0;
                    // The 4096-byte receive buffer is made once and reused across sessions.
                    if (m_rcvBytes == null) {
                        m_rcvBytes = new byte[4096];
                    }
                    if (m_thread != null) {
                        m_thread = null;
                    }
                    // A fresh thread is made for each session, because a Thread cannot be started
                    // twice.
                    m_thread = new Thread(new ThreadStart(TcpReceiver));
                    if (m_formatter != null) {
                        // The formatter is given the thread before it starts.
                        m_formatter.SetThread(m_thread);
                    }
                    // From here on TcpReceiver runs alongside the UI thread and shares the fields
                    // above.
                    m_thread.Start();
                } catch (Exception error) {
                    // On a failed connect, m_bConnect stays false and the buttons keep their start
                    // state, so the user can simply try again.
                    MessageBox.Show(error.ToString());
                    if (m_outfs != null) {
                        // Files opened for this start are closed, so they are not held open after
                        // a failed connect.
                        m_outfs.Close();
                        m_outfs = null;
                    }
                    if (m_textWriter != null) {
                        m_textWriter.Close();
                        m_textWriter = null;
                    }
                }
            } else {
                // m_thread is null when no session has been started, and then the click does
                // nothing.
                if (m_thread != null) {
                    // The flag is cleared before the abort so that the receive loop also sees that
                    // the session has ended.
                    m_bConnect = false;
                    // Sleep(0) yields the rest of this time slice, giving the receive thread a
                    // chance to run before the abort.
                    Thread.Sleep(0);
                    //テキスト出力スレッドを終了させる
                    m_thread.Abort();
                    //テキスト出力スレッド終了するまで待つ
                    m_thread.Join();
                    // The stream and client are closed only after Join, so the receive thread no
                    // longer reads from them.
                    m_ns.Close();
                    // The client is closed after its stream. Both stay unusable until the next
                    // start makes new ones.
                    m_tcpClient.Close();
                    // The controls locked by SetStartStatus(true) are released again.
                    SetStartStatus(false);		//ボタンの設定
                    //受信終了した時にデータサイズ等を計算する。
                    labelReceive.Text = "受信サイズ=" + string.Format("{0:#,0} Bytes", m_nTotalSize);
                    // DateTime ticks are 100 ns, so dividing by 10,000,000 gives seconds.
                    double dSec = (double)(m_lEndTicks - m_lStartTicks) / 10000000.0;
                    // "#,0.00" gives two decimals, so 2.5 seconds is shown as "2.50 sec".
                    labelTime.Text = "受信時間=" + string.Format("{0:#,0.00} sec", dSec);
                    // When no data arrived, both tick stamps are 0, so dSec is 0 and the rate
                    // label keeps its old text.
                    if (dSec > 0) {
                        // For example, 10,000,000 bytes over 2 s is 10,000,000 × 8 / 2 / 1,000,000
                        // = 40 Mbps. Rates of 1 Mbps or less are shown in kbps.
                        double dMbps = (double)m_nTotalSize * 8.0 / dSec / 1000000;
                        // For example, 0.5 Mbps falls to the else branch and is shown as "500.00
                        // kbps".
                        if (dMbps > 1) {
                            labelRate.Text = "受信レート=" + string.Format("{0:#,0.00} Mbps", dMbps);
                        } else {
                            labelRate.Text = "受信レート=" + string.Format("{0:#,0.00} kbps", dMbps * 1000);
                        }
                    }
                    //バイナリファイル
                    if (m_outfs != null) {
                        // The binary file is closed after Join, so no write from the receive
                        // thread can follow the close.
                        m_outfs.Close();
                    }
                    //テキストファイル
                    if (m_textWriter != null) {
                        m_textWriter.Close();
                    }
                    // The fields are cleared so that the next start begins without stale
                    // references.
                    m_outfs = null;
                    m_textWriter = null;
                    m_thread = null;
                }
            }
        }
        /// <summary>デリゲート：WriteTextで、WriteTextDelegate</summary>
        public delegate void WriteTextDelegate();
        /// <summary>受信データをフォーマッターに渡す。</summary>
        private void WriteText() {
            // Runs on the receive thread. It consumes m_rcvBytes and m_nRcvSize before the next
            // Read overwrites them.
            if (m_bConnect) {
                // m_formatter is non-null whenever this is called, because TcpReceiver calls
                // WriteText only when text or display is on, and those are the cases that build a
                // formatter.
                if (m_formatter != null) {
                    // The formatter's return value is added to the count of text produced.
                    m_nTextSize += (ulong)m_formatter.WriteBytes(m_rcvBytes, m_nRcvSize);
                }
            }
        }
        /// <summary>受信スレッド。受信データをフォーマッターとファイルに送る。</summary>
        private void TcpReceiver()
        {
            // The loop polls DataAvailable and sleeps 1 ms between polls, so an idle connection
            // does not spin a core. The loop ends when m_bConnect is cleared, either by the stop
            // button or by a disconnect.
            while(true) {	//受信終了までループを回る。
                // The outer loop ends when m_bConnect turns false. It is checked once per 1 ms
                // sleep while idle.
                if (!m_bConnect) break;
                // DataAvailable stays false once the board has closed; Poll reports the close too,
                // so that the read of zero bytes below sees it.
                while (m_ns.DataAvailable || m_tcpClient.Client.Poll(0, SelectMode.SelectRead)) {
                    // The start time is taken at the first chunk only. After that, only the end
                    // time moves.
                    if (m_lStartTicks == 0) {
                        // Both stamps are set together, so the elapsed time is 0 until a second
                        // chunk arrives.
                        m_lStartTicks = m_lEndTicks = DateTime.Now.Ticks;
                    }
                    // Each read takes up to 4096 bytes. The end tick is updated after every chunk,
                    // so idle time after the last data is not counted.
                    m_nRcvSize = m_ns.Read(m_rcvBytes, 0, m_rcvBytes.Length);
                    // The end stamp follows each chunk, so the shown time runs from the first
                    // chunk to the latest one.
                    m_lEndTicks = DateTime.Now.Ticks;
                    // A read of zero bytes means the peer closed the connection. The session is
                    // ended from this side and the buttons are reset.
                    if (m_nRcvSize <= 0) {	//サイズ0で受け取る。というのは接続が切れたとき
                        string message = SiTcpUtil.Properties.Resources.ResourceManager.GetString("SERVER_DISCONNECTED");
                        // The message box is shown from the receive thread, so the loop waits here
                        // until the user closes it.
                        MessageBox.Show(message);
                        // Clearing the flag makes the display timer stop itself on its next tick.
                        m_bConnect = false;	//接続状態をfalse
                        m_ns.Close();		//TCPを閉じる。
                        m_tcpClient.Close();
                        if (m_outfs != null) {
                            m_outfs.Close();	//ファイルを閉じる。
                        }
                        if (m_textWriter != null) {
                            m_textWriter.Close();
                        }
                        // The fields are cleared here, so the stop branch later finds nothing to
                        // close.
                        m_outfs = null;
                        m_textWriter = null;
                        // The buttons belong to the UI thread.
                        Invoke(new Action<bool>(SetStartStatus), false);
                        break;
                    } else {
                        // The total counts raw bytes received, whatever the text conversion
                        // produces.
                        m_nTotalSize += (uint)m_nRcvSize;			//総受信サイズを表示
                        //テキストに変換する設定がオン、または、表示する設定がオンのとき。
                        if (m_bTextConvert || m_bDispData) {
                            // The formatter consumes the chunk in m_rcvBytes before the binary
                            // write below. Both use the same buffer and size.
                            WriteText();
                        }
                        if (m_outfs != null) {			//ファイルに書くならば、
                            // Raw bytes go to the file in the order received, so the binary file
                            // is an exact copy of the stream.
                            m_outfs.Write(m_rcvBytes, 0, m_nRcvSize);
                        }
                        // Checked again after each chunk so that a stop request ends the inner
                        // loop even while data keeps arriving.
                        if (!m_bConnect) break;
                    }
                }
                // One millisecond between polls also limits how fast a stop request is noticed
                // while the link is idle.
                Thread.Sleep(1);
            }
        }
        /// <summary>受信状態を表示する処理</summary>
        private void timerReceive_Tick(object sender, EventArgs e)
        {
            // The refresh makes text added by the formatter appear while receiving.
            if (m_thread != null) {
                // The refresh runs while m_thread is non-null, so the box is repainted for the
                // whole session, until the stop branch clears the thread.
                textBoxRcvData.Refresh();
            }
            if (m_bConnect) {
                // The values are read from fields that the receive thread updates, so each tick
                // shows the latest totals.
                labelReceive.Text = "受信サイズ=" + string.Format("{0:#,0} Bytes", m_nTotalSize);
                labelReceive.Refresh();
                // Uses the same formula as the stop branch, so the live figures and the final ones
                // match.
                double dSec = (double)(m_lEndTicks - m_lStartTicks) / 10000000.0;
                labelTime.Text = "受信時間=" + string.Format("{0:#,0.00} sec", dSec);
                labelTime.Refresh();
                // With fewer than two chunks received, dSec is 0 and the rate label is not
                // updated.
                if (dSec > 0) {
                    double dMbps = (double)m_nTotalSize * 8.0 / dSec / 1000000;
                    if (dMbps > 1) {
                        labelRate.Text = "受信レート=" + string.Format("{0:#,0.00} Mbps", dMbps);
                    } else {
                        labelRate.Text = "受信レート=" + string.Format("{0:#,0.00} kbps", dMbps * 1000);
                    }
                    labelRate.Refresh();
                }
            } else {
                // The timer stops itself once the session has ended. The final figures are set by
                // the stop handler.
                timerReceive.Stop();
            }
        }

        private void buttonWriteSYSAFEN_Click(object sender, EventArgs e)
        {
            // Restarts the image timer, as the other action handlers do.
            timerImage.Start();	//タイマーイベントで表示
            pictureSYSAFEN.Enabled = true;
            Control ctrlIpAddress = FindControl(tabPageGeneral, "textIpAddress");
            Control ctrlUdpPort = FindControl(tabPageGeneral, "textUdpPort");
            // The UDP port is parsed as decimal from the general tab.
            int Port = int.Parse(ctrlUdpPort.Text);
            m_sibcp.SetIpAddress(ctrlIpAddress.Text, Port);	//IPアドレスとポー番号を設定
            // The 48 bytes follow the layout decoded in buttonReadSYSAFEN_Click: 16 zero bytes,
            // then 1 and 0 at offsets 16–17, MAC at 18, IP at 24, and big-endian 16-bit fields
            // from 28.
            byte[] wrdata = new byte[48];	//書き込みバイト数作成
            // Any of these separators may be used between parts, so the MAC may be written with
            // ':', '.', ',', spaces or tabs.
            char[] delimiterChars = { ' ', ',', '.', ':', '\t' };
            // Split keeps empty parts, so two separators in a row give an extra empty part. The
            // count is then not 6, and the MAC bytes stay zero.
            string[] words = textMacAddrSYSAFEN.Text.Split(delimiterChars);
            int index = 0;
            // Offsets 0 to 15 are always written as zero.
            for (int i = 0; i < 16; i++) {
                wrdata[index++] = 0;
            }
            // The bytes 1 and 0 are always written to offsets 16 and 17.
            wrdata[index++] = 1; wrdata[index++] = 0;
            //分割して、6バイトあれば、変換
            if (words.Length == 6) {
                for (int i = 0; i < 6; i++) {
                    // Each MAC part is parsed as hex. A part that is not hex makes Convert throw,
                    // ending the handler before any RBCP write.
                    wrdata[index++] = (byte)Convert.ToUInt16(words[i], 16);
                }
            }
            words = textIpAddrSYSAFEN.Text.Split(delimiterChars);
            // A field that is not parsed is left zero, and the fields after it keep their offsets.
            index = 24;
            if (words.Length == 4) {
                for (int i = 0; i < 4; i++) {
                    // IP parts are decimal. Four parts fill offsets 24 to 27.
                    wrdata[index++] = (byte)Convert.ToUInt16(words[i], 10);
                }
            }

            UInt16 wData;
            // The fields run in pairs from 28: TCP data port, TCP command port, max segment size,
            // UDP port, two keep-alives, connect timeout, disconnect timeout, reconnect interval
            // and retransmission timer, which ends at offset 47.
            index = 28;
            // Every field is parsed before any write, so an empty or out-of-range entry throws
            // here and nothing reaches the board.
            wData = Convert.ToUInt16(textTcpDataSYSAFEN.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textTcpCommandSYSAFEN.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textMaxSegmentSize.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textUdpDataSYSAFEN.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textKeepAliveDataInBuffer.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textKeepAliveBufferEmpty.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textTimeoutConnecting.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            // The disconnect timeout is entered in msec and stored in units of 256, truncating.
            // For example, 5000 is stored as 19 and reads back as 4864.
            UInt32 uDword = Convert.ToUInt32(textTimeoutDisconnect.Text, 10);
            // Integer division truncates, so any value below 256 is stored as 0.
            uDword /= 256;
            wrdata[index++] = (byte)(uDword >> 8);
            wrdata[index++] = (byte)(uDword);
            wData = Convert.ToUInt16(textReConnectInterval.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);
            wData = Convert.ToUInt16(textTimerRetrans.Text, 10);
            wrdata[index++] = (byte)(wData >> 8);
            wrdata[index++] = (byte)(wData);

            // Without the E2PROM box, the block goes to the memory area at 0xFFFFFF00.
            uint Addr = 0xFFFFFF00;
            // This tab's own E2PROM check box chooses the area.
            bool bEprom = checkBoxE2promSYSAFEN.Checked;
            // The E2PROM write is bracketed by the enable write of 0 and the disable write of 0xff
            // at 0xFFFFFCFF. A failed enable stops before any data is written.
            if (bEprom) {
                // The E2PROM area at 0xFFFFFC00 is the same block that buttonReadSYSAFEN_Click
                // reads when its box is checked.
                Addr = 0xFFFFFC00;
                byte[] Ena_Ver = { 0 };
                //E2PROMをイネーブルにする。
                if (!m_sibcp.Write(0xFFFFFCFF, Ena_Ver, !checkBoxWriteE2PROM.Checked)) {
                    MessageBox.Show("Could not set E2PROM Write Enable.");
                    return;
                }
            }
            // All 48 bytes go out in one write starting at the block base.
            if (!m_sibcp.Write(Addr, wrdata, !checkBoxWriteE2PROM.Checked)) {
                MessageBox.Show("Error in Write via RBCP.");
                // After a failed E2PROM write, the disable write below still runs.
                if (!bEprom) return;
            }
            // Reached after the data write, whether it succeeded or failed, as long as the enable
            // step succeeded.
            if (bEprom) {
                byte[] Ena_Ver = { 0xff };
                //E2PROMを不能にする
                if (!m_sibcp.Write(0xFFFFFCFF, Ena_Ver, !checkBoxWriteE2PROM.Checked)) {
                    MessageBox.Show("Could not set E2PROM Write Disable.");
                }
            }
        }

        private void buttonReadSYSAFEN_Click(object sender, EventArgs e)
        {
            timerImage.Start();	//タイマーイベントで表示
            pictureSYSAFEN.Enabled = true;
            Control ctrlIpAddress = FindControl(tabPageGeneral, "textIpAddress");
            Control ctrlUdpPort = FindControl(tabPageGeneral, "textUdpPort");
            int Port = int.Parse(ctrlUdpPort.Text);
            // The target is set from the general tab's address and UDP port.
            m_sibcp.SetIpAddress(ctrlIpAddress.Text, Port);	//IPアドレスとポー番号を設定

            //IPアドレスとポー番号を設定
            m_sibcp.SetIpAddress(textIpAddress.Text, int.Parse(textUdpPort.Text));
            //メモリ読み込み
            byte[] rcv_dat = null;
            // This tab's own E2PROM box chooses the area, not the one on the general tab.
            if (checkBoxE2promSYSAFEN.Checked) {
                // The 64-byte block is read. Only offsets 18 to 47 are used below.
                rcv_dat = m_sibcp.Read(0xFFFFFC00, 64);
            } else {
                rcv_dat = m_sibcp.Read(0xFFFFFF00, 64);
            }

            // The fields are filled from the same offsets that buttonWriteSYSAFEN_Click writes. A
            // failed read leaves the fields as they were.
            if (rcv_dat != null) {
                string txt = "";
                // The MAC is rebuilt as hex pairs joined by ':', a form that
                // buttonWriteSYSAFEN_Click can split and parse again.
                for (int id = 0; id < 6; id++) {
                    txt += String.Format("{0:X2}", rcv_dat[18 + id]);
                    if (id < 5) txt += ":";
                }
                textMacAddrSYSAFEN.Text = txt;

                txt = "";
                // The IP is rebuilt in dotted decimal, which the write handler accepts.
                txt += Convert.ToString(rcv_dat[24], 10);
                txt += ".";
                txt += Convert.ToString(rcv_dat[25], 10);
                txt += ".";
                txt += Convert.ToString(rcv_dat[26], 10);
                txt += ".";
                txt += Convert.ToString(rcv_dat[27], 10);
                textIpAddrSYSAFEN.Text = txt;

                // Each 16-bit field is read big-endian, matching the high-byte-first order of the
                // write handler.
                UInt16 wd = rcv_dat[28];
                wd <<= 8;
                wd |= rcv_dat[29];
                textTcpDataSYSAFEN.Text = wd.ToString();

                wd = rcv_dat[30];
                wd <<= 8;
                wd |= rcv_dat[31];
                textTcpCommandSYSAFEN.Text = wd.ToString();

                wd = rcv_dat[32];
                wd <<= 8;
                wd |= rcv_dat[33];
                textMaxSegmentSize.Text = wd.ToString();

                wd = rcv_dat[34];
                wd <<= 8;
                wd |= rcv_dat[35];
                textUdpDataSYSAFEN.Text = wd.ToString();

                wd = rcv_dat[36];
                wd <<= 8;
                wd |= rcv_dat[37];
                textKeepAliveDataInBuffer.Text = wd.ToString();

                wd = rcv_dat[38];
                wd <<= 8;
                wd |= rcv_dat[39];
                textKeepAliveBufferEmpty.Text = wd.ToString();

                wd = rcv_dat[40];
                wd <<= 8;
                wd |= rcv_dat[41];
                textTimeoutConnecting.Text = wd.ToString();

                ulong uwd = rcv_dat[42];
                uwd <<= 8;
                uwd |= rcv_dat[43];
                // The stored unit count is multiplied back to msec, so the field shows a multiple
                // of 256.
                uwd *= 256;
                textTimeoutDisconnect.Text = uwd.ToString();

                wd = rcv_dat[44];
                wd <<= 8;
                wd |= rcv_dat[45];
                textReConnectInterval.Text = wd.ToString();

                wd = rcv_dat[46];
                wd <<= 8;
                wd |= rcv_dat[47];
                textTimerRetrans.Text = wd.ToString();
            }
        }

        /// <summary>
        /// Opens the output file with whatever program the shell associates with its extension.
        /// </summary>
        private void openFile_Click(object sender, EventArgs e)
        {
            // With no path given, the click does nothing.
            if (textDataFile.Text.Length > 0) {
                try {
                    // The path is passed to Process.Start as is. A missing file or a missing
                    // program shows the exception text.
                    System.Diagnostics.Process.Start(textDataFile.Text);
                }
                catch (System.Exception error) {
                    System.Windows.Forms.MessageBox.Show(error.ToString());
                }
            }
        }

        private void checkBoxConvertToText_CheckedChanged(object sender, EventArgs e)
        {
            // The same rule for the format box appears in checkBoxDispData_CheckedChanged, so
            // either box can re-enable it.
            bool bFormat = false;
            // The format box matters whenever output is converted to text or shown on screen, so
            // it is enabled if either box is checked.
            if (checkBoxConvertToText.Checked || checkBoxDispData.Checked) {
                bFormat = true;
            }
            textBoxFormat.Enabled = bFormat;
            // The label is enabled or disabled together with the box.
            labelFormat.Enabled = bFormat;
            // With no path set, only the enabled state changes.
            if (textDataFile.Text.Length > 0) {
                string fname = textDataFile.Text;
                if (checkBoxConvertToText.Checked) {
                    // The file name's extension follows the output type: ".bin" becomes ".txt" and
                    // back. Only the first match in the path text is not special; every occurrence
                    // is replaced.
                    fname = fname.Replace(".bin", ".txt");
                } else {
                    fname = fname.Replace(".txt", ".bin");
                }
                textDataFile.Text = fname;
                // The refresh shows the new name at once.
                textDataFile.Refresh();
            }
        }

        private void checkBoxDispData_CheckedChanged(object sender, EventArgs e)
        {
            // The format box stays enabled while either text output or display is on.
            if (checkBoxConvertToText.Checked || checkBoxDispData.Checked) {
                textBoxFormat.Enabled = true;
            } else {
                textBoxFormat.Enabled = false;
            }
            // The received-data box is disabled when data is not being shown.
            textBoxRcvData.Enabled = checkBoxDispData.Checked;
        }
    }
}
