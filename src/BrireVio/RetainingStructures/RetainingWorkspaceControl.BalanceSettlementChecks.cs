/*
 * Builds four modal dialogs for the retaining-wall workspace: a text force-balance report with
 * weak-sublayer, Newmark sliding and reinforced-soil internal stability sections; a PLAXIS 2D
 * export options dialog; a static settlement view; and an input-check findings grid. Each one
 * first calls RefreshAll(true) and returns without showing anything when _wall is null. It then
 * runs its calculation from _wall and _data.Settings, builds its controls in code and shows them
 * with ShowDialog(this). Only the PLAXIS dialog writes back: exporting copies the chosen options
 * into the shared settings object before the bridge call.
 */
namespace BrireVio.RetainingStructures;

public sealed partial class RetainingWorkspaceControl : UserControl
{
    /// <summary>
    /// Joins every analysis case's Bilanco text and appends extra sections, all computed from the
    /// same wall and settings, then shows the result in one read-only monospaced text box.
    /// </summary>
    private void ShowBilanco()
    {
        RefreshAll(true);
        if (_wall is null) return;

        var analizler = RetainingAnalysisService.AnalyzeAll(_wall, _data.Settings, true);
        string raporMetni = string.Join(Environment.NewLine,
            analizler.Select(x => x.Bilanco));

        var yonetenBilanco = RetainingAnalysisService.Governing(_wall, _data.Settings);
        // The sublayer check is run against the governing case, which is fetched on its own rather
        // than picked from analizler.
        var altTabaka = RetainingAltTabaka.Hesapla(_wall, _data.Settings, yonetenBilanco);
        var altSb = new System.Text.StringBuilder();
        altSb.AppendLine();
        altSb.AppendLine("===== ZAYIF ALT TABAKA / ZIMBALAMA =====");
        altSb.AppendLine($"Yöneten durum: {yonetenBilanco.CaseName}");
        altSb.AppendLine(altTabaka.Mesaj);
        // The column header and rows print only when rows exist; Mesaj and the notes are always
        // appended.
        if (altTabaka.Satirlar.Count>0)
        {
            // Header spacing matches the field widths in the row format below: the layer name
            // left-aligned in 14 characters, then right-aligned numbers 5, 8, 7, 7, 7, 8, 8, 8 and
            // 10 wide.
            altSb.AppendLine("  Tabaka          z      B(z)   Df+z    q0     Δσ    σbrüt    qt   qt,net  Δσ/qt,net");
            foreach (var satir in altTabaka.Satirlar)
                altSb.AppendLine(FormattableString.Invariant(
                    $"  {satir.Tabaka,-14}{satir.Z,5:0.00}{satir.BEsdeger,8:0.00}{satir.DfEsdeger,7:0.00}{satir.OrtuYuku,7:0.00}{satir.DeltaSigma,7:0.000}{satir.SigmaBrut,8:0.00}{satir.Qt,8:0.00}{satir.QtNet,8:0.00}{satir.Oran,10:0.000}"));
        }
        foreach (string n in altTabaka.Notlar) altSb.AppendLine("  * " + n);

        var newmark = RetainingNewmark.Hesapla(_wall, _data.Settings, true);
        altSb.AppendLine();
        altSb.AppendLine("===== NEWMARK ÖTELENME KONTROLÜ (TBDY 16.22, Tablo 16.7) =====");
        altSb.AppendLine(newmark.Mesaj);
        // The numeric lines appear only for a successful calculation with Kmax above 1e-9;
        // otherwise just the message and notes are printed.
        if (newmark.Basarili && newmark.Kmax>1e-9)
        {
            altSb.AppendLine(FormattableString.Invariant(
                $"  SDS={_wall.Sds:0.###}  r={_wall.R:0.##}  kmax=0,40·SDS={newmark.Kmax:0.000} (r ile İNDİRGENMEZ)  tasarım kh={newmark.KhTasarim:0.000}"));
            altSb.AppendLine(FormattableString.Invariant(
                $"  kc(tasarım)={newmark.Kc:0.000}   kc(karakteristik, γR=1)={newmark.KcKarakteristik:0.000}   kc/kmax={newmark.Oran:0.000}"));
            altSb.AppendLine(FormattableString.Invariant(
                $"  Ambraseys–Menu={newmark.AmbraseysMm:0.0} mm   Jibson={newmark.JibsonMm:0.0} mm   TASARIM={newmark.TasarimMm:0.0} mm   (karakteristik {newmark.KarakteristikMm:0.0} mm)"));
            altSb.AppendLine(FormattableString.Invariant(
                $"  Tablo 16.7 izni={newmark.IzinVerilenMm:0.0} mm   KULLANIM={newmark.KullanimOrani:0.00}"));
        }
        foreach (string n in newmark.Notlar) altSb.AppendLine("  * " + n);

        // The internal stability section is added only for reinforced-soil walls.
        if (_wall.WallType == RetainingWallType.ReinforcedSoil)
        {
            var mse = RetainingMseIc.Hesapla(_wall, _data.Settings);
            // The Tmax unit label is "t/m" only when there are rows and the reinforcement is
            // geosynthetic; in every other case it is "t".
            string bnTip = mse.Siralar.Count>0 && _wall.MseDonatiTipi==RetainingMseDonati.Geosentetik ? "t/m" : "t";
            altSb.AppendLine();
            altSb.AppendLine("===== TOPRAKARME İÇ STABİLİTESİ =====");
            altSb.AppendLine(mse.Mesaj);
            if (mse.Siralar.Count>0)
            {
                altSb.AppendLine($"  Sıra     z    σv    K/Ka     σh   Tmax[{bnTip}]  Ta   Tmax/Ta    La    Le     f*     Pr   sıyrılma");
                foreach (var sira in mse.Siralar)
                    altSb.AppendLine(FormattableString.Invariant(
                        $"  {sira.Sira,4}{sira.Z,6:0.00}{sira.SigmaV,6:0.00}{sira.KOran,8:0.000}{sira.SigmaH,7:0.000}{sira.Tmax,9:0.000}{sira.Ta,6:0.00}{sira.KopmaOrani,9:0.000}{sira.La,6:0.00}{sira.Le,6:0.00}{sira.FYildiz,7:0.000}{sira.Pr,7:0.00}{sira.SiyrilmaOrani,10:0.000}"));
            }
            foreach (string n in mse.Notlar) altSb.AppendLine("  * " + n);
        }

        // The same combined text fills the text box and is the source for the clipboard copy.
        var metin = raporMetni + Environment.NewLine + altSb.ToString();

        using var form = new Form
        {
            Text = _wall.Name + " — Kuvvet Bilançosu",
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(760, 720)
        };
        // WordWrap off with both scrollbars keeps each fixed-width table row on one line, and
        // Consolas is monospaced so the columns line up.
        var txt = new TextBox
        {
            Dock = DockStyle.Fill, Multiline = true, ReadOnly = true,
            ScrollBars = ScrollBars.Both, WordWrap = false, Font = new Font("Consolas", 9.0f), Text = metin
        };
        form.Controls.Add(txt);
        var alt = new Panel { Dock = DockStyle.Bottom, Height = 42, Padding = new Padding(8, 6, 8, 6) };
        var kopya = new Button { Text = "Panoya Kopyala", Dock = DockStyle.Right, Width = 150 };
        kopya.Click += (_, _) =>
        {
            // The clipboard gets metin passed through OrtakDil.Metin, while the text box shows
            // metin unchanged; any clipboard exception is swallowed so the dialog stays open.
            try { Clipboard.SetText(QuadeLin.Ortak.OrtakDil.Metin(metin)); }
            catch (Exception error) { _ = error; }
        };
        alt.Controls.Add(kopya);
        form.Controls.Add(alt);
        form.ShowDialog(this);
    }

