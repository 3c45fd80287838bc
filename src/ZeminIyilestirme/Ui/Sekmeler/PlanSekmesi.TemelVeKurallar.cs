/*
 * Builds the foundation area in several ways (selected lines, template dialog, manual drawing,
 * typed corners) and clears it. It also reads the foundation geometry controls and edits the
 * project's single placement rule. Rule data moves through a working copy, yerlesimKurali:
 * KurallariAl loads the project rule into it and then into the controls, KuralParametreleriniOku
 * reads the controls back into it, and KuraliUygula copies it into the project rule and generates
 * the layout. The shared flag sayisalAyarlariGuncelleniyor is set while code writes controls, so
 * value-change handlers that check it return at once. Most edits finish with Guncelle and then
 * raise ProjeDegisti.
 */
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using ZeminIyilestirme.Ui.Dialoglar;
using Geometri = KazikTemelleri.Plan.Geometri;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>
/// Plan sekmesi: sol araç paneli (temel geometrisi, alan, kurallar, eleman
/// listesi ve işlemler) + sağ geliştirilmiş 2B plan tuvali. Temelin oturduğu
/// arazi yüzeyi kesiti aynı anda gösterilir.
/// </summary>
public sealed partial class PlanSekmesi : UserControl
{
    #region Temel sekmesi — alan

