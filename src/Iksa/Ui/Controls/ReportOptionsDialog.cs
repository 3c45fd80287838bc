/*
 * Lets the user choose which report sections and stage result views to include, with a rough image
 * and page estimate that updates as items are ticked. The constructor builds the controls, fills
 * both lists fully checked, and defers a summary refresh after every check change. When the form
 * closes with OK, Collect copies the check states into the ReportOptions exposed by Options; any
 * other close leaves that object at its defaults.
 */
using Iksa.Core.Services;
using Iksa.Core.Services.Reporting;
using GroupBox = System.Windows.Forms.GroupBox;
using Label = System.Windows.Forms.Label;

namespace Iksa.Ui.Controls;

public sealed partial class ReportOptionsDialog : System.Windows.Forms.Form
{
    private readonly int _sectionCount;
    private readonly int _stageCount;
    private readonly ReportOptions _options = new();
    public ReportOptions Options => _options;

    /// <summary>
    /// Order here fixes list positions: RecomputeSummary reads index 4 as StageResults and Collect
    /// reads indices 0 to 11 by position, so inserting or reordering entries shifts those flags.
    /// </summary>
    private static readonly (string Key, string Label)[] Sections =
    {
        ("Identity", "§ 1 · Proje"),
        ("Inventory", "§ 2 · Yapı envanteri"),
        ("Soil", "§ 3 · Zemin profili"),
        ("Assumptions", "§ 4 · Varsayımlar"),
        ("StageResults", "§ 5 · Hesap (özet)"),
        ("Checks", "§ 6 · Kontroller"),
        ("Stability", "§ 7 · Stabilite"),
        ("Concrete", "§ 8 · Beton tasarım"),
        ("Takeoff", "§ 9 · Metraj"),
        ("Monitoring", "§ 10 · İzleme"),
        ("Appendix", "§ 11 · Ek — tüm hesap"),
        ("MechanismFigures", "§ 13 · Göçme hesabı"),
        ("Ek2A", "§ 12 · Ek-2A adım adım"),
    };

    public ReportOptionsDialog(int sectionCount, int stageCount)
    {
        // Counts below 1 become 1, so the header text and the image estimate never use zero.
        _sectionCount = Math.Max(1, sectionCount);
        _stageCount = Math.Max(1, stageCount);

        BuildLocal();

        _cntLabel.Text = Dil.C("Yapısı bu projede: {0} kesit × {1} aşama. Aşağıdan raporun hangi bölümlerini ve hangi hesap görünümlerini içereceğini seçin.", new object[] { _sectionCount, _stageCount });

        foreach (var (_, label) in Sections)
            _sectionList.Items.Add(Dil.C(label), true);
        // ItemCheck fires before the checked state changes, so BeginInvoke defers the recount
        // until the new state is in place.
        _sectionList.ItemCheck += (_, _) => BeginInvoke(new System.Action(RecomputeSummary));

        foreach (var stage in ReportImageBuilder.StageResultNames)
            _stageChecks.Items.Add(new StageOption(stage), true);
        _stageChecks.ItemCheck += (_, _) => BeginInvoke(new System.Action(RecomputeSummary));

        FormClosing += (_, _) =>
        {
            // Options are filled only on OK; cancelling leaves them untouched.
            if (DialogResult == System.Windows.Forms.DialogResult.OK) Collect();
        };

        RecomputeSummary();
        DilUygulayici.Uygula(this);
    }

    private void ApplyChecks(bool v)
    {
        for (int i = 0; i < _sectionList.Items.Count; i++) _sectionList.SetItemChecked(i, v);
        for (int i = 0; i < _stageChecks.Items.Count; i++) _stageChecks.SetItemChecked(i, v);
        RecomputeSummary();
    }

    /// <summary>
    /// Preset: every section except MechanismFigures, and only those stage views whose name
    /// contains At or Ket, ignoring case.
    /// </summary>
    private void ApplyChecks()
    {
        for (int i = 0; i < _sectionList.Items.Count; i++) _sectionList.SetItemChecked(i, true);
        int mechanism = Array.FindIndex(Sections, x => x.Key == "MechanismFigures");
        if (mechanism >= 0) _sectionList.SetItemChecked(mechanism, false);
        for (int i = 0; i < _stageChecks.Items.Count; i++)
        {
            var name = ((StageOption)_stageChecks.Items[i]).Name;
            _stageChecks.SetItemChecked(i,
                name.Contains("At", System.StringComparison.OrdinalIgnoreCase) ||
                name.Contains("Ket", System.StringComparison.OrdinalIgnoreCase));
        }
        RecomputeSummary();
    }

    private void RecomputeSummary()
    {
        int stageCount = _stageChecks.CheckedItems.Count;
        // Per-stage images count only while StageResults (index 4) is ticked. E.g. 2 sections, 3
        // stages, 4 ticked views: 2*3*4=24, plus 2*5=10 extra gives 34 images and
        // ceil(34*0.5+30)=47 pages; above 250 images a ZIP hint is appended. The text goes to
        // _hint.
        int imageCount = _sectionList.GetItemChecked(4) ? _sectionCount * _stageCount * stageCount : 0;
        int extraImages = _sectionCount * 5;
        int totalImages = imageCount + extraImages;
        int approxPages = (int)Math.Ceiling(totalImages * 0.5 + 30);
        _hint.Text = Dil.C("Bu seçimle ~{0} görsel üretilir", new object[] { totalImages }) + " · " + Dil.C("PDF ≈ {0}+ sayfa", new object[] { approxPages }) + " · " + (totalImages > 250 ? Dil.C("çok sayı — ZİP indirme önerilir") : string.Empty);
    }

    private void Collect()
    {
        _options.IncludeIdentity = IsOn(0);
        _options.IncludeInventory = IsOn(1);
        _options.IncludeSoil = IsOn(2);
        _options.IncludeAssumptions = IsOn(3);
        _options.IncludeStageResults = IsOn(4);
        _options.IncludeChecks = IsOn(5);
        _options.IncludeStability = IsOn(6);
        _options.IncludeConcreteDesign = IsOn(7);
        _options.IncludeTakeoff = IsOn(8);
        _options.IncludeMonitoring = IsOn(9);
        _options.IncludeAppendix = IsOn(10);
        _options.IncludeMechanismFigures = IsOn(11);
        int ek2A = Array.FindIndex(Sections, x => x.Key == "Ek2A");
        // If no Ek2A entry exists, the section counts as included.
        _options.IncludeEk2A = ek2A < 0 || IsOn(ek2A);

        // Cleared first so the list holds only the views ticked now, in list order.
        _options.StageResultNames.Clear();
        foreach (var item in _stageChecks.CheckedItems) _options.StageResultNames.Add(((StageOption)item).Name);
    }

    private bool IsOn(int index)
    {
        return _sectionList.GetItemChecked(index);
    }

    private sealed class StageOption
    {
        public StageOption(string name) => Name = name;
        public string Name { get; }
        /// <summary>
        /// Only the displayed text is localized; Name keeps the raw key that Collect stores.
        /// </summary>
        public override string ToString() => Dil.C(Name);
    }
}
