using VeriRaporu.Core.Dosyalama;
using VeriRaporu.Ui.Sekmeler;

namespace VeriRaporu.Ui;

public enum PaftaBicimi { Dxf, Png, Svg }

public sealed partial class MainForm : Form
{
    /// <summary>
    /// Yields the tabs in the editor's fixed order, so anything walking the tabs sees them in this
    /// sequence.
    /// </summary>
    private IEnumerable<SekmeTabani> EnumerateTabs()
    {
        yield return infoTab; yield return boreholeTab; yield return layersTab; yield return samplesTab;
        yield return sptTab; yield return coreTab; yield return labTab; yield return pitGeophysicsTab;
        yield return siteTab; yield return environmentTab; yield return photoTab;
    }
}
