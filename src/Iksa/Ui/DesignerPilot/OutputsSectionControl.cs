/*
 * Hosts three export actions for a shoring project: a report document written to a file the user
 * picks, a DXF drawing of every section, and a text script for one section that is copied to the
 * clipboard. Bind must be called first, and each button handler returns silently while no project
 * is bound. The optional delegates passed to Bind supply analysis outcomes, per-section stability
 * and Newmark results, pile rebar and a last confirmation gate. The report path runs pre-checks, a
 * scope dialog and a save dialog, then recomputes missing stability results into a local map
 * before building and writing the content.
 */
using System.Diagnostics;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using Iksa.Core.Domain;
using Iksa.Core.Services;
using Iksa.Core.Services.ConcreteDesign;
using Iksa.Core.Services.Drawing;
using Iksa.Core.Services.Reporting;
using Iksa.Ui.Controls;
using Iksa.Ui.DesignerPilot;
using Renvefen.Core.Integration;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// ÇIKTILAR bölümü — DOCX rapor, DXF çizim ve Plaxis girdi metni tek yerde.
/// </summary>
public sealed class OutputsSectionControl : UserControl
{
    private System.ComponentModel.IContainer? components = null;

    // A — ÇIKTILAR
    private GroupBox _gRaporDocx = null!;
    /// <summary>
    /// The wiring does not follow the field names: _btnRapor starts the DXF export and _btnDxf
    /// opens the script dialog.
    /// </summary>
    private Button _btnRaporDocx = null!;
    private GroupBox _gRapor = null!;
    private Button _btnRapor = null!;
    private GroupBox _gCizim = null!;
    private Button _btnDxf = null!;
    private Label _lblDxfHint = null!;

    /// <summary>
    /// Set by Bind and null until then, so every button handler does nothing before binding.
    /// </summary>
    private ProjectModel? _project;
    /// <summary>
    /// Supplies the current analysis outcomes; without it the report works from an empty list.
    /// </summary>
    private Func<IReadOnlyList<SectionAnalysisOutcome>>? _getOutcomes;
    /// <summary>
    /// Returns a cached stability result for a section; a null return makes the report recompute
    /// that section itself.
    /// </summary>
    private Func<ShoringSection, ShoringStabilityResult?>? _getStability;
    private Func<PileRebar?>? _getPileRebar;
    /// <summary>
    /// A last go/no-go gate asked after the pre-checks; returning false cancels the report with no
    /// message.
    /// </summary>
    private Func<bool>? _bekciOnayi;
    private Func<ShoringSection, IksaNewmarkSonucu?>? _getNewmark;
    /// <summary>
    /// Version labels offered in the script dialog; the last entry is the fallback when the dialog
    /// returns no label.
    /// </summary>
    private static readonly string[] s_plaxisCifti = ["12.9", "12.6", "12.5", "12.4"];

    public OutputsSectionControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Replaces the project and all delegates on every call, so an argument left out here clears
    /// the delegate from any earlier binding.
    /// </summary>
    public void Bind(ProjectModel project,
        Func<IReadOnlyList<SectionAnalysisOutcome>>? getOutcomes = null,
        Func<ShoringSection, ShoringStabilityResult?>? getStability = null,
        Func<PileRebar?>? getPileRebar = null,
        Func<bool>? bekciOnayi = null,
        Func<ShoringSection, IksaNewmarkSonucu?>? getNewmark = null)
    {
        _project = project;
        _getOutcomes = getOutcomes;
        _getStability = getStability;
        _getPileRebar = getPileRebar;
        _bekciOnayi = bekciOnayi;
        _getNewmark = getNewmark;
    }

