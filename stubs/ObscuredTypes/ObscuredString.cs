// Stand-in for CodeStage Anti-Cheat's ObscuredString: holds the plain string.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString
    {
        /// <summary>
        /// Unlike the toolkit's ObscuredString, nothing here detects memory tampering.
        /// </summary>
        private readonly string m_value;

        private ObscuredString(string value)
        {
            m_value = value;
        }

        public static implicit operator ObscuredString(string value) { return value == null ? null : new ObscuredString(value); }
        public static implicit operator string(ObscuredString value) { return value == null ? null : value.m_value; }

        public override string ToString() { return m_value; }
    }
}
