/*
 * Adds settings controls to the form's table layouts at run time and links text boxes and check
 * boxes to the current settings values. Each bind method fills a control from `_settings` and
 * registers it under a string key in `_boxes` or `_checks`. `V`, `T` and `C` later read a value
 * back by that same key. If the key was never registered, or the text cannot be parsed, they
 * return the caller's fallback value. The layout builders create controls such as
 * `chkBindirmeSiklastir`, `cmbYatayKademe`, `txtKancaInd` and `cmbDinamikDagilim`, so those fields
 * stay unset until the builders run.
 */
using System.Globalization;
using QuadeLin.Ortak;

namespace BrireVio.RetainingStructures;

public sealed partial class RetainingSettingsForm : Form
{
    /// <summary>Bindirme bölgesinde yatay donatıyı sıklaştır kutusu — tekil bindirme
    /// kutusunun hemen altına kurulur.</summary>
    private void BindirmeSiklastirKutusuKur()
    {
        var tlp = tlpBetonarme;
        // New rows go directly below the single lap-splice check box. For example, if that box
        // sits in row 5, the three new rows become 6, 7 and 8.
        var birSonraki = tlp.GetRow(chkBindirmeTekil) + 1;
        // Layout is suspended so that all the row moves and additions are applied in one pass when
        // layout resumes.
        tlp.SuspendLayout();

        // Araya yeni satır — ondan sonraki denetim kutularını tek satır aşağı it
        foreach (var control in tlp.Controls.Cast<Control>().ToList())
        {
            var satir = tlp.GetRow(control);
            if (satir >= birSonraki)
            {
                tlp.SetRow(control, satir + 1);
            }
        }
        // A row style is inserted only when the style list already reaches the insertion index.
        // With fewer styles, only `RowCount` grows.
        if (tlp.RowStyles.Count >= birSonraki)
        {
            tlp.RowStyles.Insert(birSonraki, new RowStyle(SizeType.AutoSize));
        }

        tlp.RowCount++;
        chkBindirmeSiklastir = new CheckBox
        {
            Name = "chkBindirmeSiklastir",
            AutoSize = true,
            Margin = new Padding(3, 4, 3, 4),
            Text = OrtakDil.Sec(
                "Bindirme bölgesinde yatay donatıyı sıklaştır (TS 500 Md. 9.2.5 sağlanmıyorsa ek yatay poz konur; varsayılan AÇIK)",
                "Densify horizontal reinforcement in the lap zone (extra horizontal bar mark if TS 500 Cl. 9.2.5 is not met; default ON)"),
        };
        tlp.Controls.Add(chkBindirmeSiklastir, 0, birSonraki);
        tlp.SetColumnSpan(chkBindirmeSiklastir, 2);

        // The zone-count row goes under the new check box. The new check box sits above
        // `sonrakiSatir`, so the shift below leaves it in place.
        var sonrakiSatir = birSonraki + 1;
        // Yatay kademe sayısı (payandalı panel)
        foreach (var control in tlp.Controls.Cast<Control>().ToList())
        {
            var satir = tlp.GetRow(control);
            if (satir >= sonrakiSatir)
            {
                tlp.SetRow(control, satir + 1);
            }
        }
        if (tlp.RowStyles.Count >= sonrakiSatir)
        {
            tlp.RowStyles.Insert(sonrakiSatir, new RowStyle(SizeType.AutoSize));
        }

        tlp.RowCount++;
        var kademeEtiket = new Label
        {
            AutoSize = true,
            Margin = new Padding(3, 6, 6, 3),
            Text = OrtakDil.Sec(
                "Yatay donatı kademe (bölge) sayısı — payandalı panel (1 = tek bölge)",
                "Horizontal reinforcement zones — buttressed panel (1 = single zone)"),
        };
        cmbYatayKademe = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDownList,
            Width = 60,
            Margin = new Padding(3, 3, 3, 3),
        };
        cmbYatayKademe.Items.AddRange(new object[] { "1", "2", "3" });
        // The stored zone count is clamped to 1–3 and turned into a zero-based index. A stored 0
        // selects "1" (index 0), and a stored 5 selects "3" (index 2).
        cmbYatayKademe.SelectedIndex = Math.Clamp(_settings.YatayKademeSayisi, 1, 3) - 1;
        var kademePanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, WrapContents = false, Margin = new Padding(0) };
        kademePanel.Controls.Add(kademeEtiket);
        kademePanel.Controls.Add(cmbYatayKademe);
        tlp.Controls.Add(kademePanel, 0, sonrakiSatir);
        tlp.SetColumnSpan(kademePanel, 2);

        // The anchorage-reduction row is third, under the zone-count panel. Controls originally
        // under the lap-splice box have now moved down three rows in total.
        var kancaSarimSatir = sonrakiSatir + 1;
        // Filiz kenetlenmesi: kanca + sarım indirim oranları (TS 500 Md. 9.1.2.2)
        foreach (var control in tlp.Controls.Cast<Control>().ToList())
        {
            var satir = tlp.GetRow(control);
            if (satir >= kancaSarimSatir)
            {
                tlp.SetRow(control, satir + 1);
            }
        }
        if (tlp.RowStyles.Count >= kancaSarimSatir)
        {
            tlp.RowStyles.Insert(kancaSarimSatir, new RowStyle(SizeType.AutoSize));
        }

        tlp.RowCount++;
        var kancaEtiket = new Label
        {
            AutoSize = true,
            Margin = new Padding(3, 6, 6, 3),
            Text = OrtakDil.Sec(
                "Gövde filizi kenetlenmesi — kanca indirimi (TS 500 Md. 9.1.2.2: 3/4; varsayılan 0,75)",
                "Stem starter anchorage — hook reduction (TS 500 Cl. 9.1.2.2: 3/4; default 0.75)"),
        };
        txtKancaInd = new TextBox { Width = 50, Margin = new Padding(3, 3, 12, 3) };
        var sarimEtiket = new Label
        {
            AutoSize = true,
            Margin = new Padding(3, 6, 6, 3),
            Text = OrtakDil.Sec(
                "Sarım indirimi (alt hasırla sarılı kanca bölgesi), 1,0 = kapalı (varsayılan 0,80)",
                "Confinement reduction (hook zone enclosed by bottom mesh), 1.0 = off (default 0.80)"),
        };
        txtSarimInd = new TextBox { Width = 50, Margin = new Padding(3, 3, 3, 3) };
        // `WrapContents` is true here, unlike the zone panel, so the two long labels and their
        // boxes can wrap inside the two-column span.
        var kancaPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, WrapContents = true, Margin = new Padding(0) };
        kancaPanel.Controls.Add(kancaEtiket);
        kancaPanel.Controls.Add(txtKancaInd);
        kancaPanel.Controls.Add(sarimEtiket);
        kancaPanel.Controls.Add(txtSarimInd);
        tlp.Controls.Add(kancaPanel, 0, kancaSarimSatir);
        tlp.SetColumnSpan(kancaPanel, 2);

        // Layout is resumed without an immediate pass, and then one explicit `PerformLayout`
        // applies all the new rows together.
        tlp.ResumeLayout(false);
        tlp.PerformLayout();

        // Binding runs after the controls exist. The keys "bindSik", "kancaInd" and "sarimInd" are
        // the ones `C` and `V` use later to read these values back.
        KutuBagla(chkBindirmeSiklastir, "bindSik", _settings.BindirmeYatayDonatiSiklastir);
        SayiBagla(txtKancaInd, "kancaInd", _settings.KancaIndirimi);
        SayiBagla(txtSarimInd, "sarimInd", _settings.SarimIndirimi);
    }

    /// <summary>Dinamik itki dağılımı kutusu — minimum çatlak kutusunun altına kurulur.</summary>
    private void DinamikDagilimKutusuKur()
    {
        var secenekler = new[]
        {
            OrtakDil.Sec("Düzgün — etkime noktası H/2", "Uniform — point of action H/2"),
            OrtakDil.Sec("Göbekli (yarım sinüs) — etkime noktası H/2 (ÖNERİLEN)", "Bulged (half-sine) — point of action H/2 (RECOMMENDED)"),
            OrtakDil.Sec("Seed–Whitman — etkime noktası 0,6H (yönetmelik dışı)", "Seed–Whitman — point of action 0.6H (outside the code)"),
        };
        var tlp = tlpGenel;
        // The same row-insertion pattern as above, applied to the general table directly under the
        // minimum-crack check box.
        var birSonraki = tlp.GetRow(chkMinCatlak) + 1;
        tlp.SuspendLayout();
        // Araya yeni satır — ondan sonraki denetim kutularını tek satır aşağı it
        foreach (var control in tlp.Controls.Cast<Control>().ToList())
        {
            var satir = tlp.GetRow(control);
            if (satir >= birSonraki)
            {
                tlp.SetRow(control, satir + 1);
            }
        }
        if (tlp.RowStyles.Count >= birSonraki)
        {
            tlp.RowStyles.Insert(birSonraki, new RowStyle(SizeType.AutoSize));
        }
        tlp.RowCount++;
        var etiket = new Label
        {
            AutoSize = true,
            Margin = new Padding(3, 6, 6, 3),
            Text = OrtakDil.Sec("Deprem ek itkisinin yükseklik boyunca dağılımı", "Distribution of the seismic earth-pressure increment over the height"),
        };
        cmbDinamikDagilim = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDownList,
            Width = 330,
            Margin = new Padding(3, 3, 3, 3),
        };
        cmbDinamikDagilim.Items.AddRange(secenekler);
        // The distribution setting is cast to its integer value and clamped to the three list
        // entries. The list order therefore has to match that integer order.
        cmbDinamikDagilim.SelectedIndex = Math.Clamp((int)_settings.DinamikEkDagilim, 0, 2);
        var satir2 = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, WrapContents = false, Margin = new Padding(0) };
        satir2.Controls.Add(etiket);
        satir2.Controls.Add(cmbDinamikDagilim);
        tlp.Controls.Add(satir2, 0, birSonraki);
        tlp.SetColumnSpan(satir2, 2);
        tlp.ResumeLayout(false);
        tlp.PerformLayout();
    }

    private void CizimDrenajBagla()
    {
        KutuBagla(chkDrBoru, "drBoru", _settings.DrenajBorusuVar);
        SayiBagla(txtDrCap, "drCap", _settings.DrenajBorusuCapMm);
        SayiBagla(txtDrKot, "drKot", _settings.DrenajBorusuKotu);
        KutuBagla(chkBbVar, "bbVar", _settings.BarbakanVar);
        SayiBagla(txtBbCap, "bbCap", _settings.BarbakanCapMm);
        SayiBagla(txtBbYat, "bbYat", _settings.BarbakanYatayAralik);
        SayiBagla(txtBbDus, "bbDus", _settings.BarbakanDuseyAralik);
        SayiBagla(txtBbIlk, "bbIlk", _settings.BarbakanIlkSiraKotu);
        KutuBagla(chkBbSas, "bbSas", _settings.BarbakanSasirtmali);
        MetinBagla(txtBbFil, "bbFil", _settings.BarbakanFiltre);
        SayiBagla(txtMtBind, "mtBind", _settings.DonatiBindirmePayi);
        SayiBagla(txtMtGro, "mtGro", _settings.GrobetonKalinligi);
        SayiBagla(txtMtStok, "mtStok", _settings.DonatiTicariBoyM);
        SayiBagla(txtMtDilat, "mtDilat", _settings.DilatasyonAraligiM);
        // The lap option is shown as a number: 1 unless the setting is false, otherwise 0. It is
        // read back through `V`, so any parsed number comes back as a double.
        SayiBagla(txtMtBind40, "mtBind40", _settings.YatayBindirme40Fi != false ? 1 : 0);
    }

    /// <summary>Maliyet kutuları.</summary>
    private void MaliyetBagla()
    {
        MetinBagla(txtPb, "pb", _settings.ParaBirimi);
        SayiBagla(txtFBeton, "fBeton", _settings.FiyatBetonM3);
        SayiBagla(txtFDonati, "fDonati", _settings.FiyatDonatiTon);
        SayiBagla(txtFKalip, "fKalip", _settings.FiyatKalipM2);
        SayiBagla(txtFTas, "fTas", _settings.FiyatTasM3);
        SayiBagla(txtFImalat, "fImalat", _settings.FiyatImalatM3);
    }
    /// <summary>Kafes duvar/gabiyon kutuları (varsayılan boyutlar dahil).</summary>
    private void GabionBagla()
    {
        SayiBagla(txtGabB, "gabB", _settings.GabionVarsayilanGenislik);
        SayiBagla(txtGabH, "gabH", _settings.GabionVarsayilanYukseklik);
        SayiBagla(txtGabA, "gabA", _settings.GabionVarsayilanUzunluk);
        SayiBagla(txtGabGt, "gabGt", _settings.GabionTasGama);
        SayiBagla(txtGabN, "gabN", _settings.GabionBoslukOrani);
        KutuBagla(chkBasGab, "basGab", _settings.BasamakZeminiGabionda);
    }
    private void AnkrajBagla()
    {
        SayiBagla(txtAnkD, "ankD", _settings.EtkinAnkrajDelgiCapiM);
        SayiBagla(txtTasAnkGs, "tasAnkGs", _settings.TasAnkrajGammaCelik);
        SayiBagla(txtTasAnkGa, "tasAnkGa", _settings.TasAnkrajGammaAderans);
        SayiBagla(txtTasAnkKranz, "tasAnkKranz", _settings.TasAnkrajKranzGs);
        SayiBagla(txtTasAnkTau, "tasAnkTau", _settings.TasHarcBagDayanimiKpa);
    }
    private void ToprakarmeBagla()
    {
        SayiBagla(txtMse, "mse", _settings.ReinforcedFillUnitWeight);
        SayiBagla(txtMsePhi, "msePhi", _settings.MseDolguPhi);
        SayiBagla(txtMseGs, "mseGs", _settings.MseGammaSiyrilma);
    }
    private void ToptanGocmeBagla()
    {
        SayiBagla(txtGfs, "gfs", _settings.GlobalFsStatic);
        SayiBagla(txtGfd, "gfd", _settings.GlobalFsSeismic);
        KutuBagla(chkGomulu, "gomulu", _settings.GomuluYukToptanGocmede);
        // The combo shows index 1 unless the setting is false, otherwise index 0. This is the same
        // mapping used for the lap option above.
        ListeSec(_cmbTgYonetir, _settings.ToptanGocmeTbdyYonetir != false ? 1 : 0);
        // Index 1 is chosen only when the density setting returns exactly "Normal". Any other
        // string gives index 0.
        ListeSec(_cmbTgYogunluk, RetainingGlobalStability.YogunlukAyari(_settings) == "Normal" ? 1 : 0);
        KutuBagla(chkTgKama, "tgKama", _settings.ToptanGocmeKamaAltiniOyma);
    }

    private void SayiBagla(TextBox t, string anahtar, double deger)
    {
        // Numbers are written with up to three decimals in the current culture. For example, 0.75
        // becomes "0,75" under a comma-decimal culture, and 1.23456 becomes "1,235" or "1.235".
        t.Text = deger.ToString("0.###", CultureInfo.CurrentCulture);
        // Typing a minus sign is suppressed in every numeric box bound here.
        t.KeyPress += BlockNegative;
        // A later bind with the same key replaces the earlier box in the dictionary.
        _boxes[anahtar] = t;
    }

    private void MetinBagla(TextBox t, string anahtar, string deger)
    {
        t.Text = deger;
        _boxes[anahtar] = t;
    }

    private string T(string k, string eski)
    {
        // Returns the trimmed text, or the fallback `eski` when the key is unregistered or the box
        // is empty or whitespace.
        return _boxes.TryGetValue(k, out var t) && !string.IsNullOrWhiteSpace(t.Text) ? t.Text.Trim() : eski;
    }

    private void KutuBagla(CheckBox c, string anahtar, bool deger)
    {
        c.Checked = deger;
        _checks[anahtar] = c;
    }

    private static void ListeSec(ComboBox cmb, int secili)
    {
        // The requested index is clamped to the list's range. A value of 1 on a two-entry list
        // selects the second entry, and 5 also selects the last entry.
        cmb.SelectedIndex = Math.Clamp(secili, 0, cmb.Items.Count - 1);
    }

    private static void BlockNegative(object? sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '-') e.Handled = true;
    }

    private double V(string k, double eski)
    {
        // A comma is replaced with a dot and the text is parsed with the invariant culture, so
        // "0,80" and "0.80" both give 0.8. An unregistered key or unparseable text returns `eski`.
        return _boxes.TryGetValue(k, out var t)
               && double.TryParse(t.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out var d)
            ? d
            : eski;
    }

    private bool C(string k, bool eski)
    {
        // An unregistered key returns `eski`. Otherwise the box's current checked state wins.
        return _checks.TryGetValue(k, out var c) ? c.Checked : eski;
    }

    /// <summary>Çiroz adedi ve çapı girdileri için hata iletisi.</summary>
    private string CirozHatasi()
    {
        // If the tie-bar boxes are not registered, the stored settings values are checked instead.
        // The message itself comes from `RetainingDemirListesi.CirozGirdiHatasi`.
        double adet = V("cirozAdet", _settings.CirozAdetM2);
        double cap = V("cirozCap", _settings.CirozCapMm);
        return RetainingDemirListesi.CirozGirdiHatasi(adet, cap);
    }
}
