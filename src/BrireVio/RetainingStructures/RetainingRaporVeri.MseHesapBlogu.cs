/*
 * Builds an extra report block for a mechanically stabilized earth wall: a row-by-row table of
 * intermediate internal stability values and a written, step-by-step calculation in the report
 * language. The block is built from finished results (RetainingMseIcSonucu and its Ayrinti
 * details), which are formatted, not recomputed. The only values this code works out itself are
 * the governing rows and, when the result has none, the compound stability target. The output goes
 * into the shared _ekBloklar list, so that list must be set before this runs. Column sets and
 * formula texts switch on LRFD versus ASD, geosynthetic versus steel, and strip versus wire grid.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Ortak;
namespace BrireVio.RetainingStructures
{
    public static partial class RetainingRaporVeri
    {
        private static void MseHesapBlogu(RetainingWallAlternative wall, RetainingMseIcSonucu s)
        {
            // Nothing is added when no block list has been set up, the calculation failed, there
            // are no rows, or the detail object is null. The pattern match binds the details to b
            // for all later steps.
            if (_ekBloklar == null || !s.Basarili || s.Siralar.Count == 0 || s.Ayrinti is not { } b) return;
            // The culture's NumberFormat is cloned, because a culture's own format may be
            // read-only and changing it would affect every other user. Only the group separator is
            // cleared. With N2, 1234.5 prints as 1234,50 or 1234.50 by the culture's decimal mark,
            // never with a thousands mark.
            var nfi = (NumberFormatInfo)OrtakDil.Kultur.NumberFormat.Clone();
            nfi.NumberGroupSeparator = "";
            // gse is true for steel reinforcement, whose forces are per strip or wire in t. For
            // geosynthetics they are per metre width in t/m, hence the unit choice on the next
            // line.
            bool gse = !b.Geosentetik;
            string yukUrun = gse ? "t" : "t/m";
            // The governing rows are the row numbers with the largest rupture ratio and the
            // largest pullout ratio. OrderByDescending is stable, so on a tie the row that comes
            // first in Siralar wins. The non-empty check above keeps First from throwing.
            int krKopma = s.Siralar.OrderByDescending(r => r.KopmaOrani).First().Sira;
            int krSiy = s.Siralar.OrderByDescending(r => r.SiyrilmaOrani).First().Sira;

            // The header list and each row list below are built in the same order with the same
            // LRFD and ASD switches. Any column added, removed or moved here must change in the
            // row loop too, or cells shift under the wrong headings.
            var hBasl = new List<string>
                {
                    OrtakDil.Sec("Sıra", "Row"), "z [m]", "Svt [m]", "σH,ort [t/m²]", "Tmax [" + yukUrun + "]",
                };
            // The factored tension column Tu is shown only under LRFD.
            if (b.Lrfd) hBasl.Add("Tu = 1,35·Tmax [" + yukUrun + "]");
            hBasl.AddRange(new[]
            {
                "Ta [" + yukUrun + "]", b.Lrfd ? "Tu/Ta" : "Tmax/Ta",
                "Le [m]", "σv,Pr [t/m²]", "Pr [" + yukUrun + "]",
                (b.Lrfd ? "φ·Pr" : "Pr/γ") + " [" + yukUrun + "]",
                b.Lrfd ? "Tu/(φ·Pr)" : "Tmax/(Pr/γ)",
            });
            if (!b.Lrfd) hBasl.Add(OrtakDil.Sec("GS = Pr/Tmax", "FS = Pr/Tmax"));

            var satirlar = new List<IReadOnlyList<string>>();
            foreach (var r in s.Siralar)
            {
                // One row of cells per reinforcement row, in the same order as the headers. The
                // LRFD Tu cell and the ASD factor-of-safety cell are added conditionally, exactly
                // as in the header.
                var sat = new List<string>
                    {
                        S0(r.Sira), S(r.Z, 2), S(r.Svt, 2), S(r.SigmaHOrt, 2), S3(r.Tmax),
                    };
                if (b.Lrfd) sat.Add(S3(r.TFak));
                sat.AddRange(new[]
                {
                    S3(r.Ta), Oran(r.KopmaOrani),
                    S(r.Le, 2), S(r.SigmaVPr, 2), S3(r.Pr), S3(r.PrTas), Oran(r.SiyrilmaOrani),
                });
                if (!b.Lrfd) sat.Add(Oran(r.GsSiyrilma));
                satirlar.Add(sat);
            }

            // eklBlok collects the written calculation lines. It is filled by Bas and Sat in the
            // order the text should appear, and it is passed as the block body at the end.
            var eklBlok = new List<RetainingRaporMetin>();
            // NaN and infinite values print as a dash instead of the framework's NaN or infinity
            // symbols. Two decimals use the cloned format without group separators.
            string S2(double v)
            {
                if (double.IsNaN(v) || double.IsInfinity(v)) return "—";
                return v.ToString("N2", nfi);
            }

            // Same as S2 but with three decimals, used for coefficients, forces and ratios where
            // two decimals would lose detail.
            string F3(double v)
            {
                if (double.IsNaN(v) || double.IsInfinity(v)) return "—";
                return v.ToString("N3", nfi);
            }

            // Ratios of 900 or more are treated as a sentinel for a ratio that could not be
            // computed, and they print as a dash. For example, 950 prints as a dash and 0.734
            // prints as 0,73 or 0.73.
            string OranS(double v)
            {
                if (v >= 900.0)
                    return "—";
                return S2(v);
            }

            // Turns a demand/capacity ratio into a verdict text. The sentinel at 900 or above
            // reads "not computed". The check is written as !(oran <= 1.0), so a NaN ratio falls
            // into NOT SATISFIED rather than satisfied. A ratio of exactly 1.00 counts as
            // satisfied.
            string Hukum(double oran)
            {
                if (oran >= 900.0)
                    return OrtakDil.Sec("hesaplanamadı", "not computed");
                if (!(oran <= 1.0))
                    return "> " + S2(1.0) + " → " + OrtakDil.Sec("SAĞLANMAZ", "NOT SATISFIED");
                return "≤ " + S2(1.0) + " → " + OrtakDil.Sec("sağlanır", "satisfied");
            }

            // Bas and Sat both pass their text through OrtakDil.Sec, so only the report language's string
            // is stored. They differ only in the two flags given to RetainingRaporMetin: Bas opens
            // a row group, and Sat adds the lines under it.
            void Bas(string tr, string en) => eklBlok.Add(new RetainingRaporMetin(OrtakDil.Sec(tr, en), true, false));

            void Sat(string tr, string en) => eklBlok.Add(new RetainingRaporMetin(OrtakDil.Sec(tr, en), false, true));

            // The common basis section comes first. It gives the shared formulas with the wall's
            // parameters filled in, before any per-row working.
            Bas("Yazılı hesap — ortak hesap esasları", "Written calculation — common basis");
            // The governing row numbers come from the ordering above, while the ratios printed
            // beside them are the result's own EnKritikKopma and EnKritikSiyrilma values.
            Sat($"Kritik sıra: kopmada Sıra {krKopma} (oran {OranS(s.EnKritikKopma)}), sıyrılmada Sıra {krSiy} (oran {OranS(s.EnKritikSiyrilma)}). Oranlar 1,00'in ALTINDA güvenlidir.",
                $"Governing row: rupture Row {krKopma} (ratio {OranS(s.EnKritikKopma)}), pullout Row {krSiy} (ratio {OranS(s.EnKritikSiyrilma)}). Ratios are safe BELOW 1.00.");
            Sat($"Aktif basınç katsayısı (Rankine): Ka = tan²(45° − φr/2) = tan²(45° − {S2(b.PhiR)}°/2) = {F3(b.Ka)}; γr = {S2(b.GammaR)} t/m³, H = {S2(b.H)} m, L = {S2(b.L)} m.",
                $"Active earth pressure coefficient (Rankine): Ka = tan²(45° − φr/2) = tan²(45° − {S2(b.PhiR)}°/2) = {F3(b.Ka)}; γr = {S2(b.GammaR)} t/m³, H = {S2(b.H)} m, L = {S2(b.L)} m.");
            // Geosynthetic walls use K = Ka at all depths. Steel walls print the linear K/Ka
            // change down to 6 m. For example, with KOranUst 1.700 and KOranAlt 1.200, z = 3 m
            // gives 1.700 + (1.200 − 1.700)·3/6 = 1.450.
            if (b.Geosentetik)
                Sat("Uzayabilen donatı: K/Ka = 1,000 her derinlikte (K = Ka) [FHWA NHI-10-024 Şekil 4-10].",
                    "Extensible reinforcement: K/Ka = 1.000 at every depth (K = Ka) [FHWA NHI-10-024 Figure 4-10].");
            else
                Sat($"Uzayamayan donatı: K/Ka = {F3(b.KOranUst)} (z = 0) → {F3(b.KOranAlt)} (z ≥ 6 m), arada doğrusal: K/Ka(z) = {F3(b.KOranUst)} + ({F3(b.KOranAlt)} − {F3(b.KOranUst)})·z/6 [FHWA NHI-10-024 Şekil 4-10].",
                    $"Inextensible reinforcement: K/Ka = {F3(b.KOranUst)} (z = 0) → {F3(b.KOranAlt)} (z ≥ 6 m), linear in between: K/Ka(z) = {F3(b.KOranUst)} + ({F3(b.KOranAlt)} − {F3(b.KOranUst)})·z/6 [FHWA NHI-10-024 Figure 4-10].");
            // The slope surcharge term is added only when Seq exceeds 1e-9, so a zero or
            // negligible value leaves the formula without a γr·S_eq term.
            string renvefenEk = b.Seq > 1e-9 ? " + γr·S_eq (şev sürşarjı S_eq = " + S2(b.Seq) + " m)" : "",
                   renvefenEkEn = b.Seq > 1e-9 ? " + γr·S_eq (slope surcharge S_eq = " + S2(b.Seq) + " m)" : "";
            Sat($"Düşey gerilme σv(z) = γr·z + q{renvefenEk} + Δσv (q = " + S2(b.Q) +
                " t/m² yayılı sürşarj; Δσv: şerit/çizgi/tekil yükün 2:1 yayılımı, FHWA Şekil 4-12); " +
                "yatay gerilme σH(z) = Ka·(K/Ka)·σv(z).",
                $"Vertical stress σv(z) = γr·z + q{renvefenEkEn} + Δσv (q = " + S2(b.Q) +
                " t/m² uniform surcharge; Δσv: 2:1 spread of strip/line/point loads, FHWA Figure 4-12); " +
                "horizontal stress σH(z) = Ka·(K/Ka)·σv(z).");
            // Each row's tributary zone runs between the mid-points to its neighbours. For
            // example, rows at 0.4, 1.2 and 2.0 m in a 2.4 m wall give the middle row Z⁻ = 0.8, Z⁺
            // = 1.6 and Svt = 0.8 m.
            Sat($"Etki aralığı: komşu sıraların orta noktaları (ilk sırada Z⁻ = 0, son sırada Z⁺ = H = "
                + S2(b.H) + " m); Svt = Z⁺ − Z⁻ ve σH,ort = ½·[σH(Z⁻) + σH(Z⁺)] [FHWA NHI-10-025 E3/E4].",
                $"Tributary zone: mid-points to the adjacent rows (Z⁻ = 0 for the first row, Z⁺ = H = "
                + S2(b.H) + " m for the last row); Svt = Z⁺ − Z⁻ and σH,avg = ½·[σH(Z⁻) + σH(Z⁺)] [FHWA NHI-10-025 E3/E4].");
            // For steel (gse), Tmax includes the horizontal spacing Sh and is a per-strip force.
            // For geosynthetics it is per metre width. Under LRFD the text adds the 1.35 load
            // factor, and under ASD the design tension equals Tmax.
            Sat(gse
                ? "Çekme kuvveti (şerit başına): Tmax = σH,ort·Svt·Sh, Sh = " + S2(b.Sh) + " m"
                  + (b.Lrfd ? "; LRFD tasarım çekmesi Tu = 1,35·Tmax (EV, FHWA Tablo 4-2)." : "; ASD: tasarım çekmesi T = Tmax.")
                : "Çekme kuvveti (metre genişlik başına): Tmax = σH,ort·Svt" + (b.Lrfd
                      ? "; LRFD tasarım çekmesi Tu = 1,35·Tmax (EV, FHWA Tablo 4-2)."
                      : "; ASD: tasarım çekmesi T = Tmax."),
                gse
                    ? "Tensile force (per strip): Tmax = σH,avg·Svt·Sh, Sh = " + S2(b.Sh) + " m"
                      + (b.Lrfd ? "; LRFD design tension Tu = 1.35·Tmax (EV, FHWA Table 4-2)." : "; ASD: design tension T = Tmax.")
                    : "Tensile force (per metre width): Tmax = σH,avg·Svt" + (b.Lrfd
                          ? "; LRFD design tension Tu = 1.35·Tmax (EV, FHWA Table 4-2)."
                          : "; ASD: design tension T = Tmax."));
            // Geosynthetic rupture divides Tult by the combined reduction factor Rf. LRFD then
            // applies the printed 0.90 factor, while ASD divides by GammaKopma. For example, Tult
            // 10.00 and Rf 2.500 under LRFD give 0.90·10.00/2.500 = 3.600 t/m.
            if (b.Geosentetik)
                Sat(b.Lrfd
                        ? $"Kopma dayanımı: Ta = 0,90·Tult/(RFid·RFcr·RFd) = 0,90·{S2(b.Tult)}/{F3(b.Rf)} = {F3(b.Ta)} t/m [FHWA Tablo 4-7]."
                        : $"Kopma dayanımı: Ta = Tult/(RFid·RFcr·RFd)/γkopma = {S2(b.Tult)}/{F3(b.Rf)}/{S2(b.GammaKopma)} = {F3(b.Ta)} t/m.",
                    b.Lrfd
                        ? $"Rupture resistance: Ta = 0.90·Tult/(RFid·RFcr·RFd) = 0.90·{S2(b.Tult)}/{F3(b.Rf)} = {F3(b.Ta)} t/m [FHWA Table 4-7]."
                        : $"Rupture resistance: Ta = Tult/(RFid·RFcr·RFd)/γrupture = {S2(b.Tult)}/{F3(b.Rf)}/{S2(b.GammaKopma)} = {F3(b.Ta)} t/m.");
            else
            {
                // Net steel area text for a flat strip (width times net thickness) or a round wire
                // (net diameter). The strip width is multiplied by 1000 to print in mm, and AcNet
                // is multiplied by 1e4 to print m² as cm².
                string acTr = !b.TelModeli
                        ? $"Ac = b·(t − korozyon payı) = {S2(wall.MseSeritGenisligi * 1000.0)} mm × {S2(b.TNetMm)} mm = {F3(b.AcNet * 1e4)} cm²"
                        : $"Ac = π·(d − korozyon payı)²/4 = π·{S2(b.TNetMm)}²/4 mm² = {F3(b.AcNet * 1e4)} cm²",
                       acEn = !b.TelModeli
                        ? $"Ac = b·(t − corrosion allowance) = {S2(wall.MseSeritGenisligi * 1000.0)} mm × {S2(b.TNetMm)} mm = {F3(b.AcNet * 1e4)} cm²"
                        : $"Ac = π·(d − corrosion allowance)²/4 = π·{S2(b.TNetMm)}²/4 mm² = {F3(b.AcNet * 1e4)} cm²";
                Sat($"Kopma dayanımı: {acTr}; fy = {S2(wall.MseCelikFy)} MPa = {S2(b.FyTm2)} t/m²; Ta = {S2(b.TaOran)}·fy·Ac = {S2(b.TaOran)}·{S2(b.FyTm2)}·{F3(b.AcNet * 1e4)}·10⁻⁴ = {F3(b.Ta)} t ({(b.Lrfd ? "LRFD φ" : "ASD çalışma oranı")}).",
                    $"Rupture resistance: {acEn}; fy = {S2(wall.MseCelikFy)} MPa = {S2(b.FyTm2)} t/m²; Ta = {S2(b.TaOran)}·fy·Ac = {S2(b.TaOran)}·{S2(b.FyTm2)}·{F3(b.AcNet * 1e4)}·10⁻⁴ = {F3(b.Ta)} t ({(b.Lrfd ? "LRFD φ" : "ASD working ratio")}).");
            }

            // The active wedge width La depends on reinforcement type: a Rankine line for
            // geosynthetics and the bilinear 0.3·H1 / 0.6·y rule for steel. Le is whatever length
            // of L lies beyond it.
            Sat(b.Geosentetik
                    ? $"Aktif kama (uzayabilen, Rankine): La = y/tan(45° + φr/2) = y/{F3(b.TanRankine)}; ankraj boyu Le = L − La (y: sıranın tabandan yüksekliği)."
                    : $"Aktif kama (uzayamayan, iki parçalı): La = min(0,3·H1; 0,6·y), H1 = {S2(b.H1)} m; ankraj boyu Le = L − La (y: sıranın tabandan yüksekliği).",
                b.Geosentetik
                    ? $"Active wedge (extensible, Rankine): La = y/tan(45° + φr/2) = y/{F3(b.TanRankine)}; embedment length Le = L − La (y: height of the row above the base)."
                    : $"Active wedge (inextensible, bilinear): La = min(0.3·H1; 0.6·y), H1 = {S2(b.H1)} m; embedment length Le = L − La (y: height of the row above the base).");
            // The groundwater reduction text is appended only when the result says water is
            // present.
            string suTr = b.SuVar ? "; arka YASS (zw = " + S2(b.ZSu) + " m) altında etkin gerilme: − γw·(z − zw)" : "",
                   suEn = b.SuVar ? "; below the retained groundwater (zw = " + S2(b.ZSu) + " m) effective stress: − γw·(z − zw)" : "";
            // There are three pullout formula variants. Geosynthetics are per metre width with no
            // width factor, wire grids use Sh as the width, and strips use the strip width b.
            string sigTr = b.Geosentetik
                        ? "Pr = 2·Le·F*·α·σv,Pr (metre genişlik)"
                        : b.TelModeli
                            ? "Pr = 2·Sh·Le·F*·α·σv,Pr (hasır boy teli, genişlik Sh)"
                            : "Pr = 2·b·Le·F*·α·σv,Pr",
                sigEn = b.Geosentetik
                        ? "Pr = 2·Le·F*·α·σv,Pr (per metre width)"
                        : b.TelModeli
                            ? "Pr = 2·Sh·Le·F*·α·σv,Pr (grid longitudinal wire, width Sh)"
                            : "Pr = 2·b·Le·F*·α·σv,Pr";
            // The pullout vertical stress excludes surcharge. Under an infinite or broken slope,
            // Zp,ave replaces z in the text.
            Sat("Sıyrılma direnci: " + sigTr
                + $"; σv,Pr = γr·z (sürşarj KATILMAZ{((b.SonsuzRenvefen || b.KirikRenvefen) ? "; şevde z yerine Zp,ave" : "")}{suTr}"
                + "); tasarım direnci " + (b.Lrfd
                    ? "Pr,d = φ·Pr, φ = " + S2(b.PhiSiyrilma) + " [FHWA Tablo 4-7]."
                    : "Pr,d = Pr/γsıyrılma, γ = " + S2(b.GammaSiyrilma) + ".")
                + " [FHWA NHI-10-024 Bl. 3.3; NHI-10-025 Ek B.1, E3/E4]",
                "Pullout resistance: " + sigEn
                + $"; σv,Pr = γr·z (surcharge NOT included{((b.SonsuzRenvefen || b.KirikRenvefen) ? "; Zp,ave instead of z under a slope" : "")}{suEn})"
                + "; design resistance " + (b.Lrfd
                    ? "Pr,d = φ·Pr, φ = " + S2(b.PhiSiyrilma) + " [FHWA Table 4-7]."
                    : "Pr,d = Pr/γpullout, γ = " + S2(b.GammaSiyrilma) + ".")
                + " [FHWA NHI-10-024 Ch. 3.3; NHI-10-025 App. B.1, E3/E4]");
            // Each check is stated as a ratio that must stay at or below 1.00. Under ASD, the
            // equivalent factor-of-safety form is also given.
            Sat(b.Lrfd ? "Kontroller: kopma Tu/Ta ≤ 1,00; sıyrılma Tu/(φ·Pr) ≤ 1,00."
                    : "Kontroller: kopma Tmax/Ta ≤ 1,00; sıyrılma Tmax/(Pr/γ) ≤ 1,00 (eşdeğeri GS = Pr/Tmax ≥ γ).",
                b.Lrfd ? "Checks: rupture Tu/Ta ≤ 1.00; pullout Tu/(φ·Pr) ≤ 1.00."
                    : "Checks: rupture Tmax/Ta ≤ 1.00; pullout Tmax/(Pr/γ) ≤ 1.00 (equivalent to FS = Pr/Tmax ≥ γ).");
            // o and p are the Turkish and English reasons for the compound stability target. Both
            // are built because the Sat calls below pick one by report language.
            string o = RetainingMseIc.BilesikHedefGerekcesi(wall, false),
                   p = RetainingMseIc.BilesikHedefGerekcesi(wall, true);
            // The target from the result is used when positive. Otherwise it is worked out again
            // from the wall, so a target is always printed even when no compound analysis ran.
            double q = s.BilesikHedef > 0 ? s.BilesikHedef : RetainingMseIc.BilesikHedefi(wall);
            if (s.BilesikHesaplandi)
            {
                // The check passes when the static factor of safety reaches or equals the target.
                // The seismic factor, when positive, is only printed beside it and does not affect
                // the verdict.
                bool ad = s.BilesikFs >= q;
                string adEk = s.BilesikFsSismik > 0 ? "; deprem (kh = kav): GS = " + S2(s.BilesikFsSismik) : "",
                       adEn = s.BilesikFsSismik > 0 ? "; seismic (kh = kav): FS = " + S2(s.BilesikFsSismik) : "";
                Sat($"Bileşik (compound) stabilite (Basitleştirilmiş Bishop + diskret donatı) [FHWA NHI-10-024 md. 4.4.10]: GS = {S2(s.BilesikFs)} {(ad ? "≥" : "<")} hedef {S2(q)} ({o}) → {(ad ? "sağlanır" : "SAĞLANMAZ")}; kesilen donatı {s.BilesikKesilen}{adEk}.",
                    $"Compound stability (Simplified Bishop + discrete reinforcement) [FHWA NHI-10-024 Sect. 4.4.10]: FS = {S2(s.BilesikFs)} {(ad ? "≥" : "<")} target {S2(q)} ({p}) → {(ad ? "satisfied" : "NOT SATISFIED")}; reinforcement layers cut {s.BilesikKesilen}{adEn}.");
            }
            else
                Sat($"Bileşik (compound) stabilite: bu duvarda sonuç yok (FHWA NHI-10-024 md. 4.4.10: deprem, eğimli yüz, şev ya da yoğun sürşarj yoksa gerekli görülmez; gerekli olup hesaplanamadıysa iç stabilite notlarında uyarı vardır); uygulanacak hedef GS ≥ {S2(q)} ({o}).",
                    $"Compound stability: no result for this wall (FHWA NHI-10-024 Sect. 4.4.10: not required without seismic loading, battered face, slope or concentrated surcharge; if required but not computable, the internal stability notes carry a warning); target to apply FS ≥ {S2(q)} ({p}).");
            // The Rankine tangent is read once and reused in every geosynthetic row's La line.
            double ranki = b.TanRankine;
            // Each row gets a heading line from Bas and then its working lines from Sat, in the
            // same order as the common basis: stresses, tributary zone, tension, rupture, wedge,
            // pullout, seismic, connection.
            foreach (var d in s.Siralar)
            {
                var isaret = new List<string>();
                var isaretEn = new List<string>();
                // A row can govern both rupture and pullout. In that case both markers are listed
                // in the heading, joined by a comma.
                if (d.Sira == krKopma)
                {
                    isaret.Add("kopma");
                    isaretEn.Add("rupture");
                }

                if (d.Sira == krSiy)
                {
                    isaret.Add("sıyrılma");
                    isaretEn.Add("pullout");
                }

                Bas($"Sıra {d.Sira} — z = {S2(d.Z)} m (tabandan y = {S2(d.Y)} m)" +
                    (isaret.Count > 0 ? " — KRİTİK SIRA (" + string.Join(", ", isaret) + ")" : ""),
                    $"Row {d.Sira} — z = {S2(d.Z)} m (y = {S2(d.Y)} m above the base)" +
                    (isaretEn.Count > 0 ? " — GOVERNING ROW (" + string.Join(", ", isaretEn) + ")" : ""));
                string qStr = S2(b.Q),
                       renvefenTr = b.Seq > 1e-9 ? " + " + S2(b.GammaR) + "·" + S2(b.Seq) : "",
                       renvefenEn = b.Seq > 1e-9 ? " + " + S2(b.GammaR) + "·" + S2(b.Seq) : "",
                       dsvTr = d.Dsv > 1e-9 ? " + " + S2(d.Dsv) : "",
                       dsvEn = d.Dsv > 1e-9 ? " + " + S2(d.Dsv) : "",
                       denTr = S2(b.GammaR) + "·" + S2(d.Z) + " + " + qStr + renvefenTr + dsvTr,
                       denEn = S2(b.GammaR) + "·" + S2(d.Z) + " + " + qStr + renvefenEn + dsvEn;
                // The symbolic form uses the same thresholds as the numbers, so every printed
                // symbol has a matching number and none is left without one.
                string eqTr = "γr·z + q" + (b.Seq > 1e-9 ? " + γr·S_eq" : "") + (d.Dsv > 1e-9 ? " + Δσv" : ""),
                       eqEn = "γr·z + q" + (b.Seq > 1e-9 ? " + γr·S_eq" : "") + (d.Dsv > 1e-9 ? " + Δσv" : "");
                Sat($"Düşey gerilme: σv = {eqTr} = {denTr} = {S2(d.SigmaV)} t/m²",
                    $"Vertical stress: σv = {eqEn} = {denEn} = {S2(d.SigmaV)} t/m²");
                string k1Tr = $"K/Ka = {F3(d.KOran)}; σh = Ka·(K/Ka)·σv = {F3(b.Ka)}·{F3(d.KOran)}·{S2(d.SigmaV)} = {S2(d.SigmaH)} t/m² (sıra kotunda)",
                       k1En = $"K/Ka = {F3(d.KOran)}; σh = Ka·(K/Ka)·σv = {F3(b.Ka)}·{F3(d.KOran)}·{S2(d.SigmaV)} = {S2(d.SigmaH)} t/m² (at the row level)";
                Sat(k1Tr, k1En);
                string k2Tr = $"Etki aralığı: Z⁻ = {S2(d.ZUst)} m, Z⁺ = {S2(d.ZAlt)} m ⇒ Svt = {S2(d.ZAlt)} − {S2(d.ZUst)} = {S2(d.Svt)} m; σH(Z⁻) = {S2(d.SigmaHUst)}, σH(Z⁺) = {S2(d.SigmaHAlt)} ⇒ σH,ort = ½·({S2(d.SigmaHUst)} + {S2(d.SigmaHAlt)}) = {S2(d.SigmaHOrt)} t/m²",
                       k2En = $"Tributary zone: Z⁻ = {S2(d.ZUst)} m, Z⁺ = {S2(d.ZAlt)} m ⇒ Svt = {S2(d.ZAlt)} − {S2(d.ZUst)} = {S2(d.Svt)} m; σH(Z⁻) = {S2(d.SigmaHUst)}, σH(Z⁺) = {S2(d.SigmaHAlt)} ⇒ σH,avg = ½·({S2(d.SigmaHUst)} + {S2(d.SigmaHAlt)}) = {S2(d.SigmaHOrt)} t/m²";
                Sat(k2Tr, k2En);
                string k3Tr = !gse
                        ? $"Çekme: Tmax = σH,ort·Svt = {S2(d.SigmaHOrt)}·{S2(d.Svt)} = {F3(d.Tmax)} t/m"
                        : $"Çekme: Tmax = σH,ort·Svt·Sh = {S2(d.SigmaHOrt)}·{S2(d.Svt)}·{S2(b.Sh)} = {F3(d.Tmax)} t",
                       k3En = !gse
                        ? $"Tension: Tmax = σH,avg·Svt = {S2(d.SigmaHOrt)}·{S2(d.Svt)} = {F3(d.Tmax)} t/m"
                        : $"Tension: Tmax = σH,avg·Svt·Sh = {S2(d.SigmaHOrt)}·{S2(d.Svt)}·{S2(b.Sh)} = {F3(d.Tmax)} t";
                // Under LRFD, the factored tension TFak is appended to the tension line with the
                // row's force unit.
                if (b.Lrfd)
                {
                    k3Tr += $"; Tu = 1,35·Tmax = 1,35·{F3(d.Tmax)} = {F3(d.TFak)} {yukUrun}";
                    k3En += $"; Tu = 1.35·Tmax = 1.35·{F3(d.Tmax)} = {F3(d.TFak)} {yukUrun}";
                }
                Sat(k3Tr, k3En);
                string yukAdi = b.Lrfd ? "Tu" : "Tmax";
                // Tu is the numerator label under LRFD and Tmax under ASD. The printed value is
                // TFak in both cases, and the ratio is the result's KopmaOrani, not a fresh
                // division.
                Sat($"Kopma: {yukAdi}/Ta = {F3(d.TFak)}/{F3(d.Ta)} = {OranS(d.KopmaOrani)} " +
                    Hukum(d.KopmaOrani),
                    $"Rupture: {yukAdi}/Ta = {F3(d.TFak)}/{F3(d.Ta)} = {OranS(d.KopmaOrani)} " +
                    Hukum(d.KopmaOrani));
                string laTr = !b.Geosentetik
                        ? $"La = min(0,3·H1; 0,6·y) = min(0,3·{S2(b.H1)}; 0,6·{S2(d.Y)}) = {S2(d.La)} m"
                        : $"La = y/tan(45° + φr/2) = {S2(d.Y)}/{F3(ranki)} = {S2(d.La)} m",
                       laEn = !b.Geosentetik
                        ? $"La = min(0.3·H1; 0.6·y) = min(0.3·{S2(b.H1)}; 0.6·{S2(d.Y)}) = {S2(d.La)} m"
                        : $"La = y/tan(45° + φr/2) = {S2(d.Y)}/{F3(ranki)} = {S2(d.La)} m";
                Sat($"Aktif kama: {laTr}; Le = L − La = {S2(b.L)} − {S2(d.La)} = {S2(d.Le)} m",
                    $"Active wedge: {laEn}; Le = L − La = {S2(b.L)} − {S2(d.La)} = {S2(d.Le)} m");
                string zOrtTr = (b.SonsuzRenvefen || b.KirikRenvefen) ? "Zp,ave" : "z";
                // The effective stress reduction is shown only when water is present and the row
                // lies deeper than the water depth ZSu. γw is printed as a fixed 1,00 or 1.00
                // rather than through nfi.
                bool suyAltindaK = b.SuVar && d.Z > b.ZSu;
                string suAtKesTr = !suyAltindaK
                    ? $"σv,Pr = γr·{zOrtTr} = {S2(b.GammaR)}·{S2(d.ZPr)} = {S2(d.SigmaVPr)} t/m²"
                    : $"σv,Pr = γr·{zOrtTr} − γw·(z − zw) = {S2(b.GammaR)}·{S2(d.ZPr)} − 1,00·({S2(d.Z)} − {S2(b.ZSu)}) = {S2(d.SigmaVPr)} t/m²";
                string suAtKesEn = !suyAltindaK
                    ? $"σv,Pr = γr·{zOrtTr} = {S2(b.GammaR)}·{S2(d.ZPr)} = {S2(d.SigmaVPr)} t/m²"
                    : $"σv,Pr = γr·{zOrtTr} − γw·(z − zw) = {S2(b.GammaR)}·{S2(d.ZPr)} − 1.00·({S2(d.Z)} − {S2(b.ZSu)}) = {S2(d.SigmaVPr)} t/m²";
                Sat($"F* = {F3(d.FYildiz)}; α = {S2(d.Alfa)}; {suAtKesTr}",
                    $"F* = {F3(d.FYildiz)}; α = {S2(d.Alfa)}; {suAtKesEn}");
                // For steel, the row's width factor Genislik is inserted into the pullout product,
                // with symbol Sh for wire grids and b for strips. Geosynthetics get no width
                // factor because Pr is per metre.
                string genTr = b.Geosentetik ? "" : F3(d.Genislik) + "·",
                       genEn = b.Geosentetik ? "" : F3(d.Genislik) + "·";
                string genIslTr = b.Geosentetik ? "" : (b.TelModeli ? "Sh·" : "b·");
                string genIslEn = b.Geosentetik ? "" : (b.TelModeli ? "Sh·" : "b·");
                // When Le is zero or negative, the row sits inside the active wedge. A fixed
                // sentence stating Pr = 0 is printed instead of the product.
                if (d.Le <= 0)
                    Sat("Sıyrılma: Le ≤ 0 — sıra aktif kamanın içinde kalıyor, Pr = 0.",
                        "Pullout: Le ≤ 0 — the row lies inside the active wedge, Pr = 0.");
                else
                    Sat($"Sıyrılma direnci: Pr = 2·{genIslTr}Le·F*·α·σv,Pr = 2·{genTr}{S2(d.Le)}·{F3(d.FYildiz)}·{S2(d.Alfa)}·{S2(d.SigmaVPr)} = {F3(d.Pr)} {yukUrun}",
                        $"Pullout resistance: Pr = 2·{genIslEn}Le·F*·α·σv,Pr = 2·{genEn}{S2(d.Le)}·{F3(d.FYildiz)}·{S2(d.Alfa)}·{S2(d.SigmaVPr)} = {F3(d.Pr)} {yukUrun}");
                // Design pullout capacity is φ·Pr under LRFD and Pr/γ under ASD. ASD also prints
                // the factor of safety Pr/Tmax through OranS, so its sentinel prints as a dash.
                if (b.Lrfd)
                    Sat($"Sıyrılma: Pr,d = φ·Pr = {S2(b.PhiSiyrilma)}·{F3(d.Pr)} = {F3(d.PrTas)} {yukUrun}; Tu/Pr,d = {F3(d.TFak)}/{F3(d.PrTas)} = {OranS(d.SiyrilmaOrani)} " +
                        Hukum(d.SiyrilmaOrani),
                        $"Pullout: Pr,d = φ·Pr = {S2(b.PhiSiyrilma)}·{F3(d.Pr)} = {F3(d.PrTas)} {yukUrun}; Tu/Pr,d = {F3(d.TFak)}/{F3(d.PrTas)} = {OranS(d.SiyrilmaOrani)} " +
                        Hukum(d.SiyrilmaOrani));
                else
                    Sat($"Sıyrılma: Pr,d = Pr/γ = {F3(d.Pr)}/{S2(b.GammaSiyrilma)} = {F3(d.PrTas)} {yukUrun}; Tmax/Pr,d = {F3(d.TFak)}/{F3(d.PrTas)} = {OranS(d.SiyrilmaOrani)} " +
                        Hukum(d.SiyrilmaOrani) + " (GS = Pr/Tmax = " + OranS(d.GsSiyrilma) + ")",
                        $"Pullout: Pr,d = Pr/γ = {F3(d.Pr)}/{S2(b.GammaSiyrilma)} = {F3(d.PrTas)} {yukUrun}; Tmax/Pr,d = {F3(d.TFak)}/{F3(d.PrTas)} = {OranS(d.SiyrilmaOrani)} " +
                        Hukum(d.SiyrilmaOrani) + " (FS = Pr/Tmax = " + OranS(d.GsSiyrilma) + ")");
                // Seismic lines appear only for seismic cases. The dynamic tension is Pi shared
                // over n rows, times Sh for steel. b.N is joined into the text as it stands,
                // without the number format.
                if (b.Sismik)
                {
                    string tmdIslTr = !gse ? "Pi/n" : "Pi/n·Sh",
                           tmdIslTrVal = !gse ? S2(b.Pi) + "/" + b.N : S2(b.Pi) + "/" + b.N + "·" + S2(b.Sh),
                           tmdIslEn = !gse ? "Pi/n" : "Pi/n·Sh",
                           tmdIslEnVal = !gse ? S2(b.Pi) + "/" + b.N : S2(b.Pi) + "/" + b.N + "·" + S2(b.Sh);
                    Sat($"Deprem: Tmd = {tmdIslTr} = {tmdIslTrVal} = {F3(d.Tmd)} {yukUrun}; Ttop = 1,35·Tmax + Tmd = 1,35·{F3(d.Tmax)} + {F3(d.Tmd)} = {F3(d.TTop)} {yukUrun}; kopma oranı {OranS(d.SismikKopmaOrani)}, sıyrılma oranı {OranS(d.SismikSiyrilmaOrani)} (Pr,d = 1,20·0,8·Pr) [FHWA NHI-10-024 Eş. 7-10 … 7-16]",
                        $"Seismic: Tmd = {tmdIslEn} = {tmdIslEnVal} = {F3(d.Tmd)} {yukUrun}; Ttot = 1.35·Tmax + Tmd = 1.35·{F3(d.Tmax)} + {F3(d.Tmd)} = {F3(d.TTop)} {yukUrun}; rupture ratio {OranS(d.SismikKopmaOrani)}, pullout ratio {OranS(d.SismikSiyrilmaOrani)} (Pr,d = 1.20·0.8·Pr) [FHWA NHI-10-024 Eq. 7-10 … 7-16]");
                }
                // The connection check appears only when a connection strength above 1e-9 was
                // given, which also avoids showing a division by zero strength.
                if (b.BaglantiDayanimi > 1e-9)
                    Sat($"Bağlantı: {yukAdi}/Tbağ = {F3(d.TFak)}/{F3(b.BaglantiDayanimi)} = {OranS(d.BaglantiOrani)} " +
                        Hukum(d.BaglantiOrani),
                        $"Connection: {yukAdi}/Tconn = {F3(d.TFak)}/{F3(b.BaglantiDayanimi)} = {OranS(d.BaglantiOrani)} " +
                        Hukum(d.BaglantiOrani));
            }

            // The first title is passed without OrtakDil.Sec, so it reads the same in both languages. The
            // caption and note go through OrtakDil.Sec.
            _ekBloklar.Add(new RetainingRaporEkBlok(
                "Sıra Sıra İç Stabilite Tahkiki",
                null, null,
                OrtakDil.Sec("Sıra Sıra Hesap Ayrıntısı (Tmax ve Pr Ara Değerleri)", "Row-by-Row Calculation Details (Tmax and Pr Intermediate Values)"), hBasl,
                satirlar,
                OrtakDil.Sec("Svt: sıranın etki aralığı; σH,ort: aralığın iki ucundaki yatay gerilmenin ortalaması; σv,Pr: sıyrılmada kullanılan düşey gerilme (sürşarjsız). Değerler iç stabilite hesabının kendisidir (Tablo \"Sıra Sıra İç Stabilite Tahkiki\" ile aynı); her sıranın yazılı hesabı aşağıdadır.", "Svt: tributary height of the row; σH,avg: mean horizontal stress at the two ends of the zone; σv,Pr: vertical stress used for pullout (without surcharge). Values are those of the internal stability calculation itself (same as the row-by-row internal stability table); the written calculation of each row follows."),
                eklBlok));
        }
    }
}
