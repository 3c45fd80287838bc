// The piece of the hidden text table VeriRaporu.Core.StringTable that
// fills the slots. Its packed texts are in no file of this repository, so every slot holds an empty string
// and the packed byte data stays empty.
namespace VeriRaporu.Core
{
    internal partial class StringTable
    {
        /// <summary>Slots 3326 to 3683 read by the accessors of the second piece.</summary>
        internal static readonly string[] dig = Enumerable.Repeat(string.Empty, 3684).ToArray();

        static StringTable()
        {
            data = Array.Empty<byte>();
            cache = Enumerable.Repeat(string.Empty, 388).ToArray();
        }

        /// <summary>Fills slot <paramref name="n"/>; with no packed data the slot holds an empty string.</summary>
        private static string A(int n, int baslangic, int uzunluk) => dig[n] = string.Empty;
    }
}
