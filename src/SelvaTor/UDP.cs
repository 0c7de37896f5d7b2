using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

namespace SelvaTor
{
    /// <summary>
    /// One socket bound to port 1080 serves both receive and send. Constructing another instance
    /// while the port is taken throws.
    /// </summary>
    class UDP
    {
        // creates a UDPlistener on port 1080 that listens to all incomming traffic
        // and calls an event function with the payload

        // port is hard coded to 1080.
        Thread udp_listen_thread;
        UdpClient _udpClient;
        bool listening;

        public event EventHandler<ReceivedEventArg> ReceivedEvent;

        public UDP()
        {
            // this function initialises the thread to be used for receive
            // and the network params to be used during tramission
            // thi uses port 1080

            _udpClient = new UdpClient(1080);

            // start the udp listener in a background thread
            udp_listen_thread = new Thread(new ThreadStart(udpListen));
            // A background thread does not keep the process alive.
            udp_listen_thread.IsBackground = true;
            udp_listen_thread.Start();

        }

        public void udpStartListen()
        {
            listening = true;
        }

        private void udpListen()
        {
            // Receive overwrites this with each sender's endpoint, so datagrams from any address
            // are accepted.
            IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 1080);
            // The flag is checked only before Receive, so after udpStop the thread still waits for
            // and delivers one more datagram.
            while (true)
            {
                // option to wait for a udp message
                if (listening)
                {
                    byte[] receivedBytes = _udpClient.Receive(ref RemoteIpEndPoint);

                    if (receivedBytes != null)
                    {
                        ReceivedEventArg e = new ReceivedEventArg(receivedBytes);

                        try
                        {
                            // A missing handler throws here, and so does any exception from a
                            // handler; both are logged the same way. Handlers run on this thread.
                            ReceivedEvent(this, e);
                        }
                        catch
                        {
                            Console.WriteLine("Event handler not connected");
                        }
                    }
                }
            }
        }

        public void udpSend(IEnumerable<byte> message, IPAddress masterIp)
        {
            List<byte> packet = new List<byte>(10);

            // packet always started with ^B (0x02)
            packet.Add(0x02);

            // add byte 0 which could be to a specific node (0x40 to 0x46) or broadcast to all (0x00)
            packet.Add(0x01);  // send to the panel address specified in master

            // add rest of the message bytes
            foreach (byte dataByte in message)
            {
                packet.Add(dataByte);
            }

            // Unlike the serial frame, this has no escaping, checksum or 0x03 terminator.
            _udpClient.Send(packet.ToArray(), packet.Count, new IPEndPoint(masterIp, 1080));
        }

        public void udpStop()
        {
            listening = false;
            Application.DoEvents();
        }
    }
    
}
