/*
 * Produces the quantity takeoff and cost of a retaining-wall alternative for a 1 m strip and, when
 * a total length L is set, for the whole wall. Hesapla is the hub: it measures the wall polygon,
 * tie-beam pieces and buttresses, gets formwork, lean concrete and rebar from RetainingDonati, and
 * stores each quantity under a string code. It then adds lap-splice weight to the total rebar and
 * turns the positive unit prices into cost rows. Gruplar and MseMetraji read Hesapla's result back
 * by those codes ("beton", "kalip", "serit" and so on), so the codes must stay the same in both
 * places.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireVio.RetainingStructures
{
    /// <summary>İstinat duvarı metraj ve maliyet hesabı.</summary>
    public static class RetainingMaliyet
    {
        /// <summary>Toplam uzunluk uyarısı metni (L girilmediğinde üretilen tek mesaj).</summary>
        public const string UzunlukYokUyarisi =
            "UYARI — Duvar toplam uzunluğu (L) girilmedi: metraj ve maliyet 1 m duvar şeridi içindir; " +
            "toplam metraj ve toplam maliyet üretilmedi.";

        /// <summary>
        /// Used for every formatted note so decimals print with a dot whatever the machine culture
        /// is.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Bindirme (manşon) sayısı: çubuk ticari boyu ile geçiş payının sağladığı etkin boydan fazla duvarlar için
        /// Ns = ⌈(L − lb) / (lt − lb)⌉ − 1 (lt = ticari boy, lb = bindirme boyu). Duvar ticari boya sığıyorsa 0 verir.
        /// </summary>
        public static int BindirmeSayisi(double duvarUzunlukM, double ticariBoyM, double lbM)
        {
            // The negated comparison also rejects NaN lengths. A commercial length not longer than
            // the lap length is rejected as well, because the divisor below would be zero or
            // negative.
            if (!(duvarUzunlukM > 0.0) || ticariBoyM <= lbM + 1e-06) return 0;
            // The wall fits within one commercial bar, so no lap is needed.
            if (duvarUzunlukM <= ticariBoyM + 1e-9) return 0;
            // This counts the bars needed. Example: L = 30, lt = 12, lb = 0.6 gives 29.4 / 11.4 =
            // 2.58, so 3 bars. The −1e-9 keeps exact multiples from rounding up: L = 23.4 gives
            // exactly 2, so 2 bars.
            int birlestirme = (int)Math.Ceiling((duvarUzunlukM - lbM) / (ticariBoyM - lbM) - 1e-9);
            // Laps are one fewer than bars, so the examples above give 2 and 1.
            return Math.Max(0, birlestirme - 1);
        }

        /// <summary>Hatıl kalıb alanı = iki yüz × hatıl yüksekliği 1 m'lik duvar şeridi için.</summary>
        public static double HatilKalibi(RetainingWallAlternative wall)
            => RetainingHatil.Parcalar(wall).Sum(p => 2.0 * Math.Max(0.0, p.AltZ - p.UstZ));

        /// <summary>
        /// Payanda betonu ve kalıbı adetten bağımsız metrajlandırılır (beton = Alan·Et / ASpacing, kalıp = üçgen çevresi
        /// iki yüz + eğik sırt − gövdeye değen şerit (gövde kalıbıyla örtüşme)).
        /// </summary>
        public static (double Beton, double Kalip) PayandaMetraji(RetainingWallAlternative wall, bool onde)
        {
            // Only reinforced-concrete walls with a buttress on the requested side (onde = front)
            // produce quantities.
            if (wall.WallType != RetainingWallType.ReinforcedConcrete
                || (onde ? !wall.HasFrontButtress : !wall.HasRearButtress))
                return (0.0, 0.0);
            var geo = RetainingGeometry.Payanda(wall, onde);
            if (geo == null) return (0.0, 0.0);
            double alan = geo.Alan;
            if (alan <= 1e-9) return (0.0, 0.0);
            // Web thickness is held to 0.15–1.0 m. Spacing is floored at 0.5 m, so the per-metre
            // division never divides by zero.
            double et = Math.Clamp(onde ? wall.FrontButtressWebThickness : wall.RearButtressWebThickness, 0.15, 1.0);
            double aksAralik = Math.Max(0.5, onde ? wall.FrontButtressSpacing : wall.RearButtressSpacing);
            double dis = geo.DisKenarBoyu;
            double gov = geo.GovdeKenari;
            // Formwork for one buttress is two side faces plus the sloped outer edge strip, minus
            // the strip that bears on the stem. Example: area 2, et 0.3, outer edge 3, stem edge 2
            // gives 4 + 0.9 − 0.6 = 4.3 m². With spacing 3 that becomes 1.43 m²/m of formwork and
            // 0.2 m³/m of concrete.
            double kalipM2 = Math.Max(0.0, 2.0 * alan + dis * et - gov * et);
            return (alan * et / aksAralik, kalipM2 / aksAralik);
        }

        /// <summary>
        /// Metrajın beş grubu: beton (beton + hatıl + payanda + grobeton), kalıp (+ hatıl + payanda), donatı,
        /// taş ve sepet adedi. Toplam istenip L girilmemişse null döner.
        /// </summary>
        public static (double Beton, double Kalip, double Donati, double Tas, double Sepet)? Gruplar(MetrajMaliyetSonucu mm, bool toplam)
        {
            // Per-metre groups are returned whether or not L exists. Only the total view needs L.
            if (toplam && mm.DuvarUzunlukM == null) return null;
            // In total mode an item with a null Toplam adds 0 instead of failing.
            double Topla(params string[] kodlar) => mm.Metraj
                .Where(k => kodlar.Contains(k.Kod)).Sum(k => toplam ? k.Toplam ?? 0 : k.MetreBasina);
            return (Topla("beton", "hatil", "payandaArka", "payandaOn", "grobeton"),
                    Topla("kalip", "hatilKalip", "payandaArkaKalip", "payandaOnKalip"),
                    Topla("donati"), Topla("tas"), Topla("sepet"));
        }

        /// <summary>
        /// Arka dolgu alanı (1 m şerit için m³): arka dolgu poligonunun alanı.
        /// </summary>
        public static double ArkaDolguAlani(RetainingWallAlternative wall)
            => Math.Max(0.0, Math.Abs(RetainingGeometry.PolygonAreaCentroid(RetainingGeometry.BackfillPolygon(wall)).Item1));

        /// <summary>MSE donatı sırasının malzemesinin 1 m duvarda kapladığı boy (m) — geosentetikte şerit boyu;
        /// diğer donatıda yatay aralıkla 1 m'ye düşen adet × boy.</summary>
        public static double MseSiraBoyuMetre(RetainingWallAlternative wall)
            => wall.MseStripLength * (wall.MseDonatiTipi == RetainingMseDonati.Geosentetik
                ? 1.0 : 1.0 / Math.Max(0.1, wall.MseStripHorizontalSpacing));

        /// <summary>
        /// MSE donatı metrajı: sıra sıra satırlar + şerit, cephe ve gövde kalemleri ile arka dolgu hacmi.
        /// Yalnız donatılı zemin duvarında üretilir.
        /// </summary>
        public static MseMetrajSonucu MseMetraji(RetainingWallAlternative wall, RetainingModuleSettings s)
        {
            // Walls of any type other than reinforced soil get null.
            if (wall.WallType != RetainingWallType.ReinforcedSoil) return null;
            // pozlarHesapla is false, so no reinforced-concrete design is attempted. The call is
            // made only to reuse the "serit", "cephe" and "govde" items.
            var mm = Hesapla(wall, s, null, false);
            double? L = mm.DuvarUzunlukM;
            var siralar = RetainingGeometry.BuildMseStrips(wall);
            double topY = RetainingGeometry.WallTopY(wall);
            double birim = MseSiraBoyuMetre(wall);
            var sira = new List<MseMetrajSirasi>();
            // Strips are walked from the end of the list, so row 1 is the last strip. The depth is
            // the wall top minus the strip's first coordinate.
            for (int i = siralar.Count - 1; i >= 0; i--)
                sira.Add(new MseMetrajSirasi(siralar.Count - i,
                    topY - siralar[i].Item1, birim, L == null ? (double?)null : birim * L.Value));
            // Backfill is reported only when the wall has backfill. The total also needs L.
            double? arka = wall.HasBackfill ? ArkaDolguAlani(wall) : (double?)null;
            return new MseMetrajSonucu(sira,
                Kalem("serit"), Kalem("cephe"), Kalem("govde"), arka, L == null || arka == null ? (double?)null : arka.Value * L.Value,
                RetainingGeometry.BuildMseFacing(wall).Count,
                wall.MseDonatiTipi == RetainingMseDonati.Geosentetik ? 0.0 : 1.0 / Math.Max(0.1, wall.MseStripHorizontalSpacing),
                L);
            // Returns null if Hesapla did not create an item with that code.
            MetrajKalemi Kalem(string kod) => mm.Metraj.FirstOrDefault(k => k.Kod == kod);
        }

        /// <summary>
        /// Metraj + maliyet üretir. Toplam uzunluk (<paramref name="wall"/>.DuvarToplamUzunlukM) girilmemişse
        /// toplam metraj ve toplam maliyet üretilmez; 1 m'lik şerit metrajı ve uyarısı verilir. Betonarme donatının
        /// toplamına duvar boyunca uzanan yatay donatıların bindirmeleri (ticari çubuk boyu, dilatasyon parçaları) eklenir.
        /// </summary>
        public static MetrajMaliyetSonucu Hesapla(RetainingWallAlternative wall, RetainingModuleSettings s,
            IReadOnlyList<RetainingDonatiPoz> pozlar = null, bool pozlarHesapla = true)
        {
            // Items are appended in creation order; that order is the order of the takeoff list.
            var kalemler = new List<MetrajKalemi>();
            var notlar = new List<string>();
            RetainingWallType type = wall.WallType;
            RetainingGeometry.EnsureGround(wall);
            // The polygon area in m² equals the volume in m³ of a 1 m strip.
            double metreAlan = Math.Abs(RetainingGeometry.PolygonAreaCentroid(wall.WallPolygon).Item1);
            void KalemEkle(string kod, string ad, string birim, double metre, bool toplamVar = true)
            {
                // A total is attached only when the length exceeds 1e-9 and the item allows it.
                // The same threshold defines L below, so a length of 0 behaves as "not entered".
                kalemler.Add(new MetrajKalemi(kod, ad, birim, metre,
                    wall.DuvarToplamUzunlukM > 1e-9 && toplamVar ? metre * wall.DuvarToplamUzunlukM : (double?)null));
            }
            double? L = wall.DuvarToplamUzunlukM > 1e-9 ? (double?)wall.DuvarToplamUzunlukM : null;

            // Donatı pozları betonarme duvarda ve donatılı beton temelli taş duvarda beklenir.
            bool rcPozBekleniyor = type == RetainingWallType.ReinforcedConcrete
                || (type == RetainingWallType.Stone && wall.HasConcreteBase && !wall.BetonTemelDonatisiz);
            // Design runs only when the caller gave no positions, a design is expected and
            // computing is allowed. A failed design or any exception leaves pozlar null, so the
            // rebar drops out of the takeoff instead of stopping it.
            if (pozlar == null && rcPozBekleniyor && pozlarHesapla)
            {
                try
                {
                    var rc = RetainingRcDetay.Hesapla(wall, s);
                    if (rc.Basarili) pozlar = RetainingDonati.Pozlar(wall, rc, s);
                }
                catch { pozlar = null; }
            }
            // Positions are passed on only for wall types that expect reinforcement.
            var g = RetainingDonati.Metraj(wall, s, rcPozBekleniyor ? pozlar : null);

            // Taş duvarın beton temel alanı.
            double betonTemelAlani = type == RetainingWallType.Stone && wall.HasConcreteBase
                ? Math.Abs(RetainingGeometry.BetonTemelBilgisi(wall).Item1) : 0.0;
            // Hatıllar beton ve kalıp kalemlerine ayrıca eklenir.
            double hatilAlani = RetainingHatil.Parcalar(wall).Sum(p => p.AlanM2);
            double hatilKalibi = HatilKalibi(wall);
            // onPay holds the rear result (onde = false) and arkaPay holds the front result. The
            // values are assigned to the correctly named rear and front fields.
            var onPay = PayandaMetraji(wall, false);
            double payandaArkaBeton = onPay.Beton, payandaArkaKalip = onPay.Kalip;
            var arkaPay = PayandaMetraji(wall, true);
            double payandaOnBeton = arkaPay.Beton, payandaOnKalip = arkaPay.Kalip;

            double govde, tas, beton;
            switch (type)
            {
                case RetainingWallType.ReinforcedConcrete:
                {
                    // The stem's base level is the lowest polygon point, raised by the shear-key
                    // depth when there is a key and by the base thickness. The stem volume is
                    // taken at that level, while concrete counts the whole polygon.
                    double govdeTabanMutlak = (wall.WallPolygon.Count > 0 ? wall.WallPolygon.Min(p => p.Y) : 0.0)
                        + (wall.HasBaseKey ? wall.BaseKeyDepth : 0.0) + wall.BaseThickness;
                    govde = RetainingTasTemel.UstAlan(wall.WallPolygon, govdeTabanMutlak);
                    beton = metreAlan;
                    tas = 0.0;
                    break;
                }
                case RetainingWallType.Stone:
                    // Taş gövde = duvar alanı − beton temel; hatıllar taş örgüden düşülür.
                    govde = Math.Max(0.0, metreAlan - betonTemelAlani);
                    beton = betonTemelAlani;
                    tas = Math.Max(0.0, govde - hatilAlani);
                    break;
                case RetainingWallType.Gabion:
                    // In a gabion the whole section is stone fill.
                    govde = metreAlan; beton = 0.0; tas = metreAlan;
                    break;
                default:
                    govde = metreAlan; beton = 0.0; tas = 0.0;
                    break;
            }

            KalemEkle("govde", "Gövde hacmi", "m³", govde);
            if (beton > 1e-9) KalemEkle("beton", "Beton hacmi", "m³", beton);
            if (hatilAlani > 1e-9) KalemEkle("hatil", "Hatıl betonu", "m³", hatilAlani);
            if (payandaArkaBeton > 1e-9) KalemEkle("payandaArka", "Payanda betonu (arka)", "m³", payandaArkaBeton);
            if (payandaOnBeton > 1e-9) KalemEkle("payandaOn", "Payanda betonu (ön)", "m³", payandaOnBeton);
            // Lean concrete is left out for gabion and reinforced-soil walls. The cost step below
            // applies the same exclusion.
            if (g.GrobetonM3 > 1e-9 && type != RetainingWallType.Gabion && type != RetainingWallType.ReinforcedSoil)
                KalemEkle("grobeton", "Grobeton hacmi", "m³", g.GrobetonM3);
            if (g.KalipM2 > 1e-9) KalemEkle("kalip", "Kalıp alanı", "m²", g.KalipM2);
            if (hatilKalibi > 1e-9) KalemEkle("hatilKalip", "Hatıl kalıbı (ön + arka yüz)", "m²", hatilKalibi);
            if (payandaArkaKalip > 1e-9) KalemEkle("payandaArkaKalip", "Payanda kalıbı (arka)", "m²", payandaArkaKalip);
            if (payandaOnKalip > 1e-9) KalemEkle("payandaOnKalip", "Payanda kalıbı (ön)", "m²", payandaOnKalip);
            if (payandaArkaBeton + payandaOnBeton > 1e-9)
                notlar.Add("Payanda betonu = üçgen alan × et / aks aralığı; kalıbı iki yan yüz + eğik sırt (gövdeye değen şerit " +
                           "gövde kalıbından düşülür). Beton ve kalıp maliyetine eklenir.");
            if (tas > 1e-9) KalemEkle("tas", type == RetainingWallType.Gabion ? "Sepet taş dolgu hacmi" : "Taş örgü hacmi", "m³", tas);

            if (type == RetainingWallType.Gabion)
                KalemEkle("sepet", "Sepet adedi", "adet",
                         wall.GabionRows.Sum(x => x.BoxCount / Math.Max(0.1, x.BoxLength)));
            if (type == RetainingWallType.ReinforcedSoil)
            {
                int siraSayisi = RetainingGeometry.BuildMseStrips(wall).Count;
                // The strip row count times one row's material length per metre.
                KalemEkle("serit", "Donatı şeridi / geosentetik toplam boyu", "m",
                         siraSayisi * MseSiraBoyuMetre(wall));
                // Facing area per metre of wall equals the wall height.
                KalemEkle("cephe", "Ön yüz (cephe) açılım alanı", "m²", Math.Max(0.0, wall.Height));
            }

            // Donatı: yalnız betonarme tasarım yapıldıysa kalem olur (tahmin çarpanı metraja girmez).
            double donatiKg = rcPozBekleniyor && pozlar != null && pozlar.Count > 0
                ? g.DonatiKg : 0.0;
            // Both values are also returned in the result.
            int epMax = 0;                           // çubuk başına en çok bindirme
            double donatiBind = 0.0;                 // toplam bindirme ağırlığı (kg)
            double? donatiToplam = null;
            // Laps are computed only when there is rebar and a total length.
            if (donatiKg > 1e-9 && L != null)
            {
                // Duvar parçası ticari çubuk boyunu aşınca yatay donatıya bindirme eklenir.
                double bindirmePayi = Math.Max(1.0, s.DonatiBindirmePayi);
                var boyNotlari = new SortedSet<string>(StringComparer.Ordinal);
                // Only positions whose direction starts with "YATAY-Y" and whose diameter is
                // positive are lapped along the wall.
                foreach (var poz in pozlar.Where(p => p.Dogrultu.StartsWith("YATAY-Y", StringComparison.Ordinal) && p.CapMm > 0))
                {
                    bool i40 = s.YatayBindirme40Fi;
                    bool konumI = RetainingDemirListesi.YatayKonumI(wall, s, poz.Eleman, poz.Yuz, poz.CapMm);
                    (double lb, string hesapAd) = RetainingDemirListesi.YatayBindirme(wall, s, poz.CapMm, konumI);
                    // Each expansion-joint piece is lapped on its own, and the results are summed.
                    // Example: pieces of 30 and 23.4 m with lt = 12 and lb = 0.6 give 2 + 1 = 3
                    // laps.
                    int ep = RetainingAno.Boylar(wall, s.DilatasyonAraligiM)
                        .Sum(a => BindirmeSayisi(a, s.DonatiTicariBoyM, lb));
                    // Positions without laps add neither weight nor a note.
                    if (ep == 0) continue;
                    // The SortedSet removes repeated lap descriptions and keeps them in ordinal
                    // order for the note.
                    boyNotlari.Add(i40 ? hesapAd : "ℓ0 = " + hesapAd.Replace(" lb", "·ℓb", StringComparison.Ordinal) + (konumI ? " (Konum I)" : ""));
                    // For these diameters only a note is added; the lap weight is still counted
                    // below.
                    if (RetainingDemirListesi.BindirmeYasak(poz.CapMm))
                        notlar.Add(string.Format(Inv, "P{0} Φ{1}: Φ > 30 mm çubuk bindirmeyle eklenemez (TS 500 Md. 9.2.5) — " +
                                   "duvar boyunca ekler MANŞONLA yapılmalı; bindirme ağırlığı yine de eklendi.", poz.Poz, poz.CapMm));
                    epMax = Math.Max(epMax, ep);
                    // Lap weight is kg per metre divided by the allowance (at least 1), times
                    // laps, times lap length. Example: 2 kg/m, allowance 1, 3 laps and lb 0.6 give
                    // 3.6 kg.
                    donatiBind += poz.KgPerM / bindirmePayi * ep * lb;
                }
                // The lap weight is a whole-wall figure, so it is added after scaling the
                // per-metre rebar by L.
                donatiToplam = donatiKg * L.Value + donatiBind;
                var bossPzl = RetainingAno.Boylar(wall, s.DilatasyonAraligiM);
                notlar.Add(string.Format(Inv,
                    "Toplam donatıya duvar boyunca uzanan yatay donatıların bindirmeleri eklendi: L = {0:0.##} m, " +
                    "dilatasyon parçaları {4}, ticari çubuk {1:0.##} m, bindirme {5}, " +
                    "çubuk başına en çok {2} bindirme, +{3:0.#} kg.",
                    L.Value, s.DonatiTicariBoyM, epMax, donatiBind,
                    string.Join(" + ", bossPzl.Select(a => a.ToString("0.##", Inv))),
                    s.YatayBindirme40Fi ? "40Φ" : (boyNotlari.Count > 0 ? string.Join(", ", boyNotlari) : "ℓ0 = 1,5·ℓb") +
                        " (TS 500 Md. 9.2.5: α1 = 1 + 0,5·r, r = %100 aynı kesitte; Konum I üst çubukta × 1,4)"));
            }
            // The rebar item is built directly rather than through KalemEkle, because its total
            // includes the laps and is not simply metre × L.
            if (donatiKg > 1e-9)
                kalemler.Add(new MetrajKalemi("donati", "Donatı ağırlığı", "kg",
                    donatiKg, donatiToplam));
            else if (rcPozBekleniyor)
                notlar.Add("Betonarme tasarım yapılmadığı için donatı miktarı metraj/maliyete girmedi (tahmin kullanılmaz).");
            // Ankraj delgisi (m) / çeliği (kg) / enjeksiyonu (m³), 1 m şerit başına.
            if (RetainingAnkraj.Etkin(wall))
            {
                // Anchor quantities are per 1 m strip and scale with L like the other items.
                var anm = RetainingAnkraj.Metraj(wall);
                KalemEkle("ankrajDelgi", "Ankraj delgisi", "m", anm.DelgiM);
                KalemEkle("ankrajCelik", "Ankraj çeliği (halat)", "kg", anm.CelikKg);
                KalemEkle("ankrajEnjeksiyon", "Ankraj enjeksiyonu", "m³", anm.EnjeksiyonM3);
            }

            // Maliyet (yalnız pozitif fiyatlı kalemler).
            var maliyet = new List<MaliyetSatiri>();
            double payandaTopBeton = payandaArkaBeton + payandaOnBeton;
            double payandaTopKalip = payandaArkaKalip + payandaOnKalip;
            bool grobetonHaric = type == RetainingWallType.Gabion || type == RetainingWallType.ReinforcedSoil;
            // Concrete cost uses the same parts as Gruplar's concrete group, again leaving out
            // lean concrete for gabion and reinforced soil. In the label, tie beams take
            // precedence over buttresses.
            MaliyetEkle(beton + hatilAlani + payandaTopBeton + (grobetonHaric ? 0.0 : g.GrobetonM3),
                     hatilAlani > 1e-9 ? "Beton (grobeton ve hatıl dahil)"
                         : payandaTopBeton > 1e-9 ? "Beton (grobeton ve payanda dahil)" : "Beton (grobeton dahil)",
                     "m³", s.FiyatBetonM3);
            // Rebar is priced per tonne, and its total quantity includes the lap weight.
            if (donatiKg > 1e-9 && s.FiyatDonatiTon > 1e-12)
            {
                double ton = donatiKg / 1000.0;
                double? kgD = L == null ? (double?)null : (donatiKg * L.Value + donatiBind) / 1000.0;
                maliyet.Add(new MaliyetSatiri("Donatı", "ton", ton, kgD, s.FiyatDonatiTon, ton * s.FiyatDonatiTon, kgD == null ? (double?)null : kgD.Value * s.FiyatDonatiTon));
            }
            MaliyetEkle(g.KalipM2 + hatilKalibi + payandaTopKalip,
                     hatilKalibi > 1e-9 ? "Kalıp (hatıl dahil)" : payandaTopKalip > 1e-9 ? "Kalıp (payanda dahil)" : "Kalıp",
                     "m²", s.FiyatKalipM2);
            MaliyetEkle(tas, type == RetainingWallType.Gabion ? "Taş (sepet dolgu)" : "Taş örgü",   "m³", s.FiyatTasM3);
            // The labour row prices the full polygon volume for every wall type.
            MaliyetEkle(metreAlan, "İmalat (duvar hacmi)", "m³", s.FiyatImalatM3);

            // The result's cost flag also requires at least one row, since a price can be positive
            // while its quantity is zero.
            bool maliyetVar = s.FiyatBetonM3 > 0 || s.FiyatDonatiTon > 0 || s.FiyatKalipM2 > 0 || s.FiyatTasM3 > 0 || s.FiyatImalatM3 > 0;
            if (!maliyetVar)
                notlar.Add("Birim fiyat girilmediği için maliyet üretilmedi (Ayarlar › Maliyet).");
            if (L == null)
                notlar.Insert(0, UzunlukYokUyarisi);
            double maliyetAdaGoreTry = maliyet.Sum(x => x.TutarMetre);
            // A row without a total adds 0. Every row has one whenever L exists.
            double? toplam = L != null ? (double?)maliyet.Sum(x => x.TutarToplam ?? 0.0) : null;
            return new MetrajMaliyetSonucu(kalemler, maliyetVar && maliyet.Count > 0, maliyet, maliyetAdaGoreTry,
                toplam, L, epMax, donatiBind,
                string.IsNullOrWhiteSpace(s.ParaBirimi) ? "TL" : s.ParaBirimi.Trim(), notlar);

            // The local function captures L and maliyet. Rows with a non-positive price or
            // quantity are skipped, so only priced, non-empty items appear.
            void MaliyetEkle(double miktarMetre, string kalem, string birim, double fiyat)
            {
                if (fiyat <= 1e-12 || miktarMetre <= 1e-12) return;
                double? miktarToplam = L == null ? (double?)null : miktarMetre * L.Value;
                maliyet.Add(new MaliyetSatiri(kalem, birim, miktarMetre, miktarToplam, fiyat,
                    miktarMetre * fiyat, miktarToplam == null ? (double?)null : miktarToplam.Value * fiyat));
            }
        }
    }
}
