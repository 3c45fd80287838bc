/*
 * Pairs a caption, empty by default, with a list of values; both start non-null, and setters
 * replace them by reference.
 */
namespace GarbeRia;

public partial class MainForm
{
    private sealed class Curve
    {
        private string caption = string.Empty;
        private List<double> values = [];

        public string Caption { get => caption; set => caption = value; }

        public List<double> Values { get => values; set => values = value; }
    }
}
