using System;
using System.Collections.Generic;
using System.IO;
namespace Network
{
    public class GetGroupMessage : Message
    {
        public List<string> GroupNames { get; set; } = new List<string>();

        public override byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                WriteString(writer, GroupNames.Count.ToString());
                foreach (string groupName in GroupNames)
                    WriteString(writer, groupName);
                return stream.ToArray();
            }
        }

        public static new GetGroupMessage ByteToObject(byte[] bytes)
        {
            GetGroupMessage getGroupMessage = new GetGroupMessage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                getGroupMessage.Type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                int count = int.Parse(ReadString(reader));
                for (int i = 0; i < count; i++)
                    getGroupMessage.GroupNames.Add(ReadString(reader));
                return getGroupMessage;
            }
        }
    }
}
