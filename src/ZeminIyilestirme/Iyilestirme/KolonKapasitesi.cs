/*
 * Computes the shaft, tip and structural capacity of soil-improvement columns and writes an
 * explanation note for each step. Hesapla walks the soil layers from top to bottom, clips each to
 * the column's level range, averages effective stress with a critical-depth cutoff, and picks one
 * of four shaft formulas from the method and its settings; the layer results are summed into
 * SurtunmeKn. It then takes the layer at the column bottom for tip resistance, and finally sizes
 * the structural limit from material strengths. Hepsi runs Hesapla once per distinct column method
 * and geometry, skipping injection columns.
 */
using QuadeLin.Ortak;
using ZeminIyilestirme.Ayarlar;
using ZeminIyilestirme.Domain;
using ZeminIyilestirme.Domain.Yontemler;

namespace ZeminIyilestirme.Iyilestirme;

/// <summary>
/// Bir kolonun birim uc direnci ve kabuk surtunmesi - elde hesap icin.
/// </summary>
public static class KolonKapasitesi
{
    /// <summary>
    /// Tek kolonun ceper, uc ve yapisal kapasitesini hesaplar; her adim icin
    /// aciklama notlari uretir.
    /// </summary>
    public static KapasiteSonucu Hesapla(Kolon kolon, ZeminProfili zemin, ProjeModeli proje)
    {
        // The result carries the column geometry even when an early return below leaves the
        // capacities at their defaults.
        var s = new KapasiteSonucu
        {
            KolonNo = kolon.No,
            Yontem = kolon.Yontem,
            CapM = kolon.CapM,
            UstKotM = kolon.UstKotM,
            AltKotM = kolon.AltKotM
        };

        GenelAyarlar ay = proje.Ayarlar;

        // Injection columns get only a note and no capacity values; Hepsi skips them entirely.
        if (kolon.Yontem == IyilestirmeYontemi.Enjeksiyon)
        {
            s.Notlar.Add(AlanDegistirme.EnjeksiyonNotu());
            return s;
        }

        bool jetMi = kolon.Yontem == IyilestirmeYontemi.JetGrout;
        // Any method other than jet grout and stone column falls to the DSM safety factor.
        s.GuvenlikFaktoru = kolon.Yontem switch
        {
            IyilestirmeYontemi.JetGrout => proje.Jet.GuvenlikFaktoruSf,
            IyilestirmeYontemi.TasKolon => proje.TasKolon.GuvenlikFaktoruSf,
            _ => proje.Dsm.GuvenlikFaktoruSf,
        };

        if (kolon.Yontem == IyilestirmeYontemi.TasKolon)
        {
            s.Notlar.Add(OrtakDil.K("tas_kolon_cizelge_bildirim"));
        }

        if (!zemin.Var)
        {
            s.Notlar.Add("kapasite_zemin_donusturulmedi");
            return s;
        }

        // A column whose bottom is at or above its top has BoyM 0 and stops here with only a note.
        if (s.BoyM < 1e-6)
        {
            s.Notlar.Add("kapasite_boy_sifir");
            return s;
        }

        // Kritik derinlik referansi: bayrak aciksa kolon ust kotu, degilse
        // arazi kotu.
        double derRef = ay.KritikDerinlikKolonUstundenOlculsun ? kolon.UstKotM : proje.Temel.AraziKotuM;
        double gw = ay.SuBirimAgirligiKnM3;
        // This is the perimeter pi*D, not the diameter; e.g. D = 0.6 m gives about 1.885 m, and a
        // 2 m slice then has about 3.77 m2 of shaft area.
        double cap = Math.PI * kolon.CapM;

        // ------------------------------------------------------------------
        //  1) KABUK SURTUNMESI
        // ------------------------------------------------------------------
        int sira = 0;
        // Keeps the adhesion note to one per column; it is added only on the jet-grout alpha-beta
        // path.
        bool adezyonNotDustu = false;

        foreach (ZeminTabakasi t in zemin.Tabakalar.OrderByDescending(b => b.UstKotM))
        {
            // sira also counts layers skipped below, so the index passed to TasarimCeperi is the
            // position in the sorted profile.
            sira++;
            // The overlap runs from the lower of the two tops to the higher of the two bottoms;
            // e.g. layer 10..4 and column 8..2 give 8..4. No overlap means the layer is skipped.
            double ust = Math.Min(t.UstKotM, kolon.UstKotM);
            double alt = Math.Max(t.AltKotM, kolon.AltKotM);
            if (alt >= ust - 1e-9)
            {
                continue;
            }

            var k = new TabakaKatkisi
            {
                Sira = sira,
                Ad = t.Ad,
                ZeminSinifi = t.Sinif.ToString(),
                UstKotM = ust,
                AltKotM = alt,
                CapM = kolon.CapM,
                SptOrt = zemin.OrtalamaSpt(ust, alt, t.Spt),
                FiDerece = t.SurtunmeAcisiDerece,
                CKpa = t.Durum == GerilmeDurumu.Drenajsiz ? t.CuKpa : t.KohezyonKpa,
                CeperAlaniM2 = cap * (ust - alt)
            };

            // --- Kritik derinlik (efektif tabaka ortalamasina girer) ---
            double lc = KritikDerinlik.LcM(t.Katilik, kolon.CapM);
            k.LcM = lc;
            double derinlikDerRef = derRef - lc;
            // Levels below derRef - lc are raised to it before stress is read, so stress stops
            // growing there; e.g. reference 0 m and lc 6 m give a cutoff of -6 m.
            double eklenenUst = Math.Max(ust, derinlikDerRef);
            double eklenenAlt = Math.Max(alt, derinlikDerRef);
            k.KritikDerinlikAktif = alt < derinlikDerRef - 1e-9;

            // --- Efektif gerilme, uc degerin ortalamasi ---
            double svUst = zemin.EfektifGerilmeKpa(eklenenUst, gw);
            double svAlt = zemin.EfektifGerilmeKpa(eklenenAlt, gw);
            if (k.KritikDerinlikAktif)
            {
                // Kismi: 0..Lc bolgesi Lc'de sabit sayilir; parca agirlikli.
                double llc = Math.Max(0, ust - Math.Max(alt, derinlikDerRef));
                double uo = Math.Max(0, Math.Min(ust, derinlikDerRef) - alt);
                double svLc = zemin.EfektifGerilmeKpa(derinlikDerRef, gw);
                // llc is the slice thickness above the cutoff and uo the part below it; the mean
                // of the clamped end stresses is weighted by llc and the cutoff stress by uo. E.g.
                // slice 0..-10 with cutoff -6 gives (6*lin + 4*svLc)/10.
                double lin = (svUst + svAlt) / 2.0;
                double top = llc + uo;
                // A zero total thickness falls back to the cutoff stress instead of dividing by
                // zero.
                k.SigmaVefKpa = top < 1e-9 ? svLc : (lin * llc + svLc * uo) / top;
            }
            else
            {
                k.SigmaVefKpa = (svUst + svAlt) / 2.0;
            }

            // --- idi azaltmasi ---
            var (idi, idiNot) = IdiAzaltmasi.Carpan(t);
            // This switch is read from the jet settings for every method, so turning it off forces
            // factor 1 on DSM and stone columns too.
            if (!proje.Jet.IdiAzaltmasiUygulansin)
            {
                idi = 1.0;
                idiNot = ZiDil.C("idi_azaltmasi_anahtari_kapali");
            }

            // --- ceper cozumlemesi ---
            if (jetMi && proje.Jet.Ceper == CeperKaynagi.BustamanteSpt)
            {
                var (ham, bustNot) = ay.BustamanteSpt.CeperKpa(t.SptEgrisi, k.SptOrt);
                k.IdiCarpani = idi;
                // The reduced Bustamante value is capped at the jet upper limit.
                k.CeperKpa = Math.Min(ham * idi, proje.Jet.CeperUstSiniriKpa);
                k.Not = bustNot + (Math.Abs(idi - 1.0) > 1e-9 ? " " + idiNot : "idi_kapali_kisa") +
                        $"; fs = {k.CeperKpa:F1} kPa";
                if (idi < 0.999999999 && t.Idi >= 50)
                {
                    s.Notlar.Add(ZiDil.K("jet_ceper_idi_nedeniyle_azaldi", QuadeLin.Ortak.OrtakDil.C(t.Ad)) + idiNot);
                }
            }
            else if (jetMi && proje.Jet.Ceper != CeperKaynagi.AlfaVeBeta)
            {
                // sira - 1 turns the one-based counter into a zero-based layer index.
                var (ceper, ceperNot) = proje.Jet.TasarimCeperi(sira - 1, idi);
                k.IdiCarpani = idi;
                k.CeperKpa = ceper;
                k.Not = ceperNot;
            }
            else if (!jetMi && proje.Dsm.Ceper == CeperKaynagi.ElleGiris)
            {
                // Elle giriste adezyon formulu YOK; cepER parametresi butun
                // kolon boyunca gecerlidir, tabaka bazli alpha uygulanmaz.
                k.CeperKpa = Math.Min(proje.Dsm.ElleCeperKpa, proje.Dsm.CeperUstSiniriKpa);
                k.Not = OrtakDil.K("dsm_elle_ceper", k.CeperKpa);
            }
            else
            {
                DsmParametreleri d = proje.Dsm;
                // This alpha-beta path also serves jet columns whose source is AlfaVeBeta, and it
                // reads the DSM parameters for them.
                k.Alfa = d.AdezyonAlfa;
                if (jetMi && !adezyonNotDustu)
                {
                    adezyonNotDustu = true;
                    s.Notlar.Add(OrtakDil.K("dsm_adezyon_notu",
                        d.AdezyonAlfa, d.DeltaFiOrani,
                        d.K0Elle ? d.K0Degeri.ToString("F3") : "dsm_k0_ortuk_notu"));
                }

                if (t.Durum == GerilmeDurumu.Drenajsiz)
                {
                    // ce = alpha * cu
                    k.K0 = 0;
                    k.TanDelta = 0;
                    // Undrained layers use alpha times cu only; K0 and tan delta are set to 0 for
                    // this layer.
                    k.CeperKpa = d.AdezyonAlfa * t.CuKpa;
                    k.Not = OrtakDil.K("dsm_ceper_drenajsiz", d.AdezyonAlfa, t.CuKpa, k.CeperKpa);
                }
                else
                {
                    k.K0 = d.K0(t.SurtunmeAcisiDerece);
                    double fiT = t.SurtunmeAcisiDerece * d.DeltaFiOrani;
                    k.TanDelta = Math.Tan(fiT * Math.PI / 180.0);
                    // Delta is phi times DeltaFiOrani; e.g. c 0, K0 0.5, sigma'v 100 kPa, phi 30
                    // and ratio 2/3 give delta 20 and fs about 18.2 kPa.
                    k.CeperKpa = d.AdezyonAlfa * t.KohezyonKpa + k.K0 * k.SigmaVefKpa * k.TanDelta;
                    k.Not = $"fs = {k.Alfa:F2}*{t.KohezyonKpa:F1} + {k.K0:F3}*{k.SigmaVefKpa:F1}*{k.TanDelta:F3} = {k.CeperKpa:F2} kPa";
                }

                // The cap is applied after the formula note is written, so the note keeps the
                // uncapped value and gets the cap text appended.
                double tavan = (jetMi ? proje.Jet.CeperUstSiniriKpa : d.CeperUstSiniriKpa);
                if (k.CeperKpa > tavan)
                {
                    k.Not += ZiDil.K("dsm_ceper_tavan_uygulandi", tavan);
                    k.CeperKpa = tavan;
                }
            }

            if (k.KritikDerinlikAktif)
            {
                k.Not += ZiDil.K("kritik_derinlik_eklendi", lc);
            }

            s.Tabakalar.Add(k);
        }

        s.SurtunmeKn = s.Tabakalar.Sum(b => b.SurtunmeKn);

        // ------------------------------------------------------------------
        //  2) BIRIM UC DIRENCI
        // ------------------------------------------------------------------
        ZeminTabakasi ucTab = zemin.KottakiTabaka(kolon.AltKotM)
                              ?? zemin.Tabakalar.OrderBy(b => b.AltKotM).FirstOrDefault();
        // The fallback is the layer with the lowest bottom, so only an empty profile reaches this
        // return, which leaves the shaft result set but tip and structural values at zero.
        if (ucTab == null)
        {
            s.Notlar.Add("kapasite_zemin_tabakasi_yok");
            return s;
        }

        // A friction angle under 0.1 degree counts as undrained even for a drained layer, which
        // also keeps the drained branch from dividing by tan(phi) near zero.
        bool drenajsiz = ucTab.Durum == GerilmeDurumu.Drenajsiz || ucTab.SurtunmeAcisiDerece < 0.1;
        s.UcDrenajsiz = drenajsiz;
        // This settings value is kept on the undrained path; the drained branch overwrites it with
        // a value derived from Nq.
        s.NcCarpani = ay.UcKohezyonCarpani;
        s.UcCuKpa = ucTab.Durum == GerilmeDurumu.Drenajsiz ? ucTab.CuKpa : ucTab.KohezyonKpa;
        double sptUc = zemin.OrtalamaSpt(ucTab);
        s.UcSptOrt = sptUc;

        if (jetMi && proje.Jet.Ceper == CeperKaynagi.BustamanteSpt)
        {
            var (ham, bustNot) = ay.BustamanteSpt.UcKpa(ucTab.SptEgrisi, sptUc);
            var (idi, idiNot) = IdiAzaltmasi.Carpan(ucTab);
            // The tip reduction needs both the general switch and the tip switch on.
            if (!proje.Jet.IdiAzaltmasiUygulansin || !proje.Jet.IdiUcaDaUygulansin)
            {
                idi = 1.0;
                idiNot = ZiDil.C("idi_azaltmasi_anahtari_kapali");
            }
            double uc = ham * idi;
            s.UcIdiCarpani = idi;
            s.UcKn = s.AlanM2 * uc;
            s.UcNotu = bustNot + (Math.Abs(idi - 1.0) > 1e-9 ? " " + idiNot : "idi_kapali_kisa") +
                       $"; qu = {uc:F1} kPa, Qu = {s.UcKn:F1} kN";
        }
        else
        {
            double lcU = KritikDerinlik.LcM(ucTab.Katilik, kolon.CapM);
            double derRefU = derRef - lcU;

            // Tip stress uses the same cutoff rule, measured with the tip layer's own lc.
            s.UcSigmaVefKpa = zemin.EfektifGerilmeKpa(Math.Max(kolon.AltKotM, derRefU), gw);

            if (drenajsiz)
            {
                // Nq=1, toplam dusey gerilme kullanilir.
                s.Nq = 1.0;
                s.UcSigmaVToplamKpa = zemin.ToplamGerilmeKpa(kolon.AltKotM);
                // E.g. Nc 9, cu 50 kPa and total stress 200 kPa give 650 kPa, and on 0.283 m2
                // about 184 kN.
                double qpU = s.NcCarpani * s.UcCuKpa + s.UcSigmaVToplamKpa;
                s.UcKn = s.AlanM2 * qpU;
                s.UcNotu = ZiDil.K("kapasite_formul_uc_drenajsiz", s.NcCarpani, s.UcCuKpa, s.UcSigmaVToplamKpa, qpU, s.UcKn);
            }
            else
            {
                s.Nq = TasimaKatsayilari.Nq(ucTab.SurtunmeAcisiDerece, ay.NqYontemi, ay.JanbuEtaDerece);
                double tanA = Math.Tan(ucTab.SurtunmeAcisiDerece * Math.PI / 180.0);
                // E.g. Nq 20 at phi 30 gives 19/0.577, about 32.9.
                s.NcCarpani = (s.Nq - 1) / tanA;
                double qp = s.UcSigmaVefKpa * s.Nq + s.NcCarpani * s.UcCuKpa;
                s.UcKn = s.AlanM2 * qp;
                s.UcNotu = ZiDil.K("kapasite_formul_uc_drenajli", s.UcSigmaVefKpa, s.Nq, s.NcCarpani, s.UcCuKpa, qp, s.UcKn);
                if (kolon.AltKotM < derRefU - 1e-9)
                {
                    s.UcNotu += ZiDil.K("kritik_derinlik_eklendi", lcU);
                }
            }
        }

        // ------------------------------------------------------------------
        //  3) YAPISAL TAVAN VE MALZEME GUVENLIGI
        // ------------------------------------------------------------------
        double quY = jetMi ? proje.Jet.QuKpa : proje.Dsm.QuKpa;
        double tavanY = jetMi ? proje.Jet.YapisalTavanKpa : proje.Dsm.YapisalTavanKpa;
        // A material factor below 1 is raised to 1, so the design value never exceeds the
        // structural limit.
        s.MalzemeGuvenlikFs = Math.Max(1.0, ay.KolonYapisalGk);

        s.YapisalKirilmaKn = quY * s.AlanM2;
        s.YapisalTavanKn = tavanY * s.AlanM2;
        // E.g. a 2000 kPa limit on 0.283 m2 gives about 565 kN, and with factor 2 about 283 kN.
        s.YapisalTasarimKn = s.YapisalTavanKn / s.MalzemeGuvenlikFs;

        s.Notlar.Add($"Qs = {s.SurtunmeKn:F1} kN ({KapasiteSonucu.Ton(s.SurtunmeKn):F2} t), Qb = {s.UcKn:F1} kN ({KapasiteSonucu.Ton(s.UcKn):F2} t)");
        s.Notlar.Add(ZiDil.K("kapasite_notu", s.SurtunmeKn, s.UcKn, s.GuvenlikFaktoru, s.GeoteknikKn, KapasiteSonucu.Ton(s.GeoteknikKn)));
        s.Notlar.Add(OrtakDil.K("kapasite_yapisal_notu", tavanY, s.AlanM2, KapasiteSonucu.Ton(s.YapisalTavanKn), s.MalzemeGuvenlikFs,
            KapasiteSonucu.Ton(s.YapisalTasarimKn), KapasiteSonucu.Ton(s.YapisalKirilmaKn)));
        // The appended text follows Belirleyici, naming the material factor when the structural
        // side governs and the safety factor otherwise.
        s.Notlar.Add(ZiDil.K("kapasite_belirleyici_notu", ZiDil.C(s.Belirleyici), s.TasarimKn, KapasiteSonucu.Ton(s.TasarimKn)) +
            (s.Belirleyici == "yapisal"
                ? ZiDil.K("kapasite_belirleyici_yapisal_ek", s.MalzemeGuvenlikFs)
                : ZiDil.K("kapasite_belirleyici_geoteknik_ek", s.GuvenlikFaktoru)) +
            ZiDil.K("kapasite_belirleyici_son"));

        return s;
    }

    public static List<KapasiteSonucu> Hepsi(ProjeModeli proje)
    {
        var liste = new List<KapasiteSonucu>();
        var gorulen = new HashSet<string>();
        foreach (Kolon k in proje.Kolonlar)
        {
            if (k.Yontem == IyilestirmeYontemi.Enjeksiyon)
            {
                continue;
            }

            // Columns with the same method, diameter and levels to four decimals are computed
            // once, so the list holds one entry per distinct geometry and its KolonNo is that of
            // the first such column.
            string anahtar = $"{k.Yontem}|{k.CapM:F4}|{k.UstKotM:F4}|{k.AltKotM:F4}";
            if (gorulen.Add(anahtar))
            {
                liste.Add(Hesapla(k, proje.Zemin, proje));
            }
        }
        return liste;
    }
}
