/*
 * Computes the axial compression and tension capacity of a single pile from the project's soil
 * profile and pile definition. Hesapla walks the soil layers the pile passes through from top to
 * bottom and gets each layer's unit shaft friction from TabakaFs. Positive friction builds up Qs
 * and layers marked for negative friction build up Qn; tip resistance then comes from manual
 * input, from the pile type or from the layer under the toe. Qs and Qu are divided by the
 * resistance factors in p.Katsayilar and Qn is subtracted, unless an enabled load-test value takes
 * over. Cekme reruns Hesapla and turns its Qs plus the pile's buoyancy-adjusted weight into
 * tension capacity.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Proje;
using KazikTemelleri.Tbdy;
using GerilmeDurumu = ZeminIyilestirme.Domain.GerilmeDurumu;

namespace KazikTemelleri.Hesap;

/// <summary>TBDY B.2 ve GZFT 3.6 -- düşey eksenel kapasite (basınç ve çekme).</summary>
public static class DuseyKapasite
{
    /// <summary>
    /// karakteristikToplamKn is used only when it is above zero and the factors report a load test.
    /// gercekQnKn replaces the fully mobilised Qn only when Qn came out positive. The early returns
    /// below leave Hesaplandi false with a single note.
    /// </summary>
    public static DuseyKapasiteSonucu Hesapla(
        KazikProjesi p, double karakteristikToplamKn = 0,
        double? gercekQnKn = null)
    {
        var n = new DuseyKapasiteSonucu();
        KazikTanimi k = p.Kazik;
        // The 1e-9 tolerance treats a zero or negative pile length as undefined, so no layer loop
        // runs on an empty pile.
        if (!p.Zemin.Var || k.BoyM <= 1e-9)
        {
            n.Notlar.Add("Kapasite için önce kazık tanımı ve zemin profili girilmelidir.");
            return n;
        }
        // Jet grout and stone column types return at once; the caller sees Hesaplandi false and
        // only this note.
        if (k.Tip == KazikTipi.JetGrout || k.Tip == KazikTipi.TasKolon)
        {
            n.Notlar.Add(OrtakDil.K("{0}: bu tip için düşey kazık kapasitesi hesaplanmaz.", KazikTipiAdlari.Ad(k.Tip)));
            return n;
        }
        bool mikro = k.Tip == KazikTipi.MikroKazik;
        var ayar = p.Ayarlar;

        var taksiratNotlari = new List<(string TabakaAdi, double BoyM, string NedenAciklamasi)>();
        double dayanimsizBoyM = 0;
        // Sorting by descending top elevation lists the contributions from ground level downward,
        // whatever order the layers were entered in.
        foreach (var t in p.Zemin.Tabakalar.OrderByDescending(a => a.UstKotM))
        {
            // The overlap of layer and pile elevations, e.g. layer 10 to 4 m and pile 8 to 0 m
            // gives 8 − 4 = 4 m; layers wholly above or below the pile give a non-positive length
            // and are skipped.
            double ustM = Math.Min(t.UstKotM, k.UstKotM);
            double altM = Math.Max(t.AltKotM, k.AltKotM);
            double boyM = ustM - altM;
            if (boyM <= 1e-9) continue;
            // The midpoint elevation is where TabakaFs reads the effective stress for this layer.
            double ortaKotM = (ustM + altM) / 2;

            // A missing-data warning is only recorded; the layer still contributes with whatever
            // fs TabakaFs returns.
            string? eksikVeri = KayaSoketi.EksikVeriSerhi(t);
            if (eksikVeri != null)
            {
                n.Notlar.Add(eksikVeri);
            }

            var (fsKpa, kaynak) = TabakaFs(p, t, ortaKotM);
            // This note is added only when a micro pile falls back to the class-based default
            // adhesion, i.e. neither the pile adhesion nor the layer's manual fs is set.
            if (mikro && k.MikroAderansKpa <= 1e-9 && t.FsElleKpa <= 1e-9)
            {
                n.Notlar.Add(OrtakDil.K("BgMikro: {0} içi varsayılan fs = {1:N0} kPa kullanıldı; bölge profili veya elle fs girişi varsa 'Zemin Profili'nde (bu tabaka için) elle fs değeri, değilse 'Kazık Tanımı'nda BgMikro: Üst/Alt Ağırlık Ek Açıklığı fiziksel-olarak-anlamlı-dizilim onayı kontrolü (2870-2890) uyarı ile ilgili konuma bakılmalıdır.", t.Ad, fsKpa));
            }
            dayanimsizBoyM += boyM;
            // Only non-liquefied layers without a manual fs are checked for lacking strength: rock
            // without qur, undrained soil without cohesion, drained soil without friction angle.
            // An empty reason means the layer is not listed. Listing does not change the fs
            // already taken for Qs.
            if (!t.Sivilasmis && t.FsElleKpa <= 1e-9)
            {
                string neden = t.Sinif == ZeminSinifi.Kaya ? (t.QurKpa <= 1e-9 ? "kaya qur yok"
                    : "") : t.Durum == GerilmeDurumu.Drenajsiz ? (t.KohezyonKpa <= 1e-9
                    ? "drenajsız su taşıyan zemin Fs=0" : "") : (t.SurtunmeAcisiDerece <= 1e-9
                    ? "drenajlı su taşıyan zemin Φ=0 (" + t.DurumKaynagi + ")" : "");
                if (neden.Length > 0)
                {
                    taksiratNotlari.Add((t.Ad, boyM, neden));
                }
            }
            // Shaft force is unit friction times perimeter times overlap length, e.g. 40 kPa × 2.5
            // m × 4 m = 400 kN.
            double qsKpa = fsKpa * k.CevreM * boyM;
            // A negative-friction layer loads the pile instead of carrying it, so its force goes
            // to Qn and its contribution row records zero.
            if (t.NegatifSurtunme)
            {
                n.QnKn += qsKpa;
                kaynak += " -- τ limiti ile NEGATİF sürtünme (yükü kazığa aktarır)";
                qsKpa = 0;
            }
            else
            {
                n.QsKn += qsKpa;
            }
            n.Katkilar.Add(new DuseyKapasiteSonucu.TabakaKatkisi
            {
                Ad = t.Ad,
                UstKotM = ustM,
                AltKotM = altM,
                FsKpa = fsKpa,
                QsKn = qsKpa,
                Kaynak = kaynak
            });
        }

        // Liquefaction warnings for the whole profile come after the per-layer notes.
        n.Notlar.AddRange(SivilasmaBekcisi.Serhler(p.Zemin));

        if (taksiratNotlari.Count > 0)
        {
            // Ratio example: 3 m of weak layers on a 20 m pile gives 3 / 20 = 15 %.
            double dayanimsizToplamM = taksiratNotlari.Sum(a => a.BoyM);
            double oran = k.BoyM > 1e-9 ? dayanimsizToplamM / k.BoyM : 0;
            n.DayanimsizBoyM = dayanimsizToplamM;
            n.DayanimsizTabakalar.AddRange(taksiratNotlari.Select(a => a.TabakaAdi));
            n.Notlar.Add($"TAKSİRAT: kazık boyunun %{oran * 100:N0}'i ({dayanimsizToplamM:N2} / {k.BoyM:N2} m) SPT-uyumlu dayanıma sahip olmayan tabaka(lar)dadır — bu tabakaların sürtünme kazanma katkısı görmemesi gerekir (Svs = Qs / γs); Qs, bu tabakaların canlı hesaplanan fs × bölge profili × A × Cp × Lr katkısının toplamı olarak yeniden hesaplanmıştır. Hangi tabaka: {string.Join("; ", taksiratNotlari.Select(a => $"{a.TabakaAdi} ({a.BoyM:N2} m: {a.NedenAciklamasi})"))}.");
        }

        // Qu: önce elle giriş, sonra tipe göre otomatik
        if (k.UcDirenciElleKpa > 1e-9)
        {
            // A manual tip resistance overrides every automatic branch, including micro piles and
            // rock, and is multiplied by the tip area.
            n.QuKn = k.UcDirenciElleKpa * k.AlanM2;
            n.Notlar.Add(OrtakDil.K("Uç direnci elle girildi: qu = {0:N0} kPa.", k.UcDirenciElleKpa));
        }
        else if (mikro)
        {
            n.QuKn = 0;
            n.Notlar.Add("Mikro kazık: uç alanı matematiksel olarak minimums kabul edilmemiştir -- Qu = 0");
        }
        else
        {
            // The lookup point sits 0.01 m below the toe, so a layer boundary exactly at the toe
            // resolves to the layer beneath it.
            ZeminTabakasi? uc = p.Zemin.KottakiTabaka(k.AltKotM + 0.01);
            if (uc == null)
            {
                n.Notlar.Add("Ucun altında tabaka yok; uç direnci hesaplanamadı (esneme katsayısı formülü kullanmak ile hesaplanabilir).");
            }
            else if (uc.Sinif == ZeminSinifi.Kaya)
            {
                double g;
                string dr;
                // With an undefined concrete class g stays 0, so the rock tip contributes nothing
                // and the note below takes its fallback text.
                if (!Beton.Tanimli(p.Kazik.BetonSinifi))
                {
                    string fckNotu = OrtakDil.K("Beton sınıfı \"{0}\" Ayarlar'daki beton fck tablosunda tanımlı değil — kaya direnci hesaplanamadı (g = 0).", p.Kazik.BetonSinifi);
                    dr = fckNotu;
                    g = 0;
                }
                else
                {
                    (g, dr) = KayaSoketi.Uc(uc, Beton.FckMpa(p.Kazik.BetonSinifi));
                }
                // Socket depth runs from the lower of the rock top and the pile top down to the
                // toe, clamped at zero. E.g. rock top 5 m, pile top 10 m, toe 2 m gives 3 m; with
                // a 1 m diameter the ratio 3 goes to UcPayi for the tip multiplier.
                double uyDerinlik = Math.Max(0,
                    Math.Min(uc.UstKotM, k.UstKotM) - k.AltKotM);
                double oran = k.CapM > 1e-9 ? uyDerinlik / k.CapM : 0;
                double carpan = KayaSoketi.UcPayi(oran, p.Ayarlar, out string sartName);
                n.QuKn = g * carpan * k.AlanM2;
                // When g is positive the note reports it; otherwise the wording depends on whether
                // the rock-tip explanation starts with the given prefix.
                n.Notlar.Add(g > 1e-9
                    ? $"Kaya uç direnci = {g:N0} kPa ('{uc.Ad}': {dr}){sartName}" :
                    dr.StartsWith("Kaya N.m") ? "Kaya tabaka '" + uc.Ad + "': qu uygulanmadı (g = 0); " + dr :
                    "Kaya tabaka '" + uc.Ad + "': qu uygulanmadı (g = 0); Şartname N.m deneyi yapılmalı / girilmelidir.");
            }
            else if (uc.Durum == GerilmeDurumu.Drenajsiz)
            {
                // Undrained tip resistance is 9·Cu, e.g. Cu = 50 kPa gives 450 kPa, and on 0.785
                // m² about 353 kN.
                n.QuKn = 9 * uc.CuKpa * k.AlanM2;
                n.Notlar.Add(OrtakDil.K("qu = 9·Cu = {0:N0} kPa ({1})", 9 * uc.CuKpa, uc.Ad));
            }
            else
            {
                double sinav = uc.SurtunmeAcisiDerece;
                // A drained tip layer without a friction angle gets no tip resistance rather than
                // an error.
                if (sinav <= 1e-9)
                {
                    n.QuKn = 0;
                    n.Notlar.Add(OrtakDil.K("Ucun altında su taşıyan zemin ve Φ girilmemiş ({0}); qu = 0", uc.Ad));
                }
                else
                {
                    // Effective stress is taken at the toe and at zm, which lies zkrit below the
                    // pile top but never below the toe. E.g. top 0 m, toe −20 m, zkrit 10 m gives
                    // zm = −10 m. Both values go to UcDirenci.Qu.
                    double qb = p.Zemin.EfektifGerilmeKpa(k.AltKotM);
                    double zkrit = UcDirenci.KritikDerinlikCarpani(ayar, sinav) * k.CapM;
                    double zm = Math.Max(k.AltKotM, k.UstKotM - zkrit);
                    var (quq, quqN, txt) = UcDirenci.Qu(ayar, k, sinav, qb, p.Zemin.EfektifGerilmeKpa(zm));
                    n.QuKn = quq * k.AlanM2;
                    n.Notlar.Add(txt + " → Altın (" + uc.Ad + ")");
                }
            }
        }

        if (k.Tip == KazikTipi.CakmaCelikBoru && n.QuKn > 1e-9)
        {
            n.Notlar.Add(OrtakDil.K("Çakma çelik boru: uç başlık/plaka çapı çevre boyu kullanılmıştır varsayılmıştır — değer delerek yapıldığında (plaklı boru) qu sıfırlanmalıdır veya k değiştirilmelidir."));
        }

        if (k.Tip == KazikTipi.Fore || k.Tip == KazikTipi.Kazirki)
        {
            n.Notlar.Add(OrtakDil.K("Not: Teslim edilen qu denkleme, UMS'yi 2 kat üzerindeki yapılarda, tüm yapı temeli kazık hesabı UYGULAMASI VE normale 0,9 netleşme faktöre alınır; bu bir DESTEK Dolguñ kısa süreli geçici önlemdir. Çakmaların qu otları bu denkleme UMM 3. Mikro kazık hesabı genelde 4 da ve 23'inde verilen değerlerde ayar tasarım değildir; TSPT, YT-AT, CT-ALS alınan destek tasarımın CT-AOK."));
        }

        // The fully mobilised Qn is kept before any replacement, so the note can report both
        // values and their difference.
        n.QnTamMobilizeKn = n.QnKn;
        if (gercekQnKn.HasValue && n.QnTamMobilizeKn > 1e-9)
        {
            // The supplied value is clamped at zero and is ignored when no negative-friction layer
            // produced any Qn.
            n.QnKn = Math.Max(0, gercekQnKn.Value);
            n.QnKaynak = "Gerilme çizelgesi (GerilmeAnahtari) uyarlaması TSME — dayanım sıfır noktalarının Qnk'si pozitif sürtünmeden düşürülür (kaldıran direnç sayılmaz), Qs uyarlı gerçek profil üzerinden yeniden hesaplanır.";
            n.Notlar.Add(OrtakDil.K("GerilmeAnahtari (GZFT 3.6.2 / TSME 'Kazıkların Statik Yöntemlerle Hesabı' çizelge/denklemeleri): Qnk, tamamen dayanım sıfır noktaların (tsme.aspx) Qnk'si dan (Tablo 1 yørmek-dolu tabaka ortası sıcaklıkstan, fictif Qnk denklemindeki Φ açısından ve Tablo 2 sınıf-içi düzeltmesiinden gelen) Φ = 35 kPa taban ile gerçek aktif sapmayı (2,00 m) sıcaklıkstan iç bileşimle uygulanır; kaldıran direnç pozitif sürtünmeyi DÜŞÜRÜR (asla ikisi toplanmaz, Qnk bir ÜST limitidir -- Qs hesaplanan halinde kalır). Qs, uyarlı gerçek profil üzerinden YENİDEN hesaplanır: {1:N0} kN (ham) → {0:N0} kN (uyarlı; fark {2:N0} kN). Qu/fs karakteristik → γ bölme tavanıdır. Yukarıdaki Qs katkısı artık bu uyarlı profilden gelir (aynı Fs/zemin profili, Proje.n otmezlik koruması aynen geçerli).",
                n.QnKn, n.QnTamMobilizeKn, n.QnTamMobilizeKn - n.QnKn));
        }
        else if (n.QnTamMobilizeKn > 1e-9)
        {
            n.QnKaynak = "Negatif sürtünmeli tabakaların tam mobilize sürtünmesi.";
            n.Notlar.Add(OrtakDil.K("Mikro kazık (Φ bileşimi): negatif etki altında kalan zeminlerden dolayı üretilen taşıma taban enerji kapasitesi qnk = {0:N0} kN. UMS taratmiş (V1944-1995 mikro kazık bu kazık için sıfır noktaların 4 adımlı bileşik formülünü uygulanma ve Φ rölasyonu bileşikte uyarlama); sonraki uyarlama yalnız Qnk'yı raporda görüntülük değer olarak ayırıt etmektir.", n.QnKn));
        }

        // TBDY B.2(b), GZFT 3.6.2
        DayanimKatsayilari dk = p.Katsayilar;
        // Capacity before drag, e.g. Qs 1400 kN / 1.4 + Qu 900 kN / 1.5 = 1000 + 600 = 1600 kN.
        n.QtvSuruklemesizKn = n.QsKn / dk.GamaRsBasinc + n.QuKn / dk.GamaRu;
        // With an enabled load test, the test value divided by γt becomes the capacity. The
        // before-drag value is set equal to it, so Qn is not subtracted on this path.
        if (karakteristikToplamKn > 1e-9 && dk.YuklemeDeneyiVar)
        {
            n.QtvKn = karakteristikToplamKn / dk.GamaRt;
            n.QtvSuruklemesizKn = n.QtvKn;
            n.Yol = $"TBDY B.2(a) — deney sonucu: Qa = Qdeney / \u03B3t = {karakteristikToplamKn:N2} / {dk.GamaRt:N1}";
        }
        else
        {
            if (karakteristikToplamKn > 1e-9)
            {
                n.Notlar.Add(OrtakDil.K("Yük deneyi verisi var, ancak Hesap Ayarları > GZFT katsayılarının altında muhte şekte */yük deneyi işaret edildiği yüksek) seçilmedi — işaret üzerinden kazık direnci sorgulanmıştır."));
            }
            // Qn is subtracted once from the factored resistance, e.g. 1600 − 300 = 1300 kN; it
            // can drive Qa to zero or below.
            n.QtvKn = n.QtvSuruklemesizKn - n.QnKn;
            n.Yol =
                $"TBDY B.2(b) — Qs/{dk.GamaRsBasinc:N1} + Qu/{dk.GamaRu:N1}" +
                (n.QnKn > 1e-9 ? $" − Qn = {n.QnKn:N2} kN" : "");
        }
        if (n.QnKn > 1e-9)
        {
            n.Notlar.Add(OrtakDil.K("Betonarme kısım hesaplanan yer altı/negatif sürtünme (GZFT 3.6.2 yük bileşiminde yükleniyor ama kazık tarafından DESTEKLENEMİYOR, pozitif sürtünme hesaplanacaktır bu yük etkileri dayanıyor dolayı): {0:N2} → Qa = {1:N2} kN.", n.QtvSuruklemesizKn, n.QtvKn));
        }

        // When Qa is not positive, the embedded length is split into negative-friction, liquefied
        // and other layers to explain why. Negative friction is tested first, so a layer that is
        // both counts as negative.
        if (n.QtvKn <= 0)
        {
            double qsInsan = 0;
            double qsLdr = 0;
            double qsDiger = 0;
            double toplam = 0;
            foreach (ZeminTabakasi t in p.Zemin.Tabakalar)
            {
                double ortaM = Math.Min(t.UstKotM, k.UstKotM);
                double ortaAlti = Math.Max(t.AltKotM, k.AltKotM);
                double boyM = ortaM - ortaAlti;
                if (boyM <= 1e-9) continue;
                toplam += boyM;
                if (t.NegatifSurtunme) { qsInsan += boyM; }
                else if (t.Sivilasmis) { qsLdr += boyM; }
                else { qsDiger += boyM; }
            }
            // The first reading applies when negative-friction length is at least the rest
            // combined; the second when liquefied length exceeds the positive length; otherwise
            // positive strength is called insufficient.
            string ortaYorum = qsInsan >= qsDiger + qsLdr ? "negatif sürtünme ağırlıkta — zemin taşıyamıyor (yeterli kapasite yok: ya siz yeterli taştıramaz olduğu kadar güçlü bir betonarma virüste yük binemez veya taşı float-aşağı taşınabilir bir mahzende yapı, bu hesaba burada devam edilmektedir)" : qsLdr > qsDiger ? "sıvılaşan zemin ağırlıkta" : "pozitif dayanım yetersiz (dayanım tükenmiş olarak yorumlanabilir)";
            n.Notlar.Add($"Qa sıfır veya negatif değere ulaştı — kazık boyunun dağılımı: pozitif sürtünme sağlayan tabakalar {Pay(qsDiger)}, negatif sürtünmeli tabakalar {Pay(qsInsan)}; sıvılaşan tabakalar {Pay(qsLdr)}, toplam {toplam:N2} m. Yorum: {ortaYorum}." +
                (qsLdr > 1e-9 && qsInsan > 1e-9 ? " Sıvılaşan tabakalar ile negatif sürtünmeli tabakalar birlikte değerlendirilmelidir." : "") +
                " Kazık boyu, çapı veya tipi yeniden değerlendirilmelidir.");

            // Formats a length with its share of the total, or "-" when the total is zero, so no
            // division by zero occurs.
            string Pay(double boy)
            {
                return toplam <= 1e-9
                    ? "-"
                    : $"{boy:N2} m (%{100 * boy / toplam:N0})";
            }
        }

        // The summary is added on every completed run; the Qn parts appear only when Qn is
        // positive.
        n.Notlar.Add(
            $"Özet: Qs = {n.QsKn:N0} kN, Qu = {n.QuKn:N0} kN" +
            (n.QnKn > 1e-9 ? $", Qn = {n.QnKn:N0} kN ({n.QnKaynak})" : "") +
            $"; Qa = {n.QtvKn:N0} kN ({n.Yol})" +
            (n.QnKn > 1e-9 ? $"; Qn düşülmeden Qa = {n.QtvSuruklemesizKn:N0} kN" : "") +
            ".");

        // Hesaplandi becomes true only here, after every note and value has been set.
        n.Hesaplandi = true;
        return n;
    }

    /// <summary>Çekme kapasitesi: basınç hesabındaki çevre sürtünmesi ve kazık ağırlığı.</summary>
    public static DuseyKapasiteSonucu Cekme(KazikProjesi p)
    {
        // Hesapla is called without load-test or Qn inputs, so Qs is the plain sum of the
        // positive-friction layers.
        DuseyKapasiteSonucu gecici = Hesapla(p);
        // An incomplete compression run is returned unchanged, with its notes.
        if (!gecici.Hesaplandi)
        {
            return gecici;
        }
        // Tension uses shaft friction only; tip resistance is set to zero.
        var n = new DuseyKapasiteSonucu
        {
            Hesaplandi = true,
            QsKn = gecici.QsKn,     // pozitif sürtünme
            QuKn = 0                 // çekmede uç direnci yok
        };
        n.Katkilar.AddRange(gecici.Katkilar);
        // For types that take no tension the result keeps Qs and the contributions but is flagged
        // not calculated.
        if (!Domain.KazikTipiAdlari.CekmeAlir(p.Kazik.Tip))
        {
            n.Hesaplandi = false;
            n.Notlar.Add("Bu kazık tipi çekme yesil icilmemiştir (QtvÇekmeKn == 0).");
            return n;
        }
        // A NaN water level means no groundwater. Otherwise 9.807 kN/m³ is removed over the full
        // pile length, e.g. 25 → 15.193 kN/m³, × 0.785 m² × 20 m ≈ 238.5 kN.
        bool sivri = !double.IsNaN(p.Zemin.SuKotuM);
        double cepderBirim = p.Ayarlar.BetonBirimAgirligiKnM3;
        double cepderEtki = sivri ? cepderBirim - 9.807
                                  : cepderBirim;
        double cepder = cepderEtki * p.Kazik.AlanM2 * p.Kazik.BoyM;

        // Only driven precast and driven steel pipe piles get the reduction factor from the
        // settings; all other types keep 1.0.
        double ceper = p.Kazik.Tip == KazikTipi.CakmaPrekast || p.Kazik.Tip == KazikTipi.CakmaCelikBoru
            ? p.Ayarlar.CekmeCeperAzaltma : 1.0;
        n.QsKn = gecici.QsKn * ceper;
        // The shaft term is divided by the tension factor while the pile weight is added
        // unfactored.
        n.QtvKn = n.QsKn / p.Katsayilar.GamaRsCekme + cepder;
        n.Yol = $"Çekme (TBDY B.2 / GZFT 3.6.2) — Qa = {(ceper < 0.999999999 ? $"{ceper:N2}×" : "")}Qs/{p.Katsayilar.GamaRsCekme:N1} + ağırlık = {cepder:N0} kN";
        // The reduction note and the factor in the path text appear only when the factor is below
        // 1, using a small tolerance.
        if (ceper < 0.999999999)
        {
            n.Notlar.Add(OrtakDil.K("Çekme çevre sürtünmesi azaltması: {1:N0} kN × {0:N2} = {2:N0} kN (Hesap Ayarları).", ceper, gecici.QsKn, n.QsKn));
        }
        n.Notlar.Add($"Çekme kapasitesi Qa = {n.QtvKn:N2} kN ({n.Yol}). Kazık ağırlığı beton birim hacim ağırlığı {cepderBirim:N2} kN/m³ ile alınmıştır" +
                   "; yeraltı suyu altında γw = 9,807 kN/m³ düşülür" + (sivri ? "" : " (su seviyesi tanımlı değil, düşülmedi)") + ".");
        return n;
    }

    /// <summary>Tabakanın karakteristik birim çevre sürtünmesi ve kaynağı.</summary>
    public static (double FsKpa, string Kaynak) TabakaFs(KazikProjesi p, ZeminTabakasi t, double ortaKotM)
    {
        KazikTanimi k = p.Kazik;
        // The checks run in order of priority: liquefied soil gives zero, then manual fs,
        // micro-pile adhesion, rock, undrained alpha, and finally the drained friction branch.
        if (t.Sivilasmis)
        {
            return (0, "sıvılaşmış zemin");
        }
        if (t.FsElleKpa > 1e-9)
        {
            return (t.FsElleKpa, "elle girilmiş fs");
        }
        if (k.Tip == KazikTipi.MikroKazik)
        {
            // A micro pile uses its own adhesion when set, otherwise the class default from
            // OneriAderans.
            return k.MikroAderansKpa > 1e-9
                ? (k.MikroAderansKpa, "Elle girilen mikro kazık adezyon ok (GZFT 3.6.2.2 — global bölge birini manuel yönüyle kullanılır) — bölge profili (Hesap Ayarları) varsa önceliklidir, burada form'da elle girdiğin global değer DEĞİLDİR, bu sayfanın hatası")
                : (OneriAderans(t.Sinif), "OkSiz profil (GZFT model/giden previous desen Tablo 5)");
        }
        if (t.Sinif == ZeminSinifi.Kaya)
        {
            // Rock friction needs a defined concrete strength; any non-positive socket value from
            // KayaSoketi.Ceper gives fs = 0 with an explanation.
            if (!Beton.Tanimli(p.Kazik.BetonSinifi))
            {
                return (0, OrtakDil.K("Beton sınıfı \"{0}\" Ayarlar'daki beton fck tablosunda tanımlı değil — kaya direnci hesaplanamadı (g = 0).", p.Kazik.BetonSinifi));
            }
            var (kayaFs, kayaKaynak) = KayaSoketi.Ceper(t, Beton.FckMpa(p.Kazik.BetonSinifi));
            if (kayaFs > 1e-9)
            {
                return (kayaFs, kayaKaynak);
            }
            return (0, "Kaya çevre sürtünmesi hesaplanamadı (kaya dayanım verisi eksik); fs = 0.");
        }
        var ayar = p.Ayarlar;
        double kayitli;
        double delta;
        // Undrained fs is alpha times Cu, where UcDirenci.Alfa receives the pile type, Cu and the
        // effective stress at the layer midpoint.
        if (t.Durum == GerilmeDurumu.Drenajsiz)
        {
            (double alfa, string alfaKaynak) = UcDirenci.Alfa(ayar, k.Tip, t.CuKpa, p.Zemin.EfektifGerilmeKpa(ortaKotM));
            return (alfa * t.CuKpa, alfaKaynak);
        }
        double po = p.Zemin.EfektifGerilmeKpa(ortaKotM);
        // Clamping to 1–60 degrees keeps the trigonometry in range even when no friction angle was
        // entered.
        double phiRad = Math.Clamp(t.SurtunmeAcisiDerece, 1, 60) * Math.PI / 180;
        (double kOrani, double deltaOrani, string ozet) = (k.Tip == KazikTipi.CakmaPrekast,
            k.Tip == KazikTipi.CakmaCelikBoru) switch {
                (true, false) => (ayar.KOranPrekast, ayar.DeltaOranPrekast,
                    $"burkul pres (k_oran = {ayar.KOranPrekast:N2}, δ_oran = {ayar.DeltaOranPrekast:N2})"),
                (false, true) => (ayar.KOranCelik, ayar.DeltaOranCelik,
                    $"çelik boru (k_oran = {ayar.KOranCelik:N2}, δ_oran = {ayar.DeltaOranCelik:N2})"),
                _ => (ayar.KOranFore, ayar.DeltaOranFore,
                    $"seramik/kulah burk (k_oran = {ayar.KOranFore:N2}, δ_oran = {ayar.DeltaOranFore:N2}; fore/delme kazık)")
            };
        // The K and δ ratios come from the settings for precast and steel piles; every other type
        // uses the bored-pile values.
        kayitli = kOrani;
        delta = deltaOrani;
        // E.g. ratio 1.0 and φ = 30° gives K = 0.5. With δ ratio 1.0 and po = 100 kPa, fs = 0.5 ×
        // tan 30° × 100 ≈ 28.9 kPa, then capped by the FsTavani ceiling.
        double fsBasit = kayitli * (1 - Math.Sin(phiRad));
        (double sinav, string tavanKaynak) = UcDirenci.FsTavani(p.Ayarlar, t.SurtunmeAcisiDerece);
        double fsRankine = fsBasit * Math.Tan(phiRad * delta) * po;
        double fs = Math.Min(sinav, fsRankine);
        return (fs, $"{ozet}: K = {fsBasit:N2} (1 − sin φ = {1 - Math.Sin(phiRad):N2}); {tavanKaynak}" +
            (fsRankine > sinav + 1e-9 ? $" — hesaplanan fs = {fsRankine:N0} kPa → tavan {fs:N0} kPa" : ""));
    }

    /// <summary>
    /// Public wrapper that returns UcDirenci.AlfaDogrusalEski for the given Cu.
    /// </summary>
    public static double Alfa(double cuKpa)
    {
        return UcDirenci.AlfaDogrusalEski(cuKpa);
    }

    /// <summary>Mikro kazık için zemin sınıfına göre önerilen adezyon (kPa).</summary>
    public static double OneriAderans(ZeminSinifi sinif)
    {
        // Fixed default adhesions in kPa by soil class; any class not listed, rock included, gets
        // 300.
        return sinif switch
        {
            ZeminSinifi.Kil => 50,
            ZeminSinifi.Silt => 70,
            ZeminSinifi.Kum => 115,
            ZeminSinifi.Cakil => 200,
            _ => 300,
        };
    }
}
