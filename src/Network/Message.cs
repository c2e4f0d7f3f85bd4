/*
 * Base of the wire messages: every message starts with its MessageType name as a length-prefixed
 * UTF-8 string, and subclasses append their own fields the same way. ByteToObject reads only that
 * first string to choose a subclass, then passes the whole array to that subclass's reader.
 * MessageArrivedEventArgs pairs a decoded message with its arrival time.
 */
using System;
using System.IO;
using System.Text;

namespace Network
{
    public class Message
    {
        public MessageType Type { get; set; }

        /// <summary>
        /// Writes a 4-byte little-endian length, then the raw bytes; for example "Next" becomes 04
        /// 00 00 00 followed by four bytes.
        /// </summary>
        public void WriteString(BinaryWriter writer, string str)
        {
            byte[] stringBytes = Encoding.UTF8.GetBytes(str);
            writer.Write(stringBytes.Length);
            writer.Write(stringBytes);
        }

        public static string ReadString(BinaryReader reader)
        {
            int length = reader.ReadInt32();
            Stream baseStream = reader.BaseStream;
            // On a seekable stream, a length larger than the bytes left is cut to what remains, so
            // a prefix of 100 with 10 bytes left reads 10 bytes; a negative length is not adjusted
            // and ReadBytes throws.
            if (length > 0 && baseStream.CanSeek)
            {
                long remaining = Math.Max(0L, baseStream.Length - baseStream.Position);
                if (length > remaining)
                {
                    length = (int)remaining;
                }
            }
            byte[] stringBytes = reader.ReadBytes(length);
            return Encoding.UTF8.GetString(stringBytes);
        }

        public virtual byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                return stream.ToArray();
            }
        }

        public static Message ByteToObject(byte[] bytes)//二次派遣
        {
            Message message = null;
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                MessageType type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                // Types with no case here, such as CreateGroup or JoinGroup, come back as a plain
                // Message that carries only its type.
                switch (type)
                {
                    case MessageType.Mission:
                        // The subclass reader opens a new stream on the same bytes and parses the
                        // type string again from byte zero.
                        message = MissionMessage.ByteToObject(bytes);
                        break;
                    case MessageType.GetGroup:
                        message = GetGroupMessage.ByteToObject(bytes);
                        break;
                    case MessageType.Next:
                        message = NextMessage.ByteToObject(bytes);
                        break;
                    case MessageType.Notice:
                        message = NoticeMessage.ByteToObject(bytes);
                        break;
                    default:
                        message = new Message { Type = type };
                        break;
                }
            }
            return message;
        }
    }

    public class MessageArrivedEventArgs : EventArgs
    {
        public Message Message { get; set; }

        public DateTime ArrivedTime { get; set; }
    }
}
