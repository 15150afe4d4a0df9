using System;
using System.IO;
using System.Text;
using ProtoBuf;

namespace SPASProtocol.Utility
{
    /// <summary>
    /// Encodes messages as protobuf written in Base64, so an encoded message is ASCII text and
    /// survives a round trip through a UTF-8 string (PlayerPrefs) unchanged.
    /// </summary>
    public static class ProtobufUtility
    {
        public static byte[] Serialize(object message)
        {
            var stream = new MemoryStream();
            Serializer.NonGeneric.Serialize(stream, message);
            return Encoding.ASCII.GetBytes(Convert.ToBase64String(stream.ToArray()));
        }

        public static T Deserialize<T>(byte[] data)
        {
            return (T)Deserialize(typeof(T), data);
        }

        public static object Deserialize(Type type, byte[] data)
        {
            var stream = new MemoryStream(Convert.FromBase64String(Encoding.ASCII.GetString(data)));
            return Serializer.NonGeneric.Deserialize(type, stream);
        }
    }
}
