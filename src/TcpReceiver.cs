/*
 * Run loops reading a device's TCP stream until the peer closes or SetConnect(false) is called,
 * and counts every byte received. SetConvertText chooses where each chunk goes: through the
 * SimpleTextFormatter as hex text, or raw into the output file. Tick counts taken at the first
 * chunk and after each read let the caller time the transfer.
 */
using System;
using System.Net.Sockets;
using System.IO;
using System.Reflection;
using System.Threading;

namespace SiTcpUtil
{
    class TcpReceiver
    {
        /// <summary>
        /// Starts true. SetConnect(false) makes Run leave at its next outer pass, and a closed peer
        /// also sets it false.
        /// </summary>
        bool m_bConnect = true;
        NetworkStream m_ns;
        SimpleTextFormatter m_formatter;
        UInt64 m_nTotalSize;
        FileStream m_outfs;
        bool m_bTextConvert;
        /// <summary>
        /// Counts bytes in the hex units the formatter has emitted, which can trail m_nTotalSize
        /// while a unit is only partly filled.
        /// </summary>
        UInt64 m_nTextSize;
        long m_lStartTicks;
        long m_lEndTicks;

        public TcpReceiver(NetworkStream ns, FileStream outfs, SimpleTextFormatter formatter)
        {
            m_ns = ns;
            m_outfs = outfs;
            m_formatter = formatter;
        }

        public bool IsConnected()
        {
            return m_bConnect;
        }

        public void SetConnect(bool bConnect)
        {
            m_bConnect = bConnect;
        }

        public long GetStartTicks()
        {
            return m_lStartTicks;
        }
        public long GetEndTicks()
        {
            return m_lEndTicks;
        }

        public void SetConvertText(bool bConvert)
        {
            m_bTextConvert = bConvert;
        }

        public UInt64 GetTotalSize()
        {
            return m_nTotalSize;
        }

        UInt64 WriteText(byte[] bytes, int nSize)
        {
            if (m_bConnect && m_formatter != null)
            {
                m_nTextSize += (UInt64)m_formatter.WriteBytes(bytes, nSize);
            }
            return m_nTextSize;
        }

        public void Run()
        {
            // The stream's socket is a protected member of NetworkStream; polling it is how the
            // loop below sees the peer close, which leaves DataAvailable false.
            Socket socket = (Socket)typeof(NetworkStream).GetProperty("Socket",
                BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_ns, null);
            while (true)
            {
                if (m_bConnect == false)
                {
                    break;
                }
                // Each Read call returns at most 1024 bytes.
                byte[] dataArray = new byte[1024];

                while (m_ns.DataAvailable || socket.Poll(0, SelectMode.SelectRead))
                {
                    // Start ticks are set on the first data only, so idle time before it is not
                    // counted. GetEndTicks minus GetStartTicks gives the span in 100-nanosecond
                    // ticks.
                    if (m_lStartTicks == 0)
                    {
                        m_lStartTicks =
                        m_lEndTicks = DateTime.Now.Ticks;
                    }
                    int readSize =
                      m_ns.Read(dataArray, 0, dataArray.Length);

                    //for speed calculation
                    m_lEndTicks = DateTime.Now.Ticks;

                    // Read returning zero is how a closed peer shows up; the stream and any output
                    // file are closed and the loop ends.
                    if (readSize <= 0)
                    {
                        Console.WriteLine("Connection with the device has been disconnected.");
                        Console.ReadLine();
                        m_bConnect = false;
                        m_ns.Close();
                        if (m_outfs != null)
                        {
                            m_outfs.Close();
                        }
                        break;
                    }

                    m_nTotalSize += (UInt64)readSize;

                    // In text mode the raw bytes are not also written to the file, though
                    // m_nTotalSize still counts them.
                    if (m_bTextConvert)
                    {
                        WriteText(dataArray, readSize);
                    }
                    else if (m_outfs != null)
                    {
                        m_outfs.Write(dataArray, 0, readSize);
                    }
                }

                //for larger HOST processing time
                Thread.Sleep(0);
            }
        }

    }
}
