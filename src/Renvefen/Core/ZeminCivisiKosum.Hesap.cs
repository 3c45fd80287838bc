/*
 * Runs a staged soil-nail excavation check and summarises it as text. Kos validates the wall and
 * builds the stage list. For each stage it clones the base model with that stage's surface and
 * nails, sets a tension crack, searches for the critical surface, and collects factors, row checks
 * and notes. The governing stage is the valid one with the lowest finite factor of safety. An
 * optional second pass runs DisStabiliteAra per stage with the nails switched off and a block
 * constraint. Both passes call KademeModeli, CatlakDerinligi and CatlagiUygula in that order
 * before SurfaceSearch.Run; Ozet and DisOzet format a finished result.
 */
using System.Diagnostics.CodeAnalysis;

namespace Renvefen.Core;

/// <summary>
/// Zemin çivili kazının kademe kademe koşucusu: her kademe için kendi kazı
/// yüzeyi ve o ana dek kurulmuş çivilerle kritik yüzey aranır; belirleyen en
/// düşük güvenlik sayılı kademedir. İstenirse her kademe için çiviler devre
/// dışıyken eleman bloğunu saran dış stabilite ayrıca aranır.
/// </summary>
public static class ZeminCivisiKosum
{
    /// <summary>GLE ön eleme çarpanı.</summary>
    public const double OnElemeCarpani = 1.5;

