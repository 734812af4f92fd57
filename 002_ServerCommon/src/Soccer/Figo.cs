using CodeStage.AntiCheat.ObscuredTypes;

namespace Soccer
{
    /// <summary>
    /// A float kept the way ObscuredFloat keeps it; reads and arithmetic go through the plain float.
    /// A class, as a caller gives it a null default (ObjectActionManager.SetDeath); null reads as 0.
    /// </summary>
    public sealed class Figo
    {
        private ObscuredFloat value;

        public static implicit operator Figo(float value) { Figo result = new Figo(); result.value = value; return result; }
        public static implicit operator float(Figo value) { return ReferenceEquals(value, null) ? 0f : (float)value.value; }

        public override string ToString() { return ((float)value).ToString(); }
    }
}
