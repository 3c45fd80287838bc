/*
 * Turns a soil-nail wall model and its analysis results into text and numbers: a quantity takeoff,
 * a phase plan, a PLAXIS phase script, a coefficient summary and a full report. Metraj computes
 * per-metre and whole-wall quantities from the face polyline and the nail rows, and MetrajMetni
 * formats that result. RaporOzeti builds the report from a fixed sequence of sections, calling
 * MetrajMetni, KatsayiMetni and HasirSatirlari, and summary helpers of other classes. FazPlani
 * yields phase rows that FazPlaniMetni formats, while PlaxisFazBetigi writes its own phase chain
 * from the stages. All members are static and share no state; the fixed text fragments come from
 * baa.bdm calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Renvefen.Core
{
    /// <summary>Zemin çivisi duvarının çıktıları: metraj cetveli, faz planı, PLAXIS betiği, rapor özeti.</summary>
    public static class ZeminCivisiCikti
    {
        /// <summary>
        /// Steel density in kg/m³, multiplied by bar volume to get reinforcement mass. For example,
        /// a 25 mm bar has π·25²/4e6 ≈ 4.909e-4 m², which gives about 3.85 kg per metre of bar.
        /// </summary>
        private const double CelikBirimKutlesi = 7850d;

        /// <summary>Duvar metrajı: metre tülde ve (duvar uzunluğu verilmişse) tüm duvar için kaplama, beton,
        /// çivi boyu, enjeksiyon, donatı ve plaka adetleri.</summary>
        public static ZeminCivisiMetraji Metraj(ZeminCivisiDuvari duvar)
        {
            // Totals are computed only for a length above 1e-9 m. A zero, negative or NaN length
            // leaves every Toplam field at 0 and adds the note at the end of the method.
            bool toplamVar = duvar.DuvarUzunluguM > 1e-9;       // ≤ 0 → yalnız 1 m'deki metraj
            double L = duvar.DuvarUzunluguM;

            // The slope length of the face is the sum of segment lengths along the Yuz polyline.
            // For points (0,0), (0.3,4), (0.3,8) this gives √(0.09+16) + 4 ≈ 8.011 m. With fewer
            // than two points the loop does not run, so the length, area and concrete all stay 0.
            double yuzEgikTam = 0d;       // 1 m'deki yüz uzunluğu
            for (int i = 1; i < duvar.Yuz.Count; i++)
            {
                double dx = duvar.Yuz.Points[i].X - duvar.Yuz.Points[i - 1].X;
                double dy = duvar.Yuz.Points[i].Y - duvar.Yuz.Points[i - 1].Y;
                yuzEgikTam += Math.Sqrt(dx * dx + dy * dy);
            }

            // For permanent walls the concrete thickness is the temporary plus the permanent
            // facing; otherwise it is only the temporary facing. For example, 0.10 + 0.20 = 0.30 m
            // over an 8.011 m face gives about 2.40 m³ per metre.
            double betonTalep = duvar.Kullanim == CiviKullanim.Kalici
                ? duvar.Kaplama.GeciciKalinlikM + duvar.Kaplama.KaliciKalinlikM
                : duvar.Kaplama.GeciciKalinlikM;

            // Facing area per metre run equals the face length times 1 m, so it has the same value
            // as YuzEgikUzunlukM. Plate count sums L/spacing over the rows without rounding: L =
            // 20 m with spacings 1.5 and 2 m gives 13.33 + 10 = 23.33. Rows with spacing ≤ 1e-9
            // add 0 rather than dividing by zero.
            var m = new ZeminCivisiMetraji
            {
                ToplamVar = toplamVar,
                DuvarUzunluguM = L,
                YuzEgikUzunlukM = yuzEgikTam,
                MetreTuldeKaplamaM2 = yuzEgikTam,
                MetreTuldeBetonM3 = yuzEgikTam * betonTalep,
                ToplamKaplamaM2 = toplamVar ? yuzEgikTam * L : 0,
                ToplamBetonM3 = toplamVar ? yuzEgikTam * betonTalep * L : 0,
                ToplamPlakaAdet = toplamVar ? duvar.Siralar.Sum(s => s.YatayAralikM > 1e-9 ? L / s.YatayAralikM : 0) : 0,
            };
            // Permanent walls get a note formatted with both facing thicknesses, in the order
            // temporary then permanent.
            if (duvar.Kullanim == CiviKullanim.Kalici)
                m.Notlar.Add(string.Format(baa.bdm.jX(), duvar.Kaplama.GeciciKalinlikM, duvar.Kaplama.KaliciKalinlikM));

            foreach (var s in duvar.Siralar)
            {
                // A 1.5 m horizontal spacing gives 0.667 nails per metre run. A zero spacing gives
                // 0, so every per-metre and total quantity of that row becomes 0.
                double adetTam = s.YatayAralikM > 1e-9 ? 1.0 / s.YatayAralikM : 0;   // 1 m'deki çivi adedi = 1/Aralık
                double boyTam = adetTam * s.BoyM;
                // Grout volume uses the full drill-hole cross-section π·d²/4 in m², times the nail
                // length per metre. For d = 0.1 m that is 0.00785 m², and 6 m nails at 1.5 m
                // spacing (4 m per metre) give about 0.0314 m³ per metre.
                double enjTam = Math.PI * s.DelgiCapiM * s.DelgiCapiM / 4.0;
                // The bar diameter is in millimetres, so dividing π·d²/4 by 4e6 gives the area in
                // m².
                double donAlan = Math.PI * s.DonatiCapiMm * s.DonatiCapiMm / 4e6;
                // A blank or whitespace row name is replaced by a fixed prefix followed by the row
                // number.
                var sm = new SiraMetraji
                {
                    No = s.No, Ad = string.IsNullOrWhiteSpace(s.Ad) ? $"{baa.bdm.jx()}{s.No}" : s.Ad,
                    MetreTuldeAdet = adetTam,
                    MetreTuldeCiviBoyuM = boyTam,
                    MetreTuldeEnjeksiyonM3 = boyTam * enjTam,
                    MetreTuldeDonatiKg = boyTam * donAlan * CelikBirimKutlesi,
                    ToplamAdet = toplamVar ? adetTam * L : 0,
                    ToplamCiviBoyuM = toplamVar ? boyTam * L : 0,
                    ToplamEnjeksiyonM3 = toplamVar ? boyTam * enjTam * L : 0,
                    ToplamDonatiKg = toplamVar ? boyTam * donAlan * CelikBirimKutlesi * L : 0,
                };
                // Row results keep the order of duvar.Siralar.
                m.Siralar.Add(sm);
            }
            // This note appears only when no wall length was given. The note on the next line is
            // always appended last.
            if (!toplamVar) m.Notlar.Add(Diagnostics.Pick(baa.bdm.jY(), baa.bdm.jy()));
            m.Notlar.Add(Diagnostics.Pick(baa.bdm.jZ(), baa.bdm.jz()));
            return m;
        }

        /// <summary>Çıktı A — FAZ PLANI.</summary>
        public static List<PlaxisFazSatiri> FazPlani(ZeminCivisiDuvari duvar, IReadOnlyList<ZeminCivisiKademesi> kademeler)
        {
            // The phase list always starts with phase 0 at the crest level, so it is never empty,
            // even with no stages.
            var s = new List<PlaxisFazSatiri>
            {
                new PlaxisFazSatiri { No = 0, Ad = baa.bdm.KA(), KaziKotu = duvar.TepeKotu,
                    Aktiflestirilen = baa.bdm.de(), Aciklama = baa.bdm.Ka() }
            };
            int no = 0;
            // Tracks the highest row number activated so far, so each row is listed only in the
            // first stage that introduces it. For stages with active rows [1], [1,2], [1,2,3], the
            // new rows listed are 1, then 2, then 3. A stage with nothing new gets the Kb text
            // instead.
            int izSonSira = 0;          // önceki kademelerde aktifleştirilen en büyük sıra no

            // Only nail stages produce rows. The numbering no runs consecutively among them and
            // does not use k.No.
            foreach (var k in kademeler.Where(a => a.Tur == KademeTuru.Civi))
            {
                no++;
                var aktifler = k.AktifSiralar.Where(a => a > izSonSira).ToList();
                // Takes the maximum over all active rows and never lowers the tracker. The count
                // guard avoids calling Max on an empty list, which would throw.
                if (k.AktifSiralar.Count > 0) izSonSira = Math.Max(izSonSira, k.AktifSiralar.Max());
                string asiList = aktifler.Count > 0 ? string.Join(baa.bdm.L(), aktifler) : baa.bdm.de();
                s.Add(new PlaxisFazSatiri { No = no, Ad = $"{baa.bdm.KB()}{no}", KaziKotu = k.KaziKotu,
                    Aktiflestirilen = aktifler.Count > 0 ? string.Format(baa.bdm.KC(), asiList) : baa.bdm.Kb(),
                    Aciklama = baa.bdm.Kc() });
            }
            // The closing row is numbered s.Count, one past the last row, and is placed at the
            // base level. With two nail stages the numbers run 0, 1, 2, 3.
            s.Add(new PlaxisFazSatiri { No = s.Count, Ad = baa.bdm.KD(), KaziKotu = duvar.TabanKotu,
                Aktiflestirilen = baa.bdm.de(), Aciklama = baa.bdm.Kd() });
            return s;
        }

        /// <summary>Faz planının okunacak metni.</summary>
        public static List<string> FazPlaniMetni(ZeminCivisiDuvari duvar, IReadOnlyList<ZeminCivisiKademesi> kademeler)
        {
            var s = new List<string>();
            // The heading line depends on whether the contract is the existing-building kind.
            s.Add(duvar.Sozlesme == KademeSozlesmesi.MevcutBina ? baa.bdm.Ke() : baa.bdm.KE());
            s.Add(baa.bdm.KF());
            s.Add(baa.bdm.bj());
            s.Add(baa.bdm.Kf());
            // One formatted line for each FazPlani row, so the numbering and activation texts
            // match the phase plan exactly.
            foreach (var f in FazPlani(duvar, kademeler))
                s.Add(string.Format(baa.bdm.KG(), f.No, f.Ad, f.KaziKotu, f.Aktiflestirilen));
            s.Add(baa.bdm.bj());
            s.Add(baa.bdm.Kg());
            s.Add(baa.bdm.KH());
            s.Add(baa.bdm.Kh());
            s.Add(baa.bdm.bj());
            s.Add(baa.bdm.KI());
            s.Add(baa.bdm.Ki());
            s.Add(baa.bdm.KJ());
            // These extra lines appear only when either facing modulus is zero or negative, the
            // same condition under which PlaxisFazBetigi writes its fallback lines.
            if (duvar.Kaplama.TazeEMpa <= 0 || duvar.Kaplama.SertlesmisEMpa <= 0)
            {
                s.Add(baa.bdm.bj());
                s.Add(baa.bdm.Kj());
                s.Add(baa.bdm.KK());
            }
            return s;
        }

        /// <summary>Kademelere göre PLAXIS faz betiği.</summary>
        public static string PlaxisFazBetigi(ZeminCivisiDuvari duvar, IReadOnlyList<ZeminCivisiKademesi> kademeler)
        {
            var b = new StringBuilder();
            b.AppendLine(baa.bdm.Kk());
            b.AppendLine(baa.bdm.KL());
            b.AppendLine(baa.bdm.Kl() + ((duvar.Sozlesme == KademeSozlesmesi.MevcutBina)
                ? baa.bdm.Km() : baa.bdm.KM()));
            b.AppendLine(baa.bdm.KN());
            b.AppendLine(baa.bdm.Kn());
            b.AppendLine(baa.bdm.KO());
            b.AppendLine(baa.bdm.Ko());
            b.AppendLine(baa.bdm.KN());
            b.AppendLine(baa.bdm.KP());
            b.AppendLine(baa.bdm.Kp());
            b.AppendLine(baa.bdm.Kk());
            b.AppendLine();
            b.AppendLine(baa.bdm.KQ());
            b.AppendLine(baa.bdm.GU());
            b.AppendLine(baa.bdm.Gu());
            b.AppendLine();

            // The chain starts from the same name that FazPlani gives phase 0. Each later phase is
            // named with the KB prefix plus k.No, and every stage kind is written, not just nail
            // stages.
            string prev = baa.bdm.KA();
            int last = 0;
            foreach (var k in kademeler)
            {
                string now = $"{baa.bdm.KB()}{k.No}";
                // Test stages get a suffix appended to their label. The combined label is used in
                // both the heading and the identifier line below.
                string faz = k.Tur == KademeTuru.Deney ? k.Etiket + baa.bdm.Kq() : k.Etiket;
                b.AppendLine($"{baa.bdm.KR()}{k.No}{baa.bdm.eZ()}{faz}{baa.bdm.Kr()}");
                b.AppendLine($"{baa.bdm.KS()}{prev}");
                b.AppendLine($"{baa.bdm.Ks()}{now}");
                b.AppendLine($"{baa.bdm.ea()}{now}{baa.bdm.KT()}{faz}{baa.bdm.ca()}");
                b.AppendLine($"{baa.bdm.ea()}{now}{baa.bdm.Kt()}");
                // This extra line is written only for the stage whose number is 1.
                if (k.No == 1) b.AppendLine($"{baa.bdm.ea()}{now}{baa.bdm.KU()}");
                b.AppendLine($"{baa.bdm.Ku()}{k.KaziKotu.ToString(baa.bdm.al())}{baa.bdm.KV()}");
                b.AppendLine($"{baa.bdm.Kv()}{now}");
                b.AppendLine(baa.bdm.KW());
                b.AppendLine(baa.bdm.Kw());
                if (k.Tur == KademeTuru.Civi)
                {
                    // Uses the last entry of AktifSiralar, which is not necessarily the largest,
                    // or 0 when the list is empty.
                    int izci = k.AktifSiralar.Count > 0 ? k.AktifSiralar[^1] : 0;
                    b.AppendLine($"{baa.bdm.KX()}{izci}{baa.bdm.Kx()}");
                    b.AppendLine($"{baa.bdm.KY()}{izci}{baa.bdm.dj()}{now}");
                    b.AppendLine($"{baa.bdm.Ky()}{k.No}{baa.bdm.dj()}{now}");
                }
                else
                {
                    // Non-nail stages write the unsupported height instead of the nail activation
                    // lines.
                    b.AppendLine(baa.bdm.KZ());
                    b.AppendLine($"{baa.bdm.Kz()}{k.DesteksizYukseklikM.ToString(baa.bdm.al())}{baa.bdm.EM()}");
                }
                b.AppendLine();
                // Carrying the current name forward makes each phase start from the one before it.
                prev = now;
                last = k.No;
            }
            // The closing phase takes the number after the last stage's k.No, and is chained from
            // the last written phase. With no stages, last stays 0, so it is numbered 1 and
            // chained from the initial phase name.
            string bos = $"{baa.bdm.KB()}{last + 1}";
            b.AppendLine(baa.bdm.kA());
            b.AppendLine($"{baa.bdm.KS()}{prev}");
            b.AppendLine($"{baa.bdm.Ks()}{bos}");
            b.AppendLine($"{baa.bdm.ea()}{bos}{baa.bdm.ka()}");
            b.AppendLine($"{baa.bdm.ea()}{bos}{baa.bdm.kB()}");
            b.AppendLine();

            b.AppendLine(baa.bdm.Kk());
            b.AppendLine(baa.bdm.kb());
            b.AppendLine(baa.bdm.kC());
            b.AppendLine(baa.bdm.kc());
            // Both moduli are written only when both are positive. Otherwise two fixed lines take
            // their place.
            if (duvar.Kaplama.TazeEMpa > 0 && duvar.Kaplama.SertlesmisEMpa > 0)
            {
                b.AppendLine($"{baa.bdm.kD()}{duvar.Kaplama.TazeEMpa.ToString(baa.bdm.BA())}{baa.bdm.kd()}");
                b.AppendLine($"{baa.bdm.kE()}{duvar.Kaplama.SertlesmisEMpa.ToString(baa.bdm.BA())}{baa.bdm.kd()}");
            }
            else
            {
                b.AppendLine(baa.bdm.ke());
                b.AppendLine(baa.bdm.kF());
            }
            b.AppendLine(baa.bdm.Kk());
            return b.ToString();
        }

        /// <summary>Betiği satırlarına ayırır, satır sonlarındaki boşlukları kırpar; boş satırları ve
        /// belirli bir önekle başlayan satırları atar.</summary>
        public static string YorumsuzBetik(string betik) => string.Join(Environment.NewLine,
            (betik ?? string.Empty).Replace(baa.bdm.aY(), baa.bdm.ay()).Split('\n')
            .Select(a => a.TrimEnd()).Where(a => a.Length > 0 && !a.TrimStart().StartsWith(baa.bdm.KN(), StringComparison.Ordinal)));

        /// <summary>Çıktı B — METRAJ CETVELİ.</summary>
        public static List<string> MetrajMetni(ZeminCivisiMetraji m)
        {
            // The first line shows the wall length only when totals exist. The column header gets
            // the total columns appended under the same condition.
            var s = new List<string> {
                m.ToplamVar ? string.Format(baa.bdm.kG(), m.DuvarUzunluguM) : baa.bdm.kf(),
                baa.bdm.bj(),
                Diagnostics.Pick(baa.bdm.kg(), baa.bdm.kH()) + (m.ToplamVar ? Diagnostics.Pick(baa.bdm.kh(), baa.bdm.kI()) : string.Empty)
            };
            foreach (var r in m.Siralar)
            {
                // Every row line carries the per-metre columns. The total columns are appended
                // only when ToplamVar is set.
                string l = string.Format(baa.bdm.ki(), r.No, r.MetreTuldeAdet, r.MetreTuldeCiviBoyuM, r.MetreTuldeEnjeksiyonM3, r.MetreTuldeDonatiKg);
                if (m.ToplamVar) l += string.Format(baa.bdm.kJ(), r.ToplamAdet, r.ToplamCiviBoyuM, r.ToplamDonatiKg);
                s.Add(l);
            }
            s.Add(baa.bdm.bj());
            s.Add(string.Format(baa.bdm.kj(), m.YuzEgikUzunlukM));
            s.Add(string.Format(baa.bdm.kK(), m.MetreTuldeKaplamaM2));
            s.Add(string.Format(baa.bdm.kk(), m.MetreTuldeBetonM3));
            // The whole-wall block is written only with totals. The per-metre face, area and
            // concrete lines above are always written.
            if (m.ToplamVar)
            {
                s.Add(string.Format(baa.bdm.kL(), m.ToplamKaplamaM2));
                s.Add(string.Format(baa.bdm.kl(), m.ToplamBetonM3));
                s.Add(string.Format(baa.bdm.kM(), m.ToplamCiviBoyuM));
                s.Add(string.Format(baa.bdm.km(), m.ToplamEnjeksiyonM3));
                s.Add(string.Format(baa.bdm.kN(), m.ToplamDonatiKg));
                s.Add(string.Format(baa.bdm.kn(), m.ToplamPlakaAdet));
            }
            // Notes come last, each with the same prefix used for notes elsewhere in the report.
            s.AddRange(m.Notlar.Select(a => baa.bdm.LO() + a));
            return s;
        }

        /// <summary>
        /// Lists one strength-chain line per soil layer, or per nail row when no layer frictions
        /// are defined, followed by general factor lines. If taban is given, it supplies the
        /// soil-resistance note in place of the ZeminDirenci choice.
        /// </summary>
        public static List<string> KatsayiMetni(ZeminCivisiDuvari duvar, SlopeModel taban = null)
        {
            var k = duvar.Katsayilar;
            var s = new List<string>
            {
                Diagnostics.Pick(baa.bdm.kO(), baa.bdm.ko()),
                new string('-', 70)
            };
            bool ozelKaynak = false;
            // Layer entries take precedence. When any exist, the nail rows are not listed at all.
            if (duvar.TabakaSurtunmeleri.Count > 0)
            {
                foreach (var tabaka in duvar.TabakaSurtunmeleri)
                {
                    // Each line shows the chain text when it is valid, or its error otherwise. A
                    // blank layer name falls back to the layer index, written in the invariant
                    // culture.
                    var zincir = k.Zincir(tabaka.Kaynak, tabaka.DeneyKsi, tabaka.DeneyZemini);
                    // The flag becomes true once any entry uses the Deney or EfektifGerilme
                    // source, and stays true. It adds a single note after the loop.
                    ozelKaynak = ozelKaynak || tabaka.Kaynak is QsKaynagi.Deney or QsKaynagi.EfektifGerilme;
                    s.Add(string.Format(baa.bdm.kP(),
                        string.IsNullOrWhiteSpace(tabaka.Ad) ? tabaka.TabakaIndeksi.ToString(CultureInfo.InvariantCulture) : tabaka.Ad,
                        tabaka.TauBuKpa, KaynakAdi(tabaka.Kaynak), zincir.Gecerli ? zincir.Metin : zincir.Hata));
                }
            }
            else foreach (var sira in duvar.Siralar)
            {
                var zincir = sira.Zincir(k);
                ozelKaynak = ozelKaynak || sira.Kaynak is QsKaynagi.Deney or QsKaynagi.EfektifGerilme;
                s.Add(string.Format(Diagnostics.Pick(baa.bdm.kp(), baa.bdm.kQ()), sira.No, sira.TauBuKpa, KaynakAdi(sira.Kaynak), zincir.Gecerli ? zincir.Metin : zincir.Hata));
            }
            if (ozelKaynak)
                s.Add(Diagnostics.Pick(baa.bdm.kq(), baa.bdm.kR()));
            // Crushing factors are listed only when EzmeEtkin is set.
            if (k.EzmeEtkin)
                s.Add(string.Format(Diagnostics.Pick(baa.bdm.kr(), baa.bdm.kS()), k.GammaK, k.GammaTb));
            // The influence factor is shown for both arguments, false and true, side by side.
            s.Add(string.Format(Diagnostics.Pick(baa.bdm.ks(), baa.bdm.kT()), k.GammaSEtkin, k.EtkiKatsayisi(false), k.EtkiKatsayisi(true)));
            s.Add(string.Format(Diagnostics.Pick(baa.bdm.kt(), baa.bdm.kU()), k.GammaSd, k.AnormalRisk
                ? Diagnostics.Pick(baa.bdm.ku(), baa.bdm.kV()) : string.Empty));
            // With a base model, the note comes from ZeminCivisiKosum.KatsayiNotu. Without one,
            // the note text depends on whether the Tablo316 option is selected.
            if (taban != null)
                s.Add(baa.bdm.FE() + ZeminCivisiKosum.KatsayiNotu(taban, duvar));
            else s.Add(duvar.ZeminDirenci == ZeminDirenciKatsayisi.Tablo316
                ? Diagnostics.Pick(baa.bdm.kw(), baa.bdm.kX()) : Diagnostics.Pick(baa.bdm.kv(), baa.bdm.kW()));
            // Any TmaksKaynagi value other than Cozucu or PlaxisAktarim falls to the La/LB pair,
            // the same texts KaynakAdi uses for Elle.
            s.Add(string.Format(Diagnostics.Pick(baa.bdm.kx(), baa.bdm.kY()),
                duvar.TmaksKaynagi switch { TmaksKaynagi.Cozucu => Diagnostics.Pick(baa.bdm.ky(), baa.bdm.kZ()), TmaksKaynagi.PlaxisAktarim => Diagnostics.Pick(baa.bdm.kz(), baa.bdm.LA()), _ => Diagnostics.Pick(baa.bdm.La(), baa.bdm.LB()) }));
            return s;
        }

        /// <summary>
        /// Unlisted enum values fall to the default Lf/LG pair instead of throwing.
        /// </summary>
        public static string KaynakAdi(QsKaynagi k) => k switch
        {
            QsKaynagi.Kutuphane => Diagnostics.Pick(baa.bdm.Lb(), baa.bdm.LC()),
            QsKaynagi.Elle => Diagnostics.Pick(baa.bdm.La(), baa.bdm.LB()),
            QsKaynagi.Deney => Diagnostics.Pick(baa.bdm.Lc(), baa.bdm.LD()),
            QsKaynagi.EfektifGerilme => Diagnostics.Pick(baa.bdm.Ld(), baa.bdm.LE()),
            QsKaynagi.ToplamGerilme => Diagnostics.Pick(baa.bdm.Le(), baa.bdm.LF()),
            _ => Diagnostics.Pick(baa.bdm.Lf(), baa.bdm.LG()),
        };

        /// <summary>Kaplama hasır kararının okunan ölçüleri ve sonucu.</summary>
        internal static void HasirSatirlari(StringBuilder b, KaplamaSonucu e)
        {
            // Writes nothing when the facing result has no mesh evaluation.
            HasirDegerlendirme h = e.Hasir;
            if (h == null) return;
            HasirTipi t = h.Okuma.Hasir;
            // With no mesh type, the line shows the empty-reading text if Okuma.Bos is set, or
            // else the error text followed by Okuma.Hata. With a mesh type, it shows the mesh
            // name, plus the diameter text in brackets when that text is non-empty.
            b.AppendLine(Diagnostics.Pick(baa.bdm.Lg(), baa.bdm.LH()) + (t == null
                ? (h.Okuma.Bos ? Diagnostics.Pick(baa.bdm.LJ(), baa.bdm.Lj()) : Diagnostics.Pick(baa.bdm.LI(), baa.bdm.Li()) + h.Okuma.Hata)
                : t.Ad + (t.CapMetni().Length > 0 ? baa.bdm.Lh() + t.CapMetni() + baa.bdm.DE() : string.Empty)));
            // A missing mesh gives NaN for the provided area, which SayiMetni writes as the
            // placeholder text.
            b.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.LK(), baa.bdm.Lk()), SayiMetni(t?.AsDuseyMm2PerM ?? double.NaN), SayiMetni(h.GerekliDuseyMm2PerM), HukumMetni(h.DuseyYeterli)));
            b.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.LL(), baa.bdm.Ll()), SayiMetni(t?.AsYatayMm2PerM ?? double.NaN), SayiMetni(h.GerekliYatayMm2PerM), HukumMetni(h.YatayYeterli)));
            b.AppendLine(Diagnostics.Pick(baa.bdm.LM(), baa.bdm.Lm()) + (h.Oneri != null ? h.Oneri.Ad + Diagnostics.Pick(baa.bdm.LN(), baa.bdm.Ln()) : h.OneriNotu));
            // With no mesh type, BoyunaDusey defaults to true for the acceptance text.
            b.AppendLine(baa.bdm.LO() + HasirKatalogu.KabulMetni(t?.BoyunaDusey ?? true));
        }

        /// <summary>
        /// Writes the report sections in a fixed order: header, analysis summary, governing row
        /// table, facing, final facing, base sliding, displacement, coefficients, demand, tests and
        /// quantities. Each section whose optional argument is null is skipped.
        /// </summary>
        public static string RaporOzeti(ZeminCivisiDuvari duvar, ZeminCivisiKosumSonucu kosum, KaplamaSonucu kaplama, ZeminCivisiMetraji metraj, TabandaKaymaSonucu tabandaKayma = null, DeneyProgrami deney = null, double? hesaplananYatayDeplasmanM = null, ZeminCivisiTalepSonucu talep = null, NihaiKaplamaSonucu nihaiKaplama = null, SlopeModel taban = null)
        {
            var s = new StringBuilder();
            s.AppendLine(baa.bdm.Lo());
            s.AppendLine(new string('=', 70));
            s.AppendLine(string.Format(baa.bdm.LP(), duvar.Ad));
            s.AppendLine(string.Format(baa.bdm.Lp(), duvar.Kullanim == CiviKullanim.Kalici ? Diagnostics.Pick(baa.bdm.LR(), baa.bdm.Lr()) : Diagnostics.Pick(baa.bdm.LQ(), baa.bdm.Lq())));
            s.AppendLine(string.Format(baa.bdm.LV(), duvar.Koruma switch { KorozyonKorumasi.FedaKalinligi => Diagnostics.Pick(baa.bdm.LS(), baa.bdm.Ls()), KorozyonKorumasi.CiftKoruma => Diagnostics.Pick(baa.bdm.LT(), baa.bdm.Lt()), _ => Diagnostics.Pick(baa.bdm.LU(), baa.bdm.Lu()) }));
            s.AppendLine(string.Format(baa.bdm.Lv(), duvar.DerinlikM, duvar.KademeKotlari.Count, duvar.Siralar.Count));
            s.AppendLine(Diagnostics.Pick(baa.bdm.LW(), baa.bdm.Lw()) +
                         (duvar.Sozlesme == KademeSozlesmesi.MevcutBina ? Diagnostics.Pick(baa.bdm.LY(), baa.bdm.Ly())
                          : Diagnostics.Pick(baa.bdm.LX(), baa.bdm.Lx())));
            // The solver name is found by mapping the wall's Yontem through SolverChoiceMap, then
            // GleSolver.NameOf.
            s.AppendLine(string.Format(Ceviri.C(baa.bdm.LZ()), GleSolver.NameOf(SolverChoiceMap.ToMethod(duvar.Yontem))));
            // Manual mode shows the given crack depth. The water-filled suffix is added only when
            // the mode is not YoneticiTespiti and CekmeCatlagiSuDolu is set.
            s.AppendLine(string.Format(Ceviri.C(baa.bdm.Lz()), duvar.CekmeCatlagi switch
                {
                    CekmeCatlagiKipi.Elle => string.Format(Ceviri.C(baa.bdm.la()), duvar.CekmeCatlagiDerinligiM),
                    CekmeCatlagiKipi.GelisenDayanim => Ceviri.C(baa.bdm.lA()),
                    _ => Ceviri.C(baa.bdm.Lf()),
                },
                duvar.CekmeCatlagi != CekmeCatlagiKipi.YoneticiTespiti && duvar.CekmeCatlagiSuDolu ? Ceviri.C(baa.bdm.lB()) : string.Empty));
            s.AppendLine();
            s.AppendLine(baa.bdm.lb());
            s.AppendLine(new string('-', 70));
            // kosum is dereferenced on the next line with no null check, so it has to be non-null.
            foreach (var r in ZeminCivisiKosum.Ozet(kosum)) s.AppendLine(r);
            if (kosum.Belirleyen != null && kosum.Belirleyen.SiraSonuclari.Count > 0)
            {
                s.AppendLine();
                s.AppendLine(baa.bdm.lC());
                s.AppendLine(new string('-', 70));
                // The stripping, steel and influence factors are read from the first row result
                // only.
                var ilk = kosum.Belirleyen.SiraSonuclari[0];
                s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lc(), baa.bdm.lD()), ilk.GammaSiyrilma, ilk.GammaCelik, ilk.EtkiKatsayisi));
                s.AppendLine(baa.bdm.ld());
                foreach (var sira in kosum.Belirleyen.SiraSonuclari)
                {
                    string kdyyHukmu = sira.KdyyHukumMetni;
                    s.AppendLine(string.Format(baa.bdm.lE(), sira.No, sira.BaslikKotu, sira.EtkinBoyM, sira.SiyrilmaTasarimKn, sira.CelikTasarimKn, sira.TasarimKuvvetiKn, ZeminCivisiTahkik.BelirleyenAdi(sira.Belirleyen), kdyyHukmu));
                }
            }
            if (kaplama != null)
            {
                s.AppendLine();
                s.AppendLine(baa.bdm.le());
                s.AppendLine(new string('-', 70));
                // The permanent-wall line is written before the validity check, so it appears even
                // for an invalid facing.
                if (duvar.Kullanim == CiviKullanim.Kalici) s.AppendLine(Diagnostics.Pick(baa.bdm.lF(), baa.bdm.lf()));
                // An invalid facing prints only its reason, but its notes are still written below.
                if (!kaplama.Gecerli) s.AppendLine(baa.bdm.lG() + kaplama.Gecersizlik);
                else
                {
                    s.AppendLine(string.Format(baa.bdm.lg(), kaplama.BaslikKuvvetiKn));
                    s.AppendLine(string.Format(baa.bdm.lH(), kaplama.KaplamaBasinciKpa));
                    // The moment line appears only for a positive total moment, and the required
                    // steel only when it is not NaN.
                    if (kaplama.ToplamMomentKnm > 0) s.AppendLine(string.Format(baa.bdm.lh(), kaplama.ToplamMomentKnm, kaplama.KolonSeridiMomentiKnm));
                    if (!double.IsNaN(kaplama.GerekliAsMm2PerM)) s.AppendLine(string.Format(baa.bdm.lI(), kaplama.GerekliAsMm2PerM));
                    HasirSatirlari(s, kaplama);
                    s.AppendLine(string.Format(baa.bdm.li(), kaplama.DuseyEgilmeOrani));
                    s.AppendLine(string.Format(baa.bdm.lJ(), kaplama.YatayEgilmeOrani));
                    s.AppendLine(string.Format(baa.bdm.lj(), kaplama.ZimbalamaYukuKn));
                    s.AppendLine(string.Format(baa.bdm.lK(), kaplama.ZimbalamaOrani));
                    s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lk(), baa.bdm.lL()), kaplama.TasinabilirBaslikKuvvetiKn, kaplama.TasimayiSinirlayan));
                    s.AppendLine(string.Format(baa.bdm.ll(), kaplama.Yeterli ? baa.bdm.lm() : baa.bdm.lM()));
                }
                foreach (var a in kaplama.Notlar) s.AppendLine(baa.bdm.LO() + a);
            }
            if (nihaiKaplama != null)
            {
                s.AppendLine();
                s.AppendLine(Diagnostics.Pick(baa.bdm.lN(), baa.bdm.ln()));
                s.AppendLine(new string('-', 70));
                // An invalid final facing prints its reason. The mesh lines still follow if its
                // bending part is valid.
                if (!nihaiKaplama.Gecerli)
                {
                    s.AppendLine(Diagnostics.Pick(baa.bdm.lG(), baa.bdm.lO()) + nihaiKaplama.Gecersizlik);
                    if (nihaiKaplama.Egilme is { Gecerli: true } egK) HasirSatirlari(s, egK);
                }
                else
                {
                    var egK = nihaiKaplama.Egilme;
                    if (egK != null && egK.Gecerli)
                    {
                        s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lo(), baa.bdm.lP()), egK.DuseyEgilmeOrani, egK.YatayEgilmeOrani));
                        if (!double.IsNaN(egK.GerekliAsMm2PerM)) s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lp(), baa.bdm.lQ()), egK.GerekliAsMm2PerM));
                        HasirSatirlari(s, egK);
                    }
                    s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lq(), baa.bdm.lR()), nihaiKaplama.ZimbalamaOrani, nihaiKaplama.ZimbalamaKapasitesiKn));
                    s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lr(), baa.bdm.lS()), nihaiKaplama.SaplamaOrani, nihaiKaplama.RfhTasarimKn));
                    s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.ls(), baa.bdm.lT()), nihaiKaplama.Yeterli ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt())));
                }
                foreach (var a in nihaiKaplama.Notlar) s.AppendLine(baa.bdm.LO() + a);
            }
            if (tabandaKayma != null)
            {
                s.AppendLine();
                s.AppendLine(baa.bdm.lu());
                s.AppendLine(new string('-', 70));
                // An invalid sliding result prints its reason in place of the moment and safety
                // line.
                if (!tabandaKayma.Gecerli) s.AppendLine(baa.bdm.lG() + tabandaKayma.Gecersizlik);
                else s.AppendLine(string.Format(Diagnostics.Pick(baa.bdm.lV(), baa.bdm.lv()), tabandaKayma.DeviriciKnM, tabandaKayma.DirencKnM, tabandaKayma.GuvenlikSayisi, tabandaKayma.GerekliGuvenlik, tabandaKayma.Yeterli ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt())));
                foreach (var a in tabandaKayma.Notlar) s.AppendLine(baa.bdm.LO() + a);
            }
            s.AppendLine();
            s.AppendLine(baa.bdm.lW());
            s.AppendLine(new string('-', 70));
            // Only the third item of the returned tuple is written. A null calculated displacement
            // is passed through unchanged.
            var deplKriterleri = ZeminCivisiTahkik.DeplasmanKriteri(duvar.DerinlikM, hesaplananYatayDeplasmanM);
            s.AppendLine(baa.bdm.FE() + deplKriterleri.Item3);
            s.AppendLine();
            // The coefficient section is always written, with taban passed on.
            foreach (var a in KatsayiMetni(duvar, taban)) s.AppendLine(a);
            if (talep != null)
            {
                s.AppendLine();
                s.AppendLine(Diagnostics.Pick(baa.bdm.lw(), baa.bdm.lX()));
                s.AppendLine(new string('-', 70));
                foreach (var a in ZeminCivisiTalep.Metin(talep)) s.AppendLine(a);
            }
            if (deney != null)
            {
                s.AppendLine();
                s.AppendLine(baa.bdm.lx());
                s.AppendLine(new string('-', 70));
                // Each test line gets the same indent prefix used for the displacement line.
                foreach (var a in ZeminCivisiDisTahkik.DeneyMetni(deney)) s.AppendLine(baa.bdm.FE() + a);
            }
            if (metraj != null)
            {
                s.AppendLine();
                s.AppendLine(Diagnostics.Pick(baa.bdm.lY(), baa.bdm.ly()));
                s.AppendLine(new string('-', 70));
                foreach (var a in MetrajMetni(metraj)) s.AppendLine(a);
            }
            return s.ToString();
        }

        /// <summary>
        /// NaN or infinite values give the same placeholder used elsewhere for empty values. Finite
        /// values are formatted with the BA() format in the invariant culture.
        /// </summary>
        internal static string SayiMetni(double b) => double.IsFinite(b) ? b.ToString(baa.bdm.BA(), CultureInfo.InvariantCulture) : baa.bdm.de();
        /// <summary>
        /// A null verdict gives the placeholder. Otherwise it uses the same pass/fail text pairs as
        /// the other verdict lines in the report.
        /// </summary>
        internal static string HukumMetni(bool? b) => b.HasValue ? (b.Value ? Diagnostics.Pick(baa.bdm.lm(), baa.bdm.lU()) : Diagnostics.Pick(baa.bdm.lM(), baa.bdm.lt())) : baa.bdm.de();
    }
}
