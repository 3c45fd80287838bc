namespace GarbeRia;

public partial class MainForm
{
    private sealed class BoreholeSample
    {
    }

    private sealed class SoilLayer2
    {
    }

    private sealed class SpectrumPoint
    {
    }
}
