/*
 * Extends the group message layout with a fourth length-prefixed string, GroupName, written after
 * the type name, Name and Role. Its ByteToObject hides the base one with new, so the caller's
 * static type decides which reader runs.
 */
using System;
using System.IO;
namespace Network
{
    public class JoinGroupMessage:GroupMessage
    {
        public string GroupName { get; set; }

        public override byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                WriteString(writer, Name);
                WriteString(writer, Role);
                WriteString(writer, GroupName);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Bytes written by a plain GroupMessage lack the fourth string, so reading GroupName hits
        /// the end of the stream and ReadInt32 throws EndOfStreamException.
        /// </summary>
        public new static JoinGroupMessage ByteToObject(byte[] bytes)
        {
            JoinGroupMessage joinGroupMessage = new JoinGroupMessage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                joinGroupMessage.Type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                joinGroupMessage.Name = ReadString(reader);
                joinGroupMessage.Role = ReadString(reader);
                joinGroupMessage.GroupName = ReadString(reader);
                return joinGroupMessage;
            }
        }
    }
}
