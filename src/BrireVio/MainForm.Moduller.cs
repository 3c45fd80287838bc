/*
 * Embeds the retaining, shoring, slope, seismic, data report and seepage modules into their tabs,
 * and writes each module's state back into `_project`. Each Initialize method first disposes the
 * previous instance and clears the tab. It then builds the module inside a try block; if
 * construction fails, the tab shows an error label instead and the module field stays null. When
 * saved data cannot be read, the module still opens and a warning is shown. Modules report edits
 * through `ModulKirlendi` and request data through delegates, and the answering builders first
 * call `CaptureScreenToProject` and use `_currentBorehole` or else the first borehole. Capture
 * methods serialize each open module into its JSON field, and a failure there only warns without
 * stopping the rest of the save.
 */
using BrireVio.Models;
using BrireVio.RetainingStructures;
using Iksa.Ui;
using QuadeLin.Garnerex.Kopru;
using QuadeLin.Ortak;
using Renvefen.Ui;
using VeriRaporu.Kopru;

namespace BrireVio;

/// <summary>
/// Dayanma, İksa, Şev, Sismik, Veri Raporu ve Sızma modüllerinin sekmeye gömülü kurulumu ve
/// projeye geri yazılması (InitializePileModule / InitializeImprovementModule düzeninde).
/// </summary>
public partial class MainForm : Form
{
    /// <summary>
    /// Builds the fill-docked, centred, dark red label that replaces a module whose construction
    /// threw; the text carries the exception type name and message so the tab still explains
    /// itself.
    /// </summary>
    private static Label ModulHataEtiketi(string modul, Exception exception) => new()
    {
        Dock = DockStyle.Fill,
        TextAlign = ContentAlignment.MiddleCenter,
        Font = new Font("Segoe UI", 10F),
        ForeColor = Color.FromArgb(150, 40, 40),
        Text = modul + " modülü açılamadı.\r\n\r\n" +
               exception.GetType().Name + ": " + exception.Message +
               "\r\n\r\nProgramın geri kalanı normal çalışmaya devam eder."
    };

    private void ModulKirlendi()
    {
        // Change events raised while a project is being loaded into the screen are ignored, so
        // filling the modules does not mark a freshly opened project as modified.
        if (_loading) return;
        _dirty = true;
        UpdateWindowTitle();
    }

    /// <summary>
    /// Shown when a module cannot be serialized during capture; because the serializer throws
    /// before the assignment, the project's JSON field keeps its previous value.
    /// </summary>
    private void KayitHazirlanamadi(string modul, string veri, Exception exception) =>
        Mesaj.Show(this,
            veri + " kayda hazırlanamadı; projenin geri kalanı normal kaydedilecek.\r\n\r\n" +
            exception.Message + "\r\n\r\nSorunu giderdikten sonra projeyi (.geos) yeniden kaydedin.",
            modul, MessageBoxButtons.OK, MessageBoxIcon.Warning);

    /// <summary>
    /// Shown when stored module data cannot be read and the module opened empty; it warns that
    /// saving now would overwrite the stored data with the empty state.
    /// </summary>
    private void KayitOkunamadi(string modul, string veri, Exception exception) =>
        Mesaj.Show(this,
            "Kayıttaki " + veri + " okunamadı; modül BOŞ olarak açıldı.\r\n\r\n" + exception.Message +
            "\r\n\r\nBu projeyi KAYDEDERSENİZ eski " + veri + " kaybolur.",
            modul, MessageBoxButtons.OK, MessageBoxIcon.Warning);

    /// <summary>Modüllere aktarılan verinin kaynak damgası: hangi modülden, ne zaman.</summary>
    private string KaynakDamgasi()
    {
        // The project segment is added only when a name exists, so an unnamed project gives
        // "<module name> · <yyyy-MM-dd HH:mm>" with no empty separator; the time uses invariant
        // culture so the stamp looks the same on every locale.
        var proje = string.IsNullOrWhiteSpace(_project.Site?.ProjectName) ? string.Empty : " · " + _project.Site!.ProjectName;
        return GarnerexKaynakModulKodu.Ad(GarnerexKaynakModulKodu.BrireVio) + proje + " · " +
               DateTime.Now.ToString("yyyy-MM-dd HH:mm", System.Globalization.CultureInfo.InvariantCulture);
    }

