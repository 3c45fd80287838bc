/*
 * Holds two lists of numbers, Primary and Secondary, that start empty; each setter swaps in the
 * given list by reference.
 */
namespace GarbeRia;

public partial class MainForm
{
    private sealed class ProfileSection
    {
        private List<double> primary = [];
        private List<double> secondary = [];

        public List<double> Primary { get => primary; set => primary = value; }

        public List<double> Secondary { get => secondary; set => secondary = value; }
    }
}
