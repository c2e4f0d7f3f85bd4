/*
 * Serializes a message with a Name and two flags as four length-prefixed strings: the type name,
 * Name, IsError and IsDown. ByteToObject parses them back in that order, and Message.ByteToObject
 * sends Next-type bytes here.
 */
using System;
using System.IO;
namespace Network
{
    public class NextMessage : Message
    {
        public string Name { get; set; }
        public bool IsError { get; set; }
        public bool IsDown { get; set; }
        public override byte[] ObjectToBytes()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryWriter writer = new BinaryWriter(stream);
                WriteString(writer, Type.ToString());
                WriteString(writer, Name);
                // bool.ToString writes the flags as the text "True" or "False".
                WriteString(writer, IsError.ToString());
                WriteString(writer, IsDown.ToString());
                return stream.ToArray();
            }
        }

        public static new NextMessage ByteToObject(byte[] bytes)
        {
            NextMessage nextMessage = new NextMessage();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                BinaryReader reader = new BinaryReader(stream);
                string messageString = ReadString(reader);
                nextMessage.Type = (MessageType)Enum.Parse(typeof(MessageType), messageString);
                nextMessage.Name = ReadString(reader);
                // bool.Parse accepts "True" or "False" in any case, with surrounding whitespace,
                // and throws on anything else, including an empty string.
                nextMessage.IsError = bool.Parse(ReadString(reader));
                nextMessage.IsDown = bool.Parse(ReadString(reader));
                return nextMessage;
            }
        }
    }
}
