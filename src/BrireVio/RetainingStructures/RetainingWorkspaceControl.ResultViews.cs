/*
 * Builds the modal result windows of the retaining-wall workspace: reinforced-soil internal
 * stability, Newmark sliding displacement, weak sublayer punching, a comparison matrix over all
 * wall alternatives and a per-wall table of load cases. Most Show methods follow the same path.
 * They refresh or commit the inputs, run a calculation for the current `_wall` or for every
 * alternative, and then stack a bold status label, a notes box, a drawing and a read-only grid in
 * a form opened with ShowDialog. The calculations read `_data.Settings`. The all-walls matrix also
 * writes a pass/fail status per wall into `_cephe` before its window opens. Rows or text turn red
 * where a ratio exceeds 1.0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using QuadeLin.Cizim;
using System.Drawing.Drawing2D;
namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    #region State management
        /// <summary>
        /// Returns silently when no wall is selected. For any wall type other than ReinforcedSoil
        /// it shows a message instead of the window. The window has a status label and notes at the
        /// top. Below them, a horizontal split puts the geometry drawing and a two-tab chart
        /// control side by side in the upper half and the per-layer table in the lower half.
        /// </summary>
        private void ShowMseIc()
    {
        // RefreshAll(true) runs before the null check, so both the check and the calculation see
        // whatever state it leaves in `_wall` and `_data`.
        RefreshAll(true);
        if (_wall is null) return;
        if (_wall.WallType != RetainingWallType.ReinforcedSoil)
        {
            Mesaj.Show(this, "Bu kontrol yalnız TOPRAKARME duvarda çalışır."); return;
        }
        var sonuc = RetainingMseIc.Hesapla(_wall, _data.Settings);
        using var form = new Form
        {
            Text = _wall.Name + " — " + OrtakDil.Sec("Toprakarme İç Stabilitesi (kopma / sıyrılma)", "Reinforced Soil Internal Stability (rupture / pullout)"),
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(1380, 900),
            Font = new Font("Segoe UI", 9F),
        };
        // Only a successful result can turn the label red, and either the worst rupture ratio or
        // the worst pullout ratio above 1.0 is enough. For example, EnKritikKopma 1.05 with
        // Basarili true gives a red label, while the same ratio with Basarili false stays dark.
        bool kritik = sonuc.Basarili && (sonuc.EnKritikKopma > 1.0 || sonuc.EnKritikSiyrilma > 1.0);
        var lblMesaj = new Label
        {
            Dock = DockStyle.Top,
            Height = 60,
            Padding = new Padding(10, 8, 10, 4),
            Font = new Font("Segoe UI", 10F, FontStyle.Bold),
            ForeColor = kritik ? Color.FromArgb(186, 52, 42) : Color.FromArgb(27, 43, 64),
            Text = sonuc.Mesaj,
        };
        var grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        // Only the unit text in the force column headers changes with the reinforcement type. The
        // numbers are written exactly as the calculation returns them.
        string kuvvetBirimi = _wall.MseDonatiTipi == RetainingMseDonati.Geosentetik ? "t/m" : "t";
        foreach (var c in new[] { "Sıra", "z (m)", "σv (t/m²)", "K/Ka", "σh (t/m²)",
            $"Tmax ({kuvvetBirimi})", $"Ta ({kuvvetBirimi})", "Tmax/Ta", "La (m)", "Le (m)", "f*",
            $"Pr ({kuvvetBirimi})", "sıyrılma" })
        {
            // Name and header text are the same string, so each column is addressed by its
            // displayed label.
            grid.Columns.Add(c, c);
        }
        foreach (var s in sonuc.Siralar)
        {
            // Rows.Add returns the index of the new row, which is used below to tint it. Every
            // value is formatted with the invariant culture, so decimals always use a point
            // whatever the UI culture is.
            int r = grid.Rows.Add(s.Sira,
                s.Z.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.SigmaV.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.KOran.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.SigmaH.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.Tmax.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.Ta.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.KopmaOrani.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.La.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.Le.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.FYildiz.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.Pr.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.SiyrilmaOrani.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
            // A row is tinted when either its rupture ratio or its pullout ratio exceeds 1.0. A
            // ratio of exactly 1.0 is not tinted.
            if (s.KopmaOrani > 1.0 || s.SiyrilmaOrani > 1.0)
                grid.Rows[r].DefaultCellStyle.BackColor = Color.FromArgb(255, 232, 230);
        }
        var notlar = new TextBox
        {
            Dock = DockStyle.Top,
            Height = 110,
            Multiline = true,
            ReadOnly = true,
            ScrollBars = ScrollBars.Vertical,
            Font = new Font("Segoe UI", 8.5F),
            Text = string.Join(Environment.NewLine + Environment.NewLine, sonuc.Notlar),
        };
        var cizim = new RetainingMseIcCizim { Dock = DockStyle.Fill };
        var bounds = RetainingGeometry.WallBounds(_wall);
        // The size passed to the drawing is the fourth item of WallBounds minus the third, floored
        // at 0.5 so it is never zero or negative. A difference of 6.0 passes 6.0, and 0.2 or below
        // passes 0.5. The same value goes to all three drawings.
        cizim.Goster(sonuc, _wall.MseStripLength, Math.Max(0.5, bounds.Item4 - bounds.Item3));

        var bolme = new SplitContainer
        {
            Dock = DockStyle.Fill,
            Orientation = Orientation.Horizontal,
            SplitterDistance = 330,
            Panel1MinSize = 160,
            Panel2MinSize = 120,
        };
        var gerilme = new RetainingMseSeritCizim { Dock = DockStyle.Fill };
        gerilme.Goster(sonuc, _wall.MseStripLength, Math.Max(0.5, bounds.Item4 - bounds.Item3));

        var grafikBolme = new SplitContainer
        {
            Dock = DockStyle.Fill,
            Orientation = Orientation.Vertical,
        };
        grafikBolme.Panel1.Controls.Add(cizim);
        var gerilmeSekme = new TabPage(OrtakDil.Sec("Gerilme · oranlar · T(x)", "Stress · ratios · T(x)"));
        var oranSekme = new TabPage(OrtakDil.Sec("K/Ka · mobilize sürtünme · boylar", "K/Ka · mobilised friction · lengths"));
        gerilmeSekme.Controls.Add(gerilme);
        var oranlar = new RetainingMseSeritCizim2 { Dock = DockStyle.Fill };
        oranlar.Goster(sonuc, _wall.MseStripLength, Math.Max(0.5, bounds.Item4 - bounds.Item3));
        oranSekme.Controls.Add(oranlar);
        // The TabControl is added without a variable and fetched back through Panel2.Controls[0].
        // That lookup depends on it being the only control in Panel2.
        grafikBolme.Panel2.Controls.Add(new TabControl
        {
            Dock = DockStyle.Fill,
        });
        var grafiklerSekme = (TabControl)grafikBolme.Panel2.Controls[0];
        grafiklerSekme.TabPages.Add(gerilmeSekme);
        grafiklerSekme.TabPages.Add(oranSekme);
        grafikBolme.SplitterDistance = 560;
        bolme.Panel1.Controls.Add(grafikBolme);
        bolme.Panel2.Controls.Add(grid);
        // Docking is laid out from the back of the z-order, so the label added last ends up
        // topmost and the notes sit under it. BringToFront on the Fill split makes it dock last,
        // so it takes only the space the two Top controls leave.
        form.Controls.Add(bolme);
        form.Controls.Add(notlar);
        form.Controls.Add(lblMesaj);
        bolme.BringToFront();
        // Runs once the form has its real size. It sets the horizontal splitter to about 66% of
        // the height and the vertical one to half the width, each clamped to its panel minimums.
        // For example, height 700 gives 462, within 160..580, and width 1360 gives 680, within
        // 120..1240. Any exception thrown while setting them is swallowed, which leaves the
        // earlier distances in place.
        form.Shown += (_, _) =>
        {
            try
            {
                bolme.SplitterDistance = Math.Max(bolme.Panel1MinSize,
                    Math.Min(bolme.Height - bolme.Panel2MinSize,
                             (int)(bolme.Height * 0.66)));
                grafikBolme.SplitterDistance = Math.Max(120,
                    Math.Min(grafikBolme.Width - 120,
                             (int)(grafikBolme.Width * 0.50)));
            }
            catch { }
        };
        form.ShowDialog(this);
    }
        /// <summary>
        /// Unlike the reinforced-soil window, this runs for any wall type. The third argument to
        /// Hesapla is true.
        /// </summary>
        private void ShowNewmark()
    {
        RefreshAll(true);
        if (_wall is null) return;
        var r = RetainingNewmark.Hesapla(_wall, _data.Settings, true);
        using var form = new Form
        {
            Text = _wall.Name + " — Newmark Ötelenme Kontrolü (TBDY 16.22 / Tablo 16.7)",
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(1000, 800),
            Font = new Font("Segoe UI", 9F),
        };
        // && binds tighter than ||, so this reads as (Basarili && KullanimOrani > 1) || RAykiri.
        // An r violation therefore turns the label red even when the calculation did not succeed.
        bool kritik = r.Basarili && r.KullanimOrani > 1.0 || r.RAykiri;
        var lblMesaj = new Label
        {
            Dock = DockStyle.Top, Height = 78, Padding = new Padding(10, 8, 10, 4),
            Font = new Font("Segoe UI", 10F, FontStyle.Bold),
            ForeColor = kritik ? Color.FromArgb(186, 52, 42) : Color.FromArgb(27, 43, 64),
            Text = r.Mesaj + Environment.NewLine +
                FormattableString.Invariant($"SDS = {_wall.Sds:0.###}   r = {_wall.R:0.##}   kmax = 0,40·SDS = {r.Kmax:0.000}   tasarım kh = {r.KhTasarim:0.000}   kc = {r.Kc:0.000}   kc/kmax = {r.Oran:0.000}"),
        };
        var grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        foreach (var c in new[] { "Büyüklük", "Değer", "Açıklama" }) grid.Columns.Add(c, c);
        // Local helper that appends a three-cell row. The order of the Sat calls below fixes the
        // row indices that the highlighting loop depends on.
        void Sat(string b, string d, string a) => grid.Rows.Add(b, d, a);
        Sat("kmax", r.Kmax.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture), "0,40·SDS — GERÇEK yer hareketi, r ile indirgenmez");
        Sat("kh (tasarım)", r.KhTasarim.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture), "TBDY 16.22: 0,40·SDS/r — kuvvet hesabında kullanılan");
        Sat("kc (tasarım)", r.Kc.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture), "γR dahil kayma oranını 1,00 yapan ivme — kontrolde bu");
        Sat("kc (karakteristik)", r.KcKarakteristik.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture), "γR = 1 — zeminin gerçek akma eşiği");
        Sat("kc / kmax", r.Oran.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture), "1'in üstünde ise kalıcı ötelenme oluşmaz");
        Sat("Ambraseys–Menu (1988)", r.AmbraseysMm.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " mm", "ampirik bağıntı 1");
        Sat("Jibson (2007)", r.JibsonMm.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " mm", "ampirik bağıntı 2");
        Sat("TASARIM ötelenmesi", r.TasarimMm.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " mm",
            "ikisinin BÜYÜĞÜ — güvenli taraf");
        Sat("Karakteristik ötelenme", r.KarakteristikMm.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " mm", "γR = 1 ile — fiziksel beklenti");
        // An infinite REnBuyuk means no cap applies, so a dash is shown in place of a number.
        Sat("TBDY 16.12.2.2 tavanı", double.IsInfinity(r.REnBuyuk) ? "—" : FormattableString.Invariant($"r ≤ {r.REnBuyuk:0.0}"),
            double.IsInfinity(r.REnBuyuk) ? "işaretli doygun riskli tabaka yok" : "yüksek boşluk suyu basıncı beklenen DOYGUN tabaka var → r > 1 alınamaz");
        Sat("Tablo 16.7 izni", r.IzinVerilenMm.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture) + " mm",
            _wall.R <= 1.0 + 1e-9 ? "r = 1,0 → duvar ötelenemez" : FormattableString.Invariant($"r = {_wall.R:0.##} karşılığı"));
        // When the allowed displacement is effectively zero, the usage ratio is shown as a dash
        // rather than a number.
        Sat("KULLANIM", r.IzinVerilenMm <= 1e-9 ? "—" : r.KullanimOrani.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
            "hesaplanan / izin — 1,00'ın altı uygun");
        // Counting from zero, row 7 is the design displacement and row 11 is the usage row.
        // Adding, removing or reordering Sat calls moves these highlights onto other rows.
        for (int i = 0; i < grid.Rows.Count; i++)
            if (i == 7 || i == 11) grid.Rows[i].DefaultCellStyle.BackColor = Ciz.PanelZemin;
        // Row 9 is the TBDY cap row and turns red on an r violation. Row 11, the usage row, turns
        // red whenever the label is red. The Count guards skip the colouring if fewer rows were
        // added.
        if (r.RAykiri && grid.Rows.Count > 9) grid.Rows[9].DefaultCellStyle.ForeColor = Color.FromArgb(186, 52, 42);
        if (kritik && grid.Rows.Count > 11) grid.Rows[11].DefaultCellStyle.ForeColor = Color.FromArgb(186, 52, 42);
        var notlar = new TextBox
        {
            Dock = DockStyle.Top, Height = 170, Multiline = true, ReadOnly = true,
            ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 8.5F),
            Text = string.Join(Environment.NewLine + Environment.NewLine, r.Notlar),
        };
        var cizim = new RetainingNewmarkCizim { Dock = DockStyle.Fill };
        cizim.Goster(r);
        // Same stacking as the reinforced-soil window, but with one drawing. There is no Shown
        // handler, so the 300-pixel splitter distance stays until the user moves it.
        var bolme = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, SplitterDistance = 300, Panel1MinSize = 150, Panel2MinSize = 120 };
        bolme.Panel1.Controls.Add(cizim);
        bolme.Panel2.Controls.Add(grid);
        form.Controls.Add(bolme);
        form.Controls.Add(notlar);
        form.Controls.Add(lblMesaj);
        bolme.BringToFront();

        form.ShowDialog(this);
    }
    #endregion

    #region Section: Analysis and optimization
    /// <summary>
    /// Works out the governing load case first and passes it into the sublayer calculation, so the
    /// punching check uses that case. The window title names it.
    /// </summary>
    private void ShowAltTabaka()
    {
        RefreshAll(true);
        if (_wall is null) return;
        var ana = RetainingAnalysisService.Governing(_wall, _data.Settings);
        var r = RetainingAltTabaka.Hesapla(_wall, _data.Settings, ana);
        using var form = new Form
        {
            Text = $"{_wall.Name} — Zayıf Alt Tabaka / Zımbalama (yöneten: {ana.CaseName})",
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(1080, 800),
            Font = new Font("Segoe UI", 9F),
        };
        // Only rows below the base count: a worst ratio found at depth zero or less does not make
        // the label red.
        bool kritik = r.Basarili && r.EnKritikZ > 1e-6 && r.EnKritikOran > 1.0;
        var lblMesaj = new Label
        {
            Dock = DockStyle.Top, Height = 62, Padding = new Padding(10, 8, 10, 4),
            Font = new Font("Segoe UI", 10F, FontStyle.Bold),
            ForeColor = kritik ? Color.FromArgb(186, 52, 42) : Color.FromArgb(27, 43, 64),
            Text = r.Mesaj + Environment.NewLine +
                $"Ana taban tahkiki (qmax/qt): {ana.BearingUtilization:0.000}",
        };
        var grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        foreach (var c in new[] { "Tabaka", "z (m)", "kot (m)", "B(z) (m)", "Df+z (m)",
            "q0 (t/m²)", "Δσ (t/m²)", "σbrüt (t/m²)", "qt (t/m²)", "qt,net (t/m²)", "Δσ/qt,net" })
            grid.Columns.Add(c, c);
        foreach (var s in r.Satirlar)
        {
            int i = grid.Rows.Add(s.Tabaka, s.Z.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.Kot.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.BEsdeger.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.DfEsdeger.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.OrtuYuku.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.DeltaSigma.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture),
                s.SigmaBrut.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.Qt.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.QtNet.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture),
                s.Oran.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture));
            // Rows with depth effectively zero are greyed and never tinted. Deeper rows get the
            // red background when Δσ/qt,net exceeds 1.0.
            if (s.Z <= 1e-6) grid.Rows[i].DefaultCellStyle.ForeColor = Color.Gray;
            else if (s.Oran > 1.0) grid.Rows[i].DefaultCellStyle.BackColor = Color.FromArgb(255, 232, 230);
        }
        var notlar = new TextBox
        {
            Dock = DockStyle.Top, Height = 150, Multiline = true, ReadOnly = true,
            ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 8.5F),
            Text = string.Join(Environment.NewLine + Environment.NewLine, r.Notlar),
        };
        var profil = new RetainingAltTabakaCizim { Dock = DockStyle.Fill };
        // The profile drawing receives the same row list that fills the grid.
        profil.Goster(r.Satirlar);
        var bolme = new SplitContainer
        {
            Dock = DockStyle.Fill, Orientation = Orientation.Horizontal,
            SplitterDistance = 300, Panel1MinSize = 150, Panel2MinSize = 120,
        };
        bolme.Panel1.Controls.Add(profil);
        bolme.Panel2.Controls.Add(grid);
        form.Controls.Add(bolme);
        form.Controls.Add(notlar);
        form.Controls.Add(lblMesaj);
        bolme.BringToFront();
        form.ShowDialog(this);
    }
    #endregion

    #region Section: Reporting
    /// <summary>
    /// Commits the loads and then analyses every alternative, not just the selected wall. For each
    /// alternative it collects a matrix row and a chart tuple and records a pass/fail state in
    /// `_cephe` under the wall's Id. The alternative list is refreshed before the dialog opens.
    /// </summary>
    private void ShowAllResults()
    {
        CommitLoads();
        var rows = new List<object[]>();
        var chart = new List<(string, double, double, double)>();
        foreach (var wall in _data.Alternatives)
        {
            DrenajsizCuSor(wall, false);
            var result = RetainingAnalysisService.Governing(wall, _data.Settings);
            rows.Add(new object[]
            {
                wall.Name, QuadeLin.Ortak.OrtakDil.Metin(RetainingRaporSablon.TipAdi(wall.WallType)),
                QuadeLin.Ortak.OrtakDil.Metin(result.CaseName),
                result.OverturningRatio,
                result.SlidingRatio, result.QMin, result.QMax, result.BearingDesignResistance,
                result.BearingUtilization, RetainingAnalysisService.MesajDilde(result.GoverningMessage),
            });
            // Bearing is charted as the inverse of its utilisation. Utilisation 0.8 plots as 1.25.
            // Utilisation at or below 1e-9 plots as 999, which avoids a division by zero.
            double bearingSafety = result.BearingUtilization > 1e-9 ? 1.0 / result.BearingUtilization : 999.0;
            chart.Add((wall.Name, result.OverturningRatio, result.SlidingRatio, bearingSafety));
            // The seismic γR is chosen only when the governing case name contains "DEPREM", using
            // an ordinal, case-sensitive match. Every other case uses GammaRDevStatic.
            var gammaR = result.CaseName.Contains("DEPREM") ? _data.Settings.GammaRDev : _data.Settings.GammaRDevStatic;
            // Saglandi is written only when bearing, sliding and overturning all pass. Overturning
            // is judged with the γR chosen above. Any single failure records Kaldi.
            _cephe.DurumYaz(wall.Id, result.BearingOk && result.SlidingOk && result.OverturningOk(gammaR)
                ? RetainingCepheDurum.Saglandi : RetainingCepheDurum.Kaldi);
        }
        RefreshAlternativeList();
        using var form = new Form
        {
            Text = "Tüm Duvarlar — Sonuç Matrisi",
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(1220, 760),
            Font = new Font("Segoe UI", 9F),
        };
        var grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        foreach (var c in new[] { "Duvar", "Tip", "Yöneten Durum", "R/E", "Kayma", "qmin", "qmax", "qt", "q/qt", "Durum" })
            grid.Columns.Add(c, c);
        // Each row array is passed whole as the cell values, filled by position. Its order must
        // match the ten column headers above.
        foreach (var row in rows) grid.Rows.Add(row);
        SayiSutunlariUcHane(grid);
        var chartControl = new RetainingKiyasCizim { Dock = DockStyle.Fill };
        chartControl.Goster(chart);
        var bolme = new SplitContainer
        {
            Dock = DockStyle.Fill, Orientation = Orientation.Horizontal,
            SplitterDistance = 340, Panel1MinSize = 160, Panel2MinSize = 140,
        };
        bolme.Panel1.Controls.Add(chartControl);
        bolme.Panel2.Controls.Add(grid);
        form.Controls.Add(bolme);
        form.ShowDialog(this);
    }

    /// <summary>
    /// One row per load case. The Pa column is the sum of the static active force and the dynamic
    /// force, not either one alone.
    /// </summary>
    private void ShowResults(string name, IReadOnlyList<RetainingAnalysisResult> results)
    {
        var rows = results.Select(x => new object[]
        {
            QuadeLin.Ortak.OrtakDil.Metin(x.CaseName), x.Ka, x.Kp,
            x.ActiveForce + x.DynamicForce, x.WaterForce, x.PassiveForce,
            x.OverturningRatio,
            x.SlidingRatio, x.QMin, x.QMax, x.BearingDesignResistance,
            RetainingAnalysisService.MesajDilde(x.GoverningMessage),
        }).ToList();
        ShowGrid(name + " — Yükleme Durumları", new[]
        {
            "Durum", "Ka", "Kp", "Pa", "Psu", "Pp", "R/E", "Kayma",
            "qmin", "qmax", "qt", "Not",
        }, rows);
    }

    /// <summary>
    /// Generic table window. Each row array fills cells by position, so callers must keep their
    /// value order in step with their column names. No Font is set here, so the form keeps its
    /// default font.
    /// </summary>
    private void ShowGrid(string title, string[] columns, List<object[]> rows)
    {
        using var form = new Form { Text = title, StartPosition = FormStartPosition.CenterParent, Size = new Size(1180, 520) };
        var grid = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
        };
        foreach (var c in columns) grid.Columns.Add(c, c);
        foreach (var row in rows) grid.Rows.Add(row);
        SayiSutunlariUcHane(grid);
        form.Controls.Add(grid);
        form.ShowDialog(this);
    }
    #endregion

}
