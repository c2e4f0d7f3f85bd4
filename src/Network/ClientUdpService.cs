using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common;

namespace Network
{
    public class ClientUdpService : MonoSingleton<ClientUdpService>
    {
        private UdpClient client;

        public event EventHandler<MessageArrivedEventArgs> MessageArrived;

        public void Initialize(string ip, int port)
        {
            client = new UdpClient();
            client.Connect(ip, port);
            var udp = client;
            new Thread(() => Receive(udp)) { IsBackground = true }.Start();
        }

        public void SendMessage(Message message)
        {
            byte[] bytes = message.ObjectToBytes();
            client.Send(bytes, bytes.Length);
        }

        // The receive thread: MessageArrived is raised on it, so handlers cross to the main thread.
        private void Receive(UdpClient udp)
        {
            IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
            while (true)
            {
                byte[] bytes;
                try
                {
                    bytes = udp.Receive(ref remote);
                }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionRefused)
                {
                    continue; // no server yet
                }
                catch (Exception)
                {
                    return; // closed
                }

                if (bytes.Length == 0)
                    return; // closed while waiting

                MessageArrived?.Invoke(this, new MessageArrivedEventArgs {Message = Message.ByteToObject(bytes), ArrivedTime = DateTime.Now});
            }
        }

        private void OnDestroy()
        {
            client?.Close();
        }
    }
}
