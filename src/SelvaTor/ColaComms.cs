/*
 * Carries control messages between the program and a unit over either a serial line or UDP, and
 * _useIpComms selects which one when OpenPort runs. Serial input goes byte by byte through a
 * framing state machine that strips the 0x02/0x03 delimiters, undoes 0x1B escapes and checks a
 * modulo-256 sum. Each good packet is split into messages that are rebuilt in the same layout as
 * UDP datagrams. Both paths end in process_udp, which hands each message to every parser in the
 * shared ColaControls. Outgoing messages are framed, escaped and checksummed for serial, or
 * prefixed and sent to _masterIp for UDP.
 */
using System;  
using System.Collections.Generic;  
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace SelvaTor
{
    public class ColaComms
    {
        /// <summary>
        /// OpenPort and SendMessage read this, so it must be set before OpenPort; changing it later
        /// redirects sends but leaves the receive path that was already opened.
        /// </summary>
        public bool _useIpComms = false;
        private bool IpIsListening;
        /// <summary>
        /// Raw bytes of the current frame, escape bytes included; they are used only in the
        /// checksum error log.
        /// </summary>
        private readonly List<byte> _rawRxBytes = new List<byte>();
        /// <summary>
        /// Unescaped bytes of the frame being received; the checksum byte stays in until the end
        /// marker arrives.
        /// </summary>
        private readonly List<byte> _currentPacket = new List<byte>();
        public IPAddress _masterIp;
        private SerialPort _serialPort;
        private bool _escapeActive;
        /// <summary>
        /// Running modulo-256 sum of unescaped bytes; a valid frame, checksum included, sums to
        /// zero.
        /// </summary>
        private byte _checkByte;
        /// <summary>
        /// Reset for each packet by SendSerialMessage and accumulated by AddTxByte.
        /// </summary>
        private byte _txChecksum;
        /// <summary>
        /// Created together with this object, so the UDP socket on port 1080 is bound and its
        /// listener thread started even when serial is used; it only receives after udpStartListen.
        /// </summary>
        private UDP udp = new UDP();
        private ColaControls colaControls;

        public ColaComms(ColaControls colaC)
        {
            colaControls = colaC;
            IpIsListening = false;
        }

        public void OpenPort(string selected_port)
        {
            // Disposes any previous serial port, so reopening, even with the same name, starts
            // from a fresh object.
            ClosePort();

            if (_useIpComms)
            {
                Console.WriteLine("- added event handler for IP");
                // Removing the handler before adding it keeps repeated OpenPort calls from
                // attaching process_udp more than once.
                udp.ReceivedEvent -= new EventHandler<ReceivedEventArg>(process_udp);
                udp.ReceivedEvent += new EventHandler<ReceivedEventArg>(process_udp);
                udp.udpStartListen();
                IpIsListening = true;
            }
            else
            {
                _serialPort = new SerialPort(selected_port,
                9600, Parity.None, 8, StopBits.One);
                _serialPort.DataReceived += _serialPort_DataReceived;

                _serialPort.ReadBufferSize = 5000;  // I could find a COLA unit transmit 3530 bytes 

                try
                {
                    _serialPort.Open();
                }
                catch
                {
                    // On failure _serialPort stays assigned but closed, so getPortStatus reports
                    // false and SendMessage drops serial sends.
                    Console.WriteLine("- failed to open serial port");
                    MessageBox.Show("Access to serial port denied\nCheck that it is not already in use");
                }
            }
        }

        public bool getPortStatus()
        {
            // returns true if either UDP or th serial port is open
            if (_useIpComms && IpIsListening)
            {
                return true;
            }

            if (_serialPort != null && _serialPort.IsOpen)
            {
                return true;
            }

            return false;
        }

        private void ClosePort()
        {
            if (_serialPort != null)
            {
                _serialPort.Dispose();
                _serialPort = null;
            }
        }

        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            switch (e.EventType)
            {
                case SerialData.Eof:
                    return; // do nothing
                case SerialData.Chars:
                    // SerialPort raises this event on a secondary thread, so the state machine and
                    // the parsers it reaches run off the UI thread; every available byte is
                    // drained here.
                    while (_serialPort.BytesToRead > 0)
                    {
                        ProcessReceivedByte((byte)_serialPort.ReadByte());
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Framing state machine: 0x02 restarts a frame wherever it appears, 0x1B marks the next
        /// byte as escaped (restored by XOR 0x20, so 1B 22 gives 02), and 0x03 ends the frame.
        /// Example: 02 41 45 AA BB 15 03 sums 41+45+AA+BB+15 = 0x200, which is zero as a byte, so
        /// the packet 41 45 AA BB is processed.
        /// </summary>
        internal void ProcessReceivedByte(byte readByte)
        {
            _rawRxBytes.Add(readByte);

            switch (readByte)
            {
                case 0x02: // beginning of message
                    _currentPacket.Clear();
                    _rawRxBytes.Clear();
                    _rawRxBytes.Add(readByte);
                    _escapeActive = false;
                    _checkByte = 0;
                    break;
                case 0x03: // end of message
                    // if packet too short then ignore
                    if (_currentPacket.Count >= 2)
                    {
                        // _checkByte wraps as a byte, so any total that is a multiple of 256
                        // passes.
                        if (_checkByte == 0x00)
                        {
                            // remove the checksum from the packet
                            _currentPacket.RemoveAt(_currentPacket.Count - 1);
                            // The list is passed by reference and cleared right after this call,
                            // so ProcessReceivedPacket has to finish with it before returning,
                            // which it does synchronously.
                            ProcessReceivedPacket(_currentPacket);
                        }
                        else
                        {
                            Console.WriteLine("RxCheck error: {0}", BitConverter.ToString(_rawRxBytes.ToArray()));
                        }
                    }
                    // Cleared whether or not the check passed; _rawRxBytes is cleared only when a
                    // 0x02 arrives.
                    _currentPacket.Clear();
                    _escapeActive = false;
                    _checkByte = 0;
                    break;
                case 0x1B: // escape character
                    _escapeActive = true;
                    break;
                default:
                    if (_escapeActive)
                    {
                        // Escaped bytes are restored before they join the packet and the sum,
                        // which matches AddTxByte summing the unescaped value.
                        readByte ^= 0x20;
                        _escapeActive = false;
                    }
                    _currentPacket.Add(readByte);
                    _checkByte += readByte;
                    break;
            }
        }

        /// <summary>
        /// Byte 0 is an address and is skipped. The rest is a run of messages, each a type byte
        /// whose top two bits give the data length (00: the next byte holds it, 40: 2, 80: 6, C0:
        /// 8). Example: 41 45 AA BB gives type 45, code 40, length 2, and sends 02 01 45 AA BB to
        /// process_udp. Skip/Take yield fewer bytes if the packet is shorter than the length
        /// claims.
        /// </summary>
        private void ProcessReceivedPacket(IList<byte> currentPacket)
        {
            int packetIndex = 0;
            // byte 0 is currently only range 0x40 to 0x46 so no response or broadcast
            var targetAddress = currentPacket[packetIndex++];

            while (packetIndex < currentPacket.Count - 1)
            {
                // Only the top two bits select the length; the full type byte, length bits
                // included, is kept in the message.
                byte dataCode = (byte)(currentPacket[packetIndex++] & 0xC0);
                // each message goes to the parsers laid out as a UDP datagram: 0x02, 0x01, type, data
                var message = new List<byte> { 0x02, 0x01, currentPacket[packetIndex - 1] };
                byte dataLength;
                switch (dataCode)
                {
                    case 0x00:
                        dataLength = currentPacket[packetIndex++];
                        break;
                    case 0x40:
                        dataLength = 2;
                        break;
                    case 0x80:
                        dataLength = 6;
                        break;
                    case 0xC0:
                        dataLength = 8;
                        break;
                    default:
                        throw new ApplicationException("Invalid message length code");
                }
                message.AddRange(currentPacket.Skip(packetIndex).Take(dataLength));
                process_udp(this, new ReceivedEventArg(message.ToArray()));
                // For code 0x00, packetIndex has already moved past the length byte, so this lands
                // on the next type byte.
                packetIndex += dataLength;
            }
        }

        /// <summary>
        /// UDP sends go out whether or not the listener is running; serial sends are silently
        /// dropped when the port is missing or closed.
        /// </summary>
        public void SendMessage(IEnumerable<byte> message)
        {
            if (_useIpComms)
            {
                SendUdpMessage(message);
            }
            else
            {
                if (_serialPort != null && _serialPort.IsOpen)
                {
                    SendSerialMessage(message);
                }
            }
        }

        private void SendUdpMessage(IEnumerable<byte> message)
        {
            try
            {
                // udpSend adds only the 02 01 prefix, with no escaping, checksum or 0x03, and any
                // exception it throws is only logged.
                udp.udpSend(message, _masterIp);
            }
            catch
            {
                Console.WriteLine("UDP send error");
            }
        }

        /// <summary>
        /// Called from the UDP listener thread and from serial packet processing alike. Only
        /// messages starting with 02 01 go further, and each one is offered to every parser in
        /// turn, so each parser sees every message.
        /// </summary>
        public void process_udp(object sender, ReceivedEventArg e)
        {
            // just handle the ones that are important
            if (e.data[0] == 0x02 && e.data[1] == 0x01)
            {
                colaControls.basicFlags.Parse(e.data);
                colaControls.irisBlackFiltersFX.Parse(e.data);
                colaControls.colourGain.Parse(e.data);
                colaControls.colourBlack.Parse(e.data);
                colaControls.allGamma.Parse(e.data);
                colaControls.blackGamma.Parse(e.data);
                colaControls.allFlares.Parse(e.data);
                colaControls.detailLevel.Parse(e.data);
                colaControls.shutterControl.Parse(e.data);
                colaControls.masterGain.Parse(e.data);
                colaControls.matrix1.Parse(e.data);
                colaControls.matrix2.Parse(e.data);
                colaControls.allKneePoint.Parse(e.data);
                colaControls.allKneeSlope.Parse(e.data);
                colaControls.lowKeySaturation.Parse(e.data);
                colaControls.allWhiteClip.Parse(e.data);
                colaControls.saturation.Parse(e.data);
                colaControls.skinDetail.Parse(e.data);
                colaControls.detailParameters.Parse(e.data);
                colaControls.audioParameters.Parse(e.data);
                colaControls.blackGammaParameters.Parse(e.data);
                colaControls.kneeSaturation.Parse(e.data);
                colaControls.gammaTableParameters.Parse(e.data);
                colaControls.noiseSuppression.Parse(e.data);
                colaControls.gammaStep.Parse(e.data);
            }
        }

        private void SendSerialMessage(IEnumerable<byte> message)
        {
            // The 0x02 start and 0x03 end are added directly, so they are neither escaped nor
            // counted in the checksum; the address, data and checksum go through AddTxByte.
            // Example: message 10 gives the sum 01+10 = 11, checksum EF, and the wire bytes 02 01
            // 10 EF 03.
            List<byte> packet = new List<byte>(10);

            _txChecksum = 0;

            // packet always started with ^B (0x02)
            packet.Add(0x02);

            // add byte 0 which could be to a specific node (0x40 to 0x46) or broadcast to all (0x00)
            AddTxByte(packet, 0x01);  // send to the panel address specified in master

            // add rest of the message bytes
            foreach (byte dataByte in message)
            {
                AddTxByte(packet, dataByte);
            }

            // add checksum byte - greatest negative number less than zero for which (sum + checksum) & 0xFF == 0
            AddTxByte(packet, _txChecksum);
            // packet is terminated with ^C (0x03)
            packet.Add(0x03);

            // This is reached only through SendMessage, after its check that the port is open.
            _serialPort.Write(packet.ToArray(), 0, packet.Count);
        }

        /// <summary>
        /// Adds a data byte to the specified list of bytes representing Tx packet
        /// also adds escape sequences for special chars and adds to checksum.
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="data"></param>
        private void AddTxByte(List<byte> packet, byte data)
        {
            // Subtracting each unescaped byte leaves _txChecksum as the negative of the sum, so
            // the receiver's total comes to zero. A checksum equal to 02, 03 or 1B is itself
            // escaped, so 03 goes out as 1B 23.
            _txChecksum -= data;
            if (data == 0x02 || data == 0x03 || data == 0x1B)
            {
                packet.Add(0x1B);
                data ^= 0x20;
            }
            packet.Add(data);
        }
    }
    
    
}
