/*
 * Opens the modal result windows for the selected retaining wall and runs the global stability
 * search, either for one wall or as a batch over all walls. ShowOzet builds three side-by-side
 * loading-case columns, each a grid of check rows that carries a value text and a pass, fail or
 * unknown mark. Its global factor row is filled only when the wall's stored stability result
 * succeeded and its input stamp still matches the current wall and settings. RunGlobalStability
 * reuses such a matching result; otherwise it runs the solver behind a progress and cancel form
 * and stores the outcome on the wall. The batch path plans the work, asks whether to force
 * recalculation, runs the plan and shows a summary, while the single-wall windows first call
 * RefreshAll(true) and return when no wall is selected.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>
    /// Column j pairs results[j] with the j-th heading and the j==0 static choices below, so the
    /// results must come in the heading order; the loop stops at three or at results.Count,
    /// whichever is smaller.
    /// </summary>
    private void ShowOzet(RetainingWallAlternative wall, IReadOnlyList<RetainingAnalysisResult> results)
    {
        using var f = new Form { Text = wall.Name + " — Özet Kontroller", StartPosition = FormStartPosition.CenterParent, Size = new Size(1150, 380) };
        // Üç yükleme seçeneği yan yana
        var kolonlar = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, Padding = new Padding(8) };
        for (int i = 0; i < 3; i++) kolonlar.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
        var gs = wall.GlobalStability;
        // The stamp is recomputed from this wall and the settings on each call, so any input
        // feeding the stamp that has changed since the run hides the stored factor.
        bool gsGuncel = gs != null && gs.Success && gs.InputStamp == RetainingGlobalStability.InputStamp(wall, _data.Settings);
        // The global factor of a case comes from the current stability result only.
        double? ToptanGocmeGk(RetainingWallAlternative _, IReadOnlyList<RetainingAnalysisResult> __, RetainingGlobalStabilityResult? sonuc, bool guncel, int durum)
            => sonuc == null ? null : new ResultsDialogState { gs = sonuc, gsGuncel = guncel }.GlobalGuvenlik(durum);
        // Used only for the prompt text when no factor is shown: it picks a stale-result message
        // over the plain calculate message.
        bool gsEski = DayanmaGirdiDamgasi.ToptanGocmeEskimis(wall, _data.Settings);
        string[] basliklar = ["Düşey Yükleme — Depremsiz", "Yukarı Yönlü Deprem (1+kv)", "Aşağı Yönlü Deprem (1−kv)"];
        for (int j = 0; j < 3 && j < results.Count; j++)
        {
            var r = results[j];
            var grp = new GroupBox { Text = basliklar[j], Dock = DockStyle.Fill, Padding = new Padding(8) };
            var tablo = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 5 };

            // Appends one row of three labels, because the table fills cells left to right; a null
            // ok gives a gray dash, true a green check and false a red cross.
            void Satir(string ad, string deger, bool? ok)
            {
                tablo.Controls.Add(new Label { Text = ad, AutoSize = true, Margin = new Padding(2, 6, 2, 2) });
                tablo.Controls.Add(new Label
                {
                    Text = deger,
                    AutoSize = true,
                    Margin = new Padding(2, 6, 2, 2),
                    Font = new Font("Segoe UI", 9f, FontStyle.Bold),
                });
                tablo.Controls.Add(new Label
                {
                    Text = ok is null ? "—" : ok.Value ? "✓" : "✗",
                    AutoSize = true,
                    Margin = new Padding(2, 4, 2, 2),
                    Font = new Font("Segoe UI", 11f, FontStyle.Bold),
                    ForeColor = ok is null ? Color.Gray : ok.Value ? Color.FromArgb(0, 140, 60) : Color.FromArgb(200, 30, 30),
                });
            }

            tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 52f));
            tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36f));
            tablo.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 12f));
            // The no-earthquake case uses the static overturning limit, and both seismic cases
            // share the other one.
            double gammaR = j == 0 ? _data.Settings.GammaRDevStatic : _data.Settings.GammaRDev;
            // A stopped calculation adds a failing row first, and the ordinary rows are still
            // added after it.
            if (r.Durdu)
                Satir("HESAP DURDU", r.CuEksik ? "cu = 0 — cu'yu kontrol edin" : "katsayı tanımsız — bilançoya bakın", false);
            Satir("Devrilme güvenliği", $"{r.OverturningRatio:0.000} ≥ {gammaR:0.000}", r.OverturningRatio >= gammaR);
            // The text compares resistance with demand, but the mark comes from SlidingRatio.
            Satir("Kayma güvenliği", $"{r.SlidingResistance:0.000} ≥ {r.HorizontalDemand:0.000}", r.SlidingRatio >= 1);
            double? gk = ToptanGocmeGk(wall, results, gs, gsGuncel, j);
            // The limit never drops below a floor of 1.5 for the static case and 1.1 for the
            // seismic cases: a static setting of 1.3 still gives 1.5, while 1.6 gives 1.6.
            double gkSiniri = j == 0 ? Math.Max(1.5, _data.Settings.GlobalFsStatic) : Math.Max(1.1, _data.Settings.GlobalFsSeismic);
            // With no factor available the row shows a prompt and a null mark instead of a
            // failure.
            Satir("Toptan göçme güvenliği",
                gk.HasValue ? $"{gk:0.000} ≥ {gkSiniri:0.000}"
                    : gsEski ? OrtakDil.Metin("ESKİMİŞ — TOPTAN GÖÇME ile yeniden hesapla") : "TOPTAN GÖÇME ile hesapla",
                gk.HasValue ? gk >= gkSiniri : null);
            // Passes only when utilization is at most 1 and QMax is below 9000, so a QMax of 9000
            // fails even at low utilization.
            Satir("Maks. zemin gerilmesi", $"{r.BearingDesignResistance:0.000} ≥ {r.QMax:0.000}", r.BearingUtilization <= 1 && r.QMax < 9000);
            // The tolerance lets a minimum stress such as -0.0000005 count as zero.
            Satir("Min. zemin gerilmesi", $"{r.QMin:0.000} ≥ 0,000", r.QMin >= -1e-6);
            if (wall.WallType == RetainingWallType.Stone)
            {
                // A ratio above 900 is shown as a dash with a null mark, not as a pass.
                Satir("Taş derz kayması",
                    r.JointShearRatio > 900 ? "—" : $"{r.JointShearRatio:0.000} ≥ 1,000  (z={r.JointShearDepth:0.0} m)",
                    r.JointShearRatio > 900 ? null : r.JointShearRatio >= 1);
            }
            if (wall.WallType == RetainingWallType.Stone)
            {
                var tas = r.TasEzilme;
                // Added only when crushing data exists with a finite level; the mark fails
                // whenever eccentricity governs, whatever the printed ratio is.
                if (tas != null && double.IsFinite(tas.EksantrisiteKotuM))
                    Satir("Derz eksantrisitesi",
                        $"|e|/sınır {tas.EksantrisiteOrani:0.000} ≤ 1,000  (z={tas.EksantrisiteKotuM:0.0} m)",
                        !tas.EksantrisiteYonetir);
            }
            if (wall.WallType == RetainingWallType.Gabion)
            {
                // Same 900 cutoff as the stone joint row: above it the row shows a dash with no
                // verdict.
                Satir("Sıra arayüzü kayması",
                    r.GabionKaymaOrani > 900 ? "—" : $"{r.GabionKaymaOrani:0.000} ≥ 1,000",
                    r.GabionKaymaOrani > 900 ? null : r.GabionKaymaOrani >= 1);
                Satir("Sıra arayüzü devrilmesi",
                    r.GabionDevrilmeOrani > 900 ? "—" : $"{r.GabionDevrilmeOrani:0.000} ≥ 1,000",
                    r.GabionDevrilmeOrani > 900 ? null : r.GabionDevrilmeOrani >= 1);
            }
            grp.Controls.Add(tablo);
            // Places the group in column j of the single row.
            kolonlar.Controls.Add(grp, j, 0);
        }
        // The Fill panel is added before the bottom-docked footer and button bar, so those take
        // their strips and the columns fill what remains.
        f.Controls.Add(kolonlar);
        // Global stabilite satırı
        if (gsGuncel)
        {
            // gs is non-null here because gsGuncel requires it; when TbdyFs is finite it is
            // labelled as the governing solver or as circular information, depending on
            // TbdyYonetir.
            var text = OrtakDil.K("Toptan göçme GK yöntemi: {0}", gs!.YonetenYontem) +
                       (double.IsFinite(gs.TbdyFs)
                           ? (gs.TbdyYonetir ? OrtakDil.K("   ·   TBDY 16.30 (yöneten çözücü): {0:0.000}", gs.TbdyFs) : OrtakDil.K("   ·   TBDY 16.30 (dairesel, bilgi): {0:0.000}", gs.TbdyFs))
                           : "");
            var arama = RetainingGlobalStability.AramaOzeti(gs);
            if (arama is { Length: > 0 }) text += "   ·   " + arama;
            // Touching the model boundary adds a warning line, which is why the label below grows
            // from 24 to 44 pixels and turns red and bold.
            if (gs.ModelSinirinaDegiyor)
            {
                text += Environment.NewLine + "⚠ " + Renvefen.Core.ModelSiniri.Uyari + " (" + gs.ModelSiniriYeri + ")";
            }
            f.Controls.Add(new Label
            {
                Text = text,
                Dock = DockStyle.Bottom,
                Height = gs.ModelSinirinaDegiyor ? 44 : 24,
                Padding = new Padding(10, 4, 10, 0),
                ForeColor = gs.ModelSinirinaDegiyor ? Color.FromArgb(200, 30, 30) : Color.DimGray,
                Font = new Font("Segoe UI", 9f, gs.ModelSinirinaDegiyor ? FontStyle.Bold : FontStyle.Regular),
            });
        }

        var bar = new Panel { Dock = DockStyle.Bottom, Height = 46, Padding = new Padding(8) };
        var btn = new Button { Text = "Kapat", Dock = DockStyle.Right, Width = 110 };
        btn.Click += (_, _) => f.Close();
        var btnDetay = new Button { Text = "Ayrıntılı Tablo", Dock = DockStyle.Right, Width = 140 };
        // Passes the same results list that this summary shows.
        btnDetay.Click += (_, _) => ShowResults(wall.Name, results);
        var btnB = new Button { Text = "Bilanço", Dock = DockStyle.Right, Width = 120 };
        btnB.Click += (_, _) => ShowBilanco();
        bar.Controls.Add(btn);
        bar.Controls.Add(btnDetay);
        bar.Controls.Add(btnB);
        f.Controls.Add(bar);
        // The using declaration disposes the form when ShowDialog returns and the method exits.
        f.ShowDialog(this);
    }

    // ── Global stabilite (TBDY 16.13 göç düzlemi araması) ───────────────────
    private void RunGlobalStability()
    {
        RefreshAll(true);
        if (_wall == null) return;
        // Aynı ayarlarla sonuç zaten varsa tekrar koşma, doğrudan göster
        // (kullanıcı isteği: "zaten GK sonucu varsa grafiğe anında geçsin").
        var prior = _wall.GlobalStability;
        // A successful result whose stamp still matches goes straight to the detail window without
        // rerunning the search.
        if (prior != null && prior.Success
            && prior.InputStamp == RetainingGlobalStability.InputStamp(_wall, _data.Settings))
        {
            using var priorForm = new RetainingGocmeDetayForm(_wall, _data.Settings, prior);
            priorForm.ShowDialog(this);
            return;
        }
        // Re-enabled in finally, so the button comes back after cancellation, failure or an
        // exception.
        _btnGlobal.Enabled = false;
        try
        {
            // İlerleme + İptal formu.
            var wall = _wall;
            var ayar = _data.Settings;
            var result = RetainingToptanIlerlemeForm.Calistir(
                this, $"{wall.Name} — {OrtakDil.Metin("Toptan Göçme (TBDY 16.13)")}",
                (iptal, ilerleme) => RetainingGlobalStability.Run(wall, ayar, null, iptal, ilerleme),
                out var iptalEdildi);
            // Nothing is written on cancel or on a null result, so the wall keeps its earlier
            // stability result.
            if (iptalEdildi || result is null)
            {
                Mesaj.Show(this, OrtakDil.Metin("Toptan göçme analizi iptal edildi; önceki sonuç değiştirilmedi."),
                    $"{wall.Name} — Toptan Göçme (TBDY 16.13)");
                return;
            }
            // A failed result is stored too and replaces any earlier success; the section is
            // repainted either way.
            _wall.GlobalStability = result;
            _section.Invalidate();
            if (result.Success)
            {
                using var detayForm = new RetainingGocmeDetayForm(_wall, _data.Settings, result);
                detayForm.ShowDialog(this);
            }
            else
            {
                var msg = "Analiz başarısız:\n" + result.Message;
                if (result.Diagnostics.Count > 0)
                    msg += "\n\nNotlar:\n" + string.Join("\n", result.Diagnostics.Take(12));
                Mesaj.Show(this, msg, _wall.Name + " — Toptan Göçme (TBDY 16.13)");
            }
        }
        finally { _btnGlobal.Enabled = true; }
    }

    // ── Tüm duvarlarda toplu toptan göçme ───────────────────────────────────
    private void TumDuvarlardaToptanGocme()
    {
        RefreshAll(true);
        var duvarlar = _data.Alternatives.ToList();
        if (duvarlar.Count == 0)
        {
            Mesaj.Show(this, "Hesaplanacak duvar yok.", "Tüm duvarlarda toptan göçme");
            return;
        }
        var ayar = _data.Settings;
        // This unforced plan only supplies the count of walls the start dialog reports as skipped.
        var planGuncel = RetainingTopluToptanGocme.Planla(duvarlar, ayar, false);
        bool zorla;
        RetainingTopluToptanGocme.Plan plan;
        IReadOnlyList<RetainingTopluToptanSonucu>? sonuclar;
        using (var baslat = new RetainingTopluToptanBaslatForm(duvarlar.Count, planGuncel.Atlanan.Count, RetainingTopluToptanGocme.ParalelDerece))
        {
            if (baslat.ShowDialog(this) != DialogResult.OK) return;
            zorla = baslat.Zorla;
        }
        // Rebuilt with the force flag chosen in the dialog; this plan is the one that runs.
        plan = RetainingTopluToptanGocme.Planla(duvarlar, ayar, zorla);
        if (!TopluToptanGocmeKos(plan, "Tüm duvarlarda toptan göçme", out sonuclar)) return;
        if (sonuclar == null) return;
        OzetiGoster(sonuclar, ayar);
    }

    private bool TopluToptanGocmeKos(RetainingTopluToptanGocme.Plan plan, string baslik,
        out IReadOnlyList<RetainingTopluToptanSonucu>? sonuclar)
    {
        sonuclar = null;
        var ayar = _data.Settings;
        // With nothing to calculate, Kos runs directly, with no progress form and no button
        // locking.
        if (plan.Hesaplanacak.Count == 0)
        {
            sonuclar = RetainingTopluToptanGocme.Kos(plan, ayar);
            return true;
        }
        _btnGlobal.Enabled = false;
        _btnGlobalTumu.Enabled = false;
        try
        {
            sonuclar = RetainingToptanIlerlemeForm.Calistir(
                this, OrtakDil.Metin(baslik) + " — " + OrtakDil.Metin("Toptan Göçme (TBDY 16.13)"),
                (iptal, ilerleme) => RetainingTopluToptanGocme.KosAyardan(plan, ayar, iptal, ilerleme),
                out var iptalEdildi, "");
            // A null list returns false, so the caller shows no summary.
            if (sonuclar == null) return false;
            // The data is marked dirty only when at least one wall was actually calculated.
            if (sonuclar.Any(x => x.Durum == RetainingTopluToptanDurum.Hesaplandi))
                Dirty();
            return true;
        }
        catch (Exception ex)
        {
            Mesaj.Show(this, "Toplu toptan göçme koşulamadı.\n\n" + ex.Message,
                OrtakDil.Metin(baslik), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
        finally
        {
            // These run on every exit, including after the catch has reported an exception.
            _btnGlobal.Enabled = true;
            _btnGlobalTumu.Enabled = true;
            _section.Invalidate();
            RefreshAll(true);
        }
    }

    private void OzetiGoster(IReadOnlyList<RetainingTopluToptanSonucu> sonuclar, RetainingModuleSettings ayar)
    {
        var ozet = RetainingTopluToptanGocme.Ozet(sonuclar, ayar);
        var iptal = sonuclar.Count(x => x.Durum == RetainingTopluToptanDurum.Iptal);
        // The failing count takes only summary rows whose Sagliyor is false; null entries are not
        // counted.
        var durum = OrtakDil.K("{0} duvar: {1} hesaplandı, {2} güncel (atlandı), {3} iptal, {4} sağlamıyor.",
            sonuclar.Count, sonuclar.Count(x => x.Durum == RetainingTopluToptanDurum.Hesaplandi),
            sonuclar.Count(x => x.Durum == RetainingTopluToptanDurum.Atlandi),
            iptal, ozet.Count(x => x.Sagliyor == false));
        using var f = new RetainingToptanOzetForm(ozet,
            RetainingTopluToptanGocme.OzetBasliklari(), RetainingTopluToptanGocme.OzetMetni(ozet), durum);
        f.ShowDialog(this);
    }

    private void ShowGrafikler()
    {
        RefreshAll(true);
        if (_wall == null) return;
        // Runs a fresh analysis of all cases for the chart window instead of reusing earlier
        // results.
        var results = RetainingAnalysisService.AnalyzeAll(_wall, _data.Settings, true);
        using var f = new RetainingGrafikForm(_wall, _data.Settings, results);
        f.ShowDialog(this);
    }

    // ── Betonarme ayrı pencere ve ayrıntılı tasarım ──
    private void ShowBetonarme()
    {
        RefreshAll(true);
        if (_wall == null) return;
        // The wait cursor is restored in finally even if the design throws.
        Cursor = Cursors.WaitCursor;
        try
        {
            var sonuc = RetainingRcDesign.Hesapla(_wall, _data.Settings);
            if (!sonuc.Basarili)
            {
                Mesaj.Show(this, sonuc.Mesaj, _wall.Name + " — Betonarme Tasarım"); return;
            }
            RcDetaySonucu? detay = null;
            // The detailed design is optional: any exception leaves detay null and the window
            // still opens with the main design.
            try { detay = RetainingRcDetay.Hesapla(_wall, _data.Settings); } catch { detay = null; }
            using var f = new RetainingBetonarmeForm(_wall, _data.Settings, sonuc, detay);
            f.ShowDialog(this);
            // Data is marked dirty and refreshed only when the window reports changed
            // reinforcement.
            if (f.DonatiDegisti) { Dirty(); RefreshAll(true); }
        }
        finally { Cursor = Cursors.Default; }
    }

    private void ShowBetonarmeDetay()
    {
        RefreshAll(true);
        if (_wall == null) return;
        Cursor = Cursors.WaitCursor;
        try
        {
            // Exceptions from the detailed design are not caught here; the cursor is reset in
            // finally and the exception propagates.
            var sonuc = RetainingRcDetay.Hesapla(_wall, _data.Settings);
            if (!sonuc.Basarili)
            {
                Mesaj.Show(this, sonuc.Mesaj, _wall.Name + " — Ayrıntılı Betonarme"); return;
            }
            using var f = new RetainingRcDetayForm(_wall, sonuc, _data.Settings);
            f.ShowDialog(this);
            if (f.DonatiDegisti) { Dirty(); RefreshAll(true); }
        }
        finally { Cursor = Cursors.Default; }
    }
}