    private void OnRaporDocx(object? sender, EventArgs e)
    {
        if (_project == null) return;

        // Rapor öncesi son kontrol — kullanıcı durdurursa rapor üretilmez.
        var outcomes = _getOutcomes?.Invoke() ?? Array.Empty<SectionAnalysisOutcome>();
        // The pre-check sees the same outcomes that are later passed to ReportBuilder; a false
        // answer from the message dialog stops the report here.
        var onKontrol = IksaRaporOnKontrol.Kontrol(_project, outcomes, _getStability, _getNewmark, true);
        if (!OnKontrolMesaj.Goster(this, "rapor.onKontrol.baslik", onKontrol))
            return;

        if (_bekciOnayi is not null && !_bekciOnayi())
            return;

        // Kapsam seçimi; varsayılan: kesitlerin ortalama etkin aşama sayısı (en az 1).
        int etkin = _project.Sections.Count > 0
            ? (int)Math.Round(_project.Sections.Average(s => Math.Max(1, s.Stages.Count(st => st.Active)))) : 1;
        // The default scope is the rounded mean of active stages per section, each counted as at
        // least 1: stages 0, 2 and 3 give (1+2+3)/3 = 2. Math.Round rounds halves to even, so a
        // mean of 2.5 gives 2.
        using var kapsam = new ReportOptionsDialog(_project.Sections.Count, etkin);
        if (kapsam.ShowDialog(FindForm()) != DialogResult.OK) return;
        var raporOpt = kapsam.Options;

        // EK-2A dahilse bekleyen beyanlar için onay istenir.
        if (raporOpt.IncludeEk2A && _project.Dossier.Ek2AIncluded)
        {
            // Only reached when both the chosen options and the dossier include EK-2A; an empty
            // pending list skips the prompt, and any answer but Yes cancels, with No as the
            // default button.
            var eksikBeyan = _project.Dossier.Ek2ABeyanBekleyenler();
            if (eksikBeyan.Count > 0 &&
                OrtakMesaj.Goster(FindForm(),
                    "mesaj.ek2a.beyanEksik" + string.Join("mesaj.ek2a.beyanAyirici", eksikBeyan)
                    + "mesaj.ek2a.beyanDevamKisa", "baslik.ek2A", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                return;
        }

        using SaveFileDialog dlg = new()
        {
            Title = OrtakDil.Metin("rapor.title"),
            Filter = DosyaYardimcisi.Filtre("rapor.filter"),
            FileName = ProjectTitle(),
        };
        if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;

        // The saved cursor is restored on every exit path; the finally block repeats the restores
        // done in try and catch.
        var prev = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        // İlerleme diyaloğu — donuk ekran yerine kullanıcıya durum verilir.
        using var ilerleme = new ReportProgressForm();
        ilerleme.Show(FindForm());
        ilerleme.Report(2, "ilerleme.basliyor");
        try
        {
            // Sonucu hazır olmayan kesitlerin stabilitesi rapor için yeniden hesaplanır (sonuçlar geri yazılmaz).
            ilerleme.Report(10, "ilerleme.stabilitehesap");
            // Keyed by the section objects themselves, so the lookup handed to ReportBuilder
            // depends on it receiving the same section instances.
            var stabilityMap = new Dictionary<ShoringSection, ShoringStabilityResult>();
            foreach (var s in _project.Sections)
            {
                var r = _getStability?.Invoke(s);
                if (r != null) { stabilityMap[s] = r; continue; }
                try
                {
                    // Pile rebar is only requested for cast-in-place and secant pile walls; other
                    // wall types build the request with null rebar.
                    PileRebar? ipRaporla = s.WallType is WallType.CastInPlacePile or WallType.SecantPile
                        ? _getPileRebar?.Invoke() : null;
                    var opt = _project.AnalysisOptions;
                    // Every request setting comes from the project's analysis options, and no
                    // seismic override is applied.
                    var raporRequest = OverallStabilityAdapter.Build(_project, s, seismicOverride: null,
                        includeSeismic: opt.StabilitySeismic,
                        searchDensity: opt.StabilitySearchDensity,
                        pileRebar: ipRaporla,
                        includeStirrups: opt.StabilityIncludeStirrups,
                        tbdyCompliantOnly: opt.StabilityTbdyCompliantOnly);
                    var guncel = ShoringStability.Run(raporRequest);
                    // A null result or any exception leaves the section out of the map, so the
                    // builder receives null for that section.
                    if (guncel != null) stabilityMap[s] = guncel;
                }
                catch { /* sessizce geç */ }
            }

            // The progress values 2, 10, 35, 85 and 100 are fixed milestones, not a measure of
            // work done.
            ilerleme.Report(35, "ilerleme.raporicerik");
            var content = new ReportBuilder(_project, outcomes, s => stabilityMap.TryGetValue(s, out var r) ? r : null, raporOpt,
                s => GetNewmark(s)).Build();
            ilerleme.Report(85, "ilerleme.docxyaz");
            ReportDocumentWriter.Write(DosyaYardimcisi.DosyaAdi(dlg), content);
            ilerleme.Report(100, "ilerleme.tamam");
            // Closing a form shown with Show also disposes it, which is why the catch block checks
            // IsDisposed before closing again.
            ilerleme.Close();
            // Kayıt konumu ve rapor özeti.
            string klasor = DosyaYardimcisi.DosyaAc(FindForm(), dlg);
            Cursor.Current = prev;
            // The summary counts come from the built content, not from the written file.
            string ozet = $"mesaj.rapor.ozet{Environment.NewLine}rapor.ozet.baslik {content.HeadingCount}{Environment.NewLine}"
                + $"rapor.ozet.tablo {content.TableCount}{Environment.NewLine}"
                + $"rapor.ozet.gorsel {content.ImageCount}{Environment.NewLine}"
                + $"rapor.ozet.sayfa {content.EstimatedPages}";
            if (OrtakMesaj.Goster(ozet + "mesaj.rapor.ozetDevam", "mesaj.rapor.baslik", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                Process.Start(new ProcessStartInfo(klasor) { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            Cursor.Current = prev;
            if (!ilerleme.IsDisposed) ilerleme.Close();
            OrtakMesaj.Goster("mesaj.rapor.basarisiz" + ex.Message, "rapor.grup.baslik", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally { Cursor.Current = prev; }
    }

    /// <summary>
    /// The default name is a prefix, then the block and parcel when present, then the current time,
    /// joined by a separator. Every invalid file-name character is replaced by '_' before the
    /// extension is added, so a block value such as "3/A" becomes "3_A".
    /// </summary>
    private string ProjectTitle()
    {
        var d = _project!.Dossier;
        var parts = new List<string> { "rapor.baslikOnek" };
        if (!string.IsNullOrWhiteSpace(d.Block)) parts.Add("rapor.onekAda" + d.Block);
        if (!string.IsNullOrWhiteSpace(d.Parcel)) parts.Add("rapor.onekParsel" + d.Parcel);
        parts.Add(DateTime.Now.ToString("rapor.tarihBicimi"));
        string title = string.Join("rapor.baslikAyirici", parts);
        foreach (char c in Path.GetInvalidFileNameChars()) title = title.Replace(c, '_');
        return title + "rapor.docxUzanti";
    }

    /// <summary>
    /// With no sections it shows a warning and stops before any dialog opens.
    /// </summary>
    private void OnRapor(object? sender, EventArgs e)
    {
        if (_project == null) return;
        if (_project.Sections.Count == 0)
        {
            OrtakMesaj.Goster("mesaj.dxf.kesityok", "mesaj.dxf.baslik", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return;
        }

        using SaveFileDialog dlg = new()
        {
            Title = OrtakDil.Metin("rapor.dxfTitle"),
            Filter = OrtakDil.Metin("rapor.dxfFilter"),
            FileName = DxfProjectTitle(),
        };
        if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;

        var prev = Cursor.Current;
        Cursor.Current = Cursors.WaitCursor;
        try
        {
            var builder = new ShoringDxfBuilder(_project);
            builder.Save(dlg.FileName);
            Cursor.Current = prev;
            string ozet = $"mesaj.dxf.ozet {_project.Sections.Count}";
            // If the chosen path has no directory part, a fixed fallback path is opened instead.
            if (OrtakMesaj.Goster(ozet + "mesaj.dxf.ozetDevam", "mesaj.dxf.ozetBaslik", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                Process.Start(new ProcessStartInfo(Path.GetDirectoryName(dlg.FileName) ?? "yedek.gorunumKlasor") { UseShellExecute = true });
        }
        catch (Exception ex)
        {
            Cursor.Current = prev;
            OrtakMesaj.Goster("mesaj.dxf.basarisiz" + ex.Message, "mesaj.dxf.baslik", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally { Cursor.Current = prev; }
    }

    /// <summary>
    /// Works like ProjectTitle but leaves out the time and uses its own prefix and extension, so
    /// repeated exports propose the same name.
    /// </summary>
    private string DxfProjectTitle()
    {
        var d = _project!.Dossier;
        var parts = new List<string> { "dxf.baslikOnek" };
        if (!string.IsNullOrWhiteSpace(d.Block)) parts.Add("rapor.onekAda" + d.Block);
        if (!string.IsNullOrWhiteSpace(d.Parcel)) parts.Add("rapor.onekParsel" + d.Parcel);
        string title = string.Join("rapor.baslikAyirici", parts);
        foreach (char c in Path.GetInvalidFileNameChars()) title = title.Replace(c, '_');
        return title + "rapor.icmUzanti";
    }

    // ===================================================================
    private void OnShowIcm(object? sender, EventArgs e)
    {
        // Opens a modal dialog seeded with the section names, the active index and the saved
        // preferences. Each copy click builds text for one section, so a single session can copy
        // several times.
        if (_project == null) return;

        var project = _project;
        // Loaded once per dialog; the same settings object is changed and saved on every copy
        // click.
        var settings = GlobalSettings.Load();
        var form = new IcmForm(project.Sections.Select(s => s.Name).ToList(), project.ActiveSectionIndex, s_plaxisCifti, settings.PlaxisSurumIndex, settings.PlaxisAsamalariUret, settings.PlaxisYorumSatirlariDahil);

        try
        {
            form.CopyClicked += (s, ex) =>
            {
                // Diyalogda seçili kesit; seçim yoksa etkin kesit.
                ShoringSection? kesit = form.SelectedSectionIndex < 0
                                           ? project.ActiveSection
                                           : project.Sections[form.SelectedSectionIndex];
                // Null only when nothing is selected and the project has no active section.
                if (kesit == null) { form.SetStatus("ikasIcm.t.kopyalayanKesitYok"); return; }

                string surum = form.SelectedVersionLabel ?? s_plaxisCifti[^1];
                var secenekler = new PlaxisCiktiSecenekleri(surum, form.AsamalarHesaplanmisKapat, form.YorumSatirlariDahil);

                // Tercihler bir sonraki açılış için genel ayarlara kaydedilir.
                try
                {
                    // Saved before the copy, so the choices are kept even when the clipboard write
                    // fails; a failed save only warns, and copying goes on.
                    settings.PlaxisSurumIndex = form.SelectedVersionIndex;
                    settings.PlaxisAsamalariUret = form.AsamalarHesaplanmisKapat;
                    settings.PlaxisYorumSatirlariDahil = form.YorumSatirlariDahil;
                    settings.Save();
                }
                catch (Exception saveEx)
                {
                    OrtakMesaj.Uyari(form, "ikasIcm.msg.tercihUyari", "ikasIcm.msg.baslik", "ikasIcm.msg.tercihDetay", saveEx);
                }

                // TR ondalık ayracı virgül; Plaxis girdisi Invariant ondalık ister.
                var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // Switched only around building and copying the text and restored in finally, so
                // the thread culture is reset even after an exception.
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                try
                {
                    System.Windows.Forms.Clipboard.SetText(BuildPlaxisGeometryText(project, kesit, secenekler));
                    form.SetStatus("ikasIcm.t.kopyalandi", System.Drawing.SystemColors.ControlText);
                }
                catch (Exception clipboardEx)
                {
                    // Pano kullanımda / erişim yok — crash etme, hata göster.
                    form.SetStatus("ikasIcm.t.kopyalaHatasi" + clipboardEx.Message, System.Drawing.Color.Firebrick);
                }
                finally
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
                }
            };
            form.ShowDialog(FindForm());
        }
        finally
        {
            // Disposed in finally, so the dialog is released even if ShowDialog throws.
            form.Dispose();
        }
    }

    /// <summary>
    /// Seçili kesit için Plaxis 2D girdi metnini üretir: açıklama başlığı, model sınırları,
    /// zemin malzemeleri ve poligonları, duvar, arayüz, ankraj, destek, sürşarj, ağ ve aşamalar.
    /// Yorum satırları istenmezse '#' ile başlayan satırlar çıkarılır.
    /// </summary>
    private static string BuildPlaxisGeometryText(ProjectModel project, ShoringSection section, PlaxisCiktiSecenekleri options)
    {
        // Header lines come first, then the blocks in a fixed order. The dimensions in boyutlar
        // are computed once and shared by every geometry block, so bounds, polygons, wall,
        // anchors, struts and phases all use the same extents.
        string surum = options.Surum;
        var satirlar = new List<string>
        {
            "# ==================================================",
            "# " + Dil.C("plaxis.baslik"),
            "# " + Dil.C("plaxis.surum", surum),
            "# " + Dil.C("plaxis.tarih", DateTime.Now.ToString("yyyy-MM-dd HH:mm")),
            "# ==================================================",
            "# " + Dil.C("plaxis.kullanim"),
            "#   " + Dil.C("plaxis.kullanimAdim"),
            "# " + Dil.C("plaxis.not"),
            "#   " + Dil.C("plaxis.notAdim"),
            options.AsamalariUret ? "# " + Dil.C("plaxis.asamalarVar") : "# " + Dil.C("plaxis.asamalarYok"),
            "",
        };

        var boyutlar = PlaxisGeometryExport.ComputeModelDimensions(project, section);
        satirlar.AddRange(PlaxisGeometryExport.BuildModelBounds(boyutlar));
        satirlar.AddRange(PlaxisSoilExport.BuildSoilMaterials(project, section));
        satirlar.AddRange(PlaxisGeometryExport.BuildSoilPolygons(project, section, boyutlar));
        // The wall stiffness is computed once and passed to the wall material block.
        var duvarRijitligi = PlaxisStructuralExport.ComputeWallStiffness(project, section);
        satirlar.AddRange(PlaxisStructuralExport.BuildWallMaterial(project, duvarRijitligi));
        satirlar.AddRange(PlaxisGeometryExport.BuildWallGeometry(boyutlar));
        satirlar.AddRange(PlaxisGeometryExport.BuildInterface(boyutlar));
        satirlar.AddRange(PlaxisStructuralExport.BuildAnchorRootMaterials(project, section));
        satirlar.AddRange(PlaxisStructuralExport.BuildAnchorFreeLengthMaterials(project, section));
        satirlar.AddRange(PlaxisGeometryExport.BuildAnchors(project, section, boyutlar));
        satirlar.AddRange(PlaxisGeometryExport.BuildStrutMaterials(project, section));
        satirlar.AddRange(PlaxisGeometryExport.BuildStruts(project, section, boyutlar));
        satirlar.AddRange(PlaxisGeometryExport.BuildSurcharges(project, section, boyutlar, 0));
        satirlar.AddRange(PlaxisGeometryExport.BuildMeshAndModeTransitions(project, section, boyutlar));
        // The same AsamalariUret flag chooses the header line about phases and is passed to the
        // phase builder.
        satirlar.AddRange(PlaxisGeometryExport.BuildPhases(project, section, boyutlar, options.AsamalariUret));

        // Blank lines are dropped in both cases, including the separator after the header. With
        // comments off, lines whose first non-space character is '#' are dropped too, so the whole
        // header disappears.
        IEnumerable<string> secili = options.YorumSatirlariDahil
            ? satirlar.Where(l => !string.IsNullOrWhiteSpace(l))
            : satirlar.Where(l => !l.TrimStart().StartsWith('#') && !string.IsNullOrWhiteSpace(l));
        // Joined with Environment.NewLine, so the text has no trailing line break.
        return string.Join(Environment.NewLine, secili);
    }

    /// <summary>
    /// Returns null when Bind received no Newmark delegate.
    /// </summary>
    private IksaNewmarkSonucu? GetNewmark(ShoringSection section) => _getNewmark?.Invoke(section);

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }

    /// <summary>
    /// Places two 480-wide group boxes side by side on the top row and a 972-wide box below them
    /// spanning both. The hint label sits to the right of the button, and AutoScroll keeps the
    /// 1000×240 layout reachable when the control is smaller.
    /// </summary>
    private void InitializeComponent()
    {
        _gRaporDocx = new GroupBox();
        _btnRaporDocx = new Button();
        _gRapor = new GroupBox();
        _btnRapor = new Button();
        _gCizim = new GroupBox();
        _btnDxf = new Button();
        _lblDxfHint = new Label();
        SuspendLayout();

        _gRaporDocx.Text = "rapor.grup.baslik";
        _gRaporDocx.Location = new Point(12, 12);
        _gRaporDocx.Size = new Size(480, 100);
        _gRaporDocx.TabStop = false;

        _btnRaporDocx.Text = "rapor.buton";
        _btnRaporDocx.Location = new Point(16, 40);
        _btnRaporDocx.Size = new Size(200, 32);
        _btnRaporDocx.Click += OnRaporDocx;
        _gRaporDocx.Controls.Add(_btnRaporDocx);

        _gRapor.Text = "mesaj.dxf.baslik";
        _gRapor.Location = new Point(504, 12);
        _gRapor.Size = new Size(480, 100);
        _gRapor.TabStop = false;

        _btnRapor.Text = "dxf.buton";
        _btnRapor.Location = new Point(16, 40);
        _btnRapor.Size = new Size(200, 32);
        _btnRapor.Click += OnRapor;
        _gRapor.Controls.Add(_btnRapor);

        _gCizim.Text = "plaxis.grup.baslik";
        _gCizim.Location = new Point(12, 124);
        _gCizim.Size = new Size(972, 100);
        _gCizim.TabStop = false;

        _lblDxfHint.Text = "plaxis.ipucu";
        _lblDxfHint.Location = new Point(232, 36);
        _lblDxfHint.Size = new Size(724, 44);
        _lblDxfHint.AutoSize = false;

        _btnDxf.Text = "plaxis.buton";
        _btnDxf.Location = new Point(16, 40);
        _btnDxf.Size = new Size(200, 32);
        _btnDxf.Click += OnShowIcm;
        _gCizim.Controls.Add(_btnDxf);
        _gCizim.Controls.Add(_lblDxfHint);

        AutoScroll = true;
        Size = new Size(1000, 240);
        Controls.Add(_gRaporDocx);
        Controls.Add(_gRapor);
        Controls.Add(_gCizim);
        ResumeLayout(false);
    }

    /// <summary>
    /// Holds the version label, whether phases are generated, and whether comment lines are kept in
    /// the copied text.
    /// </summary>
    private sealed record PlaxisCiktiSecenekleri(string Surum, bool AsamalariUret, bool YorumSatirlariDahil);
}
