/*
 * Serializes a notice as three length-prefixed UTF-8 strings: the type name, Name and KeyCode.
 * ByteToObject reads them back in that order, and Message.ByteToObject sends Notice-type bytes
 * here.
 */
using System;
using System.IO;
namespace Network
{
    public class NoticeMessage : Message
    {
        public string Name { get; set; }

        public string KeyCode { get; set; }

        public override byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                WriteString(writer, Name);
                // KeyCode is sent as free text, and a null value makes WriteString throw.
                WriteString(writer, KeyCode);
                return stream.ToArray();
            }
        }

        public static new NoticeMessage ByteToObject(byte[] bytes)
        {
            NoticeMessage noticeMessage = new NoticeMessage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                noticeMessage.Type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                noticeMessage.Name = ReadString(reader);
                noticeMessage.KeyCode = ReadString(reader);
                return noticeMessage;
            }
        }
    }
}