    // ==================== DAYANMA YAPILARI ====================

    private void InitializeRetainingModule()
    {
        // Disposing and clearing before rebuilding keeps a repeated initialization from leaving
        // two controls, or a stale error label, in the tab.
        _retainingWorkspace?.Dispose();
        _retainingWorkspace = null;
        tabRetaining.Controls.Clear();

        RetainingWorkspaceControl modul;
        try
        {
            modul = new RetainingWorkspaceControl { Dock = DockStyle.Fill };
            // A project without retaining data gets an empty `RetainingModuleData`, so the module
            // always receives a non-null object to load.
            _project.RetainingStructures ??= new RetainingModuleData();
            modul.LoadModuleData(_project.RetainingStructures, (double)_project.Soil.Sds);
        }
        catch (Exception exception)
        {
            // On failure `_retainingWorkspace` stays null and no handlers are attached, so other
            // code that checks the field skips this module.
            tabRetaining.Controls.Add(ModulHataEtiketi("Dayanma Yapıları", exception));
            return;
        }

        modul.ModuleDirty += (_, _) => ModulKirlendi();
        // The project is captured from the screen before it is returned, so the module sees edits
        // not yet committed to `_project`.
        modul.ProjectRequested += () =>
        {
            CaptureScreenToProject();
            return _project;
        };
        // Returns layers of the current borehole, or else the first one, ordered by top elevation
        // and converted by `RetainingBridge.FromLayer`; with no borehole an empty list is returned
        // rather than null.
        modul.GeotechnicalSoilsRequested += () =>
        {
            var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
            return borehole == null
                ? new List<RetainingSoil>()
                : borehole.Layers.OrderBy(l => l.TopElevation).Select(RetainingBridge.FromLayer).ToList();
        };
        // Null signals "no borehole"; otherwise the groundwater contact flag and level from
        // `YeraltiSuyu.Durum` are returned, with the level converted from decimal to double.
        modul.GeotechnicalWaterRequested += () =>
        {
            var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
            if (borehole == null) return null;
            var (temasVar, su) = YeraltiSuyu.Durum(_project, borehole);
            return (temasVar, (double)su);
        };
        // The field is set only after all handlers are wired, so it never refers to a
        // half-configured module.
        _retainingWorkspace = modul;
        tabRetaining.Controls.Add(modul);
    }

    // ==================== İKSA ====================

    private void InitializeShoringModule()
    {
        _shoringWorkspace?.Dispose();
        _shoringWorkspace = null;
        tabShoring.Controls.Clear();

        IksaWorkspaceControl modul;
        try
        {
            // `LoadProject` still yields a project when it reports error text, so the module opens
            // with whatever was recovered. The text is wrapped in an `InvalidDataException` only
            // so the common warning can show it.
            var proje = ShoringBridge.LoadProject(_project.ShoringModuleJson, out var hata);
            modul = new IksaWorkspaceControl(proje) { Dock = DockStyle.Fill };
            if (!string.IsNullOrEmpty(hata))
                KayitOkunamadi("İksa", "iksa verisi", new InvalidDataException(hata));
        }
        catch (Exception exception)
        {
            // With the error label in place, `_shoringWorkspace` stays null, so soil transfer and
            // capture return early.
            tabShoring.Controls.Add(ModulHataEtiketi("İksa", exception));
            return;
        }

        modul.ModulKirlendi += (_, _) => ModulKirlendi();
        // The module calls this delegate when the user asks for soils, which routes the request to
        // `TransferSoilsToShoring`.
        modul.ZeminAktarimIsteniyor = TransferSoilsToShoring;
        _shoringWorkspace = modul;
        tabShoring.Controls.Add(modul);
    }

