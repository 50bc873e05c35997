// Stand-in for the FPGA board (a device, not rebuilt here). On 127.0.0.1 only, it answers RBCP
// register reads and writes over UDP from a byte store over the 32-bit address space, and sends
// each TCP client a counting pattern (byte i is i mod 256).
// Usage: mono Device.exe <udp port> <tcp data port> <bytes to stream> [close]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Device
{
    public class Board
    {
        readonly Dictionary<uint, byte> memory = new Dictionary<uint, byte>();
        readonly UdpClient udp;
        readonly TcpListener tcp;
        readonly int streamBytes;
        readonly bool closeAfterStream;

        public int UdpPort { get { return ((IPEndPoint)udp.Client.LocalEndPoint).Port; } }
        public int TcpPort { get { return ((IPEndPoint)tcp.LocalEndpoint).Port; } }

        /// <summary>Port 0 takes a free port.</summary>
        public Board(int udpPort, int tcpPort, int streamBytes, bool closeAfterStream)
        {
            this.streamBytes = streamBytes;
            this.closeAfterStream = closeAfterStream;
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, udpPort));
            tcp = new TcpListener(IPAddress.Loopback, tcpPort);
            tcp.Start();

            // The settings block: 1 and 0 at 16-17, MAC at 18, IP at 24, then big-endian 16-bit
            // fields: TCP data port, TCP command port, MSS, UDP port, keep-alives (msec),
            // connecting timeout (msec), disconnect timeout (units of 256 msec), re-connect
            // interval and re-transmission timer (msec).
            byte[] block = new byte[64];
            block[16] = 1;
            new byte[] { 0x02, 0x00, 0x00, 0x00, 0x00, 0x01 }.CopyTo(block, 18);
            new byte[] { 127, 0, 0, 1 }.CopyTo(block, 24);
            int[] fields = { TcpPort, TcpPort + 1, 1460, UdpPort, 1000, 60000, 3000, 19, 1000, 250 };
            for (int i = 0; i < fields.Length; i++) {
                block[28 + 2 * i] = (byte)(fields[i] >> 8);
                block[29 + 2 * i] = (byte)fields[i];
            }
            Write(0xFFFFFF00, block);
            Write(0xFFFFFC00, block);

            new Thread(ServeUdp) { IsBackground = true }.Start();
            new Thread(ServeTcp) { IsBackground = true }.Start();
        }

        public byte[] Read(uint address, int length)
        {
            byte[] data = new byte[length];
            lock (memory) {
                for (int i = 0; i < length; i++) {
                    byte b;
                    memory.TryGetValue(unchecked(address + (uint)i), out b);
                    data[i] = b;
                }
            }
            return data;
        }

        public void Write(uint address, byte[] data)
        {
            lock (memory) {
                for (int i = 0; i < data.Length; i++) {
                    memory[unchecked(address + (uint)i)] = data[i];
                }
            }
        }

        void ServeUdp()
        {
            while (true) {
                IPEndPoint from = null;
                byte[] request = udp.Receive(ref from);
                if (request.Length < 8 || request[0] != 0xFF) continue;
                uint address = (uint)(request[4] << 24 | request[5] << 16 | request[6] << 8 | request[7]);
                byte[] data;
                if (request[1] == 0xC0) {
                    data = Read(address, request[3]);
                } else if (request[1] == 0x80) {
                    data = new byte[Math.Min(request[3], request.Length - 8)];
                    Array.Copy(request, 8, data, 0, data.Length);
                    Write(address, data);
                } else {
                    continue;
                }
                byte[] reply = new byte[8 + data.Length];
                Array.Copy(request, reply, 8);
                reply[1] |= 0x08;
                data.CopyTo(reply, 8);
                udp.Send(reply, reply.Length, from);
            }
        }

        void ServeTcp()
        {
            while (true) {
                TcpClient client = tcp.AcceptTcpClient();
                new Thread(() => Stream(client)) { IsBackground = true }.Start();
            }
        }

        void Stream(TcpClient client)
        {
            using (client) {
                NetworkStream ns = client.GetStream();
                byte[] pattern = new byte[streamBytes];
                for (int i = 0; i < pattern.Length; i++) pattern[i] = (byte)i;
                try {
                    ns.Write(pattern, 0, pattern.Length);
                    if (!closeAfterStream) {
                        // Stays open until the client closes.
                        while (ns.Read(new byte[256], 0, 256) > 0) { }
                    }
                } catch (Exception) {
                    // The client went away first.
                }
            }
        }

        static void Main(string[] args)
        {
            Board board = new Board(int.Parse(args[0]), int.Parse(args[1]), int.Parse(args[2]),
                args.Length > 3 && args[3] == "close");
            Console.WriteLine("Board stand-in on 127.0.0.1: UDP {0}, TCP {1}, {2} bytes per connection{3}",
                board.UdpPort, board.TcpPort, board.streamBytes, board.closeAfterStream ? ", then close" : "");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