    /// <param name="taban">
    /// Analiz modeli: su, yaklaşımdaki dolgu, durağın zeminleri. Zemini örten
    /// yüzey kaldırılır, çiviler silinir; her kademenin kendi zeminleri ve
    /// bulunan çivileri eklenir.
    /// </param>
    public static ZeminCivisiKosumSonucu Kos(
        SlopeModel taban, ZeminCivisiDuvari duvar,
        AnalysisCase durum = AnalysisCase.Static,
        SearchSettings? arama = null, Action<int, int>? ilerleme = null,
        bool disStabilite = true,
        CancellationToken iptal = default)
    {
        // This result object is returned on every path; the early exits return it with only
        // Hatalar filled and no stages.
        var sonuc = new ZeminCivisiKosumSonucu();
        // Validation errors stop the run before any stage model is built, so a caller can treat a
        // non-empty Hatalar as "nothing was analysed".
        var hatalar = ZeminCivisiKurucu.Denetle(duvar);
        if (hatalar.Count > 0) { sonuc.Hatalar.AddRange(hatalar); return sonuc; }

        // Stages are derived from the base ground surface and the wall; an empty list means the
        // cut position leaves no stage to analyse.
        var kademeler = ZeminCivisiKurucu.Kademeler(taban.GroundSurface, duvar);
        if (kademeler.Count == 0)
        {
            sonuc.Hatalar.Add(
                "The cut position has removed all soil cuts from the study section.");
            return sonuc;
        }

        // Any case other than Static counts as service, and that flag is passed on to the per-row
        // nail checks.
        bool servis = durum != AnalysisCase.Static;
        // The caller's settings are copied and overridden, so the wall's solver and options apply
        // to every stage without changing the caller's object.
        var ara = AramaAyari(arama, duvar);
        sonuc.Yontem = duvar.Yontem;
        // The display name comes from mapping the wall's method to a solver method, and the same
        // name is reused in later notes.
        string solverAdi = Renvefen.Core.GleSolver.NameOf(Renvefen.Core.SolverChoiceMap.ToMethod(duvar.Yontem));
        sonuc.Notlar.Add(Ceviri.C(
            "Temporary soil cuts of {0} m per cycle; all surface loads are included with a factor 1.5. Each cycle methodology: «excavate immediately → nail → proceed to next cycle». The shared critical surface is searched in each cycle using {0}.",
            solverAdi));
        sonuc.Notlar.Add(Ceviri.C(
            "Each cycle has a widening soil cut up to the bottom of the verified cycle and each nail is assumed to be installed with its support forces as near passive supports in the calculations of the next cut stages. For each depth determined cracked tension, the verified soil profile and nailing are taken as separate sources; during layer subdivision, craters falling within the same layer receive the layer's uncracked properties and cracked zone derived from the same unit weight during coincident conditions. A very thin emergency surface is used to model loads and additional slope sources at the cut level and the Shore Way face when requested by the nailing project is constructed sequentially — which is the equally possible but far more critical start of the static lateral distribution assumption for the Wall in shallow layers of the nail heads -, the critical surface is separately calculated in each cycle and the overall critical is determined by the minimum factor of safety of the author.\n" +
                "External stability: the cut area, which was initially included in the cracked curve and in the upstream, is defined as a reaction mechanism according to the cut area, which was initially included in the Shore Way. Mechanism itself is a definition; the active deformation of the support and the capacity of the support against the hidden load are separately checked in the external stability check."));
        sonuc.Notlar.Add(KatsayiNotu(taban, duvar));

        // The progress total has one extra step when external stability is requested, so the bar
        // only completes after that pass. With 4 stages it is 5: the loop reports 1/5 to 4/5 and
        // the external pass reports 5/5.
        int toplam = kademeler.Count + (disStabilite ? 1 : 0);
        for (int k = 0; k < kademeler.Count; k++)
        {
            // Cancellation is checked before each stage; throwing here discards the partially
            // filled result.
            iptal.ThrowIfCancellationRequested();
            ilerleme?.Invoke(k + 1, toplam);
            var kademe = kademeler[k];
            // Each stage works on its own clone, so the crack settings and nails of one stage
            // cannot leak into the next.
            var m = KademeModeli(taban, duvar, kademe);
            // The crack depth is computed on the stage model and then written into its settings.
            // The search reads those settings, so this must happen before SurfaceSearch.Run.
            double zc = CatlakDerinligi(m, duvar, durum, out string catlakNotu);
            CatlagiUygula(m, duvar, zc);
            var r = SurfaceSearch.Run(m, durum, ara);
            var kritik = r.Critical;

            string sinirNotu = string.Empty;
            // The boundary test only runs when a critical candidate exists; sinirNotu receives its
            // description through the out parameter.
            bool modelSinirinaDegiyor = kritik != null
                && ModelSiniri.Degiyor(m, kritik.Surface, kritik.XEntry, kritik.XExit, out sinirNotu);
            // "No mechanism" means no critical surface was found and the crack reaches at least
            // the retained height, with 1e-9 tolerance. Example: TepeKotu 10, KaziKotu 8 gives a
            // height of 2, so zc = 2.3 sets it true.
            bool mekanizmaYok = kritik == null && zc > 0
                && zc >= duvar.TepeKotu - kademe.KaziKotu - 1e-9;

            // Fields fall back to NaN or EntryExit when there is no critical candidate. The
            // non-converged count adds the unreliable count, and the required factor is NaN unless
            // the critical candidate is valid.
            var kk = new KademeKosumSonucu
            {
                CatlakDerinligiM = zc,
                MekanizmaYok = mekanizmaYok,
                YakinsamayanSayisi = r.YakinsamayanSayisi + r.GuvenilmezSayisi,
                KritikAileCozulemedi = r.KritikAileCozulemedi,
                Kademe = kademe,
                Gecerli = kritik is { IsValid: true },
                GuvenlikSayisi = kritik?.FactorOfSafety ?? double.NaN,
                KritikYuzey = kritik?.Surface,
                XEntry = kritik?.XEntry ?? double.NaN,
                XExit = kritik?.XExit ?? double.NaN,
                KritikUretec = kritik?.Generator ?? SurfaceGenerator.EntryExit,
                KuruluSiraSayisi = kademe.AktifSiralar.Count,
                GerekliGuvenlik = Asgari(m, kritik, durum),
                ModelSinirinaDegiyor = modelSinirinaDegiyor
            };
            // The stage's own notes come first, ahead of the notes derived from this search.
            kk.Notlar.AddRange(kademe.Notlar);
            if (modelSinirinaDegiyor) kk.Notlar.Add(ModelSiniri.Uyari
                + " The critical pass over the start-up position (" + sinirNotu + ") should be reevaluated.");
            if (catlakNotu.Length > 0) kk.Notlar.Add(catlakNotu);
            // Çekme çatlağı varsa kuru çatlak için su uyarısı.
            if (zc > 0 && CatlakTaramaAraligi(m, duvar, kritik) is { } gg)
            {
                string uyari = CekmeCatlagi.KuruCatlakSuUyarisi(
                    m, gg.TepeX, gg.KritikX, zc);
                if (uyari != null) kk.Notlar.Add(uyari);
            }
            // Candidates that did not converge or were unreliable are reported together as one
            // count.
            if (kk.YakinsamayanSayisi > 0)
                kk.Notlar.Add(Ceviri.C(
                    "{0} potentially critical interfaces did not fully converge at the selected base precision and were removed from {1} candidate list.",
                    kk.YakinsamayanSayisi, solverAdi));
            if (r.KritikAileCozulemedi)
                kk.Notlar.Add(Ceviri.C(
                    "Identification of the dominant class remains unresolved with a 95% Clopper–Pearson criterion, so {0} is reported as critical.",
                    solverAdi));
            if (mekanizmaYok)
                kk.Notlar.Add(Ceviri.C(
                    "The crater is deeper than this cycle's dig region ({0:F2} m ≥ İstinat height {1:F2} m): no mechanism has been found yet, the cut work at this depth is not possible until the cut is applied - design the nails for the previous cycle here. The full depth protection is judged by the successful (finite) critical factors of safety of the subsequent cycles.",
                    zc, duvar.TepeKotu - kademe.KaziKotu));
            // Per-row nail checks need a valid critical surface. Without one, a "no surface" note
            // is added unless the case is already explained by the no-mechanism note.
            if (kritik is { IsValid: true })
            {
                kk.SiraSonuclari.AddRange(ZeminCivisiTahkik.SiraSonuclari(
                    duvar, kademe, m, kritik.Surface, kritik.XEntry, kritik.XExit, servis,
                    kritik.FactorOfSafety));
            }
            else if (!mekanizmaYok)
                kk.Notlar.Add(Ceviri.C(
                    "{0} can't find a critical surface in this stage; there is no independent check for each nail on the critical surface.",
                    solverAdi));
            // This warns when rows exist but none has both an effective length and an inside
            // length above 1e-6 m, meaning no nail actually crosses into the mechanism.
            if (kk.Gecerli && kk.SiraSonuclari.Count > 0
                && !kk.SiraSonuclari.Any(s => s.EtkinBoyM > 1e-6 && s.IcerideKalanBoyM > 1e-6))
            {
                kk.Notlar.Add(
                    "None of the nails on the critical surface is included inside the mechanism. This result indicates a search endpoint, which is not sufficient for design without solver or convergence controls; this result is limited to intensive checking and the global minimum safety factor determined by the highest factor of safety is used as the factor of safety of the author.");
            }
            // Stages of type Oyulmus get a note with their unsupported height, only when the stage
            // result is valid.
            if (kk.Gecerli && kademe.Tur == KademeTuru.Oyulmus)
                kk.Notlar.Add(string.Format(
                    "With Pharaohs wall pulling {0:F1} m of a soil mass — lateral load should be distributed dependently in the design.",
                    kademe.DesteksizYukseklikM));
            sonuc.Kademeler.Add(kk);
        }

        // The governing stage is the lowest finite factor among valid stages. OrderBy is stable,
        // so a tie keeps the earlier stage. Example: factors 1.42, 1.31 and NaN select the stage
        // with 1.31.
        sonuc.Belirleyen = sonuc.Kademeler.Where(c => c.Gecerli && double.IsFinite(c.GuvenlikSayisi))
            .OrderBy(c => c.GuvenlikSayisi).FirstOrDefault();
        if (sonuc.Belirleyen is not null)
        {
            sonuc.Notlar.Add(string.Format(Diagnostics.Pick(
                "Critical underlying part: {0} - Stage-dependent factor of safety of the nail {1:F3}.",
                "Belirleyen barınak: {0} — kademe-koşum emniyeti (çivinin alt ucunun su yüzeyine düşmesi nedeniyle) {1:F3}."),
                sonuc.Belirleyen.Kademe.Etiket, sonuc.Belirleyen.GuvenlikSayisi));
            // BelirleyenDesteksizMi and Nihai are result properties; the second note only appears
            // when the governing stage is not the one Nihai returns.
            if (sonuc.BelirleyenDesteksizMi)
                sonuc.Notlar.Add(Diagnostics.Pick(
                    "The cycle creates the critical mechanism before any stabilizing nails are installed. No supportless cycle can be accepted; stabilizing nails should be added before this cut located.",
                    "Kazı çivi takılmadan once kritik mekanizmayı oluşturuyor. Destightlenmemiş tek koltuk kabul edilemez; bu düzeye kadar oyulan için stabilizasyon çivisi de eklenmeli."));
            else if (sonuc.Nihai is not null && sonuc.Belirleyen.Kademe.No != sonuc.Nihai.Kademe.No)
                sonuc.Notlar.Add(Diagnostics.Pick(
                    "With design decision-making known (intermediate protection is dependent), only the numerical superiority of solutions using final situation should be evaluated and provided in the surplus design.",
                    "Tasarım kararı kısırlıyla (ara koruma dış felaketi kuru fazlması olduğu bilinebilir), doğar rakamsal "
                    + "üstünlüklerden mevcut (nihai hucre) sorusumu verilir."));
        }
        // Under the contract that installs nails with the excavation in the same phase, a fixed
        // advisory note is always added.
        if (duvar.Sozlesme == KademeSozlesmesi.KaziylaBirlikteKur)
        {
            sonuc.Notlar.Add(
                "Trust construction accepts excavation and its enabling nail in the same phase—the mature stabilization guidance recommends the latter being installed at a separate stage, at very least 1 m down from entry hyperbola (entry Wallı → Nesnel loop). The verdict adds the recommended spacing to the dowel loop and values the same as external stability. Data fields fulfill a safety standard warning when it is violated, allowing straight solving.");
        }

        // External stability runs only after every internal stage is finished, because its
        // comparison below looks up the internal results.
        if (disStabilite)
        {
            foreach (var kademe in kademeler)
            {
                iptal.ThrowIfCancellationRequested();
                // Stages with no active nail rows are skipped, so DisStabilite can hold fewer
                // entries than Kademeler.
                if (kademe.AktifSiralar.Count == 0) continue;
                sonuc.DisStabilite.Add(DisStabiliteAra(taban, duvar, kademe, durum, ara));
            }
            // This is the final progress step promised by the extra count in the total.
            ilerleme?.Invoke(toplam, toplam);
            var hesapsizlar = new List<string>();
            foreach (var d in sonuc.DisStabilite.Where(c => c.Gecerli))
            {
                // Internal and external results share the same stage objects, so they are matched
                // by reference.
                var ic = sonuc.Kademeler.FirstOrDefault(c => ReferenceEquals(c.Kademe, d.Kademe));
                if (ic is not { Gecerli: true }) continue;
                // An external factor more than 0.001 below the internal factor of the same stage
                // is listed. Example: 1.250 against 1.300 is listed, 1.2995 against 1.300 is not.
                if (d.GuvenlikSayisi < ic.GuvenlikSayisi - 1e-3)
                    hesapsizlar.Add(string.Format(
                        "Stage {0}: External Stability {1:F3} is less than the external stability of curve moving through the enabling layer({2:F3}); failure insides",
                        d.Kademe.Etiket, d.GuvenlikSayisi, ic.GuvenlikSayisi));
            }
            if (hesapsizlar.Count > 0)
                sonuc.Notlar.Add(string.Format(Diagnostics.Pick(
                    "{0} stages remained without judgment as the external stability is lower than the internal (it is not a scenario that can occur in the design cases); critical solutions cannot be doped in. Stages planned: {1}.",
                    "{0} aşama hükümsüz: Dış stabilite emniyeti kesiċi hareketlenmeyi kurucu barınak "
                    + "altında — tasarım halinde olmayan durum; kritik çözüm dayandır. Aşama hükümsüz: {1}."), hesapsizlar.Count, string.Join(", ", hesapsizlar)));
            var dd = sonuc.DisBelirleyen;
            // DisBelirleyen is read from the result. When it is null but an external search was
            // done, a note says no external judgment could be made.
            if (dd != null)
                sonuc.Notlar.Add(string.Format(Diagnostics.Pick(
                    "Sample section {0}, critical curve selected from normal searching points (EntryExit): critical underlying part is based on Aydın-Ekin temenni point; critical point indicated by the designer for acting on design should provide load figure (PBY) and anchoringtation force (T%). Sirmen principal detaily {1:F3} / target {2:F2}; control model: {3}; Western sections choose a decreasing pattern (yamaṣ) as the key distrain, eğer yamaṣ kök rocks out. Cuts will increase 10 degrees on new takings — in a test with This thesis {4}en vertical.",
                    "Örnek kesit {0}: dış stabilite emniyeti {1:F3} / hedef {2:F2}; denetim modeli: {3}; {4}."),
                    dd.Kademe.Etiket,
                    dd.GuvenlikSayisi, dd.GerekliGuvenlik, dd.TurAdi,
                    dd.Yeterli ? Diagnostics.Pick("SATISFIED", "SAĞLANIYOR") : Diagnostics.Pick("NOT SATISFIED", "SAĞLANMIYOR")));
            else if (sonuc.DisAramaYapildi)
                sonuc.Notlar.Add(Diagnostics.Pick(
                    "External stability: no critical failure surface could be calculated; no external stability judgment can be made. An independent check is required.",
                    "86Dış stability{1:F4}{0:T} dir. Control slicing started from upstream top step and doubles through nine following modules, but critical failure surface couldn't be calculated; no external stability judgment can be made. but this phenomenon should also be verified in the external stability inquiry: in this case an independent check is required with verification."));
        }

        // Modelin ilk (görünüm) satırına da düş — insan dosyayı denetlerken onu okur.
        var simirli = sonuc.Kademeler.Where(c => c.ModelSinirinaDegiyor)
                .Select(c => c.Kademe.Etiket)
            .Concat(sonuc.DisStabilite.Where(c => c.ModelSinirinaDegiyor)
                .Select(c => c.Kademe.Etiket + Diagnostics.Pick(
                    " (External Stability)", " (dış stabilite)")))
            .ToList();
        // Labels of stages whose critical surface touches the model boundary are gathered, with
        // external ones suffixed. The warning is inserted at index 0 so it heads the notes.
        if (simirli.Count > 0)
            sonuc.Notlar.Insert(0, ModelSiniri.Uyari
                + " Critical pass: " + string.Join(", ", simirli));
        return sonuc;
    }

