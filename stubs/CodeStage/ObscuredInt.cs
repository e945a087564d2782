// Stand-in for CodeStage Anti-Cheat's ObscuredInt: holds the int as it is (no obscuring).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Only ++ and int conversions here; the real type has more operators.
    /// </summary>
    public struct ObscuredInt
    {
        private int _value;

        private ObscuredInt(int value)
        {
            _value = value;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value._value;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt(value._value + 1);
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
