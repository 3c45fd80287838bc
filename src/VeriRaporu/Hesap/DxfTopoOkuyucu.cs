/*
 * Reads a DXF drawing into a DxfTopoSonucu holding equal-elevation curves, single elevation
 * points, per-layer tallies and warnings. Oku loads raw bytes and decodes them; OkuMetin turns the
 * text into code/value pairs, bounds the entity block between two marker entries, then walks each
 * code-0 entity and builds curves or points from its group codes. EgriEkle and KoseleriEkle decide
 * whether geometry becomes a curve, loose points or only a zero-elevation count, and report every
 * kept item through the local Say tally. Finally the tallies become sorted layer rows and sampled
 * coordinates are checked for plausibility.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using QuadeLin.Cizim;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap
{
    public static class DxfTopoOkuyucu
    {
        public static DxfTopoSonucu Oku(string yol)
        {
            return OkuMetin(MetneCevir(File.ReadAllBytes(yol)));
        }

        private static string MetneCevir(byte[] veri)
        {
            try
            {
                // Strict UTF-8 decoding throws on invalid bytes instead of substituting, which is
                // what triggers the Windows-1254 fallback below.
                return new UTF8Encoding(false, true).GetString(veri);
            }
            catch (DecoderFallbackException)
            {
                // Code-page encodings such as 1254 are only available after this provider is
                // registered.
                Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
                return Encoding.GetEncoding(1254).GetString(veri);
            }
        }

        public static DxfTopoSonucu OkuMetin(string metin)
        {
            // Layer names are compared case-insensitively, so "Kot" and "KOT" share one tally.
            var sayac = new Dictionary<string, (int Egri, int Nokta, int Sifir, double MinZ, double MaxZ)>(StringComparer.OrdinalIgnoreCase);
            var sonuc = new DxfTopoSonucu();

            // Min/max elevation is only updated for non-zero entries; a zero entry only bumps the
            // Sifir count.
            void Say(string katman, int egri, int nokta, int sifir, double z)
            {
                var s = sayac.TryGetValue(katman, out var mevcut)
                    ? mevcut
                    : (Egri: 0, Nokta: 0, Sifir: 0, MinZ: double.MaxValue, MaxZ: double.MinValue);
                sayac[katman] = (
                    s.Egri + egri,
                    s.Nokta + nokta,
                    s.Sifir + sifir,
                    sifir > 0 ? s.MinZ : Math.Min(s.MinZ, z),
                    sifir > 0 ? s.MaxZ : Math.Max(s.MaxZ, z));
            }

            // Carriage returns become newlines so lines can be read two at a time as code then
            // value.
            string[] satirlar = metin.Replace(aqa.ath.aBY(), aqa.ath.ck()).Replace('\r', '\n').Split('\n', StringSplitOptions.None);
            var kodlar = new List<(int Kod, string Deger)>(satirlar.Length / 2);
            // An odd trailing line is dropped; a code line that is not an integer aborts with a
            // warning and an otherwise empty result.
            for (int k = 0; k + 1 < satirlar.Length; k += 2)
            {
                if (!int.TryParse(satirlar[k].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int kod))
                {
                    sonuc.Uyarilar.Add(aqa.ath.aBy());
                    return sonuc;
                }
                kodlar.Add((kod, satirlar[k + 1].Trim()));
            }

            int baslangic = -1;
            int bitis = kodlar.Count;
            // The start is the entry after a code-0 pair matching aqa.ath.aBZ() directly followed
            // by a code-2 pair matching aqa.ath.aBz().
            for (int m = 0; m + 1 < kodlar.Count; m++)
            {
                if (kodlar[m].Kod == 0 && kodlar[m].Deger == aqa.ath.aBZ()
                    && kodlar[m + 1].Kod == 2 && kodlar[m + 1].Deger == aqa.ath.aBz())
                {
                    baslangic = m + 2;
                    break;
                }
            }
            if (baslangic < 0)
            {
                sonuc.Uyarilar.Add(aqa.ath.abA());
                return sonuc;
            }
            // If no closing marker follows, the walk runs to the last pair.
            for (int m = baslangic; m < kodlar.Count; m++)
            {
                if (kodlar[m].Kod == 0 && kodlar[m].Deger == aqa.ath.aba())
                {
                    bitis = m;
                    break;
                }
            }

            int i = baslangic;
            while (i < bitis)
            {
                // Pairs outside a code-0 entity header are skipped; each entity's group runs up to
                // the next code 0.
                if (kodlar[i].Kod != 0)
                {
                    i++;
                    continue;
                }

                string tur = kodlar[i].Deger;
                int ilk = i + 1;
                int son = ilk;
                while (son < bitis && kodlar[son].Kod != 0)
                    son++;
                var grup = kodlar.GetRange(ilk, son - ilk);
                int sonraki = son;

                if (tur == aqa.ath.abB())
                {
                    // Code 38 gives one elevation for the whole curve; bit 1 of code 70 marks it
                    // closed.
                    double z = Deger(grup, 38).GetValueOrDefault();
                    bool kapali = ((int)Deger(grup, 70).GetValueOrDefault() & 1) == 1;
                    var egri = new EsYukselti { Z = z, Kapali = kapali };
                    double? y = null;
                    foreach (var (kod, deger) in grup)
                    {
                        // A code 10 is held until its code 20 arrives; a 20 without a pending 10
                        // is ignored, and a second 10 replaces the first.
                        if (kod == 10)
                        {
                            y = Sayi(deger);
                        }
                        else if (kod == 20 && y.HasValue)
                        {
                            egri.YX.Add(y.Value);
                            egri.YX.Add(Sayi(deger));
                            y = null;
                        }
                    }
                    EgriEkle(sonuc, Katman(grup), egri, Say);
                }
                else if (tur == aqa.ath.abb())
                {
                    string katman = Katman(grup);
                    double z = Deger(grup, 30).GetValueOrDefault();
                    // Bit 8 of code 70 means each vertex carries its own code 30 elevation;
                    // otherwise all vertices take the header's code 30.
                    int bayrak = (int)Deger(grup, 70).GetValueOrDefault();
                    bool kapali = (bayrak & 1) == 1;
                    bool ucBoyutlu = (bayrak & 8) == 8;
                    var koseler = new List<(double Y, double X, double Z)>();
                    int k = son;
                    // The vertices follow as separate code-0 entities, each with its own group,
                    // and are consumed here.
                    while (k < bitis && kodlar[k].Kod == 0 && kodlar[k].Deger == aqa.ath.abD())
                    {
                        int kIlk = k + 1;
                        int kSon = kIlk;
                        while (kSon < bitis && kodlar[kSon].Kod != 0)
                            kSon++;
                        var kose = kodlar.GetRange(kIlk, kSon - kIlk);
                        koseler.Add((
                            Deger(kose, 10).GetValueOrDefault(),
                            Deger(kose, 20).GetValueOrDefault(),
                            ucBoyutlu ? Deger(kose, 30).GetValueOrDefault() : z));
                        k = kSon;
                    }
                    // The optional terminating entity and its group are skipped too, and sonraki
                    // moves past them so the main loop does not revisit vertices.
                    if (k < bitis && kodlar[k].Kod == 0 && kodlar[k].Deger == aqa.ath.abd())
                    {
                        k++;
                        while (k < bitis && kodlar[k].Kod != 0)
                            k++;
                    }
                    KoseleriEkle(sonuc, katman, koseler, kapali, Say);
                    sonraki = k;
                }
                else if (tur == aqa.ath.abC())
                {
                    // Code 10/20/30 and 11/21/31 give the two endpoints, passed on as an open
                    // two-vertex shape.
                    var koseler = new List<(double Y, double X, double Z)>
                    {
                        (Deger(grup, 10).GetValueOrDefault(), Deger(grup, 20).GetValueOrDefault(), Deger(grup, 30).GetValueOrDefault()),
                        (Deger(grup, 11).GetValueOrDefault(), Deger(grup, 21).GetValueOrDefault(), Deger(grup, 31).GetValueOrDefault())
                    };
                    KoseleriEkle(sonuc, Katman(grup), koseler, false, Say);
                }
                else if (tur == aqa.ath.abc())
                {
                    double z = Deger(grup, 30).GetValueOrDefault();
                    // A point at zero elevation is only counted in Sifir and not stored.
                    if (Math.Abs(z) < 1e-9)
                    {
                        Say(Katman(grup), 0, 0, 1, 0d);
                    }
                    else
                    {
                        sonuc.Noktalar.Add((Katman(grup), new TopoNoktasi
                        {
                            Ad = Katman(grup),
                            Y = Deger(grup, 10).GetValueOrDefault(),
                            X = Deger(grup, 20).GetValueOrDefault(),
                            Z = z
                        }));
                        Say(Katman(grup), 0, 1, 0, z);
                    }
                }

                i = sonraki;
            }

            foreach (var (ad, s) in sayac.OrderBy(k => k.Key, StringComparer.OrdinalIgnoreCase))
            {
                // Layers with only zero-elevation entries report 0 for both limits rather than the
                // untouched MaxValue/MinValue seeds.
                bool dolu = s.Egri + s.Nokta > 0;
                sonuc.Katmanlar.Add(new DxfTopoKatmani(ad, s.Egri, s.Nokta, s.Sifir, dolu ? s.MinZ : 0d, dolu ? s.MaxZ : 0d));
            }

            // Each curve contributes at most its first point, since Math.Min(1, count) yields a
            // range of 0 or 1, followed by stored points, up to 50 in all.
            var ornek = sonuc.Egriler
                .SelectMany(e => Enumerable.Range(0, Math.Min(1, e.Item2.NoktaSayisi)).Select(n => e.Item2.Nokta(n)))
                .Concat(sonuc.Noktalar.Select(n => (n.Item2.Y, n.Item2.X)))
                .Take(50)
                .ToList();
            // Integer halving: with 5 samples the warning fires when fewer than 2 pass Tm3.Makul.
            if (ornek.Count > 0 && ornek.Count(p => Tm3.Makul(p.Item1, p.Item2)) < ornek.Count / 2)
            {
                sonuc.Uyarilar.Add(aqa.ath.abE());
            }
            if (sonuc.Egriler.Count + sonuc.Noktalar.Count == 0)
            {
                sonuc.Uyarilar.Add(aqa.ath.abe());
            }
            return sonuc;
        }

        private static void EgriEkle(DxfTopoSonucu sonuc, string katman, EsYukselti egri, Action<string, int, int, int, double> say)
        {
            // Curves with fewer than two points are dropped without being counted.
            if (egri.NoktaSayisi < 2)
                return;
            if (Math.Abs(egri.Z) < 1e-9)
            {
                say(katman, 0, 0, 1, 0d);
                return;
            }
            sonuc.Egriler.Add((katman, egri));
            say(katman, 1, 0, 0, egri.Z);
        }

        private static void KoseleriEkle(DxfTopoSonucu sonuc, string katman, List<(double Y, double X, double Z)> kose, bool kapali, Action<string, int, int, int, double> say)
        {
            if (kose.Count == 0)
                return;

            double z = kose[0].Z;
            // Vertices all within 1e-6 of the first one's elevation form one curve; for example
            // 10, 10 and 10.0000004 become a curve at Z 10.
            if (kose.All(k => Math.Abs(k.Z - z) < 1e-6))
            {
                var egri = new EsYukselti { Z = z, Kapali = kapali };
                foreach (var k in kose)
                {
                    egri.YX.Add(k.Y);
                    egri.YX.Add(k.X);
                }
                EgriEkle(sonuc, katman, egri, say);
                return;
            }

            // Otherwise each non-zero vertex becomes its own point, so elevations 0, 5 and 7 give
            // two points and the zero vertex is neither stored nor counted.
            foreach (var k in kose.Where(k => Math.Abs(k.Z) > 1e-9))
            {
                sonuc.Noktalar.Add((katman, new TopoNoktasi { Ad = katman, Y = k.Y, X = k.X, Z = k.Z }));
                say(katman, 0, 1, 0, k.Z);
            }
        }

        /// <summary>
        /// Only the first pair with the given code is used; null means the code is absent, while an
        /// unparseable value yields 0 through Sayi.
        /// </summary>
        private static double? Deger(List<(int Kod, string Deger)> grup, int kod)
        {
            foreach (var (k, deger) in grup)
            {
                if (k == kod)
                    return Sayi(deger);
            }
            return null;
        }

        private static double Sayi(string metin)
        {
            if (!double.TryParse(metin, NumberStyles.Float, CultureInfo.InvariantCulture, out double sayi))
                return 0d;
            return sayi;
        }

        private static string Katman(List<(int Kod, string Deger)> grup)
        {
            // With no code 8 pair, FirstOrDefault returns a default tuple whose Deger is null, so
            // the fallback name is used.
            return grup.FirstOrDefault(k => k.Kod == 8).Deger ?? aqa.ath.bW();
        }
    }
}
