/*
 * Serializes a mission message as four length-prefixed UTF-8 strings: the type name, Name, Time as
 * decimal text, then Role. ByteToObject reads them in the same order, and Message.ByteToObject
 * sends Mission-type bytes here.
 */
using System;
using System.IO;
namespace Network
{
    public class MissionMessage : Message
    {
        public string Name { get; set; }
        public int Time { get; set; }

        public string Role { get; set; }

        public override byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                WriteString(writer, Name);
                // Time is sent as text rather than a raw int, so 30 becomes the two-byte string
                // "30".
                WriteString(writer, Time.ToString());
                WriteString(writer, Role);
                return stream.ToArray();
            }
        }

        public static new MissionMessage ByteToObject(byte[] bytes)
        {
            MissionMessage missionMessage = new MissionMessage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                missionMessage.Type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                missionMessage.Name=ReadString(reader);
                // int.Parse uses the current culture and throws if the text is not a valid
                // integer.
                missionMessage.Time = int.Parse(ReadString(reader));
                missionMessage.Role = ReadString(reader);
                return missionMessage;
            }
        }

    }
}
