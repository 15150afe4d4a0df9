namespace SPASProtocol.Utility
{
    /// <summary>
    /// A message seen as its encoded form: <c>((ProtoExtention&lt;T&gt;)message).Encode()</c>.
    /// </summary>
    public struct ProtoExtention<T>
    {
        private T m_message;

        public static explicit operator ProtoExtention<T>(T message)
        {
            return new ProtoExtention<T> { m_message = message };
        }

        public byte[] Encode()
        {
            return ProtobufUtility.Serialize(m_message);
        }
    }
}
