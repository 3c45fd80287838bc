using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Plan;
using ZeminIyilestirme.Ui.Dialoglar;
using KazikTemelleri.Plan;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>
/// Plan sekmesi: sol araç paneli (temel geometrisi, alan, kurallar, eleman
/// listesi ve işlemler) + sağ geliştirilmiş 2B plan tuvali. Temelin oturduğu
/// arazi yüzeyi kesiti aynı anda gösterilir (#20/#22/#24).
/// </summary>
public sealed partial class PlanSekmesi : UserControl
{
    #region Temel sekmesi — alan

    /// <summary>Seçili doğrulardan temel alanını kurar.</summary>
    private void AlaniCizimdenKur()
    {
        // An area can only be built from lines that are already selected.
        if (_oturum.SeciliDogrular.Count == 0)
        {
            MessageBox.Show(this, Dil.TemelCizim(), Dil.Uyari(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        Geometri.ZincirSonucu z = _oturum.AlaniSecimdenKur();
        if (!z.Gecerli)
        {
            MessageBox.Show(this, Dil.TemelZincirGecersiz() + string.Join(Dil.OncedenUret(), z.Notlar) + Dil.TemelZincirGecersizSon(),
                Dil.Uyari(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            _uyariEtiketi.Text = string.Join(Dil.Bolucu(), z.Notlar);
            return;
        }
        // Once an area exists the canvas returns to selection mode.
        _tuval.Kip = TuvalKipi.Sec;   // artık alan var: seçim kipine dön
        _tuval.PencereyeSigdir();
        TazeleTumu();
        Guncelle();
        _uyariEtiketi.Text = string.Join(Dil.Bolucu(), z.Notlar);
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>Şablon kapısı (D3 #G17): "Kolonlardan Tahmin Et" / "Manuel Şablon".</summary>
    private void SablondanKusakAl(bool tahminEt)
    {
        using TemelSablonDialog diyalog = new(tahminEt);
        if (diyalog.ShowDialog(this) != DialogResult.OK || diyalog.Sonuc == null)
        {
            return;
        }
        _oturum.AlaniSablondanKur(diyalog.Sonuc);
        _tuval.PencereyeSigdir();
        TazeleTumu();
        Guncelle();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Starts or ends freehand drawing of the foundation outline on the canvas.
    /// </summary>
    private void CizimModuDegistir()
    {
        // The same command toggles drawing: while drawing is active it closes the drawing.
        if (_tuval.Kip == TuvalKipi.ElleCiz)
        {
            _tuval.CizimiKapat();
            return;
        }
        // Drawing replaces the existing foundation, so it goes ahead only if the user confirms
        // with Yes.
        if (_oturum.Proje.Alan.Var &&
            MessageBox.Show(this, Dil.CizimTemelSilinsin(),
                Dil.CizimBaslik(), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return;
        }
        _oturum.OrtoKilidi = _ortoKutusu.Checked;
        _tuval.CizimeBasla();
    }

    /// <summary>
    /// Builds the area from corner coordinates typed into a dialog.
    /// </summary>
    private void KoseleridenAlanKur()
    {
        using KoseGirisDialog diyalog = new(_oturum.Proje.Alan.Var ? _oturum.Proje.Alan.Koseler : null);
        if (diyalog.ShowDialog(this) != DialogResult.OK)
        {
            return;
        }
        _oturum.AlaniKoselerdenKur(diyalog.Koseler, AlanKaynagi.Koordinat);
        _tuval.PencereyeSigdir();
        TazeleTumu();
        Guncelle();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Clears the foundation outline after asking the user. Cancel does nothing.
    /// </summary>
    private void AlaniTemizle()
    {
        if (!_oturum.Proje.Alan.Var)
        {
            return;
        }
        DialogResult onay = MessageBox.Show(this, Dil.TemelTumuTemizlenirHaVazgecerSecenegiyleIptalEditinAlanArazikotuTemel(),
            Dil.TemizleBaslik(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        if (onay == DialogResult.Cancel)
        {
            return;
        }
        // The snapshot is taken before anything is cleared, so undo can restore it.
        _oturum.AnlikGoruntuAl();   // geri al (#G14)
        _oturum.Proje.Alan.Koseler.Clear();
        _oturum.Proje.Alan.Kenarlar.Clear();
        // Yes also removes columns and rules. No keeps them and clears only the corners and edges.
        if (onay == DialogResult.Yes)
        {
            _oturum.Proje.Kolonlar.Clear();
            _oturum.Proje.Kurallar.Clear();
        }
        _oturum.KullanilabilirAlaniTazele();
        TazeleTumu();
        Guncelle();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region Temel sekmesi — arazi kesiti

    /// <summary>Temel geometrisi denetimleri değişince modeli ve kural kotlarını yeniler; ölçüler anında etkilenir (#24).</summary>
    private void TemelDegisti()
    {
        if (_yukleniyor)
        {
            return;
        }
        TemelGeometrisi g = _oturum.Proje.Temel;
        g.TemelAltKotuM = (double)_temelKotu.Value;
        g.GomulmeDerinligiM = (double)_gomulme.Value;
        // Ground level is derived, not entered: foundation bottom plus embedment depth. For
        // example, a bottom of -3.0 and an embedment of 1.5 give -1.5.
        g.AraziKotuM = g.TemelAltKotuM + g.GomulmeDerinligiM;
        // Writing _araziKotu raises its value-change event. The flag makes any handler guarded by
        // _yukleniyor, including this method, return at once instead of re-entering.
        _yukleniyor = true;
        OndalikAyarla(_araziKotu, g.AraziKotuM);
        _yukleniyor = false;
        g.TemelKalinligiM = (double)_temelKalinligi.Value;
        g.BodrumVar = _bodrumVar.Checked;
        g.BodrumKatYuksekligiM = (double)_bodrumKatYuksek.Value;
        g.BodrumKatAdedi = (int)_bodrumKatAdet.Value;
        g.AmpatmanSolM = (double)_armSol.Value;
        g.AmpatmanSagM = (double)_armSag.Value;
        g.AmpatmanUzunKenarM = (double)_armUzun.Value;
        g.AmpatmanKisaKenarM = (double)_armKisa.Value;
        g.DolguVar = _dolguVar.Checked;
        g.DolguKalinligiM = (double)_dolguKalinl.Value;
        // If nothing is selected, SelectedIndex is -1. This clamp maps that to the first
        // DolguYerlesimi value.
        g.DolguYerlesim = (DolguYerlesimi)Math.Max(0, _dolguYerlesim.SelectedIndex);
        g.GeotekstilVar = _geotKullan.Checked;
        g.GeotekstilCekmeKnM = (double)_geotCekme.Value;
        g.GeogridVar = _geoKullan.Checked;
        g.GeogridKatAdedi = (int)_geoKat.Value;
        g.GeogridCekmeKnM = (double)_geoCekme.Value;
        _bodrumKatYuksek.Enabled = g.BodrumVar;
        _bodrumKatAdet.Enabled = g.BodrumVar;
        _armSol.Enabled = g.BodrumVar;
        _armSag.Enabled = g.BodrumVar;
        _armUzun.Enabled = g.BodrumVar;
        _armKisa.Enabled = g.BodrumVar;
        _dolguKalinl.Enabled = g.DolguVar;
        _dolguYerlesim.Enabled = g.DolguVar;
        _geotKullan.Enabled = g.DolguVar;
        _geotCekme.Enabled = g.DolguVar && g.GeotekstilVar;
        _geoKullan.Enabled = g.DolguVar;
        _geoKat.Enabled = g.DolguVar && g.GeogridVar;
        _geoCekme.Enabled = g.DolguVar && g.GeogridVar;
        // Rule levels are measured from the foundation bottom, so they are recomputed right after
        // the geometry changes.
        KuralParametreleriniOku();
        Guncelle();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region Kurallar sekmesi

    /// <summary>Yönteme özgü tek kural; yoksa eklenir, fazlası silinir.</summary>
    private YerlesimKurali BirincilKuralAl()
    {
        // 1:1 model (D4): yöntem başına tek parametre seti — fazla kurallar atılır
        if (_oturum.Proje.Kurallar.Count == 0)
        {
            _oturum.Proje.KuralEkle();
        }
        while (_oturum.Proje.Kurallar.Count > 1)
        {
            // Rules are removed from the end by their No, so the rule at index 0 is the one kept.
            _oturum.Proje.KuralSil(_oturum.Proje.Kurallar[^1].No);
        }
        return _oturum.Proje.Kurallar[0];
    }

    /// <summary>
    /// Loads the project's single rule, or the edited copy, into the rule controls. It adjusts
    /// levels and diameter for the current method and foundation first.
    /// </summary>
    private void KurallariAl()
    {
        YerlesimKurali? varolan = _oturum.Proje.Kurallar.Count > 0 ? _oturum.Proje.Kurallar[0] : null;
        if (varolan != null)
        {
            KonfigUygula(varolan, _setlenen);   // tablodaki tek kural (1:1 model, D4)
        }
        IyilestirmeYontemi secili = _oturum.Proje.Yontem;
        if (_setlenen.Yontem != secili)
        {
            // A method change restores the last diameter used for the new method. If there is
            // none, the method's default is used.
            _setlenen.CapM = _yontemCaplari.TryGetValue(secili, out double kayitli) ? kayitli : YontemAdlari.VarsayilanCapM(secili);
        }
        _setlenen.Yontem = secili;
        _setlenen.TipiDuzelt();
        TemelGeometrisi g = _oturum.Proje.Temel;
        // This runs only when no rule exists yet and the top level is still -3.0. The bored length
        // is kept while the top moves to the foundation bottom. For example, top -3, bottom -15
        // and a foundation bottom of -4 give top -4 and bottom -16.
        if (varolan == null && Math.Abs(_setlenen.UstKotM - (-3.0)) < 1e-9)
        {
            double delgi = _setlenen.UstKotM - _setlenen.AltKotM;
            _setlenen.UstKotM = g.TemelAltKotuM;
            _setlenen.AltKotM = _setlenen.UstKotM - delgi;
        }
        // The boxes show depth below the foundation bottom and the element length, not the raw
        // levels. Depth never goes below 0 and length never below 0.5.
        double boyDerinlik = Math.Max(0, g.TemelAltKotuM - _setlenen.UstKotM);
        double boyUzunluk = Math.Max(0.5, _setlenen.UstKotM - _setlenen.AltKotM);
        // The empty bore runs from ground level down to the element top. For example, ground -1.5
        // and top -4 give 2.5. It is 0 when the top is above ground.
        _setlenen.BosDelgiM = Math.Max(0, g.AraziKotuM - _setlenen.UstKotM);
        _yukleniyor = true;
        int yontemIndeks = _yerlesimler.IndexOf(_setlenen.Tip);
        _kurallarTipCombo.SelectedIndex = yontemIndeks >= 0 ? yontemIndeks : 0;
        _kurallarDogruCombo.SelectedIndex = (int)_setlenen.Dogrultu;
        // KolonDayanagi values 1..5 map to list indices 0..4. Anything else falls back to index 4.
        // KuralParametreleriniOku does the reverse and uses 5 when nothing is selected.
        _kurallarDayanakCombo.SelectedIndex = (int)_setlenen.Dayanak is >= 1 and <= 5
            ? (int)_setlenen.Dayanak - 1
            : 4;
        // Sizes and spacings are stored in metres but shown in centimetres, so they are multiplied
        // by 100. OndalikAyarla clips values outside a box's range without any message.
        OndalikAyarla(_kurallarCap, _setlenen.CapM * 100);
        OndalikAyarla(_kurallarUzunluk, boyUzunluk);
        OndalikAyarla(_kurallarDerinlik, boyDerinlik);
        OndalikAyarla(_kurallarUstKot, _setlenen.UstKotM);
        OndalikAyarla(_kurallarAltKot, _setlenen.AltKotM);
        OndalikAyarla(_kurallarBosDelgi, _setlenen.BosDelgiM);
        OndalikAyarla(_kurallarAralikX, _setlenen.AralikXM * 100);
        OndalikAyarla(_kurallarAralikY, _setlenen.AralikYM * 100);
        OndalikAyarla(_kurallarUcgenKenar, _setlenen.UcgenKenariM * 100);
        _aralikIcAg.Checked = _setlenen.IcAgAcik;
        _icAgTipi.SelectedIndex = _setlenen.IcAgTipi == YerlesimTipi.Ucgen ? 1 : 0;
        OndalikAyarla(_icAgCap, _setlenen.IcCapM * 100);
        OndalikAyarla(_icAgAralikX, _setlenen.IcAralikXM * 100);
        OndalikAyarla(_icAgAralikY, _setlenen.IcAralikYM * 100);
        OndalikAyarla(_icAgUcgenKenar, _setlenen.IcUcgenKenariM * 100);
        OndalikAyarla(_serBirincilAralik, _setlenen.BirincilAralikM * 100);
        _serIkincil.Checked = _setlenen.IkincilAcik;
        _serUcuncul.Checked = _setlenen.UcunculAcik;
        OndalikAyarla(_serAci, _setlenen.AciDerece);
        // The stored edge order is zero-based, while the box shows it one-based.
        OndalikAyarla(_serParaleldir, _setlenen.ParalelKenarSirasi + 1);
        OndalikAyarla(_serOtelemeX, _setlenen.OtelemeXM);
        OndalikAyarla(_serOtelemeY, _setlenen.OtelemeYM);
        // The extra edge margin and the minimum net clearance are reset to 0 on every load, both
        // in the edited copy and in the boxes.
        _setlenen.EkKenarPayiM = 0;
        _setlenen.EnAzNetAciklikM = 0;
        OndalikAyarla(_gelKenarPayi, 0);
        OndalikAyarla(_gelEnAzAciklik, 0);
        _yukleniyor = false;
        ModuUygula();
        // Values just loaded count as applied, so no pending-change note is shown.
        _kurallarModDegisiyor = false;
        KuralModuDurumuGoster();

        // The canvas adds elements with the project's rule when one exists, otherwise with the
        // edited copy.
        _tuval.EklenecekKural = varolan ?? _setlenen;
    }

    /// <summary>
    /// Copies the layout settings only. No and Ad are not copied, so the target keeps its own
    /// identity.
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
        _kurallarModEtiket.Text = _kurallarModDegisiyor ? Dil.ModSatiriSilinen() : string.Empty;
    }

    /// <summary>İlk kuralı seçer ve tuvali yeniler.</summary>
    private void IlkKuraliSec()
    {
        if (_oturum.Proje.Kurallar.Count == 0)
        {
            return;
        }
        _oturum.KuraliSec(_oturum.Proje.Kurallar[0].No, false);
        _tuval.Yenile();
        SecimiGoster();
    }

    /// <summary>Değeri kutunun sınırları içine kırparak yazar.</summary>
    private static void OndalikAyarla(NumericUpDown kutu, double deger)
    {
        kutu.Value = (decimal)Math.Clamp(deger, (double)kutu.Minimum, (double)kutu.Maximum);
    }

    #endregion

    #region Kurallar sekmesi — olay ve panel kurma

    /// <summary>Yönteme göre geçerli yerleşim tiplerini açılır listeye doldurur.</summary>
    private void TipListesiniKur()
    {
        IReadOnlyList<YerlesimTipi> beklenen = YerlesimKurali.GecerliTipler(_oturum.Proje.Yontem);
        // The combo is rebuilt only when the valid types change, so the current selection survives
        // repeated calls.
        if (_yerlesimler.SequenceEqual(beklenen))
        {
            return;
        }
        // The previous flag is restored rather than cleared, so a call made during a larger load
        // keeps change handlers suppressed until that load ends.
        bool eskiYukleniyor = _yukleniyor;
        _yukleniyor = true;
        _yerlesimler = beklenen.ToList();
        _kurallarTipCombo.Items.Clear();
        foreach (YerlesimTipi t in _yerlesimler)
        {
            _kurallarTipCombo.Items.Add(t switch
            {
                YerlesimTipi.NoktaIzgara => Dil.Nokta(),
                YerlesimTipi.Ucgen => Dil.Ucgen(),
                YerlesimTipi.KareIzgara => Dil.Kare(),
                _ => Dil.SeritKarelaj()
            });
        }
        if (_kurallarTipCombo.Items.Count > 0)
        {
            // After a rebuild the old index no longer matches, so the first valid type is
            // selected.
            _kurallarTipCombo.SelectedIndex = 0;
        }
        _yukleniyor = eskiYukleniyor;
        ModuUygula();
    }

    private YerlesimTipi SeciliTip()
    {
        int indeks = _kurallarTipCombo.SelectedIndex;
        // An index of -1 or one outside the list falls back to NoktaIzgara.
        return indeks >= 0 && indeks < _yerlesimler.Count ? _yerlesimler[indeks] : YerlesimTipi.NoktaIzgara;
    }

    /// <summary>Seçili yerleşim tipine göre satır/alan görünürlüğü (#18).</summary>
    private void ModuUygula()
    {
        YerlesimTipi tip = SeciliTip();
        _tekDayanakPanel.Visible = tip is YerlesimTipi.NoktaIzgara or YerlesimTipi.KareIzgara;
        bool kare = tip == YerlesimTipi.KareIzgara;
        _tekDayanakBaslik.Text = kare ? Dil.KazikCapiBaslik() : Dil.ElemanOlcusuBaslik();
        // A square grid uses one spacing for both directions, so the Y row is hidden.
        // KuralParametreleriniOku copies X into Y for it.
        _aralikYSatiri.Visible = !kare;
        _ucgenGrup.Visible = tip == YerlesimTipi.Ucgen;
        _seritGrup.Visible = tip == YerlesimTipi.SeritKarelaj;
        ModIcAgiUygula(tip);
    }

    /// <summary>İç ağ grubu için başlık, sayı kutusu ve birim etiketinden oluşan bir satır kurar.</summary>
    private Panel IcAgSatiriKur(string baslik, NumericUpDown kutu, decimal enAz, decimal enCok, decimal deger)
    {
        Panel satir = new() { Size = new Size(300, 27), Margin = new Padding(0, 1, 0, 1) };
        satir.Controls.Add(new Label
        {
            Text = baslik,
            Font = new Font(Dil.YaziTipi(), 8.5f),
            Location = new Point(0, 6),
            Size = new Size(138, 23)
        });
        kutu.DecimalPlaces = 0;
        kutu.Minimum = enAz;
        kutu.Maximum = enCok;
        kutu.Increment = 10;
        kutu.Value = deger;
        kutu.Font = new Font(Dil.YaziTipi(), 9f);
        kutu.Location = new Point(142, 2);
        kutu.Size = new Size(78, 23);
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
        _icAgAralikXSatiri = IcAgSatiriKur(Dil.IcAgAralikXBaslik(), _icAgAralikX, 20, 2000, 200);
        _icAgAralikYSatiri = IcAgSatiriKur(Dil.IcAgAralikYBaslik(), _icAgAralikY, 20, 2000, 200);
        _icAgUcgenSatiri = IcAgSatiriKur(Dil.IcAgUcgenKenarBaslik(), _icAgUcgenKenar, 20, 2000, 200);
        _icAgGrup.Controls.Add(_icAgAralikXSatiri);
        _icAgGrup.Controls.Add(_icAgAralikYSatiri);
        _icAgGrup.Controls.Add(_icAgUcgenSatiri);

        // Controls.Add puts the group last. SetChildIndex then moves it directly after the
        // single-bearing panel, because child order sets the flow layout.
        int sira = _kurallarAkisi.Controls.GetChildIndex(_tekDayanakPanel);
        _kurallarAkisi.Controls.Add(_icAgGrup);
        _kurallarAkisi.Controls.SetChildIndex(_icAgGrup, sira + 1);
    }

    /// <summary>İç ağ grubunu yalnız kare ızgarada gösterir; açık/kapalı ve ağ tipine göre satırları ayarlar.</summary>
    private void ModIcAgiUygula(YerlesimTipi tip)
    {
        // This can be called before IcAgPaneliniKur has built the group.
        if (_icAgGrup == null)
        {
            return;
        }
        _icAgGrup.Visible = tip == YerlesimTipi.KareIzgara;
        bool acik = _aralikIcAg.Checked;
        bool ucgen = _icAgTipi.SelectedIndex == 1;
        // These parents are the row panels made in IcAgPaneliniKur, so hiding the parent hides the
        // label, the box and the unit together.
        _icAgTipi.Parent!.Visible = acik;
        _icAgCap.Parent!.Visible = acik;
        _icAgAralikXSatiri.Visible = acik && !ucgen;
        _icAgAralikYSatiri.Visible = acik && !ucgen;
        _icAgUcgenSatiri.Visible = acik & ucgen;
    }

    /// <summary>Çekme ya da dışarı taşırma mesafesini tüm kenarlara uygular ve alan özetini yazar.</summary>
    private void KenarMesafesiUygula(bool cekme)
    {
        TemelAlani alan = _oturum.Proje.Alan;
        if (!alan.Var)
        {
            _uyariEtiketi.Text = Dil.AlanYokUyarisi();
            return;
        }
        NumericUpDown kutu = cekme ? _cekmeMesafesi : _tasirmaMesafesi;
        // Writing Value back makes a box that still has focus take the typed text before its value
        // is read below. Focus then moves to this control.
        DegeriOnayla(kutu);
        // The snapshot is taken before any edge is changed, so undo restores the previous
        // distances.
        _oturum.AnlikGoruntuAl();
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
        _oturum.CekmeDegisti();
        ElemanListesiniTazele();
        Guncelle();
        _tuval.Yenile();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
        OfsetSonucu sonuc = alan.KullanilabilirAlan();
        // The net area is reported as 0 when the offset polygon is invalid or has fewer than 3
        // corners.
        double kullanilabilir = sonuc.Gecerli && sonuc.Koseler.Count >= 3 ? Geometri.Alan(sonuc.Koseler) : 0;
        string ozet;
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
        _uyariEtiketi.Text = ozet;
    }

    /// <summary>Odaktaki kutuya elle yazılmış değeri kabul ettirir.</summary>
    private void DegeriOnayla(NumericUpDown kutu)
    {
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
        if (_yukleniyor)
        {
            return;
        }
        _setlenen.Tip = SeciliTip();
        _setlenen.Yontem = _oturum.Proje.Yontem;
        // TipiDuzelt is called only after both Tip and Yontem are set, because it works on the
        // pair.
        _setlenen.TipiDuzelt();
        _setlenen.Dogrultu = (KarelajDogrultusu)Math.Max(0, _kurallarDogruCombo.SelectedIndex);
        // This is the inverse of the mapping in KurallariAl: index + 1, or 5 when nothing is
        // selected.
        _setlenen.Dayanak = (KolonDayanagi)(_kurallarDayanakCombo.SelectedIndex >= 0 ? _kurallarDayanakCombo.SelectedIndex + 1 : 5);
        _setlenen.CapM = (double)_kurallarCap.Value / 100;
        // The diameter is remembered per method, so KurallariAl can restore it when the user
        // switches back to this method.
        _yontemCaplari[_setlenen.Yontem] = _setlenen.CapM;
        TemelGeometrisi g = _oturum.Proje.Temel;
        // The top is measured down from the foundation bottom, and the bottom is measured down
        // from the top. For example, a foundation bottom of -3, depth 1 and length 12 give a top
        // of -4 and a bottom of -16. With ground at -1.5, the empty bore is 2.5.
        double ustKot = g.TemelAltKotuM - (double)_kurallarDerinlik.Value;
        _setlenen.UstKotM = ustKot;
        _setlenen.AltKotM = ustKot - (double)_kurallarUzunluk.Value;
        _setlenen.BosDelgiM = Math.Max(0, g.AraziKotuM - ustKot);
        _yukleniyor = true;
        OndalikAyarla(_kurallarUstKot, _setlenen.UstKotM);
        OndalikAyarla(_kurallarAltKot, _setlenen.AltKotM);
        OndalikAyarla(_kurallarBosDelgi, _setlenen.BosDelgiM);
        _yukleniyor = false;
        _setlenen.AralikXM = (double)_kurallarAralikX.Value / 100;
        // A square grid ignores the Y box and reuses the X spacing.
        _setlenen.AralikYM = SeciliTip() == YerlesimTipi.KareIzgara ? _setlenen.AralikXM : (double)_kurallarAralikY.Value / 100;
        _setlenen.UcgenKenariM = (double)_kurallarUcgenKenar.Value / 100;
        _setlenen.IcAgAcik = _aralikIcAg.Checked;
        _setlenen.IcAgTipi = _icAgTipi.SelectedIndex == 1 ? YerlesimTipi.Ucgen : YerlesimTipi.NoktaIzgara;
        _setlenen.IcCapM = (double)_icAgCap.Value / 100;
        _setlenen.IcAralikXM = (double)_icAgAralikX.Value / 100;
        _setlenen.IcAralikYM = (double)_icAgAralikY.Value / 100;
        _setlenen.IcUcgenKenariM = (double)_icAgUcgenKenar.Value / 100;
        _setlenen.BirincilAralikM = (double)_serBirincilAralik.Value / 100;
        _setlenen.IkincilAcik = _serIkincil.Checked;
        _setlenen.UcunculAcik = _serUcuncul.Checked;
        _setlenen.AciDerece = (double)_serAci.Value;
        // Converts back from the one-based box to the zero-based stored order.
        _setlenen.ParalelKenarSirasi = (int)_serParaleldir.Value - 1;
        _setlenen.OtelemeXM = (double)_serOtelemeX.Value;
        _setlenen.OtelemeYM = (double)_serOtelemeY.Value;
        _setlenen.EkKenarPayiM = (double)_gelKenarPayi.Value;
        _setlenen.EnAzNetAciklikM = (double)_gelEnAzAciklik.Value;
        // Any read marks the settings as changed until KuraliUygula writes them to the project.
        _kurallarModDegisiyor = true;
        KuralModuDurumuGoster();
    }

    /// <summary>Düzenlenen ayarı projedeki tek kurala yazar ve yerleşimi üretir.</summary>
    private void KuraliUygula()
    {
        if (!_oturum.Proje.Alan.Var)
        {
            MessageBox.Show(this, Dil.KuralIcinAlanGerekli(), Dil.BilgiBaslik(), MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
        }
        _oturum.AnlikGoruntuAl();
        YerlesimKurali kural = BirincilKuralAl();
        // After copying, the method is forced to the project's current method. The type is then
        // corrected for that method before the layout is generated.
        KonfigUygula(_setlenen, kural);
        kural.Yontem = _oturum.Proje.Yontem;
        kural.TipiDuzelt();
        kural.Ad = YontemAdlari.Ad(_oturum.Proje.Yontem);
        YerlesimSonucu sonuc = _oturum.Proje.KuraliUret(kural.No);
        // The usable area is replaced, not appended to, with the area the generator returned.
        _oturum.KullanilabilirAlan.Clear();
        _oturum.KullanilabilirAlan.AddRange(sonuc.KullanilabilirAlan);
        _kuralNotlariEtiketi.Text = string.Join(Dil.OncedenUret(), sonuc.Notlar);
        _kurallarModDegisiyor = false;
        _tuval.EklenecekKural = kural;
        ElemanListesiniTazele();
        Guncelle();
        _tuval.Yenile();
        AlanDegisti?.Invoke(this, EventArgs.Empty);
        _kurallarModDegisiyor = false;
        KuralModuDurumuGoster();
    }

    /// <summary>Tuvalde eleman ekleme kipini açıp kapatır.</summary>
    private void EklemeModunuDegistir()
    {
        // The canvas adds elements with the project's first rule, or with the edited copy when
        // there is no rule.
        _tuval.EklenecekKural = _oturum.Proje.Kurallar.Count > 0 ? _oturum.Proje.Kurallar[0] : _setlenen;
        _tuval.Kip = _tuval.Kip == TuvalKipi.ElemanEkle ? TuvalKipi.Sec : TuvalKipi.ElemanEkle;
    }

    #endregion
}
