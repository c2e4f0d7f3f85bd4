// Stand-in for the exam server, which is not among the scripts: UDP on 127.0.0.1:8899, started with
// the mission name and the seconds per step. It keeps groups of members and relays the exam
// messages, decoding and encoding them with the project's own Network classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Network;

/// <summary>
/// Reads one datagram at a time, parses its leading string as the message type, finds the sender's
/// group by its address, and answers or relays; a Next goes out once per step name per group, a
/// Notice goes to every member but its sender, and any failure is logged and the datagram dropped.
/// </summary>
public static class ExamServer
{
    private class Member
    {
        public IPEndPoint Address;
        public string Name;
        public string Role;
    }

    public static void Main(string[] args)
    {
        string mission = args[0];
        int seconds = int.Parse(args[1]);
        var groups = new Dictionary<string, List<Member>>();
        var relayed = new Dictionary<string, HashSet<string>>(); // per group, the step names whose Next went out
        using var udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8899));
        void Send(Message message, IEnumerable<Member> members)
        {
            byte[] data = message.ObjectToBytes();
            foreach (var member in members) udp.Send(data, data.Length, member.Address);
        }
        Console.WriteLine($"exam server on 127.0.0.1:8899: mission {mission}, {seconds} s a step");
        while (true)
        {
            var from = new IPEndPoint(IPAddress.Any, 0);
            byte[] bytes;
            try { bytes = udp.Receive(ref from); }
            catch (SocketException) { continue; } // a client that has gone
            try
            {
                var type = (MessageType)Enum.Parse(typeof(MessageType), Message.ReadString(new BinaryReader(new MemoryStream(bytes))));
                var group = groups.FirstOrDefault(g => g.Value.Any(m => m.Address.Equals(from)));
                Console.WriteLine($"{from} {type}");
                switch (type)
                {
                    case MessageType.CreateGroup:
                        var creator = GroupMessage.ByteToObject(bytes);
                        groups[creator.Name] = new List<Member> { new Member { Address = from, Name = creator.Name, Role = creator.Role } };
                        relayed[creator.Name] = new HashSet<string>();
                        break;
                    case MessageType.GetGroup:
                        Send(new GetGroupMessage { Type = MessageType.GetGroup, GroupNames = groups.Keys.ToList() }, new[] { new Member { Address = from } });
                        break;
                    case MessageType.JoinGroup:
                        var join = JoinGroupMessage.ByteToObject(bytes);
                        groups[join.GroupName].Add(new Member { Address = from, Name = join.Name, Role = join.Role });
                        break;
                    case MessageType.FinishGroup:
                        foreach (var member in group.Value)
                            Send(new MissionMessage { Type = MessageType.Mission, Name = mission, Time = seconds, Role = member.Role }, new[] { member });
                        break;
                    case MessageType.Next:
                        var next = NextMessage.ByteToObject(bytes);
                        if (relayed[group.Key].Add(next.Name)) Send(next, group.Value);
                        break;
                    case MessageType.Notice:
                        Send(NoticeMessage.ByteToObject(bytes), group.Value.Where(m => !m.Address.Equals(from)));
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine($"{from}: refused, {e.Message}");
            }
        }
    }
}