    private void TransferSoilsToShoring()
    {
        if (_shoringWorkspace is null) return;
        var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
        // A missing borehole and a borehole with zero layers both end here with an information
        // message, and nothing is sent.
        if (borehole is null || borehole.Layers.Count == 0)
        {
            Mesaj.Show(this,
                "Aktarılacak zemin tabakası yok. Önce 'BrireVio' sekmesinde bir sondaj ve tabakalarını giriniz.",
                "Zemin aktarımı", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }

        // The layers are transferred and the result described first. A groundwater warning from
        // `YassUyarisi` is appended only when it is non-empty, and the site and report identity
        // are copied into the shoring project before the combined message is shown.
        var sonuc = _shoringWorkspace.ZeminAktar(ShoringBridge.BuildSoilTransfer(borehole.Layers));
        var mesaj = ShoringBridge.DescribeTransfer(sonuc);
        var yass = ShoringBridge.YassUyarisi(_shoringWorkspace.Proje, YeraltiSuyu.Durum(_project, borehole));
        if (!string.IsNullOrEmpty(yass)) mesaj += "\n\n" + yass;
        ShoringBridge.KimligiAktar(_shoringWorkspace.Proje, _project.Site, _project.Report.General);
        Mesaj.Show(this, mesaj, "Zemin aktarımı", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    private void CaptureShoringProject()
    {
        if (_shoringWorkspace == null) return;
        // Stores the module's serialized project; a throwing serializer leaves the previous JSON
        // in place and only warns.
        try { _project.ShoringModuleJson = ShoringBridge.SaveProject(_shoringWorkspace.Proje); }
        catch (Exception exception) { KayitHazirlanamadi("İksa", "İksa verisi", exception); }
    }

    // ==================== ŞEV (RENVEFEN) ====================

    private void InitializeSlopeModule()
    {
        _slopeWorkspace?.Dispose();
        _slopeWorkspace = null;
        tabSlope.Controls.Clear();

        RenvefenModulControl modul;
        try
        {
            // Construction and data loading are in separate try blocks, so unreadable slope data
            // still leaves a working empty module instead of an error label.
            modul = new RenvefenModulControl { Dock = DockStyle.Fill };
        }
        catch (Exception exception)
        {
            tabSlope.Controls.Add(ModulHataEtiketi("Şev Stabilitesi", exception));
            return;
        }

        if (!string.IsNullOrWhiteSpace(_project.SlopeModuleJson))
        {
            try
            {
                // Loads the saved JSON directly into the module's section state; reported error
                // text only warns. `DurumYuklendi` still runs in that case, but not when loading
                // throws.
                SlopeBridge.ProjeyiYukle(_project.SlopeModuleJson, modul.Kesit.Durum, out var hata);
                if (!string.IsNullOrEmpty(hata))
                    KayitOkunamadi("Şev Stabilitesi", "şev verisi", new InvalidDataException(hata));
                modul.Kesit.DurumYuklendi();
            }
            catch (Exception exception)
            {
                KayitOkunamadi("Şev Stabilitesi", "şev verisi", exception);
            }
        }

        modul.Kesit.ZeminAktarimIsteniyor = TransferSoilsToSlope;
        _slopeWorkspace = modul;
        tabSlope.Controls.Add(modul);
    }

    private void CaptureSlopeProject()
    {
        if (_slopeWorkspace == null) return;
        try
        {
            // Falls back to "Renvefen" as the saved project name when the site has no project
            // name.
            var ad = string.IsNullOrWhiteSpace(_project.Site?.ProjectName) ? "Renvefen" : _project.Site!.ProjectName;
            _project.SlopeModuleJson = SlopeBridge.ProjeyiKaydet(_slopeWorkspace.Kesit.Durum, ad);
        }
        catch (Exception exception) { KayitHazirlanamadi("Şev Stabilitesi", "Şev verisi", exception); }
    }

    // ==================== SİSMİK (ZEMİN DİNAMİĞİ) ====================

    private void InitializeSismikModule()
    {
        _sismikModul?.Dispose();
        _sismikModul = null;
        tabDynamics.Controls.Clear();

        try
        {
            // The seismic module is a form built in embedded mode, with `BuildSismikTransfer` as
            // its source of soil data.
            _sismikModul = GarbeRia.MainForm.GomuluOlarakOlustur(BuildSismikTransfer);
        }
        catch (Exception exception)
        {
            tabDynamics.Controls.Add(ModulHataEtiketi("Zemin Dinamiği", exception));
            return;
        }

        // Clearing `TopLevel` and removing the border and control box lets the form sit inside the
        // tab as a child control; `Show()` at the end is still needed to make it visible.
        _sismikModul.TopLevel = false;
        _sismikModul.FormBorderStyle = FormBorderStyle.None;
        _sismikModul.Dock = DockStyle.Fill;
        _sismikModul.ControlBox = false;
        _sismikModul.ShowInTaskbar = false;
        try
        {
            // A read failure only warns; the module stays in the tab with whatever state it has.
            _sismikModul.ProjeyiMetindenOku(_project.SismikModuleJson);
        }
        catch (Exception exception)
        {
            KayitOkunamadi("Zemin Dinamiği", "sismik analiz verisi", exception);
        }

        _sismikModul.ModulDegisti += (_, _) => ModulKirlendi();
        tabDynamics.Controls.Add(_sismikModul);
        _sismikModul.Show();
    }

    private GarbeRia.DisZeminProfili BuildSismikTransfer()
    {
        // Captured first so the profile reflects current screen edits.
        CaptureScreenToProject();
        var borehole = _currentBorehole ?? _project.Boreholes.FirstOrDefault();
        // Without a borehole the groundwater state becomes (false, 0), and an empty layer list and
        // empty name are passed below.
        var (temasVar, su) = borehole == null ? (false, 0m) : YeraltiSuyu.Durum(_project, borehole);
        // Passes the negated contact flag, the water value, the foundation depth from the numeric
        // input and the borehole name alongside layers and the Vs profile.
        return SismikBridge.ZeminProfiliKur(
            borehole?.Layers ?? new List<SoilLayer>(), _project.Soil.VsProfile,
            !temasVar, su, nudSoilFoundationDepth.Value, borehole?.Name ?? string.Empty);
    }

    private void CaptureSismikProject()
    {
        if (_sismikModul == null) return;
        try { _project.SismikModuleJson = _sismikModul.ProjeyiMetneYaz(); }
        catch (Exception exception) { KayitHazirlanamadi("Zemin Dinamiği", "Sismik analiz verisi", exception); }
    }

    // ==================== VERİ RAPORU ====================

    private VeriRaporuDisVeri? BuildVeriRaporuTransfer()
    {
        CaptureScreenToProject();
        // A project without boreholes yields null, giving the report module nothing to import.
        if (_project.Boreholes.Count == 0) return null;
        // The module's own project identity and existing boreholes are kept where GR has no value.
        var mevcut = _veriRaporuModul?.DisVeriIhracEt();
        // When the report module is not built, `mevcut` is null and the `!` operators only silence
        // nullable warnings, so null identity and authors are passed. Any notes produced are
        // joined into the status bar.
        var veri = VeriRaporuBridge.VeriKur(_project, mevcut?.Kunye!, mevcut?.Muellifler!, KaynakDamgasi(), out var notlar, mevcut);
        if (notlar.Count > 0) statusProject.Text = string.Join(" · ", notlar);
        return veri;
    }

    private void CaptureVeriRaporuProject()
    {
        if (_veriRaporuModul == null) return;
        try { _project.VeriRaporuModuleJson = _veriRaporuModul.ProjeyiMetneYaz(); }
        catch (Exception exception) { KayitHazirlanamadi("Veri Raporu", "Veri raporu verisi", exception); }
    }

    /// <summary>Veri › Veri Raporundan Aktar: the filled fields of the report module go into the main project.</summary>
    private void mnuVeriRaporundanAktar_Click(object? sender, EventArgs e)
    {
        ModuluKur(tabVeriRaporu);
        if (_veriRaporuModul == null) return;
        // The screen and every built module are captured first, because the project is shown again.
        CaptureScreenToProject();
        CaptureSismikProject(); CaptureSlopeProject(); CaptureImprovementProject(); CapturePileProject();
        CaptureVeriRaporuProject(); CaptureGarnerexProject(); CaptureCptProject(); CaptureShoringProject();
        // Writes the report module's exported fields into `_project`. The project is then reloaded
        // to the screen so the imported values appear, marked modified, and the returned notes are
        // shown line by line.
        var notlar = VeriRaporuBridge.BrireVioaYaz(_project, _veriRaporuModul.DisVeriIhracEt());
        LoadProjectToScreen(_project, _currentFilePath);
        _dirty = true;
        UpdateWindowTitle();
        QuadeLin.Ortak.Mesaj.Show(this, string.Join(Environment.NewLine, notlar), "Veri Raporundan Aktar", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    // ==================== SIZMA (GARNEREX) ====================

    private void InitializeGarnerexModule()
    {
        _garnerexModul?.Dispose();
        _garnerexModul = null;
        tabSizma.Controls.Clear();

        try
        {
            // The bridge gives the seepage module three callbacks: listing sources, collecting
            // input data for a selection, and returning results to that source.
            _garnerexModul = QuadeLin.Garnerex.Ui.MainForm.GomuluOlarakOlustur(new GarnerexAnaProgramKoprusu
            {
                KaynaklariListele = SizmaKaynaklari,
                VeriTopla = SizmaVerisiTopla,
                GeriAktar = SizmaGeriAktar,
            });
        }
        catch (Exception exception)
        {
            tabSizma.Controls.Add(ModulHataEtiketi("Sızma", exception));
            return;
        }

        _garnerexModul.TopLevel = false;
        _garnerexModul.FormBorderStyle = FormBorderStyle.None;
        _garnerexModul.Dock = DockStyle.Fill;
        _garnerexModul.ControlBox = false;
        _garnerexModul.ShowInTaskbar = false;
        try
        {
            _garnerexModul.ProjeyiMetindenOku(_project.GroundwaterModuleJson);
        }
        catch (Exception exception)
        {
            KayitOkunamadi("Sızma", "sızma verisi", exception);
        }

        _garnerexModul.ModulDegisti += (_, _) => ModulKirlendi();
        tabSizma.Controls.Add(_garnerexModul);
        _garnerexModul.Show();
    }

    /// <summary>Sızma modülüne sunulan kaynaklar: GR projesi, İksa cepheleri, şev kesiti ve dayanma duvarları.</summary>
    private List<GarnerexKaynakModulu> SizmaKaynaklari()
    {
        // The main project is always the first source, with a single item at index 0 named after
        // the project.
        var liste = new List<GarnerexKaynakModulu>
        {
            new()
            {
                Kod = GarnerexKaynakModulKodu.BrireVio,
                Gruplar = GarnerexGrup.Varsayilan(GarnerexKaynakModulKodu.BrireVio),
                Ogeler = { new GarnerexKaynakOgesi { Indeks = 0, Ad = _project.Site?.ProjectName ?? string.Empty, Ozet = GarnerexBridge.GrOzeti(_project) } }
            }
        };

        // Prefers the live shoring project; otherwise it parses the saved JSON and ignores its
        // error text. No JSON means no shoring source.
        var iksa = _shoringWorkspace?.Proje ?? (string.IsNullOrWhiteSpace(_project.ShoringModuleJson) ? null : ShoringBridge.LoadProject(_project.ShoringModuleJson, out _));
        if (iksa != null)
        {
            var m = new GarnerexKaynakModulu { Kod = GarnerexKaynakModulKodu.Iksa, Gruplar = GarnerexGrup.Varsayilan(GarnerexKaynakModulKodu.Iksa) };
            for (int i = 0; i < iksa.Sections.Count; i++)
                m.Ogeler.Add(new GarnerexKaynakOgesi { Indeks = i, Ad = iksa.Sections[i].Name, Ozet = GarnerexBridge.IksaOzeti(iksa, i) });
            liste.Add(m);
        }

        // The slope source is offered only while the slope module is built; saved slope JSON alone
        // is not enough.
        if (_slopeWorkspace != null)
        {
            liste.Add(new GarnerexKaynakModulu
            {
                Kod = GarnerexKaynakModulKodu.Renvefen,
                Gruplar = GarnerexGrup.Varsayilan(GarnerexKaynakModulKodu.Renvefen),
                Ogeler = { new GarnerexKaynakOgesi { Indeks = 0, Ad = GarnerexKaynakModulKodu.Ad(GarnerexKaynakModulKodu.Renvefen), Ozet = GarnerexBridge.RenvefenOzeti(_slopeWorkspace.Kesit.Durum) } }
            });
        }

        var duvarlar = _project.RetainingStructures?.Alternatives;
        // Retaining walls are offered only when at least one alternative exists, with one item per
        // alternative indexed by position.
        if (duvarlar is { Count: > 0 })
        {
            var m = new GarnerexKaynakModulu { Kod = GarnerexKaynakModulKodu.Dayanma, Gruplar = GarnerexGrup.Varsayilan(GarnerexKaynakModulKodu.Dayanma) };
            for (int i = 0; i < duvarlar.Count; i++)
                m.Ogeler.Add(new GarnerexKaynakOgesi { Indeks = i, Ad = duvarlar[i].Name, Ozet = GarnerexBridge.DayanmaOzeti(duvarlar[i]) });
            liste.Add(m);
        }
        return liste;
    }

    /// <summary>Seçilen kaynaktan sızma modülünün dış verisini kurar; kesit yoksa GR verisi yalın gider.</summary>
    private GarnerexDisVeri? SizmaVerisiTopla(GarnerexKaynakSecimi secim)
    {
        CaptureScreenToProject();
        var notlar = new List<string>();
        var arazi = new List<(double, double)>();
        var freatik = new List<(double, double)>();
        GarnerexDisIksa? iksa = null;
        GarnerexDisKesit? kesit = null;

        // An out-of-range item index leaves `iksa` or `kesit` null, so the data falls back to
        // plain main-project data.
        if (secim.Modul == GarnerexKaynakModulKodu.Iksa)
        {
            var proje = _shoringWorkspace?.Proje ?? ShoringBridge.LoadProject(_project.ShoringModuleJson, out _);
            if (secim.OgeIndeksi >= 0 && secim.OgeIndeksi < proje.Sections.Count)
                iksa = GarnerexBridge.IksaCephesi(proje, secim.OgeIndeksi, secim, notlar);
        }
        else if (secim.Modul == GarnerexKaynakModulKodu.Renvefen && _slopeWorkspace != null)
        {
            var durum = _slopeWorkspace.Kesit.Durum;
            kesit = GarnerexBridge.RenvefenKesiti(durum, secim.OgeAdi, secim, notlar);
            // Ground surface and water line points are copied as (X, Y) pairs only when the slope
            // state can build them.
            var zemin = durum.BuildGroundSurface();
            if (zemin != null) arazi.AddRange(zemin.Points.Select(p => (p.X, p.Y)));
            var su = durum.BuildWaterLevel();
            if (su != null) freatik.AddRange(su.Points.Select(p => (p.X, p.Y)));
        }
        else if (secim.Modul == GarnerexKaynakModulKodu.Dayanma)
        {
            var data = _project.RetainingStructures;
            if (data != null && secim.OgeIndeksi >= 0 && secim.OgeIndeksi < data.Alternatives.Count)
                kesit = GarnerexBridge.DayanmaKesiti(data.Alternatives[secim.OgeIndeksi], data.Settings, secim, notlar);
        }

        // `iksa!` only silences a warning, so null is passed when no shoring elevation was built.
        // `Kesit` is replaced only when a section was built, and the notes collected above are
        // appended to the module's notes.
        var veri = GarnerexBridge.VeriKur(_project, arazi, freatik, iksa!, KaynakDamgasi());
        veri.KaynakModul = secim.Modul;
        if (kesit != null) veri.Kesit = kesit;
        veri.KabukNotlari.AddRange(notlar);
        return veri;
    }

    /// <summary>Sızma sonucunu kaynağına geri verir: İksa cephesine su seviyeleri ve u(z) profili,
    /// Şev kesitine freatik çizgi (su çizgisi) ve u alanı (kullanımı Şev'de seçilir).</summary>
    private void SizmaGeriAktar(GarnerexKaynakSecimi secim)
    {
        // Only shoring and slope selections are handled; any other source returns without action.
        if (secim.Modul == GarnerexKaynakModulKodu.Iksa)
            SizmadanIksayaAktar();
        else if (secim.Modul == GarnerexKaynakModulKodu.Renvefen)
        {
            ModuluHazirla(tabSlope);
            // If the slope module is still unavailable after `ModuluHazirla`, nothing can be
            // applied.
            if (_slopeWorkspace is null) return;
            var c = SizmaCiktisi();
            var kesit = _slopeWorkspace.Kesit;
            var arazi = kesit.Durum.BuildGroundSurface()?.Points.Select(p => (p.X, p.Y)).ToList() ?? new List<(double, double)>();
            var su = GarnerexBridge.RenvefenSuCizgisi(c, arazi, out var notlar);
            // The water line and the u field are applied only when `RenvefenSuCizgisi` returns a
            // line; the notes are shown in either case.
            if (su != null)
            {
                kesit.SuCizgisiniDistanAl(su, "Sızma → Şev");
                kesit.SizmaUAlaniniAl(RenvefenUAlani(c), false);
            }
            QuadeLin.Ortak.Mesaj.Show(this, string.Join("\r\n\r\n", notlar), "Sızma → Şev", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }

    /// <summary>
    /// With no seepage module, null is passed to `CiktiCoz`.
    /// </summary>
    private QuadeLin.Garnerex.Kopru.GarnerexCikti? SizmaCiktisi() =>
        GarnerexBridge.CiktiCoz(_garnerexModul?.CiktiyiMetneYaz());

    private void CaptureGarnerexProject()
    {
        if (_garnerexModul == null) return;
        try { _project.GroundwaterModuleJson = _garnerexModul.ProjeyiMetneYaz(); }
        catch (Exception exception) { KayitHazirlanamadi("Sızma", "Sızma verisi", exception); }
    }

    /// <summary>Araçlar menüsüne "Sızma sonucunu İksa'ya aktar" öğesini ekler.</summary>
    private void SizmaMenusunuKur()
    {
        // The caption follows the current UI language. The `Degisti` handler re-selects the text
        // whenever the language changes, so the menu stays in step.
        var it = new ToolStripMenuItem(OrtakDil.Sec("Sızma sonucunu İksa'ya aktar", "Send seepage result to shoring"));
        it.Click += (_, _) => SizmadanIksayaAktar();
        ((ToolStripDropDownItem)mnuReportDrawing).DropDownItems.Add(it);
        OrtakDil.Degisti += () => it.Text = OrtakDil.Sec("Sızma sonucunu İksa'ya aktar", "Send seepage result to shoring");
    }

    // ==================== ANA SEKME ÇİZİMİ ====================

    private void AnaSekmeyiCiz(DrawItemEventArgs e)
    {
        // Draws the main tab with its fixed background and accent colours through the shared tab
        // painter.
        DrawEnvironmentTab(tabMain, e, Color.FromArgb(225, 232, 238), Color.FromArgb(39, 120, 181));
    }
}