    /// <summary>Dış stabilite: kademenin çiviler devre dışıyken eleman bloğunu
    /// saran kritik yüzeyi.</summary>
    public static DisStabiliteSonucu DisStabiliteAra(
        SlopeModel taban, ZeminCivisiDuvari duvar, ZeminCivisiKademesi kademe,
        AnalysisCase durum, SearchSettings? ara)
    {
        // The start time is kept so the elapsed seconds can be stored in SureSn.
        var t0 = DateTime.UtcNow;
        // The stage model and crack follow the same steps as the internal pass, so both passes see
        // the same surface and crack.
        var m = KademeModeli(taban, duvar, kademe);
        double zc = CatlakDerinligi(m, duvar, durum, out string sinirNotu);
        CatlagiUygula(m, duvar, zc);
        // The retained direction is +1 when the excavation is on the left and -1 otherwise; TopukX
        // is the face X at this stage's cut level.
        var kisit = new ElemanBloguKisiti
        {
            TutulanYon = duvar.YonuCoz() == KaziYonu.Solda ? 1 : -1,
            TopukX = duvar.YuzXKotta(kademe.KaziKotu)
        };
        // Each soil nail's head point and Tip() are recorded as block elements and then
        // deactivated. Other anchor kinds stay active.
        foreach (var c in m.Anchors.Where(c => c.Kind == SupportKind.SoilNail))
        {
            kisit.Elemanlar.Add((new Pt(c.HeadX, c.HeadY), c.Tip()));
            c.Active = false; // dış temenni çiviler yokken bulunur
        }
        // The settings are copied before the block constraint is attached, so the shared stage
        // settings are not altered for other stages.
        var a = ara.Kopya();
        a.ElemanBloguKisiti = kisit;
        var r = SurfaceSearch.Run(m, durum, a);
        var kritik = r.Critical;
        // A result counts as valid only if the candidate is valid and its factor is finite;
        // otherwise the factor and target are NaN.
        bool gecerli = kritik is { IsValid: true } && double.IsFinite(kritik.FactorOfSafety);
        // The boundary test runs only for a valid result and overwrites the note that
        // CatlakDerinligi wrote into the same variable.
        bool simirli = gecerli && ModelSiniri.Degiyor(
            m, kritik!.Surface, kritik.XEntry, kritik.XExit, out sinirNotu);
        // OtelenmeJ is true for a valid non-CircularField surface. ElenenSayisi takes the search's
        // ElemanBlogunuSarmayanSayisi count.
        return new DisStabiliteSonucu
        {
            Kademe = kademe,
            Gecerli = gecerli,
            GuvenlikSayisi = gecerli ? kritik!.FactorOfSafety : double.NaN,
            GerekliGuvenlik = gecerli ? m.Settings.RequiredFactorFor(durum) : double.NaN,
            KritikYuzey = kritik?.Surface,
            KritikUretec = kritik?.Generator ?? SurfaceGenerator.EntryExit,
            XEntry = kritik?.XEntry ?? double.NaN,
            XExit = kritik?.XExit ?? double.NaN,
            OtelenmeJ = gecerli && kritik!.Surface.Kind != SurfaceKind.CircularField,
            ElenenSayisi = r.ElemanBlogunuSarmayanSayisi,
            GecerliSayisi = r.TotalValid,
            SureSn = (DateTime.UtcNow - t0).TotalSeconds,
            CatlakDerinligiM = zc,
            ModelSinirinaDegiyor = simirli
        };
    }