    /// <summary>
    /// Builds a fixed-size options dialog. Only "PLAXIS'E AKTAR" runs the export, and the dialog
    /// stays open afterwards to show the result or the error text.
    /// </summary>
    private void ShowPlaxisExport()
    {
        // The 3-pixel offset lines the label text up with the input control placed at the same y.
        Label Etiket(string metin,int yy)=>new() { Text=metin,Location=new Point(14,yy+3),Size=new Size(150,22) };

        RefreshAll(true);
        if (_wall is null) return;
        var s = _data.Settings;
        // Only reinforced-concrete walls can use the plate model; other types are always exported
        // as a soil polygon.
        bool rcDuvar=_wall.WallType==RetainingWallType.ReinforcedConcrete;

        // The form is not in a using block; the finally below disposes it.
        var pencere=new Form(){Text=_wall.Name+" — PLAXIS 2D'ye aktar",StartPosition=FormStartPosition.CenterParent,
            FormBorderStyle=FormBorderStyle.FixedDialog,MaximizeBox=false,MinimizeBox=false,ShowInTaskbar=false,ClientSize=new Size(470,300)};
        try
        {
        // y is the running layout cursor. Each control is placed at y and y then grows, so the
        // order of the Add calls sets the vertical layout.
        int y=14;

        pencere.Controls.Add(Etiket("Duvar modeli",y));
        var model=new ComboBox(){DropDownStyle=ComboBoxStyle.DropDownList,Location=new Point(170,y),Size=new Size(284,24)};
        model.Items.AddRange(new object[]{
            "Zemin poligonu — lineer elastik beton (B.H.A)","PLATE — gövde + taban ayrı plate (EA/EI kalınlıktan)"});
        // Index 1 is preselected only for an RC wall whose saved setting asks for plates, and the
        // combo is disabled for every other type.
        model.SelectedIndex=rcDuvar && s.PlaxisDuvarPlate ? 1 : 0;
        model.Enabled=rcDuvar;
        pencere.Controls.Add(model);
        y+=30;

        if (!rcDuvar)
        {
            pencere.Controls.Add(
                new Label(){Text="Bu duvar tipi yalnız kütle (zemin poligonu) olarak aktarılır.",
                    Location=new Point(170,y),Size=new Size(290,20),
                    ForeColor=Color.FromArgb(130,128,122)});
            y+=22;
        }

        // Captures y and pencere, adds the box at the current y and advances y by 24.
        CheckBox ChkS(string etiket,bool deger)
        {
            var kutu=new CheckBox(){Text=etiket,Location=new Point(170,y),Size=new Size(290,22),Checked=deger};
            pencere.Controls.Add(kutu);
            y+=24;
            return kutu;
        }
        var arayuz=ChkS("Arayüz (interface) — plate'in iki yüzüne",s.PlaxisArayuz);
        var yukler=ChkS("Yüzey sürşarjları (sonsuz / şerit)",s.PlaxisYukler);
        var safety=ChkS("Safety (φ-c indirgeme) aşaması — Gravity → Plastik → Safety",s.PlaxisSafetyFazi);
        // The three options apply only to the plate model. Uygula runs once now to set the initial
        // state and again on every model change.
        void Uygula()
        {
            bool plate=model.SelectedIndex==1;
            arayuz.Enabled=yukler.Enabled=safety.Enabled=plate;
        }
        model.SelectedIndexChanged+=(_,_)=>Uygula();
        Uygula();
        y+=4;

        pencere.Controls.Add(Etiket("Ağ yoğunluğu",y));
        // NumericUpDown throws when Value lies outside Minimum..Maximum, so the stored density is
        // clamped first; a saved 0.8 shows as 0.5.
        var agYogunluk=new NumericUpDown(){Location=new Point(170,y),Size=new Size(80,22),DecimalPlaces=3,Increment=0.01m,
            Minimum=0.01m,Maximum=0.5m,Value=(decimal)Math.Clamp(s.PlaxisAgYogunlugu,0.01,0.5)};
        pencere.Controls.Add(agYogunluk);
        y+=34;

        var aktar=new Button(){Text="PLAXIS'E AKTAR",Location=new Point(14,y),Size=new Size(170,30)};
        // Kapat carries DialogResult.OK and closes the dialog, while the export button has none,
        // so the dialog stays open after exporting.
        var iptal=new Button(){Text="Kapat",DialogResult=DialogResult.OK,Location=new Point(192,y),Size=new Size(90,30)};
        pencere.Controls.Add(aktar); pencere.Controls.Add(iptal);
        pencere.AcceptButton=aktar; pencere.CancelButton=iptal;
        y+=38;
        var durum=new Label(){Location=new Point(14,y),Size=new Size(446,36),
            ForeColor=Color.FromArgb(31,56,100)};
        pencere.Controls.Add(durum);
        // The client height is resized to fit, using the final y after the status label.
        pencere.ClientSize=new Size(470,y+44);

        aktar.Click+=(_,_)=>
        {
            try
            {
                // Plate is stored only for RC walls, matching the disabled combo for other types.
                bool plate=model.SelectedIndex==1 && rcDuvar;
                // The options are written to the shared settings before the bridge call so it
                // reads them from s; they stay changed even if the export then throws.
                s.PlaxisDuvarPlate=plate;
                s.PlaxisArayuz=arayuz.Checked; s.PlaxisYukler=yukler.Checked; s.PlaxisSafetyFazi=safety.Checked;
                s.PlaxisAgYogunlugu=(double)agYogunluk.Value;
                // _wall was non-null when the dialog opened.
                var plaxis=QuadeLin.Korelasyon.Plaxis.PlaxisBridge.RetainingWallToPlaxis(_wall!,s);
                string ek=string.Join("\n",plaxis.Uyarilar);
                // Shows the project file and, when present, the bridge warnings, one per line.
                durum.Text="PLAXIS projesi hazırlandı → "+plaxis.ProjeDosyasi+
                    (ek.Length==0?"":"\n"+ek);
            }
            catch(Exception ex){durum.Text="Hata: "+ex.Message;}
        };
        // Closing in any way other than Kapat, such as the title-bar button, reports Cancel.
        pencere.FormClosing+=(_,e)=>{if(pencere.DialogResult!=DialogResult.OK)pencere.DialogResult=DialogResult.Cancel;};
        pencere.ShowDialog(this);
        }
        finally { pencere.Dispose(); }
    }

