/*
 * Reviews a retaining wall alternative's inputs before analysis and returns findings without
 * changing the wall. Denetle checks soil, water, loads, geometry, seismic, reinforced soil,
 * backfill, embedment and settlement in a fixed order, adding each RetainingBulgu through three
 * local helpers. For a Stone wall with the StoneKgm template, it also merges the chart findings
 * from KgmBulgulari under the Geometri field. Ozet reduces a finding list to a one-line summary by
 * counting errors and warnings. OrtakBulgu packs the same list into a shared BekciBulgusu table
 * whose level is the worst mapped level and whose message is Ozet's text.
 */
using System.Globalization;
using QuadeLin.Ortak;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures
{
    /// <summary>Duvar kütüphanesi • Girdi denetimi.
    ///
    /// <para>Modül sonucu üretmeden ÖNCE girdide mantık hatası var mı diye bakar:
    /// φ = 0, c′ = 0 ve cu = 0 olan bir tabaka, doygun birim ağırlığın doğal ağırlıktan
    /// küçük olması, taban eğiminin elverişsiz yönde girilmesi, KGM abak sınırlarının aşılması.</para>
    ///
    /// <para>Hiçbir şey değiştirilmez. Bulgular üç düzeyde:
    /// <list type="bullet">
    /// <item><description><b>Hata</b>: girdiyle sonuç anlamsız (dayanımsız tabaka, doygun birim ağırlık
    ///   doğal ağırlıktan küçük, negatif su altı efektif ağırlık).</description></item>
    /// <item><description><b>Uyarı</b>: hesap yapılır ama sonuç güvenilmez
    ///   (45°'ye kırpılan φ, çok dar taban, abak kapsamı dışında okunan K).</description></item>
    /// <item><description><b>Bilgi</b>: kullanıcının bilmesi gereken kabuller
    ///   (tekil yükün etki uzunluğuna yayılması, yalnız statik çözüm).</description></item>
    /// </list></para>
    /// </summary>
    public static class RetainingGirdiDenetim
    {
        /// <summary>
        /// Gives the Turkish display name of a load type, which the width warning in Denetle uses.
        /// The default arm covers Point and any other enum value, so anything not listed reads as
        /// "Tekil".
        /// </summary>
        public static string YukTipAdi(RetainingLoadType tip) => tip switch
        {
            RetainingLoadType.Infinite => "Sonsuz yayılı",
            RetainingLoadType.Strip => "Şerit",
            RetainingLoadType.Line => "Çizgisel",
            _ => "Tekil"
        };

        /// <summary>KGM baraj rehberi Şekil 4.15/4.18/4.19 abak bulguları: abak kapsamının
        /// aşılması (h ve H sınırları), gömülme asgarisi ve hesap kabulleri.</summary>
        public static List<(RetainingBulguDuzeyi Duzey, string Mesaj)> KgmBulgulari(RetainingWallAlternative wall)
        {
            // Formats a number with up to two decimals in the current culture, so 4.0 prints as
            // "4" and 3.25 prints as "3,25" under a Turkish culture. Only the KGM messages use it;
            // Denetle formats its own numbers.
            string S(double v) => v.ToString("0.##", CultureInfo.CurrentCulture);
            var b = new List<(RetainingBulguDuzeyi, string)>();
            var abak = wall.KgmAbak;
            // Every limit below is compared against this chart height h, not against wall.Height.
            double h = RetainingGeometry.KgmTabloH(wall);
            // The dry-stone 4.19 charts only get the 4 m height check and then return early. They
            // never receive the H limit, the h/H info line or the embedment minimum.
            if (abak is RetainingKgmAbak.Sekil419A or RetainingKgmAbak.Sekil419B)
            {
                string s = abak == RetainingKgmAbak.Sekil419A ? "4.19-A" : "4.19-B";
                // The 1e-9 tolerance lets exactly 4.0 m pass, so only heights truly above the last
                // column warn.
                if (h > 4.0 + 1e-9)
                    b.Add((RetainingBulguDuzeyi.Uyari, $"Şekil {s} azami duvar yüksekliği {S(4.0)} m; h = {S(h)} m abak DIŞINDA — " +
                        "K son kolondan (h = 4 m) okundu, sonuç abağın kapsamını AŞIYOR. Harçlı tip (4.15/4.18) ya da elle kesit düşünün."));
                return b;
            }
            // Any chart other than Sekil415 is labelled and limited as 4.18 from here on.
            string no = abak == RetainingKgmAbak.Sekil415 ? "4.15" : "4.18";
            if (h > 12.0 + 1e-9)
                b.Add((RetainingBulguDuzeyi.Uyari, $"Şekil {no} tablosu h = 12 m'de biter; h = {S(h)} m için K son kolondan okundu — abak kapsamı AŞILIYOR."));
            // The limit for the height above the wall is 10 m for chart 4.15 and 20 m for 4.18.
            // For example, H = 12 m warns under 4.15 but not under 4.18.
            double H = wall.KgmRenvefenYuksekligi, sinir = abak == RetainingKgmAbak.Sekil415 ? 10.0 : 20.0;
            if (H > sinir + 1e-9)
                b.Add((RetainingBulguDuzeyi.Uyari, $"Duvar üstü şev/dolgu yüksekliği H = {S(H)} m, Şekil {no} tablosunun son satırını ({S(sinir)} m) AŞIYOR — K son satırdan okundu."));
            // This info line is added for every 4.15 and 4.18 wall, even when no warning fired.
            // The result therefore always contains at least one entry for these charts.
            b.Add((RetainingBulguDuzeyi.Bilgi, $"Şekil {no}: h = toplam duvar yüksekliği (hT) = {S(h)} m; H = {S(H)} m (ön pasif yüzden 1:1 çizgiyle hesaplandı, " +
                "her şey zemin kabul edildi — kayada gerçek H daha küçüktür, güvenli taraf)."));
            if (abak == RetainingKgmAbak.Sekil415)
            {
                // Only chart 4.15 carries the 1.00 m minimum embedment. Df = 0.95 m warns, while
                // exactly 1.00 m passes thanks to the tolerance.
                if (wall.Embedment < 1.0 - 1e-9)
                    b.Add((RetainingBulguDuzeyi.Uyari, $"Şekil 4.15 ön araziye dik asgari gömülmeyi 1,00 m verir; Df = {S(wall.Embedment)} m."));
                b.Add((RetainingBulguDuzeyi.Bilgi, "Sağlam kayada Şekil 4.15 temel altının düz yerine kademeli (dişli) yapılmasına izin verir; hesapta DÜZ taban esas alınmıştır."));
            }
            return b;
        }

        /// <summary>
        /// Collects findings section by section and returns them in insertion order, with no
        /// sorting by level. An empty soil list adds an error but the later checks still run.
        /// </summary>
        public static List<RetainingBulgu> Denetle(RetainingWallAlternative wall, RetainingModuleSettings settings)
        {
            var b = new List<RetainingBulgu>();
            void H(string a, string m) => b.Add(new RetainingBulgu(RetainingBulguDuzeyi.Hata, a, m));
            void U(string a, string m) => b.Add(new RetainingBulgu(RetainingBulguDuzeyi.Uyari, a, m));
            void I(string a, string m) => b.Add(new RetainingBulgu(RetainingBulguDuzeyi.Bilgi, a, m));

            // ---- Zemin ----
            var soils = wall.RetainedSoils.Count > 0 ? wall.RetainedSoils : wall.Soils;
            // Retained soils replace the general soil list only when at least one is entered, so
            // this error fires only when both lists are empty.
            if (soils.Count == 0)
                H("Zemin", "Hiç zemin tabakası yok — hesap anlamsız.");
            foreach (var s in soils)
            {
                // Values up to 1e-9 count as zero, so a layer needs a positive φ, c′ or cu to
                // avoid this error.
                if (s.Phi <= 1e-9 && s.Cohesion <= 1e-9 && s.Cu <= 1e-9)
                    H("Zemin", $"\"{s.Name}\": φ = 0, c′ = 0 ve cu = 0 — bu tabakanın HİÇ dayanımı yok. En az birini girin.");
                if (s.Phi > 45.0)
                    U("Zemin", $"\"{s.Name}\": φ = {s.Phi:0.#}° çok yüksek; hesapta 45°'ye kırpılıyor. " +
                        "Sonuç girdiğiniz değere ait DEĞİLDİR.");
                // A GammaSat of 0 is treated as not entered and skips both saturated-weight
                // checks. The missing value is reported only when groundwater exists.
                if (s.GammaSat > 0 && s.GammaSat < s.Gamma - 1e-6)
                    H("Zemin", $"\"{s.Name}\": doygun birim ağırlık ({s.GammaSat:0.00}) doğal ağırlıktan ({s.Gamma:0.00}) KÜÇÜK — " +
                        "fiziksel olarak imkânsız, su altı hesapları yanlış çıkar.");
                // The check fires when the submerged weight is at most 0.05. For example, GammaSat
                // 1.03 with GammaWater 1.00 leaves 0.03 and is flagged as an error.
                if (s.GammaSat > 0 && s.GammaSat - settings.GammaWater <= 0.05)
                    H("Zemin", $"\"{s.Name}\": γdoygun − γsu ≤ 0 — su altında negatif efektif ağırlık. γdoygun'u düzeltin.");
                if (s.Gamma <= 0.5)
                    U("Zemin", $"\"{s.Name}\": γ = {s.Gamma:0.00} t/m³ gerçekçi değil (zemin ~1,5–2,2).");
                // The short-term undrained flag needs a positive cu. Without one, the message
                // states that the drained branch is used instead.
                if (s.KisaDonemDrenajsiz && s.Cu <= 1e-9)
                    U("Zemin", $"\"{s.Name}\": kısa dönem DRENAJSIZ işaretli ama cu = 0 — işaret ETKİSİZ, drenajlı daldan hesaplanıyor. cu girin ya da işareti kaldırın.");
                if (s.YuksekBoslukSuyu && !wall.HasGroundwater)
                    I("Zemin", $"\"{s.Name}\": yüksek boşluk suyu işaretli ama su tablası YOK — tabaka doygun sayılmadığı için TBDY 16.12.2.2 tavanı uygulanmıyor.");
            }
            double tabanK = RetainingGeometry.TemelTabanDerinligi(wall);
            // The Count guard keeps Max from running on an empty list. The warning fires when the
            // deepest layer bottom is shallower than the foundation base depth.
            if (soils.Count > 0 && soils.Max(x => x.BottomDepth) < tabanK - 1e-6)
                U("Zemin", $"Profil {soils.Max(x => x.BottomDepth):0.##} m'de bitiyor ama temel tabanı {tabanK:0.##} m'de — " +
                    "en alt tabaka otomatik uzatılıyor. Gerçek tabaka farklıysa girin.");

            // ---- Su ----
            if (wall.HasGroundwater)
            {
                // These are water depths for the front and back sides. They are compared with the
                // same base depth tabanK used for the soil profile.
                var (suOn, suArka) = RetainingGeometry.SuDerinlikleriDuvarUstunden(wall);
                // The info fires only when the water is below the base on both sides; water below
                // on one side alone adds nothing.
                if (suOn > tabanK + 1e-6 && suArka > tabanK + 1e-6)
                    I("Su", "Su tablası temel tabanının ALTINDA (iki tarafta da) — su etkisi hesaba girmiyor.");
                if (soils.Any(t => t.GammaSat <= 1e-9))
                    U("Su", "Su var ama bazı tabakalarda γdoygun girilmemiş — o tabakalarda su altı ağırlığı hatalı olur.");
            }

            // ---- Yükler ----
            foreach (var y in wall.Surcharges.Where(x => x.Value > 1e-9))
            {
                // Loads with a value of 0 or less are skipped by the loop filter, so none of the
                // load findings apply to them.
                if (y.Type == RetainingLoadType.Point)
                    I("Yükler", $"\"{y.Name}\" tekil yük: metre şeridi çözümüne girmesi için duvar boyunca {settings.TekilEtkiUzunlugu:0.##} m etki uzunluğuna yayılıyor. " +
                          "Gerçek aks aralığı buysa doğru.");
                // A point, line or strip load counts as far away beyond three times the wall
                // height, with at least 3 m used. For example, Height 2.5 gives 7.5 m, and Height
                // 0.6 still gives 3 m.
                if (y.Type is RetainingLoadType.Point or RetainingLoadType.Line or RetainingLoadType.Strip
                    && y.Distance > 3.0 * Math.Max(1.0, wall.Height))
                    I("Yükler", $"\"{y.Name}\" duvardan {y.Distance:0.##} m uzakta — bu mesafede etkisi ihmal edilebilir düzeydedir.");
                // GenislikAnlamli decides whether width matters for the load. A positive width on
                // a type where it does not matter draws this warning.
                if (!y.GenislikAnlamli && y.Width > 1e-9)
                    U("Yükler", $"\"{y.Name}\" {YukTipAdi(y.Type)} tipi yükte genişlik {y.Width:0.##} m girilmiş — " +
                        "bu tipte genişlik ANLAMSIZDIR ve hesapta YOK SAYILIR (çizgisel yük bir doğru, sonsuz yük tüm yüzey, tekil yük bir noktadır). " +
                        "Şerit yük tarif etmek istiyorsanız tipi Strip yapın.");
            }
            // Toprakarme İÇ stabilitesine yalnız YAYILI sürşarj katılıyor; şerit/çizgisel/
            // tekil yük donatı çekmesine DAĞITILMIYOR — bu güvensiz taraftır diye not düşülür.
            if (wall.WallType == RetainingWallType.ReinforcedSoil
                && wall.Surcharges.Any(x => x.Value > 1e-9 && x.Type != RetainingLoadType.Infinite))
                U("Yükler", "Toprakarme İÇ stabilitesine yalnız YAYILI sürşarj katılır; şerit/çizgisel/tekil yükler donatı çekmesine DAĞITILMAZ (güvensiz taraf) — ayrıca değerlendirin.");

            // ---- Geometri ----
            double tabanG = RetainingGeometry.BaseWidthFromPolygon(wall);
            // The two cases are exclusive: 0.05 m or less is an error, otherwise anything under a
            // quarter of the height warns. For example, Height 4 and B 0.9 gives 0.9 < 1.0 and B/H
            // = 0.23. Max(0.1, Height) keeps the ratio from dividing by zero.
            if (tabanG <= 0.05)
                H("Geometri", "Taban genişliği sıfıra yakın — geometri kurulamamış.");
            else if (tabanG < 0.25 * wall.Height)
                U("Geometri", $"B/H = {tabanG / Math.Max(0.1, wall.Height):0.00} — taban çok dar (yaygın ön tasarım 0,4–0,7·H). " +
                    "Devrilme ve taşıma büyük ihtimalle kalır.");
            // Any embedment of 1e-6 m or less counts as zero.
            if (wall.Embedment <= 1e-6)
                I("Geometri", "Gömme derinliği 0 — pasif direnç ve taşımada derinlik katkısı YOK. Don derinliği ve ön kazı riski açısından gözden geçirin.");
            // The warning fires only when a base key exists and passive resistance is off in the
            // settings.
            if (wall.HasBaseKey && !settings.IncludePassiveResistance)
                U("Geometri", "Taban anahtarı var ama pasif direnç KAPALI — anahtarın asıl kazancı sayılmıyor, yalnız bedeli kalıyor.");
            // Runs the same check for the front side (true) and then the rear side (false).
            foreach (bool onTaraf in new[] { true, false })
            {
                // A side is checked only when its connection zone is on and Payanda returns
                // geometry for it.
                bool baglantili = onTaraf ? wall.FrontButtressBaglantiBolgesi : wall.RearButtressBaglantiBolgesi;
                if (!baglantili) continue;
                var pg = RetainingGeometry.Payanda(wall, onTaraf);
                if (pg is null) continue;
                // Entered widths and heights are raised to at least PayandaUcEnAz before they are
                // compared.
                double isB = Math.Max(RetainingWallAlternative.PayandaUcEnAz, onTaraf ? wall.FrontButtressBasamakGenisligi : wall.RearButtressBasamakGenisligi);
                double isT = Math.Max(RetainingWallAlternative.PayandaUcEnAz, onTaraf ? wall.FrontButtressTabYuksekligi : wall.RearButtressTabYuksekligi);
                // If either raised value exceeds what the geometry allows, the message reports the
                // requested value and the Basamak or Tab value from the geometry.
                if (isB > pg.Basamak + 1e-6 || isT > pg.Tab + 1e-6)
                    U("Geometri", OrtakDil.K("{0} payanda uç bağlantı bölgesi geometriye sığmıyor: basamak {1:0.00} → {2:0.00} m, tab {3:0.00} → {4:0.00} m alındı (payanda çıkması/yüksekliği 5 cm pay bırakır).",
                        OrtakDil.Sec(onTaraf ? "Ön" : "Arka", onTaraf ? "Front" : "Rear"), isB, pg.Basamak, isT, pg.Tab));
            }
            // KGM chart findings apply only to the Stone wall with the StoneKgm template. They
            // are filed under the Geometri field.
            if (wall.WallType == RetainingWallType.Stone && wall.Template == RetainingTemplate.StoneKgm)
            {
                // KGM findings keep their own level but are filed under the Geometri field.
                foreach (var (duzey, mesaj) in KgmBulgulari(wall))
                    b.Add(new RetainingBulgu(duzey, "Geometri", mesaj));
            }
            // The sign sets the direction: a negative value means the toe side is deeper, which is
            // the unfavorable case, and a positive value means the heel side is deeper. Values up
            // to 1e-6 in magnitude skip every slope check.
            double egim = RetainingGeometry.TabanEgimiIsaretliDeg(wall);
            if (Math.Abs(egim) > 1e-6)
            {
                // This is the design-mode upper limit in degrees.
                double eskiEigitmeMax = 15.0;
                // In existing-wall mode, no slope is an error. A negative slope warns and a
                // positive one adds only an info line, with no upper limit.
                if (RetainingGeometry.MevcutDuvarMi(wall))
                {
                    // MEVCUT DUVAR kipi: 15° sınırı uygulanmaz; hesap o geometri üzerinden çözülür.
                    if (egim < 0)
                        U("Geometri", FormattableString.Invariant($"MEVCUT DUVAR: taban eğimi {Math.Abs(egim):0.0}° ve ELVERİŞSİZ yönde (burun tarafı derin) — ") +
                            "normal kuvvet küçülür, teğet kuvvet büyür; kayma ve taşıma düşer. Sonuç yalnız kullanıcı kabulüyle kullanılır.");
                    else
                        I("Geometri", FormattableString.Invariant($"MEVCUT DUVAR: taban eğimi +{egim:0.0}° (topuk tarafı derin, elverişli yön); yükler taban eksenine ayrılarak hesaplanır."));
                }
                else if (egim < 0)
                    H("Geometri", FormattableString.Invariant($"Taban eğimi {Math.Abs(egim):0.0}° ELVERİŞSİZ yönde (burun tarafı derin) — tasarım kipinde GİRİLEMEZ. ") +
                        "Taban yalnız topuk tarafına doğru eğilebilir. Mevcut bir duvarın kesiti ise DXF içe aktarma kipini kullanın.");
                else if (egim > eskiEigitmeMax + 1e-9)
                    H("Geometri", FormattableString.Invariant($"Taban eğimi {egim:0.0}° — tasarım kipinde en fazla {eskiEigitmeMax:0}° girilebilir; daha dik taban için kademeli taban önerilir."));
            }
            // The base thickness comes from BaseThickness for ReinforcedConcrete and from
            // ConcreteBaseThickness for a Stone wall with a base. Other types get null and
            // skip the check.
            double? temelKalinligi = wall.WallType == RetainingWallType.ReinforcedConcrete ? wall.BaseThickness
                : (wall.WallType == RetainingWallType.Stone && wall.HasConcreteBase ? wall.ConcreteBaseThickness : (double?)null);
            // Only ReinforcedConcrete walls, and Stone walls with a concrete base, get a thickness
            // here. For example, thickness 0.80 m with embedment 0.60 m gives an error with a 0.20
            // m difference.
            if (temelKalinligi is { } tk && tk > wall.Embedment + 1e-6)
                H("Geometri", FormattableString.Invariant($"TEMEL ÜST KOTU tabii (ön/kazı) zemin kotunun ÜSTÜNDE: taban kalınlığı {tk:0.00} m, gömme derinliği {wall.Embedment:0.00} m, fark {tk - wall.Embedment:0.00} m.") +
                    " Temelin üstü solda kazılmış toprak seviyesinin üstüne çıkıyor — ya gömme derinliğini artırın " +
                    FormattableString.Invariant($"(en az {tk:0.00} m) ") + "ya da taban kalınlığını azaltın.");

            // ---- Deprem ----
            if (wall.Sds > 1e-9)
            {
                // This info line applies only to reinforced soil walls with r above 1.
                if (wall.R > 1.0 + 1e-9 && wall.WallType == RetainingWallType.ReinforcedSoil)
                    I("Deprem", "Tablo 16.7'nin r = 1,5 / 2,0 satırları AĞIRLIK TİPİ duvarlar içindir; toprakarme için r seçimini gerekçelendirin.");
                // The kh limit of 0.5 is checked on the value that Seismic derives from SDS and r.
                // Without a positive SDS, only the static info line is added.
                var s = RetainingAnalysisService.Seismic(wall.Sds, wall.R);
                if (s.Kh > 0.5)
                    U("Deprem", $"kh = {s.Kh:0.000} çok yüksek — M-O katsayıları bu mertebede aşırı büyür, " +
                        "girdiyi (SDS, r) doğrulayın.");
            }
            else
                I("Deprem", "SDS = 0 — yalnız STATİK durum çözülüyor.");

            // ---- Toprakarme ----
            if (wall.WallType == RetainingWallType.ReinforcedSoil)
            {
                // Geosentetik donatıda korozyon denetimi yapılmaz.
                if (wall.MseDonatiTipi != RetainingMseDonati.Geosentetik
                    && wall.MseKorozyonPayi >= wall.MseSeritKalinligi - 1e-9)
                    H("Toprakarme", "Korozyon payı şerit kalınlığına eşit ya da büyük — tasarım ömrü sonunda çelik kalmıyor.");
                // For steel reinforcement, an allowance of zero adds this warning. If the strip
                // thickness is also zero, the error above fires as well.
                if (wall.MseDonatiTipi != RetainingMseDonati.Geosentetik && wall.MseKorozyonPayi <= 1e-9)
                    U("Toprakarme", "Korozyon payı 0 — çelik donatıda korozyon YOK sayılıyor. Agresif olmayan dolguda bile tasarım ömrü boyunca kesit kaybı olur.");
                // The check fires below half the height. For example, Height 6 and length 2.8
                // gives 2.8 < 3.0, shown as L/H = 0.47.
                if (wall.MseStripLength < 0.5 * wall.Height)
                    U("Toprakarme", $"L/H = {wall.MseStripLength / Math.Max(0.1, wall.Height):0.00} — " +
                        "yaygın alt sınır 0,7·H'dir; sıyrılma büyük ihtimalle kalır.");
            }

            // ---- Dolgu ----
            string? kama = RetainingGeometry.DolguKamaUyarisi(wall);
            // A null or empty string from DolguKamaUyarisi means there is no backfill warning.
            if (!string.IsNullOrEmpty(kama))
                U(OrtakDil.Sec("Dolgu", "Backfill"), kama);

            // ---- Gömülme: Df kutusu ile ön zemin hattı uyumsuz ----
            if (wall.PassiveGround.Count > 1 && wall.Embedment > 1e-6 && wall.WallPolygon.Count >= 3)
            {
                // The base level is taken as the lowest Y of the wall polygon.
                double poly0Min = wall.WallPolygon.Min(p => p.Y);
                // The passive ground level is the highest point of the front ground line, not its
                // height at the wall face.
                double pasifManuelTaban = wall.PassiveGround.Max(p => p.Y);
                double pasifTasarimTabanFarki = pasifManuelTaban - poly0Min;
                // A mismatch above 0.05 m warns. For example, base Y 0 and front ground max Y 1.20
                // with Df 1.00 gives a 0.20 m mismatch.
                if (Math.Abs(pasifTasarimTabanFarki - wall.Embedment) > 0.05)
                    U(OrtakDil.Sec("Gömülme", "Embedment"),
                        OrtakDil.Sec(FormattableString.Invariant($"Df kutusu = {wall.Embedment:0.00} m ama ön zemin çizgisi tabandan {pasifTasarimTabanFarki:0.00} m yukarıda — hesap ve çizim ön zemin çizgisini (pasif yüzey) esas alır; Df ölçüsü farklı sayı gösterebilir. Ön zemin çizgisini Df ile uyumlu yapın."),
                                     FormattableString.Invariant($"The Df box = {wall.Embedment:0.00} m but the front ground line is {pasifTasarimTabanFarki:0.00} m above the base — analysis and drawing use the front ground line (passive surface); the Df dimension may show a different value. Make the front ground line consistent with Df.")));
            }

            // ---- Oturma ----
            if (soils.Any(t => t.Es <= 1e-9 && t.Mv <= 1e-9))
                I("Oturma", "Bazı tabakalarda Es ve mv girilmemiş — o tabakalar oturma hesabında ATLANIR.");

            // The list holds every finding, including Bilgi entries.
            return b;
        }

        /// <summary>
        /// Only Hata and Uyari are counted, so a list with nothing but Bilgi entries reads as
        /// clean. Any error at all selects the error text, whatever the warning count.
        /// </summary>
        public static string Ozet(IReadOnlyList<RetainingBulgu> bulgular)
        {
            int h = bulgular.Count(x => x.Duzey == RetainingBulguDuzeyi.Hata);
            int u = bulgular.Count(x => x.Duzey == RetainingBulguDuzeyi.Uyari);
            return h == 0 && u == 0 ? "Girdi denetimi temiz."
                : h > 0 ? $"GİRDİ HATASI: {h} hata, {u} uyarı — sonuçlar güvenilmez."
                : $"Girdi denetimi: {u} uyarı.";
        }

        /// <summary>
        /// Any other level, including Bilgi, maps to the shared Uygun level.
        /// </summary>
        public static BekciSeviyesi OrtakSeviye(RetainingBulguDuzeyi duzey) => duzey switch
        {
            RetainingBulguDuzeyi.Uyari => BekciSeviyesi.Sinirda,
            RetainingBulguDuzeyi.Hata => BekciSeviyesi.Riskli,
            _ => BekciSeviyesi.Uygun
        };

        /// <summary>
        /// Maps each finding's level through OrtakSeviye and takes the highest by the enum's
        /// ordering. An empty list falls back to Uygun.
        /// </summary>
        public static BekciBulgusu OrtakBulgu(IReadOnlyList<RetainingBulgu> bulgular)
        {
            ArgumentNullException.ThrowIfNull(bulgular);
            // Max throws on an empty list, so an empty list falls back to Uygun explicitly.
            var paket = new BekciBulgusu
            {
                Baslik = OrtakDil.K("Dayanma girdi denetimi"),
                Seviye = bulgular.Count == 0 ? BekciSeviyesi.Uygun
                    : bulgular.Max(x => OrtakSeviye(x.Duzey)),
                Mesaj = Ozet(bulgular)
            };
            // The header order Düzey, Alan, Mesaj matches the cell order of each row below.
            paket.Basliklar.AddRange(new[] { OrtakDil.K("Düzey"), OrtakDil.K("Alan"), OrtakDil.K("Mesaj") });
            foreach (var b in bulgular)
                paket.Satirlar.Add(new BekciSatiri(
                    new[] { b.Duzey.ToString(), b.Alan, b.Mesaj }, b.Duzey == RetainingBulguDuzeyi.Hata));
            return paket;
        }
    }
}