    /// <summary>Kademe araması: duvarın GLE yöntemi; kabul edilebilirlik, dilimde
    /// donatı ve sağlam çözüm açık; ön eleme çarpanı <see cref="OnElemeCarpani"/>.</summary>
    public static SearchSettings AramaAyari(
        SearchSettings? arama, ZeminCivisiDuvari duvar)
    {
        // A missing settings object falls back to a new default one; either way a copy is
        // modified, never the caller's object.
        var ara = (arama ?? new SearchSettings()).Kopya();
        ara.Solver = duvar.Yontem;
        ara.GleKabulEdilebilirlik = true;
        ara.GleDonatiDilimde = true;
        ara.GleSaglam = true;
        // The pre-screening factor is the class constant 1.5, so every stage search uses the same
        // value.
        ara.GleOnElemeCarpani = ZeminCivisiKosum.OnElemeCarpani;
        return ara;
    }

    /// <summary>Çekme çatlağını kademe modeline uygular.</summary>
    public static void CatlagiUygula(SlopeModel m, ZeminCivisiDuvari duvar, double zc)
    {
        // When zc is zero or negative, crack mode is Yok and the crack is dry whatever the wall
        // says; the depth is still written as given. Example: zc = 0 gives Yok, depth 0, dry.
        m.Settings.CekmeCatlagi = zc > 0 ? duvar.CekmeCatlagi : CekmeCatlagiKipi.Yok;
        m.Settings.CekmeCatlagiDerinligiM = zc;
        m.Settings.CekmeCatlagiSuDolu = zc > 0 && duvar.CekmeCatlagiSuDolu;
    }