    /// <summary>
    /// Shows toe, middle and heel settlement with rotation, a per-layer table, two drawings and
    /// notes, for the wall as it stands after RefreshAll.
    /// </summary>
    private void ShowOturma()
    {
        RefreshAll(true);
        if (_wall is null) return;
        var os = RetainingSettlement.Hesapla(_wall, _data.Settings);

        using var form = new Form
        {
            Text = _wall.Name + " — " + QuadeLin.Ortak.OrtakDil.Sec("Oturma (statik)","Settlement (static)"),
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(1180,980),MinimumSize=new Size(900,700)
        };
        var ozet = new Label
        {
            Dock=DockStyle.Top,Height=96,
            Padding=new Padding(10, 8, 10, 4),
            Font=new Font("Segoe UI",10f,FontStyle.Bold)
        };
        // On failure the summary shows only the translated message.
        if (!os.Basarili)
        {
            ozet.Text = QuadeLin.Ortak.OrtakDil.Metin(os.Mesaj);
        }
        else
        {
            // Rotation is printed twice with the same number: radians × 1000 is both mrad and
            // mm/m, e.g. 0.0012 rad gives 1.20. The direction reads heel when heel settlement is
            // at least toe settlement.
            string tr = $"Burun: {os.BurunMm:0.0} mm      Orta: {os.OrtaMm:0.0} mm      Topuk: {os.OkceMm:0.0} mm\n"
                      + $"Dönme: {os.DonmeRad * 1000d:0.00} mrad  ({os.DonmeRad * 1000d:0.00} mm/m — {(os.OkceMm >= os.BurunMm ? "topuğa" : "buruna")} doğru)\n";
            string en = $"Toe: {os.BurunMm:0.0} mm      Middle: {os.OrtaMm:0.0} mm      Heel: {os.OkceMm:0.0} mm\n"
                      + $"Rotation: {os.DonmeRad * 1000d:0.00} mrad  ({os.DonmeRad * 1000d:0.00} mm/m — towards the {(os.OkceMm >= os.BurunMm ? "heel" : "toe")})\n";
            ozet.Text = QuadeLin.Ortak.OrtakDil.Sec(tr, en) + QuadeLin.Ortak.OrtakDil.Metin(os.Mesaj);
        }

        var katmanTablo = new DataGridView
        {
            Dock=DockStyle.Fill,ReadOnly=true,AllowUserToAddRows=false,RowHeadersVisible=false,
            AutoSizeColumnsMode=DataGridViewAutoSizeColumnsMode.Fill
        };
        // Column names stay Turkish; only the visible header text goes through OrtakDil.Metin.
        foreach (string baslik in new[] { "Tabaka", "Derinlik (m)", "Δσ ort (t/m²)", "Elastik (mm)", "Konsolidasyon (mm)", "Toplam (mm)" })
            katmanTablo.Columns.Add(baslik, QuadeLin.Ortak.OrtakDil.Metin(baslik));
        foreach (var katki in os.Katkilar)
        {
            katmanTablo.Rows.Add(
                katki.Tabaka,
                $"{katki.UstDerinlik:0.0}–{katki.AltDerinlik:0.0}",
                $"{katki.DeltaSigmaOrt:0.00}",
                $"{katki.ElastikMm:0.0}",
                $"{katki.KonsolidasyonMm:0.0}",
                $"{katki.ElastikMm + katki.KonsolidasyonMm:0.0}");
        }

        var notlar = new TextBox
        {
            Dock = DockStyle.Bottom, Height = 110,
            Multiline=true,ReadOnly=true,ScrollBars=ScrollBars.Vertical,
            Font = new Font("Segoe UI",8.5f),
            Text = string.Join(Environment.NewLine, os.Notlar)
        };

        var kesit = new RetainingOturmaKesit { Dock = DockStyle.Fill };
        // Both drawings are filled only after a successful calculation; otherwise they stay blank.
        if (os.Basarili)
            kesit.Goster(os, RetainingGeometry.BaseWidthFromPolygon(_wall));
        var cizim = new RetainingOturmaCizim { Dock = DockStyle.Fill };
        if (os.Basarili)
            cizim.Goster(os.Katkilar, _wall, _data.Settings);

        var dikeyBolme = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Vertical };
        dikeyBolme.Panel1.Controls.Add(kesit);
        dikeyBolme.Panel2.Controls.Add(cizim);

