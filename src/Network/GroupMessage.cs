/*
 * Serializes a group message as three length-prefixed UTF-8 strings in a fixed order: the message
 * type name, Name, then Role. ByteToObject reads them back in that same order, so the two methods
 * must change together.
 */
using System;
using System.IO;
namespace Network
{
    public class GroupMessage : Message
    {
        public string Name { get; set; }

        public string Role { get; set; }

        public override byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                // Name and Role must not be null, because Encoding.UTF8.GetBytes throws on a null
                // string.
                WriteString(writer, Name);
                WriteString(writer, Role);
                return stream.ToArray();
            }
        }

        public static GroupMessage ByteToObject(byte[] bytes)
        {
            GroupMessage groupMessage = new GroupMessage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                // Enum.Parse throws if the first string is not a MessageType member name.
                groupMessage.Type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                groupMessage.Name = ReadString(reader);
                groupMessage.Role = ReadString(reader);
                return groupMessage;
            }
        }
    }
}