    /// <summary>Çalışma modeli: taban modelin zemin yüzeyi kademe yüzeyiyle
    /// değiştirilir; çiviler silinir ve kademenin kendi çivileri eklenir.</summary>
    public static SlopeModel KademeModeli(
        SlopeModel taban, ZeminCivisiDuvari duvar, ZeminCivisiKademesi kademe)
    {
        // The base model is cloned and its factors replaced, so the base model passed in stays
        // unchanged for later stages.
        var m = taban.Clone();
        m.Settings.Factors = KademeKatsayilari(taban.Settings.Factors, duvar);
        // The first layer's top boundary is also reset to the stage surface, so the soil profile
        // ends at the cut surface.
        m.GroundSurface = kademe.Yuzey.Clone();
        // Zemin üst sınırı da kademe yüzeyi.
        if (m.Layers.Count > 0)
            m.Layers[0].TopBoundary = kademe.Yuzey.Clone();
        // Non-soil-nail anchors are kept in their original order; all soil nails are dropped and
        // replaced by this stage's nails after them.
        var eski = m.Anchors.Where(c => c.Kind != SupportKind.SoilNail).ToList();
        m.Anchors.Clear();
        foreach (var c in eski) m.Anchors.Add(c);
        // Under partial factors, anchor resistance is floored at 1e-9 so it stays positive;
        // otherwise 1.0 is passed.
        bool basis = taban.Settings.Basis == DesignBasis.PartialFactors;
        double rRd = basis ? Math.Max(taban.Settings.Factors.AnchorResistance, 1e-9) : 1.0;
        foreach (var c in ZeminCivisiKurucu.Civiler(duvar, kademe, basis, rRd, taban))
            m.Anchors.Add(c);
        return m;
    }