    /// <summary>Seçili doğrulardan temel alanını kurar.</summary>
    private void AlaniCizimdenKur()
    {
        // With no lines selected nothing is built; an information box is shown and the method
        // returns.
        if (durum.SeciliDogrular.Count == 0)
        {
            MessageBox.Show(this, Dil.TemelCizim(), Dil.Uyari(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // AlaniSecimdenKur chains the selected lines into an outline, and z.Notlar carries its
        // messages whether the chain is valid or not.
        Geometri.ZincirSonucu z = durum.AlaniSecimdenKur();
        if (!z.Gecerli)
        {
            // On an invalid chain the notes go both into the warning box and into alanEtiketi8,
            // and the canvas mode is left unchanged.
            MessageBox.Show(this, Dil.TemelZincirGecersiz() + string.Join(Dil.OncedenUret(), z.Notlar) + Dil.TemelZincirGecersizSon(),
                Dil.Uyari(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            alanEtiketi8.Text = string.Join(Dil.Bolucu(), z.Notlar);
            return;
        }
        tuval.Kip = TuvalKipi.Sec;   // artık alan var: seçim kipine dön
        // Fitting runs after the area exists so the view frames the new outline; the project event
        // is raised only after the refresh and update.
        tuval.PencereyeSigdir();
        TazeleTumu();
        Guncelle();
        alanEtiketi8.Text = string.Join(Dil.Bolucu(), z.Notlar);
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Şablon kapısı: "Kolonlardan Tahmin Et" / "Manuel Şablon".</summary>
    private void SablondanKusakAl(bool tahminEt)
    {
        using TemelSablonDialog diyalog = new(tahminEt);
        // Cancelling, or an OK that leaves Sonuc null, returns without touching the project.
        if (diyalog.ShowDialog(this) != DialogResult.OK || diyalog.Sonuc == null)
        {
            return;
        }
        durum.AlaniSablondanKur(diyalog.Sonuc);
        tuval.PencereyeSigdir();
        TazeleTumu();
        Guncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Toggles manual drawing. If drawing is already on, CizimiKapat ends it. Otherwise, when an
    /// area exists, the user must answer Yes before a new drawing may replace it.
    /// </summary>
    private void CizimModuDegistir()
    {
        if (tuval.Kip == TuvalKipi.ElleCiz)
        {
            tuval.CizimiKapat();
            return;
        }
        if (durum.Proje.Alan.Var &&
            MessageBox.Show(this, Dil.CizimTemelSilinsin(),
                Dil.CizimBaslik(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        // The ortho lock is copied from alanSecenegi only when drawing starts.
        durum.OrtoKilidi = alanSecenegi.Checked;
        tuval.CizimeBasla();
    }

    private void KoseleridenAlanKur()
    {
        using KoseGirisDialog diyalog = new(durum.Proje.Alan.Var ? durum.Proje.Alan.Koseler : null);
        if (diyalog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        // The typed corners are recorded with the source ElleKoordinat.
        durum.AlaniKoselerdenKur(diyalog.Koseler, AlanKaynagi.ElleKoordinat);
        tuval.PencereyeSigdir();
        TazeleTumu();
        Guncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void AlaniTemizle()
    {
        // Clearing an empty area does nothing and shows no prompt.
        if (!durum.Proje.Alan.Var)
        {
            return;
        }
        DialogResult onay = MessageBox.Show(this, Dil.TemelTumuTemizlenirHaVazgecerSecenegiyleIptalEditinAlanArazikotuTemel(),
            Dil.TemizleBaslik(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        // Cancel aborts before any snapshot or change is made.
        if (onay == DialogResult.Cancel)
        {
            return;
        }
        // The snapshot is taken after confirmation and before any list is cleared, so undo returns
        // to the full earlier state.
        durum.AnlikGoruntuAl();   // geri al (#G14)
        durum.Proje.Alan.Koseler.Clear();
        durum.Proje.Alan.Kenarlar.Clear();
        // No clears only corners and edges; Yes also drops all columns and rules.
        if (onay == DialogResult.Yes)
        {
            durum.Proje.Kolonlar.Clear();
            durum.Proje.Kurallar.Clear();
        }
        // The usable area depends on the edges, so it is recomputed after they are removed.
        durum.KullanilabilirAlaniTazele();
        TazeleTumu();
        Guncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region Temel sekmesi — arazi kesiti

    /// <summary>Temel geometrisi denetimleri değişince modeli ve kural kotlarını yeniler; ölçüler anında etkilenir.</summary>
    private void TemelDegisti()
    {
        // Returns while code is writing the controls, so partial values are never read into the
        // model.
        if (sayisalAyarlariGuncelleniyor)
        {
            return;
        }
        TemelGeometrisi g = durum.Proje.Temel;
        g.TemelAltKotuM = (double)ayar1.Value;
        g.GomulmeDerinligiM = (double)ayar2.Value;
        // Ground level is derived, not read: a base bottom of -2.0 with embedment 1.5 gives -0.5,
        // and ayar3 is then written from this sum.
        g.AraziKotuM = g.TemelAltKotuM + g.GomulmeDerinligiM;
        // Writing ayar3 raises its value-change event. The flag makes any handler guarded by
        // sayisalAyarlariGuncelleniyor, including this method, return at once instead of re-entering.
        sayisalAyarlariGuncelleniyor = true;
        OndalikAyarla(ayar3, g.AraziKotuM);
        sayisalAyarlariGuncelleniyor = false;
        // The remaining values are read straight from their controls.
        g.TemelKalinligiM = (double)ayar4.Value;
        g.BodrumVar = yerlesimSecenegi1.Checked;
        g.BodrumKatYuksekligiM = (double)ayar9.Value;
        g.BodrumKatAdedi = (int)ayar10.Value;
        g.AmpatmanSolM = (double)ayar5.Value;
        g.AmpatmanSagM = (double)ayar6.Value;
        g.AmpatmanUzunKenarM = (double)ayar7.Value;
        g.AmpatmanKisaKenarM = (double)ayar8.Value;
        g.DolguVar = yerlesimSecenegi2.Checked;
        g.DolguKalinligiM = (double)ayar11.Value;
        // SelectedIndex -1, meaning nothing is selected, is clamped to 0, the first DolguYerlesimi
        // value.
        g.DolguYerlesim = (DolguYerlesimi)Math.Max(0, hucreKipi.SelectedIndex);
        g.GeotekstilVar = yerlesimSecenegi3.Checked;
        g.GeotekstilCekmeKnM = (double)ayar12.Value;
        g.GeogridVar = yerlesimSecenegi4.Checked;
        g.GeogridKatAdedi = (int)ayar13.Value;
        g.GeogridCekmeKnM = (double)ayar14.Value;
        // The basement controls, including the ampatman boxes ayar5 to ayar8, are enabled only
        // when a basement is checked.
        ayar9.Enabled = g.BodrumVar;
        ayar10.Enabled = g.BodrumVar;
        ayar5.Enabled = g.BodrumVar;
        ayar6.Enabled = g.BodrumVar;
        ayar7.Enabled = g.BodrumVar;
        ayar8.Enabled = g.BodrumVar;
        ayar11.Enabled = g.DolguVar;
        hucreKipi.Enabled = g.DolguVar;
        // The geotextile and geogrid checkboxes need fill; their strength and count boxes need
        // fill and their own checkbox too.
        yerlesimSecenegi3.Enabled = g.DolguVar;
        ayar12.Enabled = g.DolguVar && g.GeotekstilVar;
        yerlesimSecenegi4.Enabled = g.DolguVar;
        ayar13.Enabled = g.DolguVar && g.GeogridVar;
        ayar14.Enabled = g.DolguVar && g.GeogridVar;
        // Rule elevations are measured from TemelAltKotuM and BosDelgiM from AraziKotuM, so every
        // base change re-reads the rule parameters.
        KuralParametreleriniOku();
        Guncelle();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region Kurallar sekmesi

    /// <summary>Yönteme özgü tek kural; yoksa eklenir, fazlası silinir.</summary>
    private YerlesimKurali BirincilKuralAl()
    {
        // 1:1 model (D4): yöntem başına tek parametre seti — fazla kurallar atılır
        if (durum.Proje.Kurallar.Count == 0)
        {
            // When the list is empty a rule is added, so index 0 below always exists.
            durum.Proje.KuralEkle();
        }
        // Extra rules are deleted from the end by number until one remains; with three rules this
        // makes two deletions and the first rule survives.
        while (durum.Proje.Kurallar.Count > 1)
        {
            durum.Proje.KuralSil(durum.Proje.Kurallar[^1].No);
        }
        return durum.Proje.Kurallar[0];
    }

    private void KurallariAl()
    {
        // Only reads the first project rule and never creates one; the working copy takes its
        // values when it exists.
        YerlesimKurali? varolan = durum.Proje.Kurallar.Count > 0 ? durum.Proje.Kurallar[0] : null;
        if (varolan != null)
        {
            KonfigUygula(varolan, yerlesimKurali);   // tablodaki tek kural (1:1 model, D4)
        }
        IyilestirmeYontemi secili = durum.Proje.Yontem;
        // If the method changed since the last edit, the diameter comes from the width remembered
        // for that method in KuralParametreleriniOku, or else from the method's own value.
        if (yerlesimKurali.Yontem != secili)
        {
            yerlesimKurali.CapM = varsayilanHucreGenisligi.TryGetValue(secili, out double kayitli) ? kayitli : YontemAdlari.VarsayilanCapM(secili);
        }
        yerlesimKurali.Yontem = secili;
        yerlesimKurali.TipiDuzelt();
        TemelGeometrisi g = durum.Proje.Temel;
        // For a working copy with no project rule whose top is still -3.0, the rule moves to the
        // base bottom and keeps its length. With top -3, bottom -9 and base bottom -2, the length
        // is 6, giving top -2 and bottom -8.
        if (varolan == null && Math.Abs(yerlesimKurali.UstKotM - (-3.0)) < 1e-9)
        {
            double delgi = yerlesimKurali.UstKotM - yerlesimKurali.AltKotM;
            yerlesimKurali.UstKotM = g.TemelAltKotuM;
            yerlesimKurali.AltKotM = yerlesimKurali.UstKotM - delgi;
        }
        // Depth below the base is at least 0 and length at least 0.5. For base -2, top -2.5,
        // bottom -8.5 and ground -0.5, these give depth 0.5, length 6 and an empty drill length of
        // 2.0.
        double boyDerinlik = Math.Max(0, g.TemelAltKotuM - yerlesimKurali.UstKotM);
        double boyUzunluk = Math.Max(0.5, yerlesimKurali.UstKotM - yerlesimKurali.AltKotM);
        yerlesimKurali.BosDelgiM = Math.Max(0, g.AraziKotuM - yerlesimKurali.UstKotM);
        // The flag stops the control writes below from firing KuralParametreleriniOku, which would
        // overwrite the rule with half-loaded values.
        sayisalAyarlariGuncelleniyor = true;
        // A tip missing from the current list selects index 0.
        int yontemIndeks = tipKartlari.IndexOf(yerlesimKurali.Tip);
        secim3.SelectedIndex = yontemIndeks >= 0 ? yontemIndeks : 0;
        secim1.SelectedIndex = (int)yerlesimKurali.Dogrultu;
        // Dayanak values 1 to 5 map to list indexes 0 to 4, and any other value selects index 4.
        secim2.SelectedIndex = (int)yerlesimKurali.Dayanak is >= 1 and <= 5
            ? (int)yerlesimKurali.Dayanak - 1
            : 4;
        // Metre values are shown in centimetres (a CapM of 0.6 shows 60), and stored values
        // outside a box's range show clamped.
        OndalikAyarla(ayar26, yerlesimKurali.CapM * 100);
        OndalikAyarla(ayar15, boyUzunluk);
        OndalikAyarla(ayar16, boyDerinlik);
        OndalikAyarla(ayar17, yerlesimKurali.UstKotM);
        OndalikAyarla(ayar18, yerlesimKurali.AltKotM);
        OndalikAyarla(ayar19, yerlesimKurali.BosDelgiM);
        OndalikAyarla(ayar27, yerlesimKurali.AralikXM * 100);
        OndalikAyarla(ayar28, yerlesimKurali.AralikYM * 100);
        OndalikAyarla(ayar29, yerlesimKurali.UcgenKenariM * 100);
        _aralikIcAg.Checked = yerlesimKurali.IcAgAcik;
        _icAgTipi.SelectedIndex = yerlesimKurali.IcAgTipi == YerlesimTipi.Ucgenleme ? 1 : 0;
        OndalikAyarla(_icAgCap, yerlesimKurali.IcCapM * 100);
        OndalikAyarla(_icAgAralikX, yerlesimKurali.IcAralikXM * 100);
        OndalikAyarla(_icAgAralikY, yerlesimKurali.IcAralikYM * 100);
        OndalikAyarla(_icAgUcgenKenar, yerlesimKurali.IcUcgenKenariM * 100);
        OndalikAyarla(ayar30, yerlesimKurali.BirincilAralikM * 100);
        yerlesimSecenegi5.Checked = yerlesimKurali.IkincilAcik;
        yerlesimSecenegi6.Checked = yerlesimKurali.UcunculAcik;
        OndalikAyarla(ayar21, yerlesimKurali.AciDerece);
        // ParalelKenarSirasi is zero-based in the rule and one-based in the box.
        OndalikAyarla(ayar20, yerlesimKurali.ParalelKenarSirasi + 1);
        OndalikAyarla(ayar22, yerlesimKurali.OtelemeXM);
        OndalikAyarla(ayar23, yerlesimKurali.OtelemeYM);
        // These two margins are zeroed in the working copy and their boxes on every load instead
        // of being taken from the project rule.
        yerlesimKurali.EkKenarPayiM = 0;
        yerlesimKurali.EnAzNetAciklikM = 0;
        OndalikAyarla(ayar24, 0);
        OndalikAyarla(ayar25, 0);
        sayisalAyarlariGuncelleniyor = false;
        // With the flag cleared, visibility follows the loaded tip and the pending-change marker
        // is cleared because the controls now match the rule.
        ModuUygula();
        _kurallarModDegisiyor = false;
        KuralModuDurumuGoster();

        // Canvas add mode uses the project rule when one exists, otherwise the working copy.
        tuval.EklenecekKural = varolan ?? yerlesimKurali;
    }

    /// <summary>
    /// Copies the placement parameters field by field, leaving No and Ad on the target; a field
    /// missing from this list is not passed between the working copy and the project rule.
    /// </summary>
    private static void KonfigUygula(YerlesimKurali kaynak, YerlesimKurali hedef)
    {
        hedef.Tip = kaynak.Tip;
        hedef.Yontem = kaynak.Yontem;
        hedef.Dogrultu = kaynak.Dogrultu;
        hedef.Dayanak = kaynak.Dayanak;
        hedef.CapM = kaynak.CapM;
        hedef.UstKotM = kaynak.UstKotM;
        hedef.AltKotM = kaynak.AltKotM;
        hedef.BosDelgiM = kaynak.BosDelgiM;
        hedef.AralikXM = kaynak.AralikXM;
        hedef.AralikYM = kaynak.AralikYM;
        hedef.UcgenKenariM = kaynak.UcgenKenariM;
        hedef.BirincilAralikM = kaynak.BirincilAralikM;
        hedef.IkincilAcik = kaynak.IkincilAcik;
        hedef.UcunculAcik = kaynak.UcunculAcik;
        hedef.AciDerece = kaynak.AciDerece;
        hedef.ParalelKenarSirasi = kaynak.ParalelKenarSirasi;
        hedef.OtelemeXM = kaynak.OtelemeXM;
        hedef.OtelemeYM = kaynak.OtelemeYM;
        hedef.EkKenarPayiM = kaynak.EkKenarPayiM;
        hedef.EnAzNetAciklikM = kaynak.EnAzNetAciklikM;
        hedef.IcAgAcik = kaynak.IcAgAcik;
        hedef.IcAgTipi = kaynak.IcAgTipi;
        hedef.IcCapM = kaynak.IcCapM;
        hedef.IcAralikXM = kaynak.IcAralikXM;
        hedef.IcAralikYM = kaynak.IcAralikYM;
        hedef.IcUcgenKenariM = kaynak.IcUcgenKenariM;
    }

    /// <summary>Uygulanmamış kural değişikliği varsa durum satırında gösterir.</summary>
    private void KuralModuDurumuGoster()
    {
        yerlesimEtiketi11.Text = _kurallarModDegisiyor ? Dil.ModSatiriSilinen() : string.Empty;
    }

    /// <summary>İlk kuralı seçer ve tuvali yeniler.</summary>
    private void IlkKuraliSec()
    {
        // With no rules nothing is selected and the canvas is not refreshed.
        if (durum.Proje.Kurallar.Count == 0)
        {
            return;
        }
        durum.KuraliSec(durum.Proje.Kurallar[0].No, false);
        tuval.Yenile();
        ElemanListesiniTazele();
    }

    /// <summary>Değeri kutunun sınırları içine kırparak yazar.</summary>
    private static void OndalikAyarla(NumericUpDown kutu, double deger)
    {
        // Clamping keeps the value within range, because the NumericUpDown.Value setter throws
        // when given a value outside Minimum to Maximum; a box of 10 to 400 given 500 gets 400.
        kutu.Value = (decimal)Math.Clamp(deger, (double)kutu.Minimum, (double)kutu.Maximum);
    }

    #endregion

    #region Kurallar sekmesi — olay ve panel kurma

    /// <summary>Yönteme göre geçerli yerleşim tiplerini açılır listeye doldurur.</summary>
    private void TipListesiniKur()
    {
        // The list is rebuilt only when the valid tips for the method differ, so an unchanged
        // method keeps the current selection.
        IReadOnlyList<YerlesimTipi> beklenen = YerlesimKurali.GecerliTipler(durum.Proje.Yontem);
        if (tipKartlari.SequenceEqual(beklenen))
        {
            return;
        }
        // The earlier flag value is restored afterwards, so a call made while the flag is already
        // set leaves it set.
        bool eskiYukleniyor = sayisalAyarlariGuncelleniyor;
        sayisalAyarlariGuncelleniyor = true;
        tipKartlari = beklenen.ToList();
        secim3.Items.Clear();
        foreach (YerlesimTipi t in tipKartlari)
        {
            // Any tip other than the three named ones gets the strip label.
            secim3.Items.Add(t switch
            {
                YerlesimTipi.EnjeksiyonKademeli => Dil.Nokta(),
                YerlesimTipi.Ucgenleme => Dil.Ucgen(),
                YerlesimTipi.Karelaj => Dil.Kare(),
                _ => Dil.SeritKarelaj()
            });
        }
        if (secim3.Items.Count > 0)
        {
            // The first valid tip is selected after a rebuild.
            secim3.SelectedIndex = 0;
        }
        sayisalAyarlariGuncelleniyor = eskiYukleniyor;
        ModuUygula();
    }

    private YerlesimTipi SeciliTip()
    {
        int indeks = secim3.SelectedIndex;
        // An index of -1, or one past the list, falls back to EnjeksiyonKademeli.
        return indeks >= 0 && indeks < tipKartlari.Count ? tipKartlari[indeks] : YerlesimTipi.EnjeksiyonKademeli;
    }

    /// <summary>Seçili yerleşim tipine göre satır/alan görünürlüğü.</summary>
    private void ModuUygula()
    {
        YerlesimTipi tip = SeciliTip();
        // Ucgenleme, for example, hides secimSatiri2 and shows only yerlesimAkisi4.
        secimSatiri2.Visible = tip is YerlesimTipi.EnjeksiyonKademeli or YerlesimTipi.Karelaj;
        bool kare = tip == YerlesimTipi.Karelaj;
        secimAdi2.Text = kare ? Dil.KazikCapiBaslik() : Dil.ElemanOlcusuBaslik();
        // The Y-spacing row is hidden for Karelaj because KuralParametreleriniOku then copies the
        // X spacing into Y.
        ayarSatiri28.Visible = !kare;
        yerlesimAkisi4.Visible = tip == YerlesimTipi.Ucgenleme;
        yerlesimAkisi5.Visible = tip == YerlesimTipi.KutuCevreleyici;
        ModIcAgiUygula(tip);
    }

    /// <summary>İç ağ grubu için başlık, sayı kutusu ve birim etiketinden oluşan bir satır kurar.</summary>
    private Panel IcAgSatiriKur(string baslik, NumericUpDown kutu, decimal enAz, decimal enCok, decimal deger)
    {
        // The label sits at x 0, the box at 142 and the unit label at 224, all in a 300-wide row.
        Panel satir = new() { Size = new Size(300, 27), Margin = new Padding(0, 1, 0, 1) };
        satir.Controls.Add(new Label
        {
            Text = baslik,
            Font = new Font(Dil.YaziTipi(), 8.5f),
            Location = new Point(0, 6),
            Size = new Size(138, 23)
        });
        // Minimum and Maximum are set before Value so that a start value such as 200 is valid when
        // written; the values are whole centimetres stepped by 10.
        kutu.DecimalPlaces = 0;
        kutu.Minimum = enAz;
        kutu.Maximum = enCok;
        kutu.Increment = 10;
        kutu.Value = deger;
        kutu.Font = new Font(Dil.YaziTipi(), 9f);
        kutu.Location = new Point(142, 2);
        kutu.Size = new Size(78, 23);
        // The handler is attached after the start value is written, so building the row does not
        // fire it.
        kutu.ValueChanged += KuralKutusuDegisti;
        satir.Controls.Add(kutu);
        satir.Controls.Add(new Label
        {
            Text = Dil.BirimCm(),
            Font = new Font(Dil.YaziTipi(), 8f),
            ForeColor = Color.FromArgb(118, 126, 136),
            Location = new Point(224, 6),
            Size = new Size(40, 23)
        });
        return satir;
    }

    /// <summary>İç ağ seçeneklerini taşıyan grubu kurar ve kural akışında tek dayanak panelinin hemen ardına yerleştirir.</summary>
    private void IcAgPaneliniKur()
    {
        // The group starts hidden; ModIcAgiUygula shows it only for Karelaj.
        _icAgGrup = new FlowLayoutPanel
        {
            FlowDirection = FlowDirection.TopDown,
            WrapContents = false,
            AutoSize = true,
            AutoSizeMode = AutoSizeMode.GrowAndShrink,
            Margin = new Padding(0, 2, 0, 2),
            Visible = false
        };
        _aralikIcAg = new CheckBox { Text = Dil.IcAgMetni(), AutoSize = true, Font = new Font(Dil.YaziTipi(), 8.5f) };
        _aralikIcAg.CheckedChanged += IcAgAcikDegisti;
        _icAgGrup.Controls.Add(_aralikIcAg);

        Panel tipSatiri = new() { Size = new Size(300, 27), Margin = new Padding(0, 1, 0, 1) };
        tipSatiri.Controls.Add(new Label
        {
            Text = Dil.IcAgTipiBaslik(),
            Font = new Font(Dil.YaziTipi(), 8.5f),
            Location = new Point(0, 6),
            Size = new Size(138, 23)
        });
        _icAgTipi = new ComboBox
        {
            DropDownStyle = ComboBoxStyle.DropDownList,
            Font = new Font(Dil.YaziTipi(), 9f),
            Location = new Point(142, 2),
            Size = new Size(140, 23)
        };
        _icAgTipi.Items.AddRange(new object[] { Dil.Nokta(), Dil.IcAgUcgen() });
        _icAgTipi.SelectedIndex = 0;
        _icAgTipi.SelectedIndexChanged += IcAgTipiDegisti;
        tipSatiri.Controls.Add(_icAgTipi);
        _icAgGrup.Controls.Add(tipSatiri);

        _icAgCap = new NumericUpDown();
        _icAgAralikX = new NumericUpDown();
        _icAgAralikY = new NumericUpDown();
        _icAgUcgenKenar = new NumericUpDown();
        _icAgGrup.Controls.Add(IcAgSatiriKur(Dil.IcAgCapBaslik(), _icAgCap, 10, 400, 60));
        // The X, Y and triangle rows are kept in fields so ModIcAgiUygula can show or hide each;
        // the diameter row is reached through its box's Parent.
        _icAgAralikXSatiri = IcAgSatiriKur(Dil.IcAgAralikXBaslik(), _icAgAralikX, 20, 2000, 200);
        _icAgAralikYSatiri = IcAgSatiriKur(Dil.IcAgAralikYBaslik(), _icAgAralikY, 20, 2000, 200);
        _icAgUcgenSatiri = IcAgSatiriKur(Dil.IcAgUcgenKenarBaslik(), _icAgUcgenKenar, 20, 2000, 200);
        _icAgGrup.Controls.Add(_icAgAralikXSatiri);
        _icAgGrup.Controls.Add(_icAgAralikYSatiri);
        _icAgGrup.Controls.Add(_icAgUcgenSatiri);

        // Add appends at the end, so SetChildIndex then moves the group to just after
        // secimSatiri2.
        int sira = yerlesimAkisi1.Controls.GetChildIndex(secimSatiri2);
        yerlesimAkisi1.Controls.Add(_icAgGrup);
        yerlesimAkisi1.Controls.SetChildIndex(_icAgGrup, sira + 1);
    }

    /// <summary>İç ağ grubunu yalnız kare ızgarada gösterir; açık/kapalı ve ağ tipine göre satırları ayarlar.</summary>
    private void ModIcAgiUygula(YerlesimTipi tip)
    {
        // Returns when IcAgPaneliniKur has not yet run, since ModuUygula may call here first.
        if (_icAgGrup == null)
        {
            return;
        }
        _icAgGrup.Visible = tip == YerlesimTipi.Karelaj;
        bool acik = _aralikIcAg.Checked;
        bool ucgen = _icAgTipi.SelectedIndex == 1;
        // These Parents are the row panels built for the type list and the diameter box.
        _icAgTipi.Parent!.Visible = acik;
        _icAgCap.Parent!.Visible = acik;
        // Spacing rows belong to the point grid and the side row to the triangle grid; when the
        // grid is on with index 1, only the triangle row shows.
        _icAgAralikXSatiri.Visible = acik && !ucgen;
        _icAgAralikYSatiri.Visible = acik && !ucgen;
        _icAgUcgenSatiri.Visible = acik & ucgen;
    }

    /// <summary>Çekme ya da dışarı taşırma mesafesini tüm kenarlara uygular ve alan özetini yazar.</summary>
    private void KenarMesafesiUygula(bool cekme)
    {
        // Applies one distance to every edge: setback from alanSayisi1 into CekmeMesafesiM, or
        // outward offset from alanSayisi2 into DisariTasirmaM.
        TemelAlani alan = durum.Proje.Alan;
        if (!alan.Var)
        {
            alanEtiketi8.Text = Dil.AlanYokUyarisi();
            return;
        }
        NumericUpDown kutu = cekme ? alanSayisi1 : alanSayisi2;
        // Commits any text still being typed before the value is read.
        DegeriOnayla(kutu);
        // The snapshot comes before any edge changes so the whole step can be undone.
        durum.AnlikGoruntuAl();
        double mesafe = (double)kutu.Value;
        foreach (TemelKenari kenar in alan.Kenarlar)
        {
            if (cekme)
            {
                kenar.CekmeMesafesiM = mesafe;
            }
            else
            {
                kenar.DisariTasirmaM = mesafe;
            }
        }
        durum.CekmeDegisti();
        ElemanListesiniTazele();
        Guncelle();
        tuval.Yenile();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
        OfsetSonucu sonuc = alan.KullanilabilirAlan();
        // The net area is 0 when the offset fails or leaves fewer than three corners.
        double kullanilabilir = sonuc.Gecerli && sonuc.Koseler.Count >= 3 ? Geometri.Alan(sonuc.Koseler) : 0;
        string ozet;
        // An invalid offset shows its notes; otherwise the summary gives the edge count, the
        // distance, and the gross and net areas.
        if (!sonuc.Gecerli)
        {
            ozet = Dil.KullanilabilirAlanGecersiz() + string.Join(Dil.NotAyirici(), sonuc.Notlar);
        }
        else
        {
            string kenarBilgisi = alan.Kenarlar.Count + Dil.KenarEki() + mesafe.ToString(Dil.SayiBicimi()) + Dil.MetreEki();
            string islem = cekme ? Dil.CekmeUygulandi() : Dil.TasirmaUygulandi();
            string alanBilgisi = Dil.BrutAlanEtiketi() + alan.AlanM2.ToString(Dil.SayiBicimi())
                + Dil.NetAlanEtiketi() + kullanilabilir.ToString(Dil.SayiBicimi()) + Dil.MetrekareEki();
            ozet = kenarBilgisi + islem + Dil.AlanOzetiAyirici() + alanBilgisi;
        }
        alanEtiketi8.Text = ozet;
    }

    /// <summary>Odaktaki kutuya elle yazılmış değeri kabul ettirir.</summary>
    private void DegeriOnayla(NumericUpDown kutu)
    {
        // Acts only on the focused box. Reading Value makes a NumericUpDown validate pending typed
        // text, and focus then moves to the tab. Any exception is caught and ignored.
        if (!kutu.Focused)
        {
            return;
        }
        try
        {
            decimal deger = kutu.Value;
            kutu.Value = deger;
            Focus();
        }
        catch
        {
        }
    }

    /// <summary>Kural denetimlerindeki değerleri düzenlenen kurala okur ve kotları temele göre yeniler.</summary>
    private void KuralParametreleriniOku()
    {
        // Returns while controls are being loaded, so loading never counts as a user change.
        if (sayisalAyarlariGuncelleniyor)
        {
            return;
        }
        yerlesimKurali.Tip = SeciliTip();
        yerlesimKurali.Yontem = durum.Proje.Yontem;
        yerlesimKurali.TipiDuzelt();
        // Reverses the mapping in KurallariAl: index -1 gives the first direction, and Dayanak is
        // index + 1, or 5 when nothing is selected.
        yerlesimKurali.Dogrultu = (KarelajDogrultusu)Math.Max(0, secim1.SelectedIndex);
        yerlesimKurali.Dayanak = (KolonDayanagi)(secim2.SelectedIndex >= 0 ? secim2.SelectedIndex + 1 : 5);
        // Centimetres become metres, and the width is remembered per method for KurallariAl.
        yerlesimKurali.CapM = (double)ayar26.Value / 100;
        varsayilanHucreGenisligi[yerlesimKurali.Yontem] = yerlesimKurali.CapM;
        TemelGeometrisi g = durum.Proje.Temel;
        // The top is the base bottom minus the depth box, and the bottom is the top minus the
        // length. Base -2, depth 0.5 and length 6 give top -2.5 and bottom -8.5.
        double ustKot = g.TemelAltKotuM - (double)ayar16.Value;
        yerlesimKurali.UstKotM = ustKot;
        yerlesimKurali.AltKotM = ustKot - (double)ayar15.Value;
        yerlesimKurali.BosDelgiM = Math.Max(0, g.AraziKotuM - ustKot);
        // The derived elevation boxes are written under the flag so their own events do not
        // re-enter.
        sayisalAyarlariGuncelleniyor = true;
        OndalikAyarla(ayar17, yerlesimKurali.UstKotM);
        OndalikAyarla(ayar18, yerlesimKurali.AltKotM);
        OndalikAyarla(ayar19, yerlesimKurali.BosDelgiM);
        sayisalAyarlariGuncelleniyor = false;
        yerlesimKurali.AralikXM = (double)ayar27.Value / 100;
        // Karelaj uses square cells, so Y always copies X.
        yerlesimKurali.AralikYM = SeciliTip() == YerlesimTipi.Karelaj ? yerlesimKurali.AralikXM : (double)ayar28.Value / 100;
        yerlesimKurali.UcgenKenariM = (double)ayar29.Value / 100;
        yerlesimKurali.IcAgAcik = _aralikIcAg.Checked;
        yerlesimKurali.IcAgTipi = _icAgTipi.SelectedIndex == 1 ? YerlesimTipi.Ucgenleme : YerlesimTipi.EnjeksiyonKademeli;
        yerlesimKurali.IcCapM = (double)_icAgCap.Value / 100;
        yerlesimKurali.IcAralikXM = (double)_icAgAralikX.Value / 100;
        yerlesimKurali.IcAralikYM = (double)_icAgAralikY.Value / 100;
        yerlesimKurali.IcUcgenKenariM = (double)_icAgUcgenKenar.Value / 100;
        yerlesimKurali.BirincilAralikM = (double)ayar30.Value / 100;
        yerlesimKurali.IkincilAcik = yerlesimSecenegi5.Checked;
        yerlesimKurali.UcunculAcik = yerlesimSecenegi6.Checked;
        yerlesimKurali.AciDerece = (double)ayar21.Value;
        // The one-based box value becomes the zero-based edge index.
        yerlesimKurali.ParalelKenarSirasi = (int)ayar20.Value - 1;
        yerlesimKurali.OtelemeXM = (double)ayar22.Value;
        yerlesimKurali.OtelemeYM = (double)ayar23.Value;
        yerlesimKurali.EkKenarPayiM = (double)ayar24.Value;
        yerlesimKurali.EnAzNetAciklikM = (double)ayar25.Value;
        // Marks a change that has not been applied yet in the status line.
        _kurallarModDegisiyor = true;
        KuralModuDurumuGoster();
    }

    /// <summary>Düzenlenen ayarı projedeki tek kurala yazar ve yerleşimi üretir.</summary>
    private void KuraliUygula()
    {
        // A rule needs an area, so without one the user is told and nothing changes.
        if (!durum.Proje.Alan.Var)
        {
            MessageBox.Show(this, Dil.KuralIcinAlanGerekli(), Dil.BilgiBaslik(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        // The snapshot comes before BirincilKuralAl, which may add or delete rules.
        durum.AnlikGoruntuAl();
        YerlesimKurali kural = BirincilKuralAl();
        // The working copy goes into the project rule, whose method and name are then set from the
        // project's method.
        KonfigUygula(yerlesimKurali, kural);
        kural.Yontem = durum.Proje.Yontem;
        kural.TipiDuzelt();
        kural.Ad = YontemAdlari.Ad(durum.Proje.Yontem);
        // The usable area is replaced with the one this generation returns, and its notes go to
        // yerlesimEtiketi13.
        YerlesimSonucu sonuc = durum.Proje.KuraliUret(kural.No);
        durum.KullanilabilirAlan.Clear();
        durum.KullanilabilirAlan.AddRange(sonuc.KullanilabilirAlan);
        yerlesimEtiketi13.Text = string.Join(Dil.OncedenUret(), sonuc.Notlar);
        _kurallarModDegisiyor = false;
        tuval.EklenecekKural = kural;
        ElemanListesiniTazele();
        Guncelle();
        tuval.Yenile();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
        _kurallarModDegisiyor = false;
        KuralModuDurumuGoster();
    }

    /// <summary>Tuvalde eleman ekleme kipini açıp kapatır.</summary>
    private void EklemeModunuDegistir()
    {
        // Switches between ElemanEkle and Sec; any other mode switches to ElemanEkle.
        tuval.EklenecekKural = durum.Proje.Kurallar.Count > 0 ? durum.Proje.Kurallar[0] : yerlesimKurali;
        tuval.Kip = tuval.Kip == TuvalKipi.ElemanEkle ? TuvalKipi.Sec : TuvalKipi.ElemanEkle;
    }

    #endregion
}
