using CodeStage.AntiCheat.ObscuredTypes;

namespace Soccer
{
    /// <summary>
    /// An int kept the way ObscuredInt keeps it; reads and arithmetic go through the plain int.
    /// </summary>
    public struct Inzaghi
    {
        private ObscuredInt value;

        public static implicit operator Inzaghi(int value) { Inzaghi result; result.value = value; return result; }
        public static implicit operator int(Inzaghi value) { return value.value; }

        public override string ToString() { return ((int)value).ToString(); }
    }
}