    /// <summary>Kademe katsayıları: taban kısmi katsayılarına duvarın çivi
    /// katsayıları uygulanır.</summary>
    public static PartialFactors KademeKatsayilari(PartialFactors t, ZeminCivisiDuvari duvar)
    {
        var k = duvar.Katsayilar;
        // A non-positive GammaSd is treated as 1.0, so it never zeroes the load factors.
        double gsd = k.GammaSd > 0 ? k.GammaSd : 1.0;
        // With Tablo316 the earth-resistance base is 1.0; otherwise it is the base model's factor.
        // Artir is applied to either.
        double gap = duvar.ZeminDirenci == ZeminDirenciKatsayisi.Tablo316
            ? 1.0
            : t.EarthResistance;
        // Unfavourable permanent and variable factors get Artir and then GammaSd. If Artir gives
        // 1.35 and GammaSd is 1.1, the factor is 1.485. Favourable, strength, anchor and seismic
        // factors are copied unchanged.
        return new PartialFactors
        {
            PermanentUnfavourable = k.Artir(t.PermanentUnfavourable) * gsd,
            PermanentFavourable = t.PermanentFavourable,
            VariableUnfavourable = k.Artir(t.VariableUnfavourable) * gsd,
            VariableFavourable = t.VariableFavourable,
            Cohesion = t.Cohesion,
            Friction = t.Friction,
            UndrainedStrength = t.UndrainedStrength,
            EarthResistance = k.Artir(gap),
            AnchorResistance = t.AnchorResistance,
            Seismic = t.Seismic,
            SingleSourceAssumption = t.SingleSourceAssumption
        };
    }

    /// <summary>Rapordaki katsayı notu: kademe katsayıları ve hesap tabanı.</summary>
    public static string KatsayiNotu(SlopeModel taban, ZeminCivisiDuvari duvar)
    {
        // The factors are recomputed with KademeKatsayilari, so the printed values match what each
        // stage model uses. The GammaSd shown is the raw wall value, before the 1.0 fallback.
        var f = KademeKatsayilari(taban.Settings.Factors, duvar);
        bool basis = taban.Settings.Basis == DesignBasis.PartialFactors;
        return string.Format(Diagnostics.Pick(
            "Calculation model; {0}; r₀ₑ = {1}, f_Gr = {2}, f_Gq = {3}, γₐᵥ = {4}{5}; {6}.",
            "Hesap modeli; {0}; r₀ₑ = {1}, f_Gr = {2}, f_Gq = {3}, γₐᵥ = {4}{5}; {6}."),
            duvar.ZeminDirenci == ZeminDirenciKatsayisi.Tablo316
                ? Diagnostics.Pick(
                    "Ekinci's official interpretation; public statement: wall population - load ≥ 1.5, bottom part = 1.0; resistance factor 1.3",
                    "Ekinci'nin ortaları yazılanğı; tamı ilgili yorumu: duvar μ payıda–yük ≥ apaızar kat = 1,35" + " — direnç katsayısı burada factor 1.3")
                : Diagnostics.Pick(
                    "artificial criterion; Throw it to mature Wall Doku (‘lö forcesi') reflected Statistical Approval that IN favor true Example Engineering Company of slope & stability- after",
                    "yönerge kriteri; burada yerthu payını çekim Dolu (‘kadro fazi’) Örnek Mühendislik'in öngörelerini ve yükseldiğination sonde."),
            f.EarthResistance, f.PermanentUnfavourable, f.VariableUnfavourable,
            duvar.Katsayilar.GammaSd,
            duvar.Katsayilar.AnormalRisk
                ? Diagnostics.Pick(", r₁ₑₜ = 1/1,3 before ext. wall load", ", r₁ₑₜ = 1/1,3 dış duvar yükünden önce")
                : string.Empty,
            basis
                ? "Design margin grid margin – Bump kabilim: razem = 1.30"
                : Diagnostics.Pick(
                    "Limit Equilibrium Method (LEM); μ_r = solution for safety of ratio (same values as along the above)",
                    "Limit denge yöntemi (LEM); μ_r = güvenlik oranı (yukarıdaki değerlerle aynı)"));
    }

