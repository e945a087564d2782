// Stand-in for CodeStage Anti-Cheat's ObscuredString: holds the string as it is (no obscuring).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Equals and == compare references here; the real type compares the strings.
    /// </summary>
    public sealed class ObscuredString
    {
        private readonly string _value;

        private ObscuredString(string value)
        {
            _value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return value == null ? null : value._value;
        }

        public override string ToString()
        {
            return _value;
        }
    }
}