        // The table was created with Fill docking; it now docks to the bottom under the drawings.
        katmanTablo.Dock = DockStyle.Bottom;
        katmanTablo.ScrollBars = ScrollBars.Vertical;
        katmanTablo.AllowUserToDeleteRows = false;
        int satirYuk = katmanTablo.RowTemplate.Height > 0 ? katmanTablo.RowTemplate.Height : 22;
        int baslikYuk = katmanTablo.ColumnHeadersHeight > 0 ? katmanTablo.ColumnHeadersHeight : 24;
        // Fits at least one and at most six rows. With a 24 px header and 22 px rows, 3 rows give
        // 24+66+4 = 94 and 10 rows are capped at 24+132+4 = 160.
        katmanTablo.Height = Math.Min(baslikYuk + satirYuk * Math.Max(1, katmanTablo.Rows.Count) + 4, baslikYuk + satirYuk * 6 + 4);
        notlar.Height = 90;

        form.Controls.Add(dikeyBolme);
        form.Controls.Add(katmanTablo);
        form.Controls.Add(notlar);
        form.Controls.Add(ozet);
        // WinForms docks from the back of the z-order, so moving the fill container to the front
        // makes it dock last and take only the space left by the top and bottom controls.
        dikeyBolme.BringToFront();

        // Runs after the form is shown, when real widths and row heights exist. It places the
        // splitter near 42% of the width and recomputes the table height from the actual first-row
        // height with the same six-row cap.
        form.Shown += (_, _) =>
        {
            BolucuyuAyarla(dikeyBolme, 300, 360, (int)(dikeyBolme.Width * 0.42));
            if (katmanTablo.Rows.Count > 0)
            {
                int h = katmanTablo.Rows[0].Height;
                katmanTablo.Height = Math.Min(katmanTablo.ColumnHeadersHeight + h * katmanTablo.Rows.Count + 4,
                    katmanTablo.ColumnHeadersHeight + h * 6 + 4);
            }
        };
        form.ShowDialog(this);
    }

    /// <summary>
    /// Lists the input-check findings for the wall, most severe first, with a colored summary line.
    /// </summary>
    private void ShowDenetim()
    {
        RefreshAll(true);
        if (_wall is null) return;

        var bulgular = RetainingGirdiDenetim.Denetle(_wall, _data.Settings);

        using var form = new Form
        {
            Text = _wall.Name + " — Girdi Denetimi",
            StartPosition = FormStartPosition.CenterParent,
            Size = new Size(940, 620),
            Font = new Font("Segoe UI", 9f)
        };

        // Any error-level finding turns the summary text red.
        int hriza = bulgular.Count(b => b.Duzey == RetainingBulguDuzeyi.Hata);
        var ozet = new Label
        {
            Dock = DockStyle.Top, Height = 44,
            Padding = new Padding(10, 10, 10, 4),
            Font = new Font("Segoe UI", 10f, FontStyle.Bold),
            ForeColor = hriza > 0 ? Color.FromArgb(186, 52, 42) : Color.FromArgb(27, 43, 64),
            Text = RetainingGirdiDenetim.Ozet(bulgular)
        };

        var grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells
        };
        foreach (string baslik in new[] { "Düzey", "Alan", "Bulgu ve yapılması gereken" })
            grid.Columns.Add(baslik, baslik);
        // Fill weights split the width roughly 12 : 14 : 74, leaving most of it for the wrapped
        // message.
        grid.Columns[0].FillWeight = 12;
        grid.Columns[1].FillWeight = 14;
        grid.Columns[2].FillWeight = 74;
        grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

        // Errors sort first, warnings second and everything else last; OrderBy is stable, so
        // findings keep their original order within a level.
        foreach (var bulgu in bulgular.OrderBy(x =>
                     x.Duzey == RetainingBulguDuzeyi.Hata ? 0
                     : x.Duzey == RetainingBulguDuzeyi.Uyari ? 1 : 2))
        {
            int satir = grid.Rows.Add(bulgu.Duzey.ToString().ToUpperInvariant(), bulgu.Alan, bulgu.Mesaj);
            grid.Rows[satir].DefaultCellStyle.BackColor = bulgu.Duzey switch
            {
                RetainingBulguDuzeyi.Hata => Color.FromArgb(255, 232, 230),
                RetainingBulguDuzeyi.Uyari => Color.FromArgb(255, 247, 230),
                _ => Color.White
            };
        }

        // An empty result gets a single placeholder row so the grid is not blank.
        if (bulgular.Count == 0)
            grid.Rows.Add("—", "—", "Denetim temiz: girdilerde şüpheli bir durum bulunmadı.");

        form.Controls.Add(grid);
        form.Controls.Add(ozet);
        // The grid is brought to the front so it docks last and fills the space below the summary.
        grid.BringToFront();
        form.ShowDialog(this);
    }
}