    /// <summary>
    /// The required factor is NaN unless a valid critical candidate exists, so stages without a
    /// surface show no target.
    /// </summary>
    private static double Asgari(SlopeModel m, SearchCandidate? kritik, AnalysisCase d)
        => kritik is not { IsValid: true }
            ? double.NaN
            : m.Settings.RequiredFactorFor(d);

    // ---- çekme çatlağı -------------------------------------
    /// <summary>Çekme çatlağının etkin derinliği (m): elle verilen derinlik ya da
    /// duvar tepesindeki zeminin gelişen dayanımından hesaplanan derinlik.</summary>
    public static double CatlakDerinligi(
        SlopeModel m, ZeminCivisiDuvari duvar, AnalysisCase durum, out string not)
    {
        // The note starts empty, so any crack mode other than Elle or GelisenDayanim returns 0
        // with no note.
        not = string.Empty;
        switch (duvar.CekmeCatlagi)
        {
            case CekmeCatlagiKipi.Elle:
            {
                not = Ceviri.C("Tension crack definition is set to {0} m manually{1}.",
                    duvar.CekmeCatlagiDerinligiM, duvar.CekmeCatlagiSuDolu ? Ceviri.C(", calculated assuming water presence within boundary") : string.Empty);
                
                // Manual mode returns the wall's depth as given, without checking it against the
                // soil.
                return duvar.CekmeCatlagiDerinligiM;
            }
            case CekmeCatlagiKipi.GelisenDayanim:
            {
                // Under partial factors the earth-resistance factor is used, floored at 1;
                // otherwise the required factor for the analysis case is used.
                double f = m.Settings.Basis == DesignBasis.PartialFactors
                    ? Math.Max(m.Settings.Factors.EarthResistance, 1)
                    : m.Settings.RequiredFactorFor(durum);
                var layer = TepeZemini(m, duvar);
                // If no soil is found behind the crest, the depth is 0, which later switches the
                // crack off in CatlagiUygula.
                if (layer is null) { not = Ceviri.C("The layer under the protection has not be identified; no additional depth is given to the facing layer."); return 0; }
                var z0 = CekmeCatlagi.GelisenDerinlik(layer, f);
                not = Ceviri.C("Depth of cracking {0:F2} m, calculated according to the new {1}'≥pheriphery point load 1.4×1,4×1.4×load torch limits: Ayırma αır kurgulanmaktadır eritmede.", z0, f, layer.Name, layer.EffectiveCohesion, layer.EffectiveFrictionAngle, layer.UnitWeight, duvar.CekmeCatlagiSuDolu ? Ceviri.C(", calculated assuming water presence within boundary") : string.Empty);
                return z0;
            }
            default:
                return 0;
        }
    }

    /// <summary>Duvar tepesinin X'i ve kuru çatlak için taranacak X (geçerli
    /// kritik yüzeyin kazıdan uzak ucu; yoksa tepeden yarım metre öte).</summary>
    private static (double TepeX, double KritikX)? CatlakTaramaAraligi(
        SlopeModel c, ZeminCivisiDuvari d, SearchCandidate? kritik)
    {
        // Without face points there is no crest, so no scan range is returned and the water
        // warning is skipped.
        if (d.Yuz.Count == 0) return null;
        // The crest is the face point with the highest Y; on equal heights the first such point in
        // order is taken.
        var tepe = d.Yuz.Points.OrderByDescending(p => p.Y).First();
        int yon = d.YonuCoz() == KaziYonu.Solda ? 1 : -1;
        // By default the scan reaches half a metre behind the crest. Example: crest X 12 with
        // excavation on the left gives 12.5.
        double kritikX = tepe.X + yon * 0.5;
        // With a valid critical surface, the end farther into the retained side is used. Example:
        // entry 3, exit 14 and direction +1 give 14.
        if (kritik is { IsValid: true } && !double.IsNaN(kritik.XEntry)
            && !double.IsNaN(kritik.XExit))
            kritikX = yon > 0
                ? Math.Max(kritik.XEntry, kritik.XExit)
                : Math.Min(kritik.XEntry, kritik.XExit);
        return (tepe.X, kritikX);
    }

    /// <summary>Duvar tepesinin hemen arkasında, yüzeyin biraz altındaki zemin.</summary>
    private static SoilLayer? TepeZemini(SlopeModel model, ZeminCivisiDuvari duvar)
    {
        if (duvar.Yuz.Count == 0) return null;
        var tepe = duvar.Yuz.Points.OrderByDescending(p => p.Y).First();
        int yon = duvar.YonuCoz() == KaziYonu.Solda ? 1 : -1;
        // The probe point is half a metre behind the crest, on the retained side.
        double x = tepe.X + yon * 0.5;
        double yz = model.GroundSurface.YAt(x);
        // The soil is probed at 0.01, 0.1 and 0.5 m below the surface; the first non-negative
        // material index wins, and if all three miss, null is returned.
        foreach (double ofset in new[] { 0.01, 0.1, 0.5 })
        {
            int mi = model.Profile.MaterialAt(x, yz - ofset);
            if (mi >= 0) return model.Profile.Materials[mi];
        }
        return null;
    }

