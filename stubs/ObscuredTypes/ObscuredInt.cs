// Stand-in for CodeStage Anti-Cheat's ObscuredInt: holds the plain value.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// Unlike the toolkit's ObscuredInt, nothing here detects memory tampering.
        /// </summary>
        private readonly int m_value;

        private ObscuredInt(int value)
        {
            m_value = value;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.m_value; }

        public override string ToString() { return m_value.ToString(); }
    }
}
