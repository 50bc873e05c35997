/*
 * Sends request packets to a device over UDP and checks the single reply datagram it gets back.
 * SiBcpClass keeps one bcp_packet, fills its header for each Write or Read, turns it into bytes
 * through bcp_packet.ToByte and bcp_header.ToByte, then sends it. SetIpAddress must be called
 * before Write or Read, because both connect to the stored address and port. Each request
 * increments the shared header id. A reply counts as valid only when its first three bytes echo
 * the version byte, the matching acknowledge command and that id. Connect, receive and reply-check
 * failures are shown in a message box, after which Write returns false and Read returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;

struct bcp_header
{
    public byte type;
    public byte command;
    public byte id;
    public byte length;
    public UInt32 address;

    public UInt32 GetHeaderSize()
    {
        // Eight bytes: four single-byte fields followed by the 32-bit address.
        return sizeof(byte) * 4 + sizeof(UInt32);
    }

    public byte[] ToByte()
    {
        byte[] bcp_h = new byte[GetHeaderSize()];

        bcp_h[0] = type;
        bcp_h[1] = command;
        bcp_h[2] = id;
        bcp_h[3] = length;

        // The address is stored least-significant byte first, so 0x12345678 becomes 78 56 34 12 at
        // offsets 4 to 7.
        bcp_h[4] = (byte)(address & 0x000000ff);
        bcp_h[5] = (byte)((address & 0x0000ff00) >> 8);
        bcp_h[6] = (byte)((address & 0x00ff0000) >> 16);
        bcp_h[7] = (byte)((address & 0xff000000) >> 24);
        return bcp_h;
    }
}

struct bcp_packet
{
    public bcp_header head;
    public byte[] data;

    public byte[] ToByte()
    {
        uint pkt_size = head.GetHeaderSize();
        if (data != null && data.Length > 0)
        {
            head.length = (byte)data.Length;
            pkt_size = head.length + head.GetHeaderSize();
        }
        byte[] bcp_p = new byte[pkt_size];

        head.ToByte().CopyTo(bcp_p, 0);

        if (data != null && data.Length > 0)
        {
            data.CopyTo(bcp_p, head.GetHeaderSize());
        }
        return bcp_p;
    }
}

namespace SiTcpUtil
{
    /// <summary>
    /// Inside SiTcpUtil, C# name lookup picks this struct rather than the global one above, so this
    /// is the bcp_header that SiBcpClass builds its packets with.
    /// </summary>
    struct bcp_header
    {
        public byte type;
        public byte command;
        public byte id;
        public byte length;
        public UInt32 address;

        public UInt32 GetHeaderSize()
        {
            return sizeof(byte) * 4 + sizeof(UInt32);
        }

        public byte[] ToByte()
        {
            byte[] bcp_h = new byte[GetHeaderSize()];

            bcp_h[0] = type;
            bcp_h[1] = command;
            bcp_h[2] = id;
            bcp_h[3] = length;

            // Here the address goes most-significant byte first, so 0xFFFFFF18 becomes FF FF FF 18
            // at offsets 4 to 7, the reverse of the global struct.
            bcp_h[7] = (byte)(address & 0x000000ff);
            bcp_h[6] = (byte)((address & 0x0000ff00) >> 8);
            bcp_h[5] = (byte)((address & 0x00ff0000) >> 16);
            bcp_h[4] = (byte)((address & 0xff000000) >> 24);
            return bcp_h;
        }
    }

    struct bcp_packet
    {
        public bcp_header head;
        public byte[] data;

        public byte[] ToByte()
        {
            uint pkt_size = head.GetHeaderSize();
            if (data != null && data.Length > 0)
            {
                // The length byte is overwritten with the payload size only when data is present.
                // A Read packet has data null, so its header keeps the requested read length and
                // the packet is header only. Because ToByte is called on the m_pkt field, this
                // assignment also changes the stored header.
                head.length = (byte)data.Length;
                pkt_size = head.length + head.GetHeaderSize();
            }
            byte[] bcp_p = new byte[pkt_size];

            head.ToByte().CopyTo(bcp_p, 0);

            if (data != null && data.Length > 0)
            {
                // The payload starts at offset 8, right after the header.
                data.CopyTo(bcp_p, head.GetHeaderSize());
            }
            return bcp_p;
        }
    }

    class SiBcpClass
    {
        /******************************************************
         * Initialize 
         * Change DIP connector to TCP to start a communication
         * Default IP address: 192.168.10.16
         * Default TCP port: 24
         * Default UDP port: 4660 */

        const byte RBCP_VER = 0xFF;
        const byte RBCP_CMD_WR = 0x80;
        const byte RBCP_CMD_WR_ACK = 0x88;
        const byte RBCP_CMD_RD = 0xC0;
        const byte RBCP_CMD_RD_ACK = 0xC8;
        const long RBCP_ADR_IP = 0xFFFFFF18;
        const long RBCP_ADR_TCP_DATA_PORT = 0xFFFFFF1C;
        const long RBCP_ADR_UDP_DATA_PORT = 0xFFFFFF22;

        string m_ipAddress;
        int m_nPort;
        byte m_id;
        /// <summary>
        /// Kept between calls, so its header id keeps counting up across every Write and Read on
        /// this object.
        /// </summary>
        bcp_packet m_pkt;

        public SiBcpClass()
        {
            // Every request carries the version byte in type, and replies are checked for the same
            // value.
            m_pkt.head.type = RBCP_VER;
            m_pkt.head.command = RBCP_CMD_RD;
            m_pkt.head.id = 0;
            m_pkt.head.length = 0;

            m_id = 0;
        }

        // ipAddress : IP address in number string, e.g., "192.168.10.16"
        // nPort : UDP port number, e.g., 4660
        public void SetIpAddress(string ipAddress, int nPort)
        {
            m_ipAddress = ipAddress;
            m_nPort = nPort;
        }

        // address : Any existing logical address on the SiTCP, e.g., 0x00000000 for firmware version register.
        // data : It has to be variable of N byte array (N > 0). 
        // When N < 4, set the data to head byte of the array, and the other byte is ignored. 
        // bNoCheck : if it is true, no wait for ACK from SiTcp.

        //Write: win2008 bit shift error was fixed
        public bool Write(uint address, byte[] data, bool bNoCheck)
        {
            bool bRet = false;
            // The byte id increments in unchecked arithmetic and wraps from 255 to 0; the reply
            // must echo the new value.
            m_pkt.head.id++;
            m_pkt.head.command = RBCP_CMD_WR;
            m_pkt.head.length = (byte)data.Length;
            m_pkt.head.address = address;
            // The data is copied, so later changes to the caller's array do not alter the stored
            // packet.
            m_pkt.data = new byte[data.Length];
            data.CopyTo(m_pkt.data, 0);
            //packet
            //    .head.type
            //    .head.command
            //    .head.id
            //    .head.length
            //    .head.address
            //    .data
            UdpClient udpConnect = new UdpClient();

            try
            {
                udpConnect.Connect(m_ipAddress, m_nPort);
                // Receive waits at most 3000 ms. On timeout it throws a SocketException, which the
                // catch below turns into a message box and a false return.
                udpConnect.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 3000);
                byte[] bcp_p = m_pkt.ToByte();
                udpConnect.Send(bcp_p, bcp_p.Length);

                IPEndPoint ep = null;
                // With bNoCheck true the call returns true once Send succeeds, without reading any
                // reply.
                if (bNoCheck == false)
                {
                    byte[] rcvData = udpConnect.Receive(ref ep);
                    // A reply shorter than three bytes throws IndexOutOfRangeException here, which
                    // also ends in the catch.
                    if (rcvData[0] == RBCP_VER
                    && rcvData[1] == RBCP_CMD_WR_ACK
                    && rcvData[2] == m_pkt.head.id)
                    {
                        bRet = true;
                    }
                    else
                    {
                        string errMsg = "";
                        // Both mismatches can be reported together, joined by a line break. A
                        // reply whose only fault is the version byte produces an empty message.
                        if (rcvData[1] != RBCP_CMD_WR_ACK)
                        {
                            string str = "BCP Buss Error : ";
                            str += string.Format("{0:X2} ", rcvData[1]);
                            errMsg += str;
                        }
                        if (rcvData[2] != m_pkt.head.id)
                        {
                            string str = "BCP ID Error : ";
                            str += string.Format("{0:X2} ", rcvData[2]);
                            str += " must be : ";
                            str += string.Format("{0:X2} ", m_pkt.head.id);
                            if (errMsg.Length > 0)
                            {
                                errMsg += "\r\n";
                            }
                            errMsg += str;
                        }
                        MessageBox.Show(errMsg);
                    }
                }
                else
                {
                    bRet = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Error",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Question);
                return bRet;
            }
            finally
            {
                // Runs even after the catch returns, so the socket is closed on every path that
                // leaves the try.
                udpConnect.Close();
            }
            return bRet;
        }

        public byte[] Read(uint address, byte length)
        {
            bool bRet = false;
            // Sized to the requested length; any bytes the reply does not supply stay zero.
            byte[] resultByte = new byte[length];

            m_pkt.head.id++;
            //command： 0xC0 or RBCP_CMD_RD
            m_pkt.head.command = RBCP_CMD_RD;
            m_pkt.head.length = length;
            m_pkt.head.address = address;
            m_pkt.data = null;

            UdpClient udpConnect = new UdpClient();
            try
            {
                // A connect failure returns null at once, and this catch closes the socket itself
                // because no finally covers this try.
                udpConnect.Connect(m_ipAddress, m_nPort);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
                udpConnect.Close();
                return null;
            }

            udpConnect.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 3000);
            byte[] bcp_p = m_pkt.ToByte();
            udpConnect.Send(bcp_p, bcp_p.Length);

            IPEndPoint ep = null;
            try
            {
                byte[] rcvData = udpConnect.Receive(ref ep);
                // The same three-byte check as Write, but against the read acknowledge command.
                if (rcvData != null
                && rcvData[0] == RBCP_VER
                && rcvData[1] == RBCP_CMD_RD_ACK
                && rcvData[2] == m_pkt.head.id)
                {
                    bRet = true;
                }

                if (bRet)
                {
                    // Reading 4 bytes with a 12-byte reply gives rlen 4 and copies rcvData[8] to
                    // rcvData[11]. A 10-byte reply gives rlen 2 and leaves resultByte[2] and
                    // resultByte[3] zero. A reply under 8 bytes makes rlen negative, so nothing is
                    // copied and all zeros come back.
                    int pos = 0;
                    // The payload is the reply less its eight-byte header, capped to the
                    // requested length.
                    int rlen = rcvData.Length - 8;

                    //Invalid size
                    if (rlen > resultByte.Length)
                    {
                        rlen = resultByte.Length;
                    }
                    // Payload starts after the eight-byte header.
                    for (int i = 8; i < 8 + rlen; i++)
                    {
                        resultByte[pos++] = rcvData[i];
                    }
                    return resultByte;
                }
                else
                {
                    string errMsg = "";
                    if (rcvData[1] != RBCP_CMD_RD_ACK)
                    {
                        string  str = "BCP Buss Error : ";
                        str += string.Format("{0:X2} ", rcvData[1]);
                        errMsg += str;
                    }
                    if (rcvData[2] != m_pkt.head.id)
                    {
                        string str = "BCP ID Error : ";
                        str += string.Format("{0:X2} ", rcvData[2]);
                        str += " must be : ";
                        str += string.Format("{0:X2} ", m_pkt.head.id);
                        if (errMsg.Length > 0)
                        {
                            errMsg += "\r\n";
                        }
                        errMsg += str;
                    }
                    MessageBox.Show(errMsg);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Error",
                       MessageBoxButtons.OK,
                       MessageBoxIcon.Question);
                return null;
            }
            finally
            {
                udpConnect.Close();
            }
            // Reached only after a failed reply check, once the message box has been shown.
            return null;
        }
    }
}
