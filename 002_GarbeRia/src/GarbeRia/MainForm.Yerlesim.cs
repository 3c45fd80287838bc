namespace GarbeRia;

public partial class MainForm
{
    private void LayoutControls()
    {
    }
}
