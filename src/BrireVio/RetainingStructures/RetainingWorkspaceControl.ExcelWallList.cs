/*
 * Covers the Excel wall-list workflow and a few input handlers and layout helpers. The template
 * flow asks for a row count and a file path, renders a section image, and builds sheets that take
 * their defaults from the active wall `_wall`. The import flow needs an active wall. It reads and
 * validates the workbook, lets the user pick rows, and builds the walls under a progress dialog
 * that can be cancelled. Each built wall is appended to `_data.Alternatives`, and the first one
 * becomes active. The handlers share `_wall`, `_data`, `_loading` and `_tip`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using QuadeLin.Ortak;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    // ---------------- Event handlers ----------------

    /// <summary>Duvar şablonu: istenen sayıda duvar satırıyla Excel çalışma kitabı üretir.</summary>
    private void mnuDuvarSablonExcel_Click(object sender, EventArgs e)
    {
        // Only delegates, so the menu item and any other caller share the same dialog flow.
        DuvarSablonuOlustur();
    }

    /// <summary>
    /// İçe Aktar &gt; Duvarlar — Excel listesi. Varsayılanlar etkin duvardan
    /// alınır; seçilen duvarlar yeni alternatif olarak eklenir.
    /// </summary>
    private void mnuDuvarIceAktarExcel_Click(object sender, EventArgs e)
    {
        DuvarlariExcelIceAktar();
    }

    /// <summary>
    /// The row-count dialog is built in code, and `NumericUpDown` limits the count to 1–200.
    /// Cancelling either dialog writes nothing.
    /// </summary>
    private void DuvarSablonuOlustur()
    {
        using (Form giris = new Form { Text = OrtakDil.Metin("Duvar şablonu — kaç duvar?"), StartPosition = FormStartPosition.CenterParent, Size = new Size(380, 160), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false })
        {
            Label lbl = new Label { Text = OrtakDil.Metin("Kaç duvar satırı (1–200)?"), AutoSize = true, Location = new Point(14, 18) };
            NumericUpDown nud = new NumericUpDown { Minimum = 1, Maximum = 200, Value = 10, Location = new Point(230, 14), Width = 110 };
            Button tamam = new Button { Text = OrtakDil.Metin("Oluştur"), Location = new Point(150, 70), Width = 100, Height = 30, DialogResult = DialogResult.OK };
            Button iptal = new Button { Text = OrtakDil.Metin("Vazgeç"), Location = new Point(258, 70), Width = 90, Height = 30, DialogResult = DialogResult.Cancel };
            giris.Controls.Add(lbl); giris.Controls.Add(nud); giris.Controls.Add(tamam); giris.Controls.Add(iptal);
            // With these set, Enter and Escape close the dialog with the buttons' `DialogResult`,
            // which `ShowDialog` returns.
            giris.AcceptButton = tamam; giris.CancelButton = iptal;
            if (giris.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            // This is nested inside the count form's `using`, so `nud.Value` can still be read
            // after that form closes.
            using (SaveFileDialog kaydet = new SaveFileDialog { Title = OrtakDil.Metin("Duvar şablonunu kaydet"), Filter = OrtakDil.Metin("Excel çalışma kitabı (*.xlsx)|*.xlsx"), FileName = OrtakDil.Sec("Duvar_Listesi_Sablonu.xlsx", "Wall_List_Template.xlsx") })
            {
                if (kaydet.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }
                try
                {
                    // The language flag is read once and passed to both the image and the sheet
                    // builder, so their labels match.
                    bool en = OrtakDil.IngilizceMi;
                    byte[] resim = RetainingExcelListeKesitPng.Uret(en);
                    // The `decimal` value is cast to `int`. Default cell values come from the
                    // active wall, not from fixed constants.
                    IReadOnlyList<RetainingXlsxSayfa> sayfalar = RetainingExcelListeSema.SablonSayfalari((int)nud.Value, en, resim, RetainingExcelListeKurucu.OrtakVarsayilanlar(_wall));
                    RetainingXlsx.Yaz(kaydet.FileName, sayfalar);
                    string mesaj = OrtakDil.K("Şablon yazıldı:\n{0}\n\nKlasörü açmak ister misiniz?", kaydet.FileName);
                    // A `null` image is still a successful write, so only the message changes.
                    if (resim == null)
                    {
                        // Bu ortamda şekil üretilemedi — şablon resimsiz yazıldı; bunu kullanıcıya açıkça söyle.
                        mesaj = OrtakDil.Metin("Kesit şeması bu ortamda üretilemedi; şablon resimsiz yazıldı (Açıklama sayfasında etiketler yazılıdır).") + "\n\n" + mesaj;
                    }
                    if (Mesaj.Show(this, mesaj, "Duvar Şablonu", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        string klasor = Path.GetDirectoryName(kaydet.FileName);
                        // `GetDirectoryName` can return null or empty, for example for a root
                        // path. In that case no folder is opened.
                        if (!string.IsNullOrWhiteSpace(klasor))
                        {
                            // `UseShellExecute = true` makes the shell open the folder path
                            // instead of treating it as an executable.
                            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(klasor) { UseShellExecute = true });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Mesaj.Show(this, OrtakDil.K("Şablon yazılamadı: {0}", ex.Message), "Duvar Şablonu", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }

    /// <summary>
    /// Import fills in the walls' missing values from the active wall. Results are added as new
    /// alternatives and the existing ones are left untouched.
    /// </summary>
    private void DuvarlariExcelIceAktar()
    {
        // This is a precondition: both the defaults and the source label shown in the confirm form
        // come from `_wall`.
        if (_wall == null)
        {
            Mesaj.Show(this, "Önce bir duvar olmalı (aktif duvar varsayılanların kaynağıdır).", "Duvar İçe Aktarma");
            return;
        }
        using (OpenFileDialog ac = new OpenFileDialog { Title = OrtakDil.Metin("Duvarları içe aktar — Excel listesi"), Filter = OrtakDil.Metin("Excel çalışma kitabı (*.xlsx)|*.xlsx") })
        {
            if (ac.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            RetainingExcelListeOkuma okuma;
            try
            {
                // This runs in two stages, raw xlsx reading and then schema parsing. An exception
                // from either stage is reported and the import stops.
                okuma = RetainingExcelListeSema.Oku(RetainingXlsx.Oku(ac.FileName));
            }
            catch (Exception ex)
            {
                Mesaj.Show(this, OrtakDil.K("Excel okunamadı: {0}", ex.Message), "Duvar İçe Aktarma", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The file parsed but failed schema checks. `okuma.Hata` carries the reason.
            if (!okuma.Gecerli)
            {
                Mesaj.Show(this, okuma.Hata, "Duvar İçe Aktarma", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string kaynak = OrtakDil.Metin("(aktif duvardan)") + ": " + _wall.Name;
            using (RetainingDuvarListeIceAktarForm onay = new RetainingDuvarListeIceAktarForm(okuma, Path.GetFileName(ac.FileName), kaynak))
            {
                // Cancelling and confirming with no rows selected both end the import with no
                // change.
                if (onay.ShowDialog(this) != DialogResult.OK || onay.Secilenler.Count == 0)
                {
                    return;
                }
                IReadOnlyList<RetainingExcelDuvarSatiri> secilenler = onay.Secilenler;
                // This counts the rows the user left out. For example, 12 parsed rows with 9
                // selected gives 3, which is passed to the summary.
                int excluded = okuma.Satirlar.Count - secilenler.Count;
                // The context is captured before any walls are added, so the builder sees the
                // pre-import names and count.
                RetainingExcelListeBaglam baglam = new RetainingExcelListeBaglam(_data.Settings, _wall, _data.Alternatives.Select((RetainingWallAlternative a) => a.Name).ToList(), _data.Alternatives.Count);
                // The list is created outside the lambda and filled in place, so results built
                // before a cancellation or exception survive.
                List<RetainingExcelListeSonuc> sonuclar = new List<RetainingExcelListeSonuc>();
                bool iptal;
                try
                {
                    // `Calistir` runs the delegate with a cancellation token and a progress
                    // callback, and reports cancellation through `iptal`.
                    RetainingToptanIlerlemeForm.Calistir(this, OrtakDil.Metin("Duvarlar içe aktarılıyor…"), (System.Threading.CancellationToken belirtec, Action<double, string> bildir) =>
                    {
                        RetainingExcelListeKurucu.Kos(secilenler, okuma.Ortak, baglam, sonuclar, belirtec, bildir);
                        return sonuclar;
                    }, out iptal, "Duvarlar içe aktarılıyor…");
                }
                catch (Exception ex)
                {
                    // An exception is treated like a cancellation. Any walls already in `sonuclar`
                    // are still added below.
                    Mesaj.Show(this, ex.Message, "Duvar İçe Aktarma", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    iptal = true;
                }
                // An empty result is always reported as a cancellation, whatever the cause.
                if (sonuclar.Count == 0)
                {
                    Mesaj.Show(this, OrtakDil.Metin("İçe aktarım iptal edildi"), "Duvar İçe Aktarma");
                    return;
                }
                RetainingWallAlternative ilk = null;
                // Results are appended in builder order, and the first one is remembered so it can
                // be made active.
                foreach (RetainingExcelListeSonuc s in sonuclar)
                {
                    _data.Alternatives.Add(s.Duvar);
                    if (ilk == null)
                    {
                        ilk = s.Duvar;
                    }
                }
                _wall = ilk;
                _data.ActiveAlternativeId = _wall.Id;
                // The order matters: the list is refreshed first, then the new active wall is
                // loaded into the inputs, the data is marked dirty and everything is redrawn.
                RefreshAlternativeList();
                LoadWallToInputs(false);
                Dirty();
                RefreshAll(true);

                string ozet = RetainingExcelListeKurucu.Ozet(sonuclar, excluded, iptal);
                using (Form rapor = new Form { Text = OrtakDil.Metin(iptal ? "İçe aktarım iptal edildi" : "İçe aktarım tamamlandı"), Size = new Size(820, 520), StartPosition = FormStartPosition.CenterParent, MinimumSize = new Size(520, 320) })
                {
                    // The report shows the builder's summary followed by per-wall warnings and
                    // notes.
                    TextBox txt = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Font = new Font("Consolas", 9f), Text = ozet + "\r\n\r\n" + NotlarMetni(sonuclar) };
                    FlowLayoutPanel dugme = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 46, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8) };
                    Button tamam = new Button { Text = OrtakDil.Metin("Tamam"), Width = 100, Height = 30, DialogResult = DialogResult.OK };
                    dugme.Controls.Add(tamam);
                    rapor.Controls.Add(txt); rapor.Controls.Add(dugme);
                    rapor.AcceptButton = tamam;
                    rapor.ShowDialog(this);
                }
            }
        }
    }

    /// <summary>Özet mesajına ek ayrıntı: tüm uyarılar/notlar/★ işaretler duvar duvar.</summary>
    private static string NotlarMetni(IReadOnlyList<RetainingExcelListeSonuc> sonuclar)
    {
        // Each wall gets a header with its name and translated wizard message. The row's warnings
        // and the build warnings are merged with `Distinct`, so a repeated text prints once as ★.
        // Notes beginning with ★ (ordinal check) are skipped, and the rest print as bullets.
        System.Text.StringBuilder s = new System.Text.StringBuilder();
        foreach (RetainingExcelListeSonuc r in sonuclar)
        {
            s.Append("===== ").Append(r.Duvar.Name).Append(" — ").Append(OrtakDil.Metin(r.SihirbazMesaji)).AppendLine();
            foreach (string u in r.Satir.Uyarilar.Concat(r.Uyarilar).Distinct())
            {
                s.Append("  ★ ").AppendLine(OrtakDil.Metin(u));
            }
            foreach (string n in r.Notlar.Where((string n) => !n.StartsWith("★", StringComparison.Ordinal)))
            {
                s.Append("  • ").AppendLine(OrtakDil.Metin(n));
            }
            s.AppendLine();
        }
        return s.ToString();
    }

    /// <summary>
    /// A fixed order of the four `RetainingKgmAbak` values.
    /// </summary>
    private static readonly RetainingKgmAbak[] KgmAbakSirasi = new[]
    {
        RetainingKgmAbak.Sekil415, RetainingKgmAbak.Sekil418,
        RetainingKgmAbak.Sekil419A, RetainingKgmAbak.Sekil419B
    };

    /// <summary>
    /// `_loading` stops writes back to the wall while inputs are being filled. Only string
    /// selections are applied. The hatıl box and material summary are then rewritten before the
    /// full refresh.
    /// </summary>
    private void MalzemeSinifiDegisti()
    {
        if (_loading || _wall == null) return;
        if (_cmbBeton.SelectedItem is string b) _wall.BetonSinifi = b;
        if (_cmbDonati.SelectedItem is string d) _wall.DonatiSinifi = d;
        HatilKutusunuYaz();
        MalzemeOzetiYaz();
        Dirty();
        RefreshAll(true);
    }

    private void HatilBetonuDegisti()
    {
        if (_loading || _wall == null) return;
        // The wall is marked dirty only when the class actually changes. No redraw is triggered
        // here.
        if (_cmbHatilBeton.SelectedItem is string h && h != _wall.HatilBetonSinifi)
        {
            _wall.HatilBetonSinifi = h;
            Dirty();
        }
    }

    private void IpucuVer(string k, Control[] denetimler)
    {
        // The text is looked up once per key. An empty text or a null control is skipped, so
        // existing tooltips stay in place.
        string m = RetainingMseIpuclari.Metin(k);
        foreach (Control? d in denetimler)
        {
            if (d == null || m.Length == 0)
            {
                continue;
            }
            _tip.SetToolTip(d, m);
        }
    }

    // ---------------- Helpers ----------------

    internal static void SinifUyarisiniGuncelle(DataGridViewRow row, RetainingSoil s)
    {
        // The class column is index 14, so rows with 14 or fewer cells are left alone.
        if (row.Cells.Count <= 14) return; // sınıf sütunu yok
        string oneri = RetainingBridge.SinifUyarisi(s.Name, s.SoilCode);
        // The text is written only when it differs. An empty suggestion still clears a stale error
        // icon.
        if (!string.Equals(row.Cells[14].ErrorText, oneri, StringComparison.Ordinal))
        {
            row.Cells[14].ErrorText = oneri; // boş dize bile satırda kalan eski ipucunu silmek için
        }
    }

    internal static void BolucuyuAyarla(SplitContainer sc, int p1Min, int p2Min, int mesafe)
    {
        // Any exception from the `SplitContainer` setters is swallowed, which leaves the current
        // layout as it was.
        try
        {
            // `boyut` is the usable length along the split axis, minus the splitter itself.
            int boyut = sc.Orientation == Orientation.Horizontal ? sc.Height : sc.Width;
            boyut -= sc.SplitterWidth;
            if (boyut <= 2)
            {
                return; // form henüz yerleşmedi
            }
            // Önce sıfırla: eski Panel2MinSize (ör. 220) yenisinden (ör. 120) büyükse
            // SplitterDistance'a min(N-220, ...) uygulanıyordu → Panel1'in min'i 220'ye
            // sabitlenip uzaklık sınırı geçersiz kalıyordu.
            sc.Panel1MinSize = 0;
            sc.Panel2MinSize = 0;
            // When both minimums can't fit, they are scaled down proportionally. For example,
            // `boyut` 300 with minimums 200 and 200 gives a ratio of 0.75, so each becomes 150.
            if (p1Min + p2Min > boyut)
            {
                double oran = (double)boyut / (p1Min + p2Min);
                p1Min = (int)(p1Min * oran);
                p2Min = (int)(p2Min * oran);
            }
            // `Math.Max` keeps the upper bound at least `p1Min`, so `Clamp` never gets max < min.
            // For example, `mesafe` 280 with `boyut` 300 and `p2Min` 150 gives a distance of 150.
            sc.SplitterDistance = Math.Clamp(mesafe, p1Min, Math.Max(p1Min, boyut - p2Min));
            // The minimums are restored only after the distance is set, and capped so they can't
            // contradict it.
            sc.Panel1MinSize = Math.Min(p1Min, sc.SplitterDistance);
            sc.Panel2MinSize = Math.Min(p2Min, Math.Max(0, boyut - sc.SplitterDistance));
        }
        catch
        {
        }
    }

    internal static DataGridView TabloOlustur(string[] basliklar)
    {
        // The grid is read-only and fills its parent, with one fill-sized column per heading. Each
        // column's name and header are both the heading text.
        DataGridView d = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
            RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            BackgroundColor = Color.White
        };
        foreach (string b in basliklar)
        {
            d.Columns.Add(b, b);
        }
        return d;
    }

    // ---------------- Şablon öğesi ----------------

    private sealed record TemplateItem(string Text, RetainingTemplate Value)
    {
        /// <summary>
        /// `ToString` is what the combo box displays, so the label is translated each time it is
        /// shown.
        /// </summary>
        public override string ToString() => OrtakDil.Metin(Text); // açılır listedeki Türkçe etiket — dile göre
    }
}
