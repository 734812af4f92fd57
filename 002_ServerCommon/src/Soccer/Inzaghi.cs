using CodeStage.AntiCheat.ObscuredTypes;

namespace Soccer
{
    /// <summary>
    /// An int kept the way ObscuredInt keeps it; reads and arithmetic go through the plain int.
    /// Beside the hidden value it keeps the plain copy a memory editor would find: when a read finds
    /// the copy changed, the callbacks given to AddDlg are called (the value read is the hidden one).
    /// Setting a new value starts a new Inzaghi, without callbacks.
    /// </summary>
    public struct Inzaghi
    {
        private ObscuredInt value;
        private int fakeValue;
        private System.Action onCheated;

        public static implicit operator Inzaghi(int value) { Inzaghi result; result.value = value; result.fakeValue = value; result.onCheated = null; return result; }
        public static implicit operator int(Inzaghi value) { return value.Read(); }

        /// <summary>Adds a callback called when the value is found altered from outside.</summary>
        public void AddDlg(System.Action dlg)
        {
            onCheated += dlg;
        }

        private int Read()
        {
            int real = value;
            if (fakeValue != real && onCheated != null)
            {
                onCheated();
            }
            return real;
        }

        public override string ToString() { return Read().ToString(); }
    }
}
