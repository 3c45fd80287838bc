/*
 * Classifies a soil under three schemes from grading and Atterberg-limit inputs. Each scheme
 * returns its own result object holding a symbol or group, a readable name, the list of conditions
 * it tested and a list of warnings, plus a Kesin flag that is cleared when an input was missing or
 * had to be assumed. Uscs and Aashto take percentages directly, while Iso14688 reads
 * percent-passing values from a Granulometri at fixed sieve sizes and derives the fractions
 * itself. Message texts are passed to D as Turkish/English pairs, and names are capitalised by
 * Bas. A separate helper grades a liquid limit into four bands with cut-offs at 35, 50 and 70.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Cizim;

namespace QuadeLin.Araclar
{
    /// <summary>
    /// Zemin sınıflandırma hesapları: USCS (ASTM D2487), AASHTO M 145 (grup indeksi ile) ve ISO 14688-1.
    /// </summary>
    public static class Siniflandirma
    {
        /// <summary>
        /// Result of Uscs. Sembol starts as the dash used for an unknown symbol and Ad starts
        /// empty. Kesin is true until a missing input clears it. Kosullar collects the decision
        /// steps in order and Uyarilar collects the warnings.
        /// </summary>
        public sealed class UscsSonucu
        {
            public string Sembol { get; set; } = Tire;
            public string Ad { get; set; } = "";
            public List<string> Kosullar { get; } = new List<string>();
            public List<string> Uyarilar { get; } = new List<string>();
            public bool Kesin { get; set; } = true;
        }

        /// <param name="fines">Elek 0,075 mm'den geçen (%)</param>
        /// <param name="sand">4,75 → 0,075 mm arası (%)</param>
        /// <param name="gravel">75 → 4,75 mm arası (%)</param>
        /// <param name="cc">Eğrilik katsayısı Cc</param>
        /// <param name="pi">Plastisite indisi</param>
        public static UscsSonucu Uscs(double fines, double sand, double gravel, double? cu,
            double? cc, double? ll, double? pi, bool organik)
        {
            // Works in two branches on the fines percentage. At 50 % or more, the symbol comes
            // from the plasticity chart. Below 50 %, it comes from the dominant coarse fraction
            // plus gradation (Cu, Cc) and, from 5 % fines, the chart letter. Gaps in the data show
            // up as warnings and Kesin = false rather than as a missing result.
            UscsSonucu r = new UscsSonucu();
            // The coarse share is taken as everything that is not fines, clamped at zero, rather
            // than as sand + gravel: fines 62 gives 38, and fines 104 gives 0. Only the
            // fine-grained branch reads it.
            double medium = Math.Max(0.0, 100.0 - fines);
            string F = SayiBicimi;
            // The first condition always records the three input fractions with SayiBicimi, which
            // shows at most one decimal.
            r.Kosullar.Add(D.F(S_SinifOranTr, S_SinifOranEn, new object[] { D.S(fines, F), D.S(sand, F), D.S(gravel, F) }));

            // Stays null when LL or PI is missing. Null later means that neither the fine-grained
            // name nor the M/C letter can be found.
            string plastClass = null;
            if (ll.HasValue && pi.HasValue)
            {
                plastClass = PlastisiteKarti.Sinif(ll.Value, pi.Value);
                // The condition shows the A-line PI for this LL to one decimal, and whether PI is
                // on or above that value (>=) or below it.
                r.Kosullar.Add(D.F(S_SinifKartTr, S_SinifKartEn, new object[] { D.S(ll.Value, F),
                    D.S(pi.Value, F), D.S(PlastisiteKarti.AHatti(ll.Value), "0.0"),
                    pi.Value >= PlastisiteKarti.AHatti(ll.Value) ? D.T(S_SinifCizgisiUstundeTr, S_SinifCizgisiUstunde) : D.T(S_SinifCizgisiAltindaTr, S_SinifCizgisiAltinda) }));
            }

            // Exactly 50 % fines counts as fine-grained.
            if (fines >= 50.0)
            {
                r.Kosullar.Add(D.T(S_SinifInceDaneliTr, S_SinifInceDaneliEn));
                // Without a chart class, a fine-grained soil gets no name. The symbol stays the
                // dash, and the method returns early with only the fractions line and the
                // fine-grained line as conditions.
                if (plastClass == null)
                {
                    r.Kesin = false;
                    r.Sembol = Tire;
                    r.Ad = D.T(S_SinifSiniflanamadiTr, S_SinifSiniflanamadiEn);
                    r.Uyarilar.Add(D.T(S_SinifKartEksikTr, S_SinifKartEksikEn));
                    return r;
                }
                // The chart class becomes the symbol directly unless the organik flag overrides
                // it. In that case an LL of 50 or more selects OH over OL, e.g. LL 55 → OH and LL
                // 49.9 → OL.
                string baseSymbol = plastClass;
                bool highLiquid = ll.Value >= 50.0;
                if (organik)
                {
                    r.Kosullar.Add(D.T(S_SinifOrganikTr, S_SinifOrganik));
                    baseSymbol = highLiquid ? S_SinifTurOh : S_SinifTurOl;
                }

                r.Sembol = baseSymbol;
                // This clay/silt word is used only for the organic names. Clay needs PI on or
                // above the A-line value and PI of at least 4, so a point above the A-line with PI
                // 3 still counts as silt.
                string lineWord = pi.Value >= PlastisiteKarti.AHatti(ll.Value) && pi.Value >= 4.0 ? S_SinifKilEn : S_SinifSilt;

                string nameEn, nameTr;
                // Maps each chart symbol to its English/Turkish name pair. Any other class text
                // falls through to default and uses the symbol itself as the name.
                switch (baseSymbol)
                {
                    case S_SinifTurCl:
                        nameEn = S_SinifYagsizKilEn; nameTr = S_SinifYagsizKilTr; break;
                    case S_SinifTurCh:
                        nameEn = S_SinifYagliKilEn; nameTr = S_SinifYagliKilTr; break;
                    case S_SinifTurMl:
                        nameEn = S_SinifSilt; nameTr = S_SinifSilt; break;
                    case S_SinifTurMh:
                        nameEn = S_SinifElastikSiltEn; nameTr = S_SinifElastikSiltTr; break;
                    case S_SinifTurClMl:
                        nameEn = S_SinifSiltliKilEn; nameTr = S_SinifSiltliKilTr; break;
                    case S_SinifTurOl:
                    case S_SinifTurOh:
                        nameEn = lineWord == S_SinifKilEn ? S_SinifOrganikKilEn : S_SinifOrganikSiltEn;
                        nameTr = lineWord == S_SinifKilEn ? S_SinifOrganikKilTr : S_SinifOrganikSiltTr;
                        break;
                    default:
                        nameEn = baseSymbol; nameTr = baseSymbol; break;
                }

                string coarseName = "", secondaryAdj = "";
                // Coarse modifiers follow the coarse share. At 30 % or more, "sandy" or "gravelly"
                // goes in front (ties go to sand), and the other coarse fraction is added as a
                // "with …" suffix once it reaches 15 %. Between 15 and 30 %, only the suffix of
                // the larger fraction is added. Below 15 %, nothing is added. Example: CL, fines
                // 60, sand 30, gravel 10 → medium 40, sand-led, gravel under 15 → English parts
                // "Sandy " + "lean clay".
                if (medium >= 30.0)
                {
                    bool sandLed = sand >= gravel;
                    coarseName = sandLed ? D.T(S_SinifKumluTr, S_SinifKumluAd) : D.T(S_SinifCakilliTr, S_SinifCakilliAd);
                    if ((sandLed ? gravel : sand) >= 15.0)
                        secondaryAdj = sandLed ? D.T(S_SinifCakilliIkincilTr, S_SinifCakilliIkincil) : D.T(S_SinifKumluIkincilTr, S_SinifKumluIkincil);
                }
                else if (medium >= 15.0)
                {
                    // Example: fines 80, sand 12, gravel 8 → medium 20 → only the suffix " with
                    // sand".
                    secondaryAdj = sand >= gravel ? D.T(S_SinifKumluIkincilTr, S_SinifKumluIkincil) : D.T(S_SinifCakilliIkincilTr, S_SinifCakilliIkincil);
                }

                string rootName = D.T(nameTr, nameEn);
                // Prefix, root and suffix are joined without separators, so the spacing and the
                // comma live inside the constants. Bas then raises only the first letter.
                r.Ad = Bas(coarseName + rootName + (Dil() ? secondaryAdj : secondaryAdj));
                return r;
            }
            else
            {
                // Gravel must strictly exceed sand to lead, so equal gravel and sand shares are
                // classed as sand (S).
                bool gravelLed = gravel > sand;

                // Builds the gradation name from the grade code: W gives "well-graded ", P gives
                // "poorly graded ", followed by gravel or sand. Any other code, including the
                // empty string passed when W/P is unknown, yields the bare noun. It reads
                // gravelLed from the enclosing method.
                string DereceliAd(bool turkce, string derece)
                {
                    if (!turkce)
                        return (derece == S_SinifIyiDerece ? S_SinifIyiDereceliAdEn : derece == S_SinifKotuDerece ? S_SinifKotuDereceliAdEn : "")
                            + (gravelLed ? S_SinifCakilEn : S_SinifKumEn);
                    return (derece == S_SinifIyiDerece ? S_SinifIyiDereceliAdTr : derece == S_SinifKotuDerece ? S_SinifKotuDereceliAdTr : "")
                        + (gravelLed ? S_SinifCakilTr : S_SinifKumTr);
                }

                string coarseSym = gravelLed ? S_SinifSembolG : S_SinifSembolS;
                r.Kosullar.Add(gravelLed ? D.T(S_SinifCakilBaskinTr, S_SinifCakilBaskinEn) : D.T(S_SinifKumBaskinTr, S_SinifKumBaskinEn));
                double coarseFraction = gravelLed ? sand : gravel; // ikincil iri fraksiyon (%)
                string coarseGroupName = gravelLed ? S_SinifKumEn : S_SinifCakilEn; // ikincil iri fraksiyonun İngilizce adı
                string coarseBySize = gravelLed ? S_SinifKumTr : S_SinifCakilTr; // ikincil iri fraksiyonun Türkçe adı

                string wellGrouped = null;
                // W/P is judged only up to 12 % fines. Above that, wellGrouped stays null and the
                // fines-symbol branch does not read it.
                if (fines <= 12.0)
                {
                    if (cu.HasValue && cc.HasValue)
                    {
                        // Well-graded needs Cu ≥ 4 for gravel or Cu ≥ 6 for sand, together with 1
                        // ≤ Cc ≤ 3, both bounds inclusive. For example, a sand with Cu 5 and Cc 2
                        // fails on Cu and is P.
                        double requiredCu = gravelLed ? 4.0 : 6.0;
                        bool pass = cu.Value >= requiredCu && cc.Value >= 1.0 && cc.Value <= 3.0;
                        wellGrouped = pass ? S_SinifIyiDerece : S_SinifKotuDerece;
                        // The seven arguments fill placeholders {0}–{6} of S_SinifGradasyonTr/En
                        // in order. requiredCu is passed as a raw number, not through D.S.
                        r.Kosullar.Add(D.F(S_SinifGradasyonTr, S_SinifGradasyonEn, new object[] { D.S(cu.Value, KatsayiBicimi),
                            cu.Value >= requiredCu ? S_SinifBuyukEsit : S_SinifKucuk, requiredCu,
                            gravelLed ? D.T(S_SinifCakilTr, S_SinifCakilEn) : D.T(S_SinifKumTr, S_SinifKumEn),
                            D.S(cc.Value, KatsayiBicimi),
                            cc.Value >= 1.0 && cc.Value <= 3.0 ? D.T(S_SinifCcUygunTr, S_SinifCcUygunEn) : D.T(S_SinifCcUygunDegilTr, S_SinifCcUygunDegilEn),
                            pass ? D.T(S_SinifIyiDereceliTr, S_SinifIyiDereceliEn) : D.T(S_SinifKotuDereceliTr, S_SinifKotuDereceliEn) }));
                    }
                    else
                    {
                        // Missing Cu or Cc leaves wellGrouped null, which later produces a
                        // combined symbol such as "SW/SP".
                        r.Kesin = false;
                        r.Uyarilar.Add(D.T(S_SinifCuCcEksikTr, S_SinifCuCcEksikEn));
                    }
                }

                string cohesiveSym = null;
                bool dualFines = false;
                // From 5 % fines upward the M/C letter comes from the plasticity chart. Without LL/PI it
                // stays null and the result is flagged as not certain.
                if (fines >= 5.0)
                {
                    if (plastClass == null)
                    {
                        r.Kesin = false;
                        r.Uyarilar.Add(D.T(S_SinifPiEksikTr, S_SinifPiEksikEn));
                    }
                    else if (plastClass == S_SinifTurClMl)
                    {
                        // CL-ML gives the C letter but also sets dualFines, which selects the
                        // "SC-SM" style symbols and the "silty clay" wording further down.
                        cohesiveSym = S_SinifTurC;
                        dualFines = true;
                    }
                    else
                    {
                        // Any other class starting with "C" (such as CL or CH) gives C. Every
                        // other class, ML and MH included, gives M.
                        cohesiveSym = plastClass.StartsWith(S_SinifTurC) ? S_SinifTurC : S_SinifTurM;
                    }
                    if (cohesiveSym != null)
                    {
                        // For CL-ML, the condition shows "C-M" instead of the single letter.
                        r.Kosullar.Add(D.F(S_SinifInceSembolTr, S_SinifInceSembolEn, new object[] { plastClass,
                            plastClass == S_SinifTurClMl ? D.T(S_SinifSembolCM, S_SinifSembolCM) : cohesiveSym }));
                    }
                }

                string patternSym, patternDash, patternName;
                string finesEn = null, finesTr = null;
                // There are three symbol patterns. Under 5 % fines, the gradation alone decides.
                // Over 12 %, the fines letter alone decides. From 5 to 12 % inclusive, a dual
                // symbol is built, so exactly 5 % and exactly 12 % both get dual symbols.
                if (fines < 5.0)
                {
                    // Unknown gradation gives both candidates, e.g. "SW/SP" for a sand. Known
                    // gradation gives "SW" or "SP".
                    patternSym = wellGrouped == null ? coarseSym + S_SinifSembolWBolu + coarseSym + S_SinifKotuDerece : coarseSym + wellGrouped;
                    patternDash = DereceliAd(false, wellGrouped ?? "");
                    patternName = DereceliAd(true, wellGrouped ?? "");
                }
                else if (fines > 12.0)
                {
                    // Over 12 % fines, an unknown fines type gives e.g. "GM/GC". CL-ML gives
                    // "GC-GM" or "SC-SM". Otherwise the result is "GC"/"SC" or "GM"/"SM".
                    if (cohesiveSym == null)
                    {
                        patternSym = coarseSym + S_SinifSembolMBolu + coarseSym + S_SinifTurC;
                        patternDash = gravelLed ? S_SinifSiltliKilliCakilEn : S_SinifSiltliKilliKumEn;
                        patternName = gravelLed ? S_SinifSiltliKilliCakilTr : S_SinifSiltliKilliKumTr;
                    }
                    else if (dualFines)
                    {
                        patternSym = coarseSym + S_SinifSembolCTire + coarseSym + S_SinifTurM;
                        patternDash = gravelLed ? S_SinifSiltKilliCakilEn : S_SinifSiltKilliKumEn;
                        patternName = gravelLed ? S_SinifSiltKilliCakilTr : S_SinifSiltKilliKumTr;
                    }
                    else if (cohesiveSym == S_SinifTurC)
                    {
                        patternSym = coarseSym + S_SinifTurC;
                        patternDash = gravelLed ? S_SinifKilliCakilEn : S_SinifKilliKumEn;
                        patternName = gravelLed ? S_SinifKilliCakilTr : S_SinifKilliKumTr;
                    }
                    else
                    {
                        patternSym = coarseSym + S_SinifTurM;
                        patternDash = gravelLed ? S_SinifSiltliCakilEn : S_SinifSiltliKumEn;
                        patternName = gravelLed ? S_SinifSiltliCakilTr : S_SinifSiltliKumTr;
                    }
                }
                else
                {
                    // The dual symbol joins the gradation part and the fines part with "-", e.g.
                    // sand, P, silt → "SP-SM". With CL-ML fines, the fines part takes the C form,
                    // e.g. "SP-SC". When either half is unknown, the Tire dash is appended, e.g.
                    // "SW/SP-SM—".
                    r.Kosullar.Add(D.T(S_SinifCiftSembolTr, S_SinifCiftSembolEn));
                    string wellPart = wellGrouped == null ? coarseSym + S_SinifSembolWBolu + coarseSym + S_SinifKotuDerece : coarseSym + wellGrouped;
                    string finesPart = cohesiveSym == null
                        ? coarseSym + S_SinifSembolMBolu + coarseSym + S_SinifTurC
                        : cohesiveSym == S_SinifTurC ? coarseSym + S_SinifTurC : coarseSym + S_SinifTurM;
                    patternSym = wellPart + S_SinifSembolTire + finesPart + (wellGrouped == null || cohesiveSym == null ? Tire : "");
                    patternDash = DereceliAd(false, wellGrouped ?? "");
                    patternName = DereceliAd(true, wellGrouped ?? "");
                    // Only this branch sets finesEn/finesTr, so only a soil with 5–12 % fines gets
                    // a fines word in its name. An unknown type gives "silt or clay", CL-ML gives
                    // "silty clay", C gives "clay" and M gives "silt".
                    finesEn = cohesiveSym == null ? S_SinifSiltVeyaKilEn : cohesiveSym == S_SinifTurC ? (dualFines ? S_SinifSiltliKilEn : S_SinifKilEn) : S_SinifSilt;
                    finesTr = cohesiveSym == null ? S_SinifSiltVeyaKilTr : cohesiveSym == S_SinifTurC ? (dualFines ? S_SinifSiltliKilTr : S_SinifKilTr) : S_SinifSilt;
                    if (dualFines)
                    {
                        r.Uyarilar.Add(D.T(S_SinifClMlUyariTr, S_SinifClMlUyariEn));
                    }
                }

                // The English name appends " with " and the items joined by " and ". The Turkish
                // name puts the items, joined by " ve ", and then " içeren " in front. Fines come
                // before the secondary coarse fraction. Example: sand-led, fines 8 (M), gravel 20,
                // grade P → "SP-SM" and "poorly graded sand with silt and gravel".
                if (finesEn != null || coarseFraction >= 15.0)
                {
                    var eklerEn = new List<string>();
                    var eklerTr = new List<string>();
                    if (finesEn != null)
                    {
                        eklerEn.Add(finesEn); eklerTr.Add(finesTr);
                    }
                    if (coarseFraction >= 15.0)
                    {
                        eklerEn.Add(coarseGroupName); eklerTr.Add(coarseBySize);
                    }
                    patternDash = patternDash + S_SinifIleEn + string.Join(S_SinifVeEn, eklerEn);
                    patternName = string.Join(S_SinifVeTr, eklerTr) + S_SinifIcerenTr + patternName;
                }
                if (coarseFraction >= 15.0)
                {
                    // The fraction name is capitalised by Bas before it fills placeholder {0}.
                    r.Kosullar.Add(D.F(S_SinifIriFraksiyonTr, S_SinifIriFraksiyonEn, new object[] { Bas(D.T(coarseBySize, coarseGroupName)) }));
                }

                r.Sembol = patternSym;
                // As in the fine-grained path, only the first letter of the final name is raised.
                r.Ad = Bas(D.T(patternName, patternDash));
            }

            return r;
        }

        /// <summary>Türkçe seçili mi; <see cref="GeoteknikPro.Ortak.OrtakDil.TurkceSeciliMi"/> sarmalayıcı.</summary>
        static bool Dil()
        {
            // Reads the shared language switch on every call, so a change of language takes effect
            // on the next classification.
            return QuadeLin.Ortak.OrtakDil.TurkceSeciliMi;
        }

        /// <summary>Cümlenin ilk harfini <see cref="GeoteknikPro.Ortak.OrtakDil.Kultur"/> kültürüyle büyütür.</summary>
        static string Bas(string s)
        {
            // Empty input is returned unchanged. Otherwise only the first character is
            // upper-cased, using the shared culture's casing rules, and the rest is kept as given.
            return s.Length > 0 ? char.ToUpper(s[0], QuadeLin.Ortak.OrtakDil.Kultur) + s.Substring(1) : s;
        }


        // --- AASHTO M 145 ---

        public sealed class AashtoSonucu
        {
            /// <summary>A-1-a, A-1-b, A-2-4, A-2-5, A-2-6, A-2-7, A-3, A-4, A-5, A-6, A-7-5, A-7-6; LL/PI eksikse kısmi grup metni.</summary>
            public string Grup { get; set; } = Tire;
            /// <summary>
            /// Stays null when the group could not be fixed: No. 200 is missing, or it exceeds 35 %
            /// and LL/PI are missing. Otherwise it holds a non-negative whole number.
            /// </summary>
            public int? GI { get; set; }
            public string Aciklama { get; set; } = "";
            public List<string> Kosullar { get; } = new List<string>();
            public List<string> Uyarilar { get; } = new List<string>();
            public bool Kesin { get; set; } = true;
        }

        /// <param name="p10">Elek No.10 (2,0 mm) geçen (%)</param>
        /// <param name="p40">Elek No.40 (0,425 mm) geçen (%)</param>
        /// <param name="p200">Elek No.200 (0,075 mm) geçen (%); her zaman gereklidir</param>
        public static AashtoSonucu Aashto(double? p10, double? p40, double? p200, double? ll,
            double? pi, bool np)
        {
            // Decides the group from the No. 200 percentage first, where 35 % splits granular from
            // silt-clay material. It then checks the No. 10/No. 40 sieves and LL/PI, and finally
            // computes the group index for the chosen group.
            AashtoSonucu r = new AashtoSonucu();
            // Without No. 200 nothing can be decided: the group stays the dash and Aciklama stays
            // empty.
            if (!p200.HasValue)
            {
                r.Kesin = false;
                r.Uyarilar.Add(D.T(S_SinifElek200GerekliTr, S_SinifElek200Gerekli));
                return r;
            }

            double p = p200.Value;
            // The non-plastic flag forces PI to 0 and turns a missing LL into 0, so an NP soil
            // never reaches the missing-limits path below.
            double? pIndex = np ? 0.0 : pi;
            double? lIndex = np ? ll.GetValueOrDefault() : ll;

            r.Kosullar.Add(D.F(S_SinifAashtoElekTr, S_SinifAashtoElekEn, new object[] { D.S(p10, SayiBicimi), D.S(p40, SayiBicimi), D.S(p, SayiBicimi) }));

            // If limits are still missing, a silt-clay soil (over 35 %) gets only the partial text
            // "A-4/A-5/A-6/A-7" and no GI. A granular soil is classified with LL = PI = 0, which
            // can only end in A-1-a, A-1-b, A-3 or A-2-4.
            if (!pIndex.HasValue || !lIndex.HasValue)
            {
                if (p > 35.0)
                {
                    r.Kesin = false;
                    r.Grup = S_SinifSiltKilGrubu;
                    r.Uyarilar.Add(D.T(S_SinifLlPiEksikTr, S_SinifLlPiEksikEn));
                    return r;
                }
                r.Uyarilar.Add(D.T(S_SinifLlPiVarsayimTr, S_SinifLlPiVarsayimEn));
                r.Kesin = false;
                pIndex = 0.0;
                lIndex = 0.0;
            }

            double plasticity = pIndex.Value;
            double liquid = lIndex.Value;

            // The LL/PI line is added only when p is above zero, so a soil with 0 % passing No.
            // 200 has no such line.
            if (p > 0.0)
            {
                r.Kosullar.Add(D.F(S_SinifAashtoLlPi, S_SinifAashtoLlPi, new object[] { D.S(liquid, SayiBicimi), np ? S_SinifNpLabel : D.S(plasticity, SayiBicimi) }));
            }

            string group;
            if (p <= 35.0)
            {
                // A-1-a also meets A-1-b's limits, so it is tested first. A-1-b (No. 40 ≤ 50) and
                // A-3 (No. 40 ≥ 51) cannot both hold. A-3 needs NP or a PI of effectively zero (≤
                // 0.0001). Any test that reads a missing sieve is false.
                bool g1a = p10.HasValue && p40.HasValue && p10.Value <= 50.0 && p40.Value <= 30.0 && p <= 15.0 && plasticity <= 6.0;
                bool g1b = p40.HasValue && p40.Value <= 50.0 && p <= 25.0 && plasticity <= 6.0;
                bool g3 = p40.HasValue && p40.Value >= 51.0 && p <= 10.0 && (np || plasticity <= 0.0001);

                if (!p10.HasValue || !p40.HasValue)
                    r.Uyarilar.Add(D.T(S_SinifElekEksikTr, S_SinifElekEksikEn));

                // Soils that fail A-1 and A-3 fall into A-2 by the LL 40 and PI 10 limits, e.g. LL
                // 45, PI 12 → A-2-7.
                if (g1a) group = S_SinifGrupA1a;
                else if (g1b) group = S_SinifGrupA1b;
                else if (g3) group = S_SinifGrupA3;
                else if (liquid <= 40.0 && plasticity <= 10.0) group = S_SinifGrupA2_4;
                else if (liquid > 40.0 && plasticity <= 10.0) group = S_SinifGrupA2_5;
                else if (liquid <= 40.0 && plasticity > 10.0) group = S_SinifGrupA2_6;
                else group = S_SinifGrupA2_7;
            }
            else
            {
                // The LL 40 and PI 10 limits split silt-clay soils into A-4, A-5, A-6 and A-7, and
                // A-7 splits on PI against LL − 30. For example, LL 60, PI 25 → 25 ≤ 30 → A-7-5,
                // while LL 60, PI 35 → A-7-6.
                if (liquid <= 40.0) group = plasticity <= 10.0 ? S_SinifGrupA4 : S_SinifGrupA6;
                else if (plasticity <= 10.0) group = S_SinifGrupA5;
                else group = plasticity <= liquid - 30.0 ? S_SinifGrupA75 : S_SinifGrupA76;
            }

            r.Grup = group;

            double gi;
            // The group index is zero for A-1-a, A-1-b, A-3, A-2-4 and A-2-5. A-2-6 and A-2-7 use
            // only the PI term, and the remaining groups use the full formula.
            if (group == S_SinifGrupA1a || group == S_SinifGrupA1b || group == S_SinifGrupA2_4 || group == S_SinifGrupA2_5 || group == S_SinifGrupA3)
            {
                gi = 0.0;
            }
            else if (group == S_SinifGrupA2_6 || group == S_SinifGrupA2_7)
            {
                // Example: A-2-6 with p 30 and PI 15 → 0.01 × 15 × 5 = 0.75 → GI 1.
                gi = 0.01 * (p - 15.0) * (plasticity - 10.0);
            }
            else
            {
                // Example: p 60, LL 45, PI 20 → 25 × (0.2 + 0.025) = 5.625, plus 0.01 × 45 × 10 =
                // 4.5, giving 10.125 → GI 10.
                gi = (p - 35.0) * (0.2 + 0.005 * (liquid - 40.0)) + 0.01 * (p - 15.0) * (plasticity - 10.0);
            }

            // Rounds half away from zero (2.5 → 3) and then turns negative values into 0. Example:
            // A-4 with p 36, LL 20, PI 2 gives 0.1 − 1.68 = −1.58 → −2 → 0.
            r.GI = (int)Math.Max(0.0, Math.Round(gi, MidpointRounding.AwayFromZero));
            // Groups not listed here (A-6, A-7-5 and A-7-6) fall to the clayey description.
            r.Aciklama = group switch
            {
                S_SinifGrupA1a or S_SinifGrupA1b => D.T(S_SinifTasCakilKumTr, S_SinifTasCakilKumEn),
                S_SinifGrupA3 => D.T(S_SinifInceKumTr, S_SinifInceKumEn),
                S_SinifGrupA2_4 or S_SinifGrupA2_5 or S_SinifGrupA2_6 or S_SinifGrupA2_7 => D.T(S_SinifSiltliKilliCakilKumTr, S_SinifSiltliKilliCakilKumEn),
                S_SinifGrupA4 or S_SinifGrupA5 => D.T(S_SinifSiltliZeminTr, S_SinifSiltliZeminEn),
                _ => D.T(S_SinifKilliZeminTr, S_SinifKilliZeminEn)
            };
            // The A-7 split rule is recorded as a condition only for the two A-7 subgroups.
            if (group == S_SinifGrupA75)
                r.Kosullar.Add(D.T(S_SinifA75Kosul, S_SinifA75Kosul));
            if (group == S_SinifGrupA76)
                r.Kosullar.Add(D.T(S_SinifA76Kosul, S_SinifA76Kosul));

            return r;
        }

        // --- ISO 14688-1 ---

        public sealed class IsoSonucu
        {
            public string Ad { get; set; } = "";
            public string Kisaltma { get; set; } = "";
            /// <summary>
            /// These public fields start at 0 and stay 0 for any fraction Iso14688 does not set,
            /// e.g. Kil when neither a clay reading nor a clay-like chart result is available.
            /// </summary>
            public double Kil, Silt, Kum, Cakil, Kaya; // fraksiyon yüzdeleri (%)
            public List<string> Kosullar { get; } = new List<string>();
            public List<string> Uyarilar { get; } = new List<string>();
            public bool Kesin { get; set; } = true;
        }

        /// <summary>
        /// Derives clay, silt, sand, gravel and cobble shares from percent passing at 0.063 (or
        /// 0.075), 2 and 63 mm, and picks the main fraction. Other fractions of at least 5 % become
        /// adjectives in ascending order, giving a full name and an abbreviation. A clay share from
        /// the 0.002 mm value is read only when kilVerisiVar is true.
        /// </summary>
        public static IsoSonucu Iso14688(Granulometri g, double? ll, double? pi, bool kilVerisiVar)
        {
            IsoSonucu r = new IsoSonucu();
            // 0.063 mm is preferred. A null value there falls back to 0.075 mm, and that switch is
            // reported as a warning.
            double? inceGecen = g.Gecen(0.063);
            bool elek075 = false;
            if (!inceGecen.HasValue)
            {
                inceGecen = g.Gecen(0.075);
                elek075 = true;
            }
            double? kumUstGecen = g.Gecen(2.0);
            double? cakilUstGecen = g.Gecen(63.0);
            // All three sieves are required. Without them the name stays the dash and no fraction
            // fields are set.
            if (!inceGecen.HasValue || !kumUstGecen.HasValue || !cakilUstGecen.HasValue)
            {
                r.Kesin = false;
                r.Ad = Tire;
                r.Uyarilar.Add(D.T(S_IsoVeriEksikTr, S_IsoVeriEksikEn));
                return r;
            }
            if (elek075)
            {
                r.Uyarilar.Add(D.T(S_IsoElek075Tr, S_IsoElek075En));
            }

            double ince = inceGecen.Value;
            // Fractions are differences of passing values, each clamped at zero. For example,
            // passing values of 20 (fines), 70 (2 mm) and 95 (63 mm) give sand 50, gravel 25 and
            // cobbles 5.
            r.Kum = Math.Max(0.0, kumUstGecen.Value - ince);
            r.Cakil = Math.Max(0.0, cakilUstGecen.Value - kumUstGecen.Value);
            r.Kaya = Math.Max(0.0, 100.0 - cakilUstGecen.Value);

            double? kil = null;
            if (kilVerisiVar)
            {
                // Clay is capped at the fines percentage, so silt = fines − clay cannot go below
                // zero.
                double? kilGecen = g.Gecen(0.002);
                if (kilGecen.HasValue)
                    kil = Math.Min(kilGecen.Value, ince);
            }

            string baskinInce;
            // With LL/PI, the chart decides the dominant fines type: PI on or above the A-line
            // value and PI ≥ 4 means clay. A measured clay share then splits the fines; without
            // one, all fines go to the dominant type.
            if (ll.HasValue && pi.HasValue)
            {
                bool kilGibi = pi.Value >= PlastisiteKarti.AHatti(ll.Value) && pi.Value >= 4.0;
                baskinInce = kilGibi ? S_IsoKisaKil : S_IsoKisaSilt;
                if (kil.HasValue)
                {
                    r.Kil = kil.Value;
                    r.Silt = Math.Max(0.0, ince - kil.Value);
                }
                else if (kilGibi)
                {
                    r.Kil = ince;
                }
                else
                {
                    r.Silt = ince;
                }
                r.Kosullar.Add(D.F(S_IsoInceKartTr, S_IsoInceKartEn, new object[] { D.S(ince, SayiBicimi),
                    kilGibi ? D.T(S_SinifKilTr, S_SinifKilEn) : D.T(S_SinifSilt, S_SinifSilt) }));
            }
            else if (kil.HasValue)
            {
                // Without LL/PI, a measured clay share decides by size alone, and equal clay and
                // silt shares count as clay.
                r.Kil = kil.Value;
                r.Silt = Math.Max(0.0, ince - kil.Value);
                baskinInce = r.Kil >= r.Silt ? S_IsoKisaKil : S_IsoKisaSilt;
                r.Kosullar.Add(D.F(S_IsoKilSiltTr, S_IsoKilSiltEn, new object[] { D.S(r.Kil, SayiBicimi), D.S(r.Silt, SayiBicimi) }));
            }
            else
            {
                // With no way to tell the fines type, the generic "fines" wording is used and all
                // fines are booked as silt. Kesin stays true only while fines are under 5 %.
                baskinInce = null;
                r.Silt = ince;
                if (ince >= 5.0)
                {
                    r.Uyarilar.Add(D.T(S_IsoInceBelirsizTr, S_IsoInceBelirsizEn));
                }
                r.Kesin = ince < 5.0;
            }

            // A null dominant type maps to the generic fines noun, adjective and "F"/"f"
            // abbreviations.
            string inceAdTr = baskinInce == S_IsoKisaKil ? S_SinifKilTr : baskinInce == S_IsoKisaSilt ? S_SinifSilt : S_IsoInceTr;
            string inceAdEn = baskinInce == S_IsoKisaKil ? S_SinifKilEn : baskinInce == S_IsoKisaSilt ? S_SinifSilt : S_IsoInceEn;
            string inceKisa = baskinInce ?? S_IsoKisaInce;
            string inceSifatTr = baskinInce == S_IsoKisaKil ? S_IsoKilliTr : baskinInce == S_IsoKisaSilt ? S_IsoSiltliTr : S_IsoInceDaneliTr;
            string inceSifatEn = baskinInce == S_IsoKisaKil ? S_IsoKilliEn : baskinInce == S_IsoKisaSilt ? S_IsoSiltliEn : S_IsoInceDaneliEn;
            string inceSifatKisa = baskinInce == S_IsoKisaKil ? S_IsoKilliKisa : baskinInce == S_IsoKisaSilt ? S_IsoSiltliKisa : S_IsoInceDaneliKisa;

            var ikincil = new List<(double Yuzde, string Tr, string En, string Kisa)>();
            // Adds a secondary fraction only at 5 % or more; smaller shares never appear in the
            // name.
            void Ekle(double yuzde, string tr, string en, string kisa)
            {
                if (yuzde >= 5.0)
                    ikincil.Add((yuzde, tr, en, kisa));
            }

            string anaTr, anaEn, anaKisa;
            // With 40 % fines or more, fines become the main noun, with sand and gravel as
            // possible modifiers. Below 40 %, the main noun is a coarse fraction.
            if (ince >= 40.0)
            {
                anaTr = inceAdTr;
                anaEn = inceAdEn;
                anaKisa = inceKisa;
                Ekle(r.Kum, S_IsoKumluTr, S_IsoKumluEn, S_IsoKumluKisa);
                Ekle(r.Cakil, S_IsoCakilliTr, S_IsoCakilliEn, S_IsoCakilliKisa);
                r.Kosullar.Add(D.T(S_IsoInceAnaTr, S_IsoInceAnaEn));
            }
            else
            {
                bool kumBaskin = r.Kum >= r.Cakil;
                // Cobbles lead only when they exceed both sand and gravel and reach 40 %, and then
                // sand and gravel both become modifiers. Otherwise sand leads on a tie with
                // gravel, and the other of the two becomes a modifier.
                if (r.Kaya > r.Kum && r.Kaya > r.Cakil && r.Kaya >= 40.0)
                {
                    anaTr = S_IsoKayaTr;
                    anaEn = S_IsoKayaEn;
                    anaKisa = S_IsoKayaKisa;
                    Ekle(r.Kum, S_IsoKumluTr, S_IsoKumluEn, S_IsoKumluKisa);
                    Ekle(r.Cakil, S_IsoCakilliTr, S_IsoCakilliEn, S_IsoCakilliKisa);
                }
                else if (kumBaskin)
                {
                    anaTr = S_SinifKumTr;
                    anaEn = S_SinifKumEn;
                    anaKisa = S_IsoKumKisa;
                    Ekle(r.Cakil, S_IsoCakilliTr, S_IsoCakilliEn, S_IsoCakilliKisa);
                }
                else
                {
                    anaTr = S_SinifCakilTr;
                    anaEn = S_SinifCakilEn;
                    anaKisa = S_IsoCakilKisa;
                    Ekle(r.Kum, S_IsoKumluTr, S_IsoKumluEn, S_IsoKumluKisa);
                }
                // In the coarse case, fines are always offered as a modifier, subject to the 5 %
                // floor.
                Ekle(ince, inceSifatTr, inceSifatEn, inceSifatKisa);
                r.Kosullar.Add(D.T(S_IsoIriAnaTr, S_IsoIriAnaEn));
            }
            // Cobbles of 5 % or more become "cobbly" unless they are already the main noun.
            if (r.Kaya >= 5.0 && anaKisa != S_IsoKayaKisa)
            {
                Ekle(r.Kaya, S_IsoBlokluTr, S_IsoBlokluEn, S_IsoBlokluKisa);
            }

            // Ascending order puts the largest modifier last, next to the main noun. OrderBy is
            // stable, so ties keep the order they were added. Shares under 15 % get "slightly" and
            // parentheses in the abbreviation. Example: sand 50 main, gravel 25, silt 20, cobbles
            // 5 → "slightly cobbly silty gravelly sand" and "(co)sigrSa".
            var sirali = ikincil.OrderBy(x => x.Yuzde).ToList();
            var adlarTr = new List<string>();
            var adlarEn = new List<string>();
            var kisaltmalar = new List<string>();
            foreach (var t in sirali)
            {
                bool zayif = t.Yuzde < 15.0;
                adlarTr.Add(zayif ? S_IsoAzTr + t.Tr : t.Tr);
                adlarEn.Add(zayif ? S_IsoAzEn + t.En : t.En);
                kisaltmalar.Add(zayif ? S_IsoParantezAc + t.Kisa + S_IsoParantezKapa : t.Kisa);
            }

            // Joins the modifiers and the main noun with single spaces, separately for each
            // language.
            r.Ad = D.T(string.Join(Bosluk, adlarTr.Concat(new[] { anaTr })), string.Join(Bosluk, adlarEn.Concat(new[] { anaEn })));
            r.Kisaltma = string.Concat(string.Concat(kisaltmalar), anaKisa);
            // Cobbles above 0 but under 5 % are noted here, since Ekle left them out of the name.
            if (r.Kaya > 0.0 && r.Kaya < 5.0)
            {
                r.Kosullar.Add(D.F(S_IsoKayaAzTr, S_IsoKayaAzEn, new object[] { D.S(r.Kaya, SayiBicimi) }));
            }
            r.Kosullar.Add(D.F(S_IsoFraksiyonTr, S_IsoFraksiyonEn, new object[] { D.S(r.Kil, SayiBicimi), D.S(r.Silt, SayiBicimi),
                D.S(r.Kum, SayiBicimi), D.S(r.Cakil, SayiBicimi), D.S(r.Kaya, SayiBicimi) }));
            // This note is added to every result that gets past the sieve check.
            r.Uyarilar.Add(D.T(S_IsoNotTr, S_IsoNotEn));
            return r;
        }

        /// <summary>Likit limite göre plastisite niteliği.</summary>
        public static string PlastisiteNiteligi(double ll) =>
            !(ll < 35.0)
                ? (!(ll < 50.0)
                    ? (!(ll < 70.0) ? D.T(S_PlastisiteCokYuksekTr, S_PlastisiteCokYuksekEn) : D.T(S_PlastisiteYuksekTr, S_PlastisiteYuksekEn))
                    : D.T(S_PlastisiteOrtaTr, S_PlastisiteOrtaEn))
                : D.T(S_PlastisiteDusukTr, S_PlastisiteDusukEn);


        // --- metinler ---

        const string SayiBicimi = "0.#";
        /// <summary>
        /// "0.##" shows Cu and Cc with at most two decimals, while SayiBicimi shows percentages
        /// with at most one.
        /// </summary>
        const string KatsayiBicimi = "0.##";
        /// <summary>
        /// Serves as the "no symbol" value of results and is also appended to dual USCS symbols
        /// that have an unknown half.
        /// </summary>
        const string Tire = "—";
        const string Bosluk = " ";

        /// <summary>
        /// In these format strings, the {n} placeholders must match the order of the argument
        /// arrays passed with them.
        /// </summary>
        const string S_SinifOranTr = "İnce dane %{0}, kum %{1}, çakıl %{2}";
        const string S_SinifOranEn = "Fines {0} %, sand {1} %, gravel {2} %";
        const string S_SinifKartTr = "Plastisite kartı: LL = {0}, PI = {1}; A-hattı PI = {2}, nokta {3}";
        const string S_SinifKartEn = "Plasticity chart: LL = {0}, PI = {1}; A-line PI = {2}, point {3}";
        const string S_SinifCizgisiUstundeTr = "A-hattının üstünde";
        const string S_SinifCizgisiUstunde = "above the A-line";
        const string S_SinifCizgisiAltindaTr = "A-hattının altında";
        const string S_SinifCizgisiAltinda = "below the A-line";
        const string S_SinifInceDaneliTr = "İnce dane ≥ %50 → ince daneli zemin";
        const string S_SinifInceDaneliEn = "Fines ≥ 50 % → fine-grained soil";
        const string S_SinifSiniflanamadiTr = "Sınıflandırılamadı";
        const string S_SinifSiniflanamadiEn = "Not classified";
        const string S_SinifKartEksikTr = "İnce dane ≥ %50 ancak LL ve PI verilmedi; plastisite kartı olmadan ad üretilemez. Lütfen LL ve PI değerlerini girin.";
        const string S_SinifKartEksikEn = "Fines ≥ 50 % but LL and PI are missing; no name can be given without the plasticity chart. Please enter LL and PI.";
        const string S_SinifOrganikTr = "Organik ince dane (renk veya koku) → OL/OH";
        const string S_SinifOrganik = "Organic fines (colour or odour) → OL/OH";

        /// <summary>
        /// Symbol texts are compared directly (switch cases, equality, StartsWith with "C"), so
        /// editing them changes the classification, not just the display.
        /// </summary>
        const string S_SinifTurCl = "CL";
        const string S_SinifTurCh = "CH";
        const string S_SinifTurMl = "ML";
        const string S_SinifTurMh = "MH";
        const string S_SinifTurClMl = "CL-ML";
        const string S_SinifTurOl = "OL";
        const string S_SinifTurOh = "OH";
        const string S_SinifTurC = "C";
        const string S_SinifTurM = "M";

        const string S_SinifKilTr = "kil";
        const string S_SinifKilEn = "clay";
        const string S_SinifSilt = "silt";
        const string S_SinifYagsizKilTr = "düşük plastisiteli kil";
        const string S_SinifYagsizKilEn = "lean clay";
        const string S_SinifYagliKilTr = "yüksek plastisiteli kil";
        const string S_SinifYagliKilEn = "fat clay";
        const string S_SinifElastikSiltTr = "yüksek plastisiteli silt";
        const string S_SinifElastikSiltEn = "elastic silt";
        const string S_SinifSiltliKilTr = "siltli kil";
        const string S_SinifSiltliKilEn = "silty clay";
        const string S_SinifOrganikKilTr = "organik kil";
        const string S_SinifOrganikKilEn = "organic clay";
        const string S_SinifOrganikSiltTr = "organik silt";
        const string S_SinifOrganikSiltEn = "organic silt";

        /// <summary>
        /// The trailing spaces and leading commas belong to these pieces because they are
        /// concatenated without separators.
        /// </summary>
        const string S_SinifKumluTr = "kumlu ";
        const string S_SinifKumluAd = "Sandy ";
        const string S_SinifCakilliTr = "çakıllı ";
        const string S_SinifCakilliAd = "Gravelly ";
        const string S_SinifCakilliIkincilTr = ", çakıllı";
        const string S_SinifCakilliIkincil = " with gravel";
        const string S_SinifKumluIkincilTr = ", kumlu";
        const string S_SinifKumluIkincil = " with sand";

        const string S_SinifSembolS = "S";
        const string S_SinifSembolG = "G";
        const string S_SinifCakilBaskinTr = "Çakıl > kum → çakıl (G)";
        const string S_SinifCakilBaskinEn = "Gravel > sand → gravel (G)";
        const string S_SinifKumBaskinTr = "Kum ≥ çakıl → kum (S)";
        const string S_SinifKumBaskinEn = "Sand ≥ gravel → sand (S)";
        const string S_SinifKumTr = "kum";
        const string S_SinifKumEn = "sand";
        const string S_SinifCakilTr = "çakıl";
        const string S_SinifCakilEn = "gravel";

        /// <summary>
        /// "W" and "P" serve both as symbol letters and as the grade codes DereceliAd compares
        /// against.
        /// </summary>
        const string S_SinifIyiDerece = "W";
        const string S_SinifKotuDerece = "P";
        const string S_SinifGradasyonTr = "Cu = {0} {1} {2} ({3}); Cc = {4} → {5}; {6}";
        const string S_SinifGradasyonEn = "Cu = {0} {1} {2} ({3}); Cc = {4} → {5}; {6}";
        const string S_SinifBuyukEsit = "≥";
        const string S_SinifKucuk = "<";
        const string S_SinifCcUygunTr = "1 ≤ Cc ≤ 3";
        const string S_SinifCcUygunEn = "1 ≤ Cc ≤ 3";
        const string S_SinifCcUygunDegilTr = "Cc 1–3 aralığı dışında";
        const string S_SinifCcUygunDegilEn = "Cc outside 1–3";
        const string S_SinifIyiDereceliTr = "iyi derecelenmiş";
        const string S_SinifIyiDereceliEn = "well graded";
        const string S_SinifKotuDereceliTr = "kötü derecelenmiş";
        const string S_SinifKotuDereceliEn = "poorly graded";
        const string S_SinifCuCcEksikTr = "İnce dane < %12 ancak Cu/Cc verilmedi; derecelenme (W/P) belirlenemedi.";
        const string S_SinifCuCcEksikEn = "Fines < 12 % but Cu/Cc are missing; gradation (W/P) could not be determined.";
        const string S_SinifPiEksikTr = "İnce dane > %5 ancak LL/PI verilmedi; ince dane türü (M/C) belirlenemedi. Lütfen LL ve PI değerlerini girin.";
        const string S_SinifPiEksikEn = "Fines > 5 % but LL/PI are missing; the type of fines (M/C) could not be determined. Please enter LL and PI.";
        const string S_SinifInceSembolTr = "İnce dane {0} → {1}";
        const string S_SinifInceSembolEn = "Fines {0} → {1}";
        const string S_SinifSembolCM = "C-M";
        /// <summary>
        /// Symbol building blocks concatenated in Uscs, e.g. coarse letter + "W/" + coarse letter +
        /// "P" → "SW/SP".
        /// </summary>
        const string S_SinifSembolWBolu = "W/";
        const string S_SinifSembolMBolu = "M/";
        const string S_SinifSembolCTire = "C-";
        const string S_SinifSembolTire = "-";

        const string S_SinifIyiDereceliAdTr = "iyi derecelenmiş ";
        const string S_SinifIyiDereceliAdEn = "well-graded ";
        const string S_SinifKotuDereceliAdTr = "kötü derecelenmiş ";
        const string S_SinifKotuDereceliAdEn = "poorly graded ";

        const string S_SinifSiltliKilliCakilTr = "siltli veya killi çakıl";
        const string S_SinifSiltliKilliCakilEn = "silty or clayey gravel";
        const string S_SinifSiltliKilliKumTr = "siltli veya killi kum";
        const string S_SinifSiltliKilliKumEn = "silty or clayey sand";
        const string S_SinifSiltKilliCakilTr = "siltli-killi çakıl";
        const string S_SinifSiltKilliCakilEn = "silty, clayey gravel";
        const string S_SinifSiltKilliKumTr = "siltli-killi kum";
        const string S_SinifSiltKilliKumEn = "silty, clayey sand";
        const string S_SinifKilliCakilTr = "killi çakıl";
        const string S_SinifKilliCakilEn = "clayey gravel";
        const string S_SinifKilliKumTr = "killi kum";
        const string S_SinifKilliKumEn = "clayey sand";
        const string S_SinifSiltliCakilTr = "siltli çakıl";
        const string S_SinifSiltliCakilEn = "silty gravel";
        const string S_SinifSiltliKumTr = "siltli kum";
        const string S_SinifSiltliKumEn = "silty sand";

        const string S_SinifCiftSembolTr = "İnce dane %5–12 → çift sembol";
        const string S_SinifCiftSembolEn = "Fines 5–12 % → dual symbol";
        const string S_SinifSiltVeyaKilTr = "silt veya kil";
        const string S_SinifSiltVeyaKilEn = "silt or clay";
        const string S_SinifClMlUyariTr = "İnce dane CL-ML bölgesinde; ad siltli kil olarak verildi.";
        const string S_SinifClMlUyariEn = "Fines plot in the CL-ML zone; named as silty clay.";
        const string S_SinifIleEn = " with ";
        const string S_SinifVeEn = " and ";
        const string S_SinifVeTr = " ve ";
        const string S_SinifIcerenTr = " içeren ";
        const string S_SinifIriFraksiyonTr = "İkincil iri fraksiyon ({0}) ≥ %15 → ada eklendi";
        const string S_SinifIriFraksiyonEn = "Secondary coarse fraction ({0}) ≥ 15 % → added to the name";

        const string S_SinifElek200GerekliTr = "AASHTO için No.200 elekten geçen yüzde gereklidir.";
        const string S_SinifElek200Gerekli = "Percent passing the No. 200 sieve is required for AASHTO.";
        const string S_SinifAashtoElekTr = "Geçen: No.10 %{0}, No.40 %{1}, No.200 %{2}";
        const string S_SinifAashtoElekEn = "Passing: No. 10 {0} %, No. 40 {1} %, No. 200 {2} %";
        /// <summary>
        /// Partial group text returned when No. 200 exceeds 35 % but LL or PI is missing.
        /// </summary>
        const string S_SinifSiltKilGrubu = "A-4/A-5/A-6/A-7";
        const string S_SinifLlPiEksikTr = "No.200 > %35 (silt-kil malzemesi); LL ve PI olmadan grup belirlenemez.";
        const string S_SinifLlPiEksikEn = "No. 200 > 35 % (silt-clay material); the group cannot be determined without LL and PI.";
        const string S_SinifLlPiVarsayimTr = "LL/PI verilmedi; LL = 0 ve PI = 0 varsayıldı.";
        const string S_SinifLlPiVarsayimEn = "LL/PI are missing; LL = 0 and PI = 0 were assumed.";
        const string S_SinifAashtoLlPi = "LL = {0}, PI = {1}";
        const string S_SinifNpLabel = "NP";
        const string S_SinifElekEksikTr = "No.10/No.40 verisi eksik; A-1 ve A-3 kontrol edilemedi.";
        const string S_SinifElekEksikEn = "No. 10/No. 40 data missing; A-1 and A-3 could not be checked.";

        /// <summary>
        /// Group names are compared by equality in the GI formula choice and the description
        /// switch, so each must stay distinct.
        /// </summary>
        const string S_SinifGrupA1a = "A-1-a";
        const string S_SinifGrupA1b = "A-1-b";
        const string S_SinifGrupA2_4 = "A-2-4";
        const string S_SinifGrupA2_5 = "A-2-5";
        const string S_SinifGrupA2_6 = "A-2-6";
        const string S_SinifGrupA2_7 = "A-2-7";
        const string S_SinifGrupA3 = "A-3";
        const string S_SinifGrupA4 = "A-4";
        const string S_SinifGrupA5 = "A-5";
        const string S_SinifGrupA6 = "A-6";
        const string S_SinifGrupA75 = "A-7-5";
        const string S_SinifGrupA76 = "A-7-6";

        const string S_SinifTasCakilKumTr = "taş parçaları, çakıl ve kum";
        const string S_SinifTasCakilKumEn = "stone fragments, gravel and sand";
        const string S_SinifInceKumTr = "ince kum";
        const string S_SinifInceKumEn = "fine sand";
        const string S_SinifSiltliKilliCakilKumTr = "siltli veya killi çakıl ve kum";
        const string S_SinifSiltliKilliCakilKumEn = "silty or clayey gravel and sand";
        const string S_SinifSiltliZeminTr = "siltli zeminler";
        const string S_SinifSiltliZeminEn = "silty soils";
        const string S_SinifKilliZeminTr = "killi zeminler";
        const string S_SinifKilliZeminEn = "clayey soils";
        const string S_SinifA75Kosul = "PI ≤ LL − 30 → A-7-5";
        const string S_SinifA76Kosul = "PI > LL − 30 → A-7-6";

        const string S_IsoVeriEksikTr = "0,063 (veya 0,075), 2 ve 63 mm eleklerinden geçen yüzdeler gereklidir.";
        const string S_IsoVeriEksikEn = "Percent passing 0.063 (or 0.075), 2 and 63 mm sieves is required.";
        const string S_IsoElek075Tr = "0,063 mm verisi yok; 0,075 mm elek kullanıldı.";
        const string S_IsoElek075En = "No 0.063 mm data; the 0.075 mm sieve was used.";
        const string S_IsoInceKartTr = "İnce dane %{0}: plastisite kartına göre {1}";
        const string S_IsoInceKartEn = "Fines {0} %: {1} by the plasticity chart";
        const string S_IsoKilSiltTr = "Kil %{0}, silt %{1}";
        const string S_IsoKilSiltEn = "Clay {0} %, silt {1} %";
        const string S_IsoInceBelirsizTr = "İnce dane ≥ %5 ancak LL/PI veya kil yüzdesi yok; silt kabul edildi.";
        const string S_IsoInceBelirsizEn = "Fines ≥ 5 % but no LL/PI or clay content; taken as silt.";

        /// <summary>
        /// "Cl" and "Si" also serve as the markers for the dominant fines type, with null standing
        /// for undecided.
        /// </summary>
        const string S_IsoKisaKil = "Cl";
        const string S_IsoKisaSilt = "Si";
        const string S_IsoKisaInce = "F";
        const string S_IsoInceTr = "ince dane";
        const string S_IsoInceEn = "fines";
        const string S_IsoKilliTr = "killi";
        const string S_IsoKilliEn = "clayey";
        const string S_IsoKilliKisa = "cl";
        const string S_IsoSiltliTr = "siltli";
        const string S_IsoSiltliEn = "silty";
        const string S_IsoSiltliKisa = "si";
        const string S_IsoInceDaneliTr = "ince daneli";
        const string S_IsoInceDaneliEn = "fine-grained";
        const string S_IsoInceDaneliKisa = "f";
        const string S_IsoKumluTr = "kumlu";
        const string S_IsoKumluEn = "sandy";
        const string S_IsoKumluKisa = "sa";
        const string S_IsoCakilliTr = "çakıllı";
        const string S_IsoCakilliEn = "gravelly";
        const string S_IsoCakilliKisa = "gr";
        const string S_IsoBlokluTr = "bloklu";
        const string S_IsoBlokluEn = "cobbly";
        const string S_IsoBlokluKisa = "co";
        const string S_IsoKayaTr = "iri blok";
        const string S_IsoKayaEn = "cobbles and boulders";
        const string S_IsoKayaKisa = "Co";
        const string S_IsoKumKisa = "Sa";
        const string S_IsoCakilKisa = "Gr";
        const string S_IsoInceAnaTr = "İnce dane ≥ %40 → ana fraksiyon ince dane";
        const string S_IsoInceAnaEn = "Fines ≥ 40 % → main fraction is fines";
        const string S_IsoIriAnaTr = "İnce dane < %40 → ana fraksiyon iri dane";
        const string S_IsoIriAnaEn = "Fines < 40 % → main fraction is coarse";
        /// <summary>
        /// Prefix for modifiers under 15 %; its trailing space separates it from the adjective.
        /// </summary>
        const string S_IsoAzTr = "az ";
        const string S_IsoAzEn = "slightly ";
        const string S_IsoParantezAc = "(";
        const string S_IsoParantezKapa = ")";
        const string S_IsoKayaAzTr = "Blok %{0} (< %5) ada eklenmedi";
        const string S_IsoKayaAzEn = "Cobbles {0} % (< 5 %) not added to the name";
        const string S_IsoFraksiyonTr = "Kil %{0}, silt %{1}, kum %{2}, çakıl %{3}, blok %{4}";
        const string S_IsoFraksiyonEn = "Clay {0} %, silt {1} %, sand {2} %, gravel {3} %, cobbles {4} %";
        const string S_IsoNotTr = "Ad yalnız dane dağılımından türetilmiştir; arazi tanımıyla doğrulayın.";
        const string S_IsoNotEn = "The name is derived from grading only; confirm it with the field description.";

        const string S_PlastisiteCokYuksekTr = "çok yüksek plastisiteli";
        const string S_PlastisiteCokYuksekEn = "very high plasticity";
        const string S_PlastisiteYuksekTr = "yüksek plastisiteli";
        const string S_PlastisiteYuksekEn = "high plasticity";
        const string S_PlastisiteOrtaTr = "orta plastisiteli";
        const string S_PlastisiteOrtaEn = "intermediate plasticity";
        const string S_PlastisiteDusukTr = "düşük plastisiteli";
        const string S_PlastisiteDusukEn = "low plasticity";
    }
}
