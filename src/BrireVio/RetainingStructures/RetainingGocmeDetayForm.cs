/*
 * Builds a detail window for one retaining wall's overall-stability result. It has a drawing, a
 * slice table, a method comparison table, a histogram of the factors of safety of the searched
 * surfaces, and a text summary. The constructor creates and docks the controls. The local function
 * Goster then fills every one of them, either from the governing result r (when passed null) or
 * from one selected case. A combo box lets the user switch between r and each case in
 * r.DurumSonuclari, and every switch calls Goster again to refill all the views.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QuadeLin.Ortak;
using static QuadeLin.Ortak.OrtakDil;

namespace BrireVio.RetainingStructures
{
    /// <summary>Toptan göçme (kayma göçmesi) analiz sonucu — yöntem karşılaştırma tablosu, dilim tablosu,
    /// yüzey sayısı histogramı ve yazılı özet. Poligonal (Janbu) ve dairesel (Spencer/Bishop/M-P) ortak.</summary>
    internal sealed class RetainingGocmeDetayForm : Form
    {
        public RetainingGocmeDetayForm(RetainingWallAlternative wall, RetainingModuleSettings settings,
                                       RetainingGlobalStabilityResult r)
        {
            Text = Sec(wall.Name + " — Toptan Göçme Analizi (TBDY 16.13)",
                       wall.Name + " — Overall Stability Analysis (TBDY 16.13)");
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1320, 820);
            Font = new Font("Segoe UI", 9f);

            // The right panel stacks the summary text and the method grid at the top, the
            // histogram at the bottom, and the notes box in the remaining space.
            var sag = new Panel { Dock = DockStyle.Right, Width = 360, Padding = new Padding(6) };
            var ozetKutu = new TextBox { Dock = DockStyle.Top, Height = 220, Multiline = true, ReadOnly = true,
                                          ScrollBars = ScrollBars.Vertical, Font = new Font("Consolas", 9f) };
            var yontemGrid = new DataGridView { Dock = DockStyle.Top, Height = 190, ReadOnly = true,
                                                 AllowUserToAddRows = false, RowHeadersVisible = false,
                                                 AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            // Each column uses the same text for its name and header, so the names depend on the
            // chosen language.
            foreach (var c in new[] { Sec("Yöntem", "Method"), Sec("Denge", "Equilibrium"), GocmeDil.Gk, Sec("Durum", "Status") })
                yontemGrid.Columns.Add(c, c);
            // The notes box is filled only once, from r's message and diagnostics. It does not
            // change when another case is selected.
            var not = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true,
                                     ScrollBars = ScrollBars.Vertical, Font = new Font("Segoe UI", 8.5f),
                                     Text = r.Message + Environment.NewLine + Environment.NewLine +
                                            string.Join(Environment.NewLine, r.Diagnostics) };
            var hist = new RetainingGkHistogram { Dock = DockStyle.Bottom, Height = 210 };

            sag.Controls.Add(not);
            sag.Controls.Add(hist);
            sag.Controls.Add(yontemGrid);
            sag.Controls.Add(ozetKutu);
            // A Fill control must be at the front of the z-order. Docking then lays it out last
            // and it gets only the space the Top and Bottom controls leave.
            not.BringToFront();

            var dilimGrid = new DataGridView { Dock = DockStyle.Bottom, Height = 210, ReadOnly = true,
                                                AllowUserToAddRows = false, RowHeadersVisible = false,
                                                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
            foreach (var c in new[] { "No", "x1", "x2", "W [t]", "α [°]", "L [m]", "c [t/m²]", "tanφ", "u [t/m²]", "mα", Sec("Kaydırıcı", "Driving"), Sec("Koruyucu", "Resisting") })
                dilimGrid.Columns.Add(c, c);

            var cizim = new RetainingGocmeCizim { Dock = DockStyle.Fill };

            // Durum seçici — her durum kendi kritik yüzeyiyle incelenebilir.
            var durumlar = r.DurumSonuclari ?? Array.Empty<RetainingGocmeDurum>();
            var secici = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList,
                                         Font = new Font("Segoe UI", 9.5f, FontStyle.Bold) };
            // Item 0 always stands for the governing result. Case i in durumlar is therefore at
            // combo index i + 1.
            secici.Items.Add(Sec("Yöneten durum (" + GocmeDil.Durum(r.GoverningCase) + ")",
                                 "Governing case (" + GocmeDil.Durum(r.GoverningCase) + ")"));
            foreach (var d in durumlar)
                secici.Items.Add(FormattableString.Invariant(
                    $"{GocmeDil.Durum(d.Ad)}   —   {GocmeDil.Gk} = {d.Fs:0.00} / {d.GerekliFs:0.00}   {(d.Saglandi ? "✓" : "✗")}"));
            // This is set before the SelectedIndexChanged handler is attached, so no event fires
            // here. That is why Goster(null) is called explicitly later.
            secici.SelectedIndex = 0;

            void Goster(RetainingGocmeDurum d)
            {
                // When d is null every value comes from r. A selected case whose own property is
                // null also falls back to r's value through ??.
                var uc = d?.KritikYuzey ?? r.CriticalSurface;
                var dilimler = d?.Dilimler ?? r.Dilimler;
                var yuzeyler = d?.TumYuzeyler ?? r.TumYuzeyler;
                var yontemler = d?.Yontemler ?? r.Yontemler;
                double fs = d?.Fs ?? r.FactorOfSafety, gerekli = d?.GerekliFs ?? r.RequiredFactor;
                bool tamam = d?.Saglandi ?? r.Passed;
                string ad = d?.Ad ?? r.GoverningCase;
                double xBas = d?.XGiris ?? r.XGiris, xBit = d?.XCikis ?? r.XCikis;
                string uretec = d?.Uretec ?? r.Uretec;

                var sb = new StringBuilder();
                if (d == null)
                    sb.AppendLine(Sec("Gösterilen: YÖNETEN durum (en düşük GK)", "Shown: GOVERNING case (lowest FS)"));
                else
                    sb.AppendLine(Sec("Gösterilen durum: ", "Shown case: ") + GocmeDil.Durum(ad)
                                 + (string.Equals(ad, r.GoverningCase, StringComparison.OrdinalIgnoreCase)
                                     ? Sec("  (yöneten)", "  (governing)") : ""));
                sb.AppendLine(FormattableString.Invariant($"{GocmeDil.Gk} = {fs:0.00}   ")
                              + Sec(FormattableString.Invariant($"hedef {gerekli:0.00}   {(tamam ? "SAĞLANIYOR" : "SAĞLANMIYOR")}"),
                                   FormattableString.Invariant($"target {gerekli:0.00}   {(tamam ? "SATISFIED" : "NOT SATISFIED")}")));
                // A selected case with an empty governing-method name uses r's governing method
                // instead.
                var yonetenYontem = d != null && !string.IsNullOrEmpty(d.YonetenYontem) ? d.YonetenYontem : r.YonetenYontem;
                // The explanation line depends on the TbdyYonetir setting. Otherwise it depends on
                // whether the method name contains "Janbu" or "Spencer", ignoring case.
                if (!string.IsNullOrEmpty(yonetenYontem) && r.TbdyYonetir)
                    sb.AppendLine(OrtakDil.K("GK yöntemi: {0} (ayar: TBDY 2018 yöneten — idari zorunluluk; dairesel yüzeyde Denk. 16.30, poligonal yüzeyde Janbu; Spencer, Bishop, M-P vb. aynı yüzeyde bilgi amaçlı)", yonetenYontem));
                else if (!string.IsNullOrEmpty(yonetenYontem))
                    sb.AppendLine(yonetenYontem.Contains("Janbu", StringComparison.OrdinalIgnoreCase)
                        ? OrtakDil.K("GK yöntemi: {0} (Spencer bu yüzeyde kök vermedi; GK otomatik yöntemden — dairede TBDY 16.30, poligonal yüzeyde Janbu)", yonetenYontem)
                        : yonetenYontem.Contains("Spencer", StringComparison.OrdinalIgnoreCase)
                        ? OrtakDil.K("GK yöntemi: {0} (moment + kuvvet dengesi; Janbu, Bishop, M-P vb. aynı yüzeyde bilgi amaçlı)", yonetenYontem)
                        : OrtakDil.K("GK yöntemi: {0} (öteki yöntemler bilgi amaçlı)", yonetenYontem));
                var arama = RetainingGlobalStability.AramaOzeti(r);
                if (!string.IsNullOrEmpty(arama)) sb.AppendLine(arama);
                // If this value is NaN or infinite, the summary reports that no valid circular
                // surface was found instead of printing a γRk value.
                double tbdy = d != null ? d.TbdyFs : r.TbdyFs;
                if (double.IsFinite(tbdy))
                    sb.AppendLine(r.TbdyYonetir
                        ? OrtakDil.K("TBDY 16.30 (yöneten çözücü): γRk = {0:0.00}", tbdy)
                        : OrtakDil.K("TBDY 16.30 (dairesel yüzeyler, ayrı arama): γRk = {0:0.00} — bilgi", tbdy));
                else
                    sb.AppendLine(OrtakDil.Metin("TBDY 16.30: geçerli dairesel yüzey yok"));
                // The warning is written with a blank line before and after it. The text is
                // skipped when it is null or empty.
                var aykiri = RetainingGlobalStability.YontemFarkUyarisi(yontemler, fs, tbdy, gerekli, yonetenYontem ?? "", r.TbdyYonetir);
                if (!string.IsNullOrEmpty(aykiri))
                {
                    sb.AppendLine();
                    sb.AppendLine("⚠ " + aykiri);
                    sb.AppendLine();
                }
                // The boundary flag and its location come from the selected case, or from r when
                // no case is selected.
                if (d != null ? d.ModelSinirinaDegiyor : r.ModelSinirinaDegiyor)
                {
                    sb.AppendLine();
                    sb.AppendLine("⚠ " + Renvefen.Core.ModelSiniri.Uyari + " (" + (d != null ? d.ModelSiniriYeri : r.ModelSiniriYeri) + ")");
                }
                sb.AppendLine(Sec("Yöneten durum: ", "Governing case: ") + GocmeDil.Durum(r.GoverningCase));
                // This lists the FS of every case in r.Durumlar, whichever case is currently
                // shown.
                if (r.Durumlar != null)
                {
                    sb.AppendLine();
                    sb.AppendLine(Sec("Durumlar:", "Cases:"));
                    foreach (var kv in r.Durumlar)
                        sb.AppendLine(FormattableString.Invariant($"  {GocmeDil.Durum(kv.Key)}: {GocmeDil.Gk} = {kv.Value:0.00}"));
                }
                sb.AppendLine();
                // A surface with at least two points is described by its first and last points.
                // Otherwise the stored entry and exit x values are used.
                if (uc.Count >= 2)
                {
                    var a = uc[0]; var b = uc[uc.Count - 1];
                    // The end with the larger Y is the upper end. For example, with a = (2, 10)
                    // and b = (12, 4), the upper end is at x = 2.00 and the lower end at x =
                    // 12.00. When the Y values are equal, a counts as the upper end.
                    var ust = a.Y >= b.Y ? a : b; var alt = a.Y >= b.Y ? b : a;
                    sb.AppendLine(FormattableString.Invariant(
                        $"{Sec("Kritik yüzey: ", "Critical surface: ")}{GocmeDil.UstUc} x={ust.X:0.00} m, {GocmeDil.AltUc} x={alt.X:0.00} m"));
                }
                else
                {
                    sb.AppendLine(FormattableString.Invariant(
                        $"{Sec("Kritik yüzey: ", "Critical surface: ")}{Sec("uçlar", "ends")} x={xBas:0.00} / {xBit:0.00} m"));
                }
                // Missing slice or surface lists are shown as a count of 0.
                sb.AppendLine(Sec($"Üreteç: {uretec}   dilim: {(dilimler != null ? dilimler.Count : 0)}   aranan yüzey: {(yuzeyler != null ? yuzeyler.Count : 0)}",
                              $"Generator: {uretec}   slices: {(dilimler != null ? dilimler.Count : 0)}   surfaces searched: {(yuzeyler != null ? yuzeyler.Count : 0)}"));
                // The generated and valid surface counts exist only per case, so this line appears
                // only when a case is selected.
                if (d != null)
                    sb.AppendLine(Sec(FormattableString.Invariant($"Bu durumda üretilen yüzey: {d.UretilenYuzey}   geçerli: {d.GecerliYuzey}"),
                                   FormattableString.Invariant($"Surfaces generated in this case: {d.UretilenYuzey}   valid: {d.GecerliYuzey}")));

                ozetKutu.Text = sb.ToString();
                yontemGrid.Rows.Clear();
                // An FS value is shown only when the method is both applicable and converged,
                // otherwise a dash. The status column gives the reason in that same order: not
                // applicable first, then converged or not.
                if (yontemler != null)
                    foreach (var y in yontemler)
                        yontemGrid.Rows.Add(y.Yontem, y.Denge,
                                            (y.Uygulanabilir && y.Yakinsadi) ? FormattableString.Invariant($"{y.Fs:0.000}") : "—",
                                            !y.Uygulanabilir ? Sec("uygulanmaz", "not applicable")
                                            : y.Yakinsadi ? Sec("yakınsadı", "converged") : Sec("YAKINSAMADI", "DID NOT CONVERGE"));
                dilimGrid.Rows.Clear();
                if (dilimler != null)
                    foreach (var dl in dilimler)
                        dilimGrid.Rows.Add(dl.No,
                            FormattableString.Invariant($"{dl.X1:0.00}"), FormattableString.Invariant($"{dl.X2:0.00}"),
                            FormattableString.Invariant($"{dl.Agirlik:0.00}"),
                            FormattableString.Invariant($"{dl.AlphaRad * 180.0 / Math.PI:0.0}"),
                            FormattableString.Invariant($"{dl.TabanBoyu:0.00}"),
                            FormattableString.Invariant($"{dl.Kohezyon:0.00}"),
                            FormattableString.Invariant($"{dl.TanPhi:0.000}"),
                            FormattableString.Invariant($"{dl.BoslukSuyu:0.00}"),
                            FormattableString.Invariant($"{dl.MAlpha:0.000}"),
                            FormattableString.Invariant($"{dl.Kaydirici:0.00}"),
                            FormattableString.Invariant($"{dl.Koruyucu:0.00}"));
                // Histogram: geçerli (>0) GK değerleri + gerekli GK
                if (yuzeyler != null && yuzeyler.Count > 2)
                    hist.Goster(yuzeyler.Select(y => y.Fs).Where(f => f > 0 && f < 1e6).ToList(), fs, gerekli);
                else
                    hist.Goster(Array.Empty<double>(), fs, gerekli);
                // The drawing receives d itself, so it can tell the governing view (null) from a
                // selected case.
                cizim.Goster(wall, r, d);
            }
            // Index 0, or -1 when nothing is selected, shows the governing result. Every other
            // index maps to durumlar[index - 1].
            secici.SelectedIndexChanged += (a, b) =>
                Goster(secici.SelectedIndex <= 0 ? null : durumlar[secici.SelectedIndex - 1]);

            var usPanel = new Panel { Dock = DockStyle.Top, Height = 30, Padding = new Padding(8, 3, 8, 3) };
            usPanel.Controls.Add(secici);
            usPanel.Controls.Add(new Label { Text = Sec("Durum:", "Case:"), Dock = DockStyle.Left, Width = 52,
                                              TextAlign = ContentAlignment.MiddleLeft });
            secici.BringToFront();
            // The case selector is hidden unless there is more than one case, since a single case
            // adds nothing over the governing view.
            usPanel.Visible = durumlar.Count > 1;

            // This fills every view once before the form is shown.
            Goster(null);
            Controls.Add(cizim);
            Controls.Add(sag);
            Controls.Add(dilimGrid);
            Controls.Add(usPanel);
            // The drawing is brought to the front so that it fills what the right panel, bottom
            // slice grid and top selector panel leave free.
            cizim.BringToFront();
        }
    }
}
