/*
 * Copies every input control of the soil-nail wizard form into the shared girdi model, then runs
 * the wizard build and writes its errors, design warnings, notes and nail rows into the text box
 * ciq. veriToplaUi must run first, because hesapla and tasarimKontrolEt read only girdi, and
 * tasarimKontrolEt relies on the lining object being created there. hesapla may reuse the stored
 * result in sonKosum when the input fingerprint is unchanged. taramaBaslat and taramaBitir bracket
 * a background scan: they share kosumSuruyor, kosumBaslangici and the cancellation source, and
 * keep the elapsed-time label current.
 */
using Uygulama = Renvefen.Core.Uygulama;
using Renvefen.Core.Uygulama;
using Renvefen.Core;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// Rebuilds girdi from the controls, overwriting the scalar fields and clearing then refilling
    /// each list. An optional value whose check box is cleared is stored as double.NaN rather than
    /// zero, so later checks can use double.IsFinite to tell a missing value from an entered one.
    /// </summary>
    private void veriToplaUi()
    {
        girdi.Ad = cem.Text.Trim();
        girdi.Kullanim = cen.SelectedIndex == 1 ? CiviKullanim.Nihai : CiviKullanim.YariKalici;
        girdi.Koruma = ceo.SelectedIndex switch { 1 => KorozyonKorumasi.Beton, 2 => KorozyonKorumasi.BetonVeIsil, _ => KorozyonKorumasi.Yok };
        girdi.ServisOmruYil = (double)cep.Value;
        girdi.Yon = ceq.SelectedIndex == 1 ? KaziYonu.AsagiKot : KaziYonu.YukariKot;
        girdi.Kategori = ces.SelectedIndex switch { 1 => KaziKategorisi.HassasZemin, 2 => KaziKategorisi.DeformasyonaHassasYapi, _ => KaziKategorisi.YapisalNormal };
        girdi.KomsuYapiMesafesiM = cet.Checked ? (double)ceu.Value : double.NaN;
        girdi.DeplasmanaHassasYapi = cev.Checked;
        // The grid value is in millimetres and is stored in metres: 25 becomes 0.025.
        girdi.HesaplananYatayDeplasmanM = cew.Checked ? (double)cex.Value / 1000d : double.NaN;
        girdi.KaziDerinligiM = (double)cey.Value;
        girdi.YuzAcisiDerece = (double)cez.Value;
        girdi.ArkaEgimDerece = (double)cfb.Value;
        girdi.ArkaEgimUzunlukM = (double)cfc.Value;
        girdi.DuvarUzunluguM = (double)cfd.Value;
        girdi.KaziGenisligiM = (double)cff.Value;
        girdi.KaziBoyuM = (double)cfg.Value;
        girdi.SertTabakaDerinligiM = cfh.Checked ? (double)cfi.Value : double.NaN;
        // Rows with a non-positive depth or width are dropped silently. A blank or non-positive
        // slope cell becomes null, so an entry of 0 means the same as no slope.
        girdi.Palyeler.Clear();
        foreach (DataGridViewRow red in cfa.Rows)
        {
            if (red.IsNewRow)
            {
                continue;
            }

            double derinlik = SayiOku(red.Cells["P1Derinlik"].Value, 0d);
            double genislik = SayiOku(red.Cells["P2Genislik"].Value, 0d);
            double? talus = string.IsNullOrEmpty(Convert.ToString(red.Cells["P3Talus"].Value)?.Trim())
                ? null
                : SayiOku(red.Cells["P3Talus"].Value, 0d);
            // Runs when the parsed value is zero or negative, since a pattern on a double? never
            // matches null. For example, -5 is turned into null.
            if (talus is <= 0d)
            {
                talus = null;
            }

            if (derinlik <= 0d || genislik <= 0d)
            {
                continue;
            }

            girdi.Palyeler.Add(new SihirbazPalye
            {
                DerinlikM = derinlik,
                GenislikM = genislik,
                AltYuzAcisiDerece = talus,
            });
        }

        // Rows with zero or negative thickness are skipped. Empty cells fall back to fixed
        // defaults: 19 and 20 for the unit weights, 30 for the friction angle, 0.3 for Poisson's
        // ratio, 0 for strengths. PI, LL and N default to NaN so they count as not given.
        girdi.Tabakalar.Clear();
        foreach (DataGridViewRow red in cfj.Rows)
        {
            if (red.IsNewRow)
            {
                continue;
            }

            double kalinlik = SayiOku(red.Cells["TKalinlik"].Value, 0d);
            if (kalinlik <= 0d)
            {
                continue;
            }

            string kaynakMetni = red.Cells["TKaynak"].Value?.ToString() ?? string.Empty;
            // The source is found by comparing the cell text with the localized labels. Any text
            // that matches none of them, including an empty cell, maps to QsKaynagi.Kullanici.
            QsKaynagi kaynak = kaynakMetni == Uygulama.U.Pick("Kesme", "Kesme") ? QsKaynagi.Kesme
                : kaynakMetni == Uygulama.U.Pick("Yanal basınç penceresi", "Yanal basınç penceresi") ? QsKaynagi.PrezikZorlanma
                : kaynakMetni == Uygulama.U.Pick("SPT/korelasyon", "SPT/korelasyon") ? QsKaynagi.SptKorelasyonu
                : kaynakMetni == Uygulama.U.Pick("Deney/SPT notu", "Deney/SPT notu") ? QsKaynagi.DeneySptNotu
                : kaynakMetni == Uygulama.U.Pick("Konsolidasyon", "Konsolidasyon") ? QsKaynagi.KonsolidasyonMenevresi
                : QsKaynagi.Kullanici;
            double tauBu = SayiOku(red.Cells["TBu"].Value, 0d);
            // The row Tag can carry the layer it was filled from. Its test-class fields are copied
            // through this way because no grid cell holds them, and they fall back to defaults
            // when the Tag is not a SihirbazTabakasi.
            SihirbazTabakasi? kaynakTabaka = red.Tag as SihirbazTabakasi;
            girdi.Tabakalar.Add(new SihirbazTabakasi
            {
                DeneyKsi = kaynakTabaka?.DeneyKsi ?? default,
                DeneyZemini = kaynakTabaka?.DeneyZemini ?? default,
                SptNotu = kaynakTabaka?.SptNotu ?? string.Empty,
                PlastisiteIndisi = SayiOku(red.Cells["TPi"].Value, double.NaN),
                LikitlikIndisi = SayiOku(red.Cells["TLl"].Value, double.NaN),
                SptN160 = SayiOku(red.Cells["TN"].Value, double.NaN),
                KayaUcsKpa = SayiOku(red.Cells["TKayaUcs"].Value, double.NaN) * 1000d,
                Ad = red.Cells["TAd"].Value?.ToString() ?? string.Empty,
                KalinlikM = kalinlik,
                GammaKnM3 = SayiOku(red.Cells["TGamma"].Value, 19d),
                GammaDoygunKnM3 = SayiOku(red.Cells["TGammaDoygun"].Value, 20d),
                KohezyonKpa = SayiOku(red.Cells["TC"].Value, 0d),
                SurtunmeAcisiDerece = SayiOku(red.Cells["TFi"].Value, 30d),
                CuKpa = SayiOku(red.Cells["TCu"].Value, 0d),
                CuArtisiKpaM = Math.Max(0d, SayiOku(red.Cells["TCuArtis"].Value, 0d)),
                Model = (red.Cells["TModel"].Value?.ToString() ?? string.Empty)
                    == Uygulama.U.Pick("Drenajsız toplam", "Drenajsız toplam") ? StrengthModel.DrenajsizToplam : StrengthModel.DrenajliEfektif,
                TauBuKpa = tauBu,
                Kaynak = tauBu > 0d ? kaynak : QsKaynagi.Kullanici,
                KaynakNotu = red.Cells["TKaynakNotu"].Value?.ToString() ?? string.Empty,
                ElastisiteModuluKpa = SayiOku(red.Cells["TE"].Value, 0d) * 1000d,
                PoissonOrani = SayiOku(red.Cells["TNu"].Value, 0.3d),
                EoedKpa = SayiOku(red.Cells["TEoed"].Value, 0d) * 1000d,
            });
        }

        girdi.YassDerinligiM = cfk.Checked ? (double)cfl.Value : double.NaN;

        girdi.SlsSinifi = cfm.SelectedIndex switch
        {
            1 => SlsZeminSinifi.Kaya,
            2 => SlsZeminSinifi.Orta,
            3 => SlsZeminSinifi.Zayif,
            _ => (SlsZeminSinifi?)null,
        };
        girdi.IlkSiraDerinligiM = (double)cfn.Value;
        girdi.DuseyAralikM = (double)cfo.Value;
        girdi.YatayAralikM = (double)cfp.Value;
        girdi.TabanaEnAzM = (double)cfq.Value;
        girdi.BoyM = (double)cfr.Value;
        girdi.SiraBoylari.Clear();
        girdi.SiraBoylari.AddRange(SayiListesiOku(cfs.Text));
        girdi.EgimDerece = (double)cft.Value;
        girdi.DelgiCapiM = (double)cfu.Value;
        girdi.DonatiCapiMm = (double)cfv.Value;
        girdi.DonatiFyMpa = (double)cfw.Value;
        girdi.FedaKalinligiMm = (double)cfx.Value;
        girdi.CiviEsdegerEMpa = (double)cfy.Value;

        // Manual rows depend on the global nail values set just above, because each empty cell
        // inherits them. That order of assignment must be kept. Rows with a non-positive top depth
        // are skipped.
        girdi.ElleSiralar.Clear();
        foreach (DataGridViewRow red in cfz.Rows)
        {
            if (red.IsNewRow)
            {
                continue;
            }

            double ustKot = SayiOku(red.Cells["P1Derinlik"].Value, 0d);
            if (ustKot <= 0d)
            {
                continue;
            }

            girdi.ElleSiralar.Add(new SihirbazCiviSirasi
            {
                DerinlikM = ustKot,
                BoyM = SayiOku(red.Cells["EBoy"].Value, girdi.BoyM),
                EgimDerece = SayiOku(red.Cells["P3Talus"].Value, girdi.EgimDerece),
                DelgiCapiM = SayiOku(red.Cells["EDelgi"].Value, girdi.DelgiCapiM * 1000d) / 1000d,
                DonatiCapiMm = SayiOku(red.Cells["TFi"].Value, girdi.DonatiCapiMm),
                DonatiFyMpa = SayiOku(red.Cells["EDonatiFy"].Value, girdi.DonatiFyMpa),
                YatayAralikM = SayiOku(red.Cells["EYatay"].Value, girdi.YatayAralikM),
                EsdegerEMpa = SayiOku(red.Cells["EEsdegerE"].Value, girdi.CiviEsdegerEMpa),
                TalepTmaksKn = SayiOku(red.Cells["ETalepM"].Value, 0d),
                TalepTiMaksKn = SayiOku(red.Cells["ETalepI"].Value, 0d),
            });
        }

        girdi.PlaxisKuvvetMetni = cgb.Text;
        girdi.KademeYuksekligiM = (double)cge.Value;
        girdi.SiraAltiPayM = (double)cgf.Value;
        girdi.ElleKademeDerinlikleri.Clear();
        girdi.ElleKademeDerinlikleri.AddRange(SayiListesiOku(cgg.Text));
        girdi.SursarjKpa = (double)cgh.Value;
        girdi.SursarjTuru = cgi.SelectedIndex == 1 ? LoadKind.LineStrip : LoadKind.UniformRectangular;
        girdi.SursarjMesafeM = (double)cgj.Value;
        girdi.SursarjGenislikM = (double)cgk.Value;
        girdi.DepremVar = cgl.Checked;
        girdi.Sds = (double)cgm.Value;

        var kaplama = girdi.Kaplama;
        // The lining and its Nihai part are created only when missing, so any fields not shown on
        // this form keep their values between runs.
        kaplama ??= girdi.Kaplama = new PuskurtmeBetonKaplama();
        kaplama.GeciciKalinlikM = (double)cgn.Value;
        kaplama.KaliciKalinlikM = (double)cgo.Value;
        kaplama.BetonSinifi = cgp.Text.Trim();
        kaplama.HasirTanimi = cgq.Text.Trim();
        // Only index 1 gives false. Index 0 and no selection (-1) both mean the mesh runs
        // vertically.
        kaplama.HasirBoyunaDusey = cgt.SelectedIndex != 1;
        kaplama.PlakaKenarM = (double)cgu.Value;
        kaplama.PlakaKalinligiMm = (double)cgv.Value;
        NihaiKaplamaTanimi nihai = kaplama.Nihai ??= new NihaiKaplamaTanimi();
        nihai.BetonSinifi = cgw.Text.Trim();
        nihai.HasirTanimi = cgx.Text.Trim();
        nihai.HasirBoyunaDusey = cha.SelectedIndex != 1;
        nihai.PasPayiMm = (double)chb.Value;
        nihai.SaplamaSayisi = (int)chc.Value;
        nihai.SaplamaGovdeCapiMm = (double)chd.Value;
        nihai.SaplamaBasCapiMm = (double)che.Value;
        nihai.SaplamaBoyuMm = (double)chf.Value;
        nihai.SaplamaBasKalinligiMm = (double)chg.Value;
        nihai.SaplamaFyMpa = (double)chh.Value;
        nihai.SaplamaAraligiMm = (double)chi.Value;

        girdi.KbdSerbestBoyM = chk.Checked ? (double)chl.Value : double.NaN;

        girdi.DeneyDegerlendirmeZemini = chm.SelectedIndex switch
        {
            1 => DeneyZeminSinifi.Caydak,
            2 => DeneyZeminSinifi.Kum,
            _ => DeneyZeminSinifi.Normal,
        };

        // Stored settings are applied after all UI values, so they can override what the controls
        // gave. The default Cu growth is set last, once the layers and settings are in place.
        DeneyleriKaydet();
        AyarKaynagi?.Invoke()?.SihirbazaUygula(girdi);
        girdi.CuArtisiVarsayilanKpaM = CuArtisiVarsayilani();
    }

    /// <summary>
    /// Every call starts from a fresh build. Any earlier run result, design output, result grids
    /// and text are cleared before the new messages are written.
    /// </summary>
    private void hesapla()
    {
        veriToplaUi();
        sonuc = ZeminCivisiSihirbazi.Kur(girdi);
        kosumSonucu = null;
        tasarimCiktisi = null;
        cim.Rows.Clear();
        cik.Items.Clear();
        cio.Rows.Clear();
        cil.Rows.Clear();
        cin.Text = string.Empty;

        List<string> satirlar = new();
        // The message text is built in a fixed order: input errors, then design warnings, then
        // notes, then one line per nail row, then the stage levels in metres to three decimals.
        if (sonuc.Hatalar.Count > 0)
        {
            satirlar.Add(Uygulama.U.Pick("Kullanıcı girdisinde düzeltilmesi gereken hata(lar) var:", "Kullanıcı girdisinde düzeltilmesi gereken hata(lar) var:"));
            satirlar.AddRange(sonuc.Hatalar.Select(k => "  - " + k));
            satirlar.Add(string.Empty);
        }

        List<string> tasarimHatalari = tasarimKontrolEt();
        if (tasarimHatalari.Count > 0)
        {
            satirlar.Add(Uygulama.U.Pick("Tasarim/performans uyarilari (otomatik sonuc:):", "Tasarim/performans uyarilari (otomatik sonuc:):"));
            satirlar.AddRange(tasarimHatalari.Select(k => "  - " + k));
            satirlar.Add(string.Empty);
        }

        satirlar.Add(Uygulama.U.Pick("Notlar / kaynaklar:", "Notlar / kaynaklar:"));
        satirlar.AddRange(sonuc.Notlar.Select(k => "  - " + k));

        foreach (var sira in sonuc.Duvar.Siralar)
        {
            satirlar.Add(Uygulama.U.Pick($"  - {sira.Ad}: Üst {sira.BaslikKotu:0.000} m, boy {sira.BoyM:0.000} m, eğim {sira.EgimDerece:0.0}°.", $"  - {sira.No}: Üst {sira.BaslikKotu:0.000} m, boy {sira.BoyM:0.000} m, eğim {sira.EgimDerece:0.0}°."));
        }
        satirlar.Add(Uygulama.U.Pick(" Kademe kotları: ", " Kademe kotları: ") + string.Join(", ", sonuc.Duvar.KademeKotlari.Select(v => v.ToString("0.000"))));
        ciq.Text = string.Join(Environment.NewLine, satirlar);

        // A stored result is reused only when the build is valid, a previous run exists and no
        // scan is in progress. The stored result is a tuple of fingerprint, run result and design
        // output.
        if (sonuc.Gecerli
            && sonKosum is { } oncedenHesaplandi
            && !kosumSuruyor)
        {
            string parmak;
            // A failure while writing the fingerprint leaves it empty, and an empty fingerprint
            // never matches, so the stored result is simply not reused.
            try
            {
                parmak = ZeminCivisiTasarim.KayitYaz(girdi);
            }
            catch
            {
                parmak = string.Empty;
            }

            // The comparison is ordinal, so any change in the serialized input, even of letter
            // case, forces a new run instead of reuse.
            if (parmak.Length > 0 && string.Equals(parmak, oncedenHesaplandi.Item1, StringComparison.Ordinal))
            {
                kosumSonucu = oncedenHesaplandi.Item2;
                tasarimCiktisi = oncedenHesaplandi.Item3;
                SonucuGoster(oncedenHesaplandi.Item2);
                ciq.Text = Uygulama.U.Pick("Aktif sihirbaz verileriyle yaz hesap tazelendi.", "Aktif sihirbaz verileriyle yaz hesap tazelendi.") + Environment.NewLine + ciq.Text;
            }
        }

        // chz is enabled only when the build is valid and no scan is running.
        chz.Enabled = sonuc.Gecerli && !kosumSuruyor;
        CiktiButonlariniGuncelle();
        cht.Invalidate();
    }

    /// <summary>
    /// Tasarımın şartname dışına çıktığı noktaları tek listede toplar; olmayan veri için de uyarı üretir
    /// (kullanıcı sessizce eksik/yanlış sonuç almasın diye).
    /// </summary>
    private List<string> tasarimKontrolEt()
    {
        // Each check adds its own message independently, so one input can give several warnings.
        // The list is returned even when it is empty.
        List<string> hatalar = new();

        if (girdi.Kategori == KaziKategorisi.YapisalNormal)
        {
            hatalar.Add(Uygulama.U.Pick("Şartname madde 12/14: bu yapı sınıfında duvar boyuna/düşey ankrajla (geçici+kalıcı) desteklenmelidir. 'Hassas zemin' veya 'Deformasyona hassas yapı' kategorisi seçin.", "Şartname madde 12/14: bu yapı sınıfında duvar boyuna/düşey ankrajla (geçici+kalıcı) desteklenmelidir. 'Hassas zemin' veya 'Deformasyona hassas yapı' kategorisi seçin."));
        }

        if (girdi.DeplasmanaHassasYapi && !double.IsFinite(girdi.KomsuYapiMesafesiM))
        {
            hatalar.Add(Uygulama.U.Pick("Şartname madde 16: komşu yapısız alanda kuyu kot farkı azami 0.05 m olarak uygulanmalıdır. Komşu yapı mesafesini girin veya hassas-yapı varsayımını kaldırın.", "Şartname madde 16: komşu yapısız alanda kuyu kot farkı azami 0.05 m olarak uygulanmalıdır. Komşu yapı mesafesini girin veya hassas-yapı varsayımını kaldırın."));
        }

        if (girdi.SlsSinifi is null)
        {
            hatalar.Add(Uygulama.U.Pick("SLS duvar hareket sınırları için zemin tipi seçimi eksik (KM-2 /CIYOK:SLS-ZEMIN-TIPI-EKSIK). Kaya/Orta/Zayıf seçin; 2023+ yapılarda DAVET kapısı opsiyonel, hesaplanmış yatay deplasman (INKLINO / SLS combi) alanından gir.", "SLS duvar hareket sınırları için zemin tipi seçimi eksik (KM-2 /CIYOK:SLS-ZEMIN-TIPI-EKSIK). Kaya/Orta/Zayıf seçin; 2023+ yapılarda DAVET kapısı opsiyonel, hesaplanmış yatay deplasman (INKLINO / SLS combi) alanından gir."));
        }

        // Only when the Tmaks source is Kullanici does this fire, and then only if no manual row
        // exists or every row's TalepTmaksKn is zero or less.
        if (girdi.TmaksKaynagi == TmaksKaynagi.Kullanici
            && (girdi.ElleSiralar.Count == 0 || girdi.ElleSiralar.All(s => s.TalepTmaksKn <= 0d)))
        {
            hatalar.Add(Uygulama.U.Pick("Sıra Talep tablosunda çekme talep (Tmaks) girilmemiş. ÇMMB prosedürüne göre Tabaka Tmaks Grafiği (secant, trapez + P/2·sin(α+δ)) girin veya PLAXIS kuvvet sonuçlarını plaxisKuvvetleri üzerinden seçin.", "Sıra Talep tablosunda çekme talep (Tmaks) girilmemiş. ÇMMB prosedürüne göre Tabaka Tmaks Grafiği (secant, trapez + P/2·sin(α+δ)) girin veya PLAXIS kuvvet sonuçlarını plaxisKuvvetleri üzerinden seçin."));
        }

        if (girdi.TmaksKaynagi == TmaksKaynagi.PlaxisTablo && string.IsNullOrWhiteSpace(girdi.PlaxisKuvvetMetni))
        {
            hatalar.Add(Uygulama.U.Pick("plaxisKuvvetleri otomatik Tmaks kaynağı için PLAXIS çıktı kolonu (Tip, Boy(m), Eğim(°), Tmaks(kN/m), Tmax/Tall(kN/m)) yapıştırılmamış.", "plaxisKuvvetleri otomatik Tmaks kaynağı için PLAXIS çıktı kolonu (Tip, Boy(m), Eğim(°), Tmaks(kN/m), Tmax/Tall(kN/m)) yapıştırılmamış."));
        }

        // girdi.Kaplama is read without a null check. veriToplaUi, run first in hesapla,
        // guarantees it exists.
        HasirOkuma hasir = HasirKatalogu.Oku(girdi.Kaplama.HasirTanimi, true);
        if (!hasir.Gecerli)
        {
            hatalar.Add(Uygulama.U.Pick("Geçici duvar teli harita kaydına çevrilemiyor: ", "Geçici duvar teli harita kaydına çevrilemiyor: ") + hasir.Hata + Uygulama.U.Pick(" (7 m/1.2 m kolon+satır listesi desteklenir; max-6x3 gibi hazır ebatlar desteklenmez).", " (7 m/1.2 m kolon+satır listesi desteklenir; max-6x3 gibi hazır ebatlar desteklenmez)."));
        }

        // Only in final use are the Nihai lining fields checked. An empty mesh definition is not
        // reported as unreadable, but it still triggers the missing-data message below.
        if (girdi.Kullanim == CiviKullanim.Nihai)
        {
            NihaiKaplamaTanimi nihai = girdi.Kaplama.Nihai ?? new NihaiKaplamaTanimi();
            HasirOkuma nhasir = HasirKatalogu.Oku(nihai.HasirTanimi, true);
            if (!nhasir.Gecerli && !nhasir.Bos)
            {
                hatalar.Add(Uygulama.U.Pick("Nihai duvar teli harita kaydına çevrilemiyor: ", "Nihai duvar teli harita kaydına çevrilemiyor: ") + nhasir.Hata + Uygulama.U.Pick(" (7 m/1.2 m kolon+satır listesi desteklenir; max-6x3 gibi hazır ebatlar desteklenmez).", " (7 m/1.2 m kolon+satır listesi desteklenir; max-6x3 gibi hazır ebatlar desteklenmez)."));
            }

            if (string.IsNullOrWhiteSpace(nihai.BetonSinifi) || string.IsNullOrWhiteSpace(nihai.HasirTanimi)
                || nihai.SaplamaGovdeCapiMm <= 0d || nihai.SaplamaBasCapiMm <= 0d
                || nihai.SaplamaBoyuMm <= 0d || nihai.SaplamaBasKalinligiMm <= 0d
                || nihai.SaplamaFyMpa <= 0d || nihai.SaplamaAraligiMm <= 0d)
            {
                hatalar.Add(Uygulama.U.Pick("Nihai kaplama seçildi; beton sınıfı, saplama parametreleri ve duvar teli eksik rapora girilmiş (Nihai pas payı, saplama sayısı, saplama Ø/baş/boy/saç kalınlığı, fy ve aralık dahil). Bu veri otomatik tümevarım kaydına giremez.", "Nihai kaplama seçildi; beton sınıfı, saplama parametreleri ve duvar teli eksik rapora girilmiş (Nihai pas payı, saplama sayısı, saplama Ø/baş/boy/saç kalınlığı, fy ve aralık dahil). Bu veri otomatik tümevarım kaydına giremez."));
            }
        }

        // Layers with an undetermined test soil class, and layers flagged DeneyFarkli, each get a
        // message that names the layer.
        foreach (SihirbazTabakasi tabaka in girdi.Tabakalar.Where(tabaka => tabaka.DeneyZemini == DeneyZeminSinifi.Belirsiz))
        {
            hatalar.Add(Uygulama.U.Pick($"{tabaka.Ad}: çalışma sınıfı (N/PI/LL/IC/UCS gibi) eksik; deney/SPT açıklamasına hangi mertebenin girdiğini bilemeden güvenle sayısallaştıramıyorum. Açıklamayı düzeltin veya boş bırakıp normal sınıfı kabul edin.", $"{tabaka.Ad}: çalışma sınıfı (N/PI/LL/IC/UCS gibi) eksik; deney/SPT açıklamasına hangi mertebenin girdiğini bilemeden güvenle sayısallaştıramıyorum. Açıklamayı düzeltin veya boş bırakıp normal sınıfı kabul edin."));
        }

        foreach (SihirbazTabakasi tabaka in girdi.Tabakalar.Where(tabaka => tabaka.DeneyFarkli))
        {
            hatalar.Add(Uygulama.U.Pick($"{tabaka.Ad}: efektif eğilim SPT el tahmininden (güvenli/normal) farklı; PI/LL/IC/UCS gibi manuel değerler gerekli.", $"{tabaka.Ad}: efektif eğilim SPT el tahmininden (güvenli/normal) farklı; PI/LL/IC/UCS gibi manuel değerler gerekli."));
        }

        // Fires when the global yield strength or that of any manual row is below 420 MPa. For
        // example, one row at 400 MPa triggers it even if the global value is 500.
        if (girdi.DonatiFyMpa < 420d || girdi.ElleSiralar.Any(s => s.DonatiFyMpa < 420d))
        {
            hatalar.Add(Uygulama.U.Pick("Donatı fy düşük ve çap bağlantısı inceldiğinde (Ø>20 geçiş) $4.6 kumanda (ikinci) gereği tetiklenmiş; alt/yatay bağlantı disk–disk + kenetlenme + kaplama başlık eşdeğeriyle sınanmalı. Doğrudan record optimizasyonunu reddediyorum.", "Donatı fy düşük ve çap bağlantısı inceldiğinde (Ø>20 geçiş) $4.6 kumanda (ikinci) gereği tetiklenmiş; alt/yatay bağlantı disk–disk + kenetlenme + kaplama başlık eşdeğeriyle sınanmalı. Doğrudan record optimizasyonunu reddediyorum."));
        }

        return hatalar;
    }

    /// <summary>
    /// Records the start time and the status text used by sureEtiketiniGuncelle, enables chz and
    /// starts cib. The first label update shows anything only if the caller set kosumSuruyor to
    /// true before this call.
    /// </summary>
    private void taramaBaslat(string durum)
    {
        kosumBaslangici = DateTime.Now;
        cie = durum;
        chz.Enabled = true;
        cib.Start();
        sureEtiketiniGuncelle();
    }

    /// <summary>
    /// Clears the running flag and disposes the given source. iptalKaynagi is set to null only when
    /// it still refers to this source, so a source that has replaced it since is kept.
    /// </summary>
    private void taramaBitir(CancellationTokenSource kaynak)
    {
        kosumSuruyor = false;
        if (iptalKaynagi == kaynak)
        {
            iptalKaynagi = null;
        }

        kaynak.Dispose();
        // The source is disposed before this check, so it is released even when the form is
        // already closing. After disposal, the controls are not touched.
        if (base.IsDisposed || base.Disposing)
        {
            return;
        }

        cib.Stop();
        chz.Enabled = false;
        TimeSpan gecen = DateTime.Now - kosumBaslangici;
        // The elapsed time is shown as minutes and seconds. For example, 95 seconds appears as
        // 01:35, and runs of an hour or more wrap, since the format has no hour field.
        sureEtiketi.Text = Uygulama.U.Pick($"Tarama tamamlandı, süre {gecen:mm\\:ss}.", $"Scan finished in {gecen:mm\\:ss}.");
    }

    /// <summary>
    /// Called when the scan starts and presumably on each cib tick. It does nothing once the form
    /// is disposed or no scan is running, so a tick that arrives after taramaBitir cannot overwrite
    /// the final message.
    /// </summary>
    private void sureEtiketiniGuncelle()
    {
        if (base.IsDisposed || base.Disposing || !kosumSuruyor)
        {
            return;
        }

        TimeSpan gecen = DateTime.Now - kosumBaslangici;
        sureEtiketi.Text = $"{gecen:mm\\:ss}, {cie}";
    }
}