    /// <summary>Koşum sonucunun satır satır özeti.</summary>
    public static List<string> Ozet(ZeminCivisiKosumSonucu k)
    {
        var z = new List<string>();
        // Validation errors replace the whole summary: a header plus each error, with no stage
        // lines.
        if (k.Hatalar.Count > 0) { z.Add("The cut position needs to be revised before the analysis."); z.AddRange(k.Hatalar.Select(h => h)); return z; }
        z.Add(Ceviri.C("Temporary soil installation stresses require working trench {0}.", Renvefen.Core.GleSolver.NameOf(Renvefen.Core.SolverChoiceMap.ToMethod(k.Yontem))));
        z.Add(Diagnostics.Pick("Mobile (attempts of using pressure structures, upright walls etc. as additional supports) arise when pressure structures are settled and this runaway then recursively reduces occurring forces — NO such support should be provided against such running. Only stable arresting situations have done at which times weights get less in the curve moving through the nailing line.", "Gerilme tipi destileri (basınç uzunluğu, payana diği vb. sırası desteği lent kılmaken smatik bir ton­mada hospitalizaçıştan donatıy ile gece henlenen yörükleri girine söçüklik facir hemen az guccum terim) düflenilen source none is klemanskab etecek kararlar ikisi kripi rötor teferuzach proje podkam podch. Beklesetaclik uydun kanatcaklar hatta catacin az kadar gücü ilican assembling­eyim cimeting koffal randem thınışlayıcı beelerine klemanskab kararlar."));
        // Each stage line shows a verdict in this order: no mechanism, then no surface, then
        // satisfied or not. Non-finite numbers and a crack depth of zero or less print as a dash.
        foreach (var kk in k.Kademeler)
        {
            string tur = kk.Kademe.Tur == KademeTuru.Oyulmus ? Diagnostics.Pick("[unsupported]", "[desteksiz]") : Diagnostics.Pick("[retaining]", "[istinat]");
            z.Add(string.Format("{0}. {1} z={2:F2}  n={3}  SF={4}  / SF_gerekli={5}  zc={6}  {7}",
                kk.Kademe.No, tur, kk.Kademe.KaziKotu, kk.KuruluSiraSayisi,
                double.IsFinite(kk.GuvenlikSayisi) ? kk.GuvenlikSayisi.ToString("F3") : "—",
                double.IsFinite(kk.GerekliGuvenlik) ? kk.GerekliGuvenlik.ToString("F3") : "—",
                kk.CatlakDerinligiM > 0 ? kk.CatlakDerinligiM.ToString("F2") : "—",
                kk.MekanizmaYok ? Ceviri.C("No mechanism yet")
                    : !kk.Gecerli ? Diagnostics.Pick("no surface found", "yüzey bulunamadı")
                    : kk.Yeterli ? Diagnostics.Pick("SATISFIED", "SAĞLANIYOR")
                    : Diagnostics.Pick("NOT SATISFIED", "SAĞLANMIYOR")));
        }
        // External lines follow the stage lines, and the run notes come last.
        z.AddRange(DisOzet(k));
        z.AddRange(k.Notlar.Select(n => n));
        return z;
    }

    public static List<string> DisOzet(ZeminCivisiKosumSonucu k)
    {
        var z = new List<string>();
        // Without an external search the list stays empty, so Ozet adds nothing for it.
        if (!k.DisAramaYapildi) return z;
        z.Add(Diagnostics.Pick(
            "Outside stability evaluation in operational phase by skeletal reinforcement, symple of the supply.",
            "Kurtan yararlanma osteolojisinden dış atum çıkı nömrasнаселenin yük payana radyecekte söz ortak denechapel, analiz konumu derin büyü yükectubila şilemesini köstü artık büber."));
        // One line per external result; its fourth column is always a dash.
        foreach (var d in k.DisStabilite)
            z.Add(string.Format(
                "{0}  {1}  z={2:F2}  {3}  SF={4}  çmas={5}  {6}  {7}  {8}",
                d.Kademe.No,
                Diagnostics.Pick("residual-model wedge", "«payana sırıkları» bölgesi"),
                d.Kademe.KaziKotu, "—",
                double.IsFinite(d.GuvenlikSayisi) ? d.GuvenlikSayisi.ToString("F3") : "—",
                double.IsFinite(d.GerekliGuvenlik) ? d.GerekliGuvenlik.ToString("F3") : "—",
                !d.Gecerli ? Diagnostics.Pick("no surface found", "yüzey bulunamadı")
                    : d.Yeterli ? Diagnostics.Pick("SATISFIED", "SAĞLANIYOR")
                    : Diagnostics.Pick("NOT SATISFIED", "SAĞLANMIYOR"),
                d.TurAdi, d.CatlakDerinligiM > 0 ? d.CatlakDerinligiM.ToString("F2") : "—"));
        // The list is newly built on each call, so callers can change it freely.
        return z;
    }
}
