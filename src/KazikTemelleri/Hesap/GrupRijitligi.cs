/*
 * Computes per-pile lateral stiffness, and vertical stiffness when a secant load is given, for a
 * group whose piles may differ in diameter, length or head drop. Piles are grouped by a rounded
 * type key, so each distinct type is computed once. Each type gets a copy of the project with only
 * the pile replaced, which is passed to BasRijitligi and optionally KvKoprusu. Each pile then
 * receives its type's values, and the notes summarise the types and the spread of lateral
 * stiffness.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
namespace KazikTemelleri.Hesap;
public sealed class KazikRijitligi
{
    public int No { get; set; }
    public double CapM { get; set; }
    public double BoyM { get; set; }
    public double KhKnM { get; set; }
    public double KvKnM { get; set; }
}
public sealed class GrupRijitligiSonucu
{
    public bool Hesaplandi { get; set; }
    public List<KazikRijitligi> Kaziklar { get; } = new();
    public int TipAdedi { get; set; }      // kaç farklı boy/çap tipi
    public bool TekTip => TipAdedi <= 1;   // tüm grup aynı tip/boydaysa
    public List<string> Notlar { get; } = new();
}
public static class GrupRijitligi
{
    // Farklı boy/çaptaki grup kazıklarının rijitliklerini tip bazında hesaplar
    public static GrupRijitligiSonucu Hesapla(KazikProjesi p, IReadOnlyList<KazikYeri> kaziklar, double sekantYukKn = 0, double kilKalici = 0.8, double kayaZKritM = 0.0005)
    {
        var s = new GrupRijitligiSonucu();
        // The early returns leave Hesaplandi false and TipAdedi 0.
        if (kaziklar.Count == 0) { s.Notlar.Add(OrtakDil.K("Grup kazığı verilmedi.")); return s; }
        if (!p.Zemin.Var) { s.Notlar.Add(OrtakDil.K("Zemin verilmedi.")); return s; }
        double projeBoy = p.Kazik.BoyM;
        var tipler = new Dictionary<(double cap, double boy), (double kh, double kv)>();
        var tipNotlari = new List<string>();
        foreach (var ky in kaziklar)
        {
            // A pile's own diameter overrides the project diameter only when it is positive.
            double cap = ky.CapM > 1e-9 ? ky.CapM : p.Kazik.CapM;
            double boy = ky.EtkinBoyM(projeBoy);
            // Negative head drops are treated as zero.
            double basDus = Math.Max(0, ky.BasDususuM);
            // Values are rounded to 4 decimals so that tiny floating differences share a type.
            // Length and head drop are packed into one number, for example L = 12, drop 0.5 gives
            // 5012.
            var anahtar = (Math.Round(cap, 4), Math.Round(boy, 4) + 10000 * Math.Round(basDus, 4));
            if (!tipler.TryGetValue(anahtar, out var kh))
            {
                // The copy reuses the original project's soil, coefficients and settings; only the
                // pile is replaced by a type copy with this diameter, length and drop.
                var pTipi = new KazikProjesi { Ad = p.Ad, Zemin = p.Zemin, Katsayilar = p.Katsayilar, Kazik = p.Kazik.TipKopyasi(cap, boy, basDus), Dts = p.Dts, Ayarlar = p.Ayarlar };
                var it = BasRijitligi.Hesapla(pTipi);
                // A failed lateral calculation leaves kh at 0, and its notes are kept with the
                // type's label in front.
                double khTip = it.Hesaplandi ? it.KyyKnM : 0;
                if (!it.Hesaplandi) tipNotlari.AddRange(it.Notlar.Select(n => OrtakDil.K("Ø") + Math.Round(cap * 100, 1) + OrtakDil.K(" cm / L = ") + Math.Round(boy, 1) + OrtakDil.K(" m: ") + n));
                double kvTip = 0;
                // Kv is computed only for a positive secant load. kilKalici and kayaZKritM are
                // passed through unchanged.
                if (sekantYukKn > 1e-9)
                {
                    var kvr = KvKoprusu.Kv(pTipi, sekantYukKn, kilKalici, kayaZKritM);
                    // Item1 is the stiffness and Item2 the notes. When Kv is not positive, only
                    // the first note is reported.
                    kvTip = kvr.Item1;
                    if (kvTip <= 1e-9)
                        tipNotlari.Add(OrtakDil.K("Ø") + Math.Round(cap * 100, 1) + OrtakDil.K(" cm / L = ") + Math.Round(boy, 1) + OrtakDil.K(" m: Kv hesabı sonuç vermedi: ") + kvr.Item2.Take(1).FirstOrDefault());
                }
                // This stores the type and also fills kh, which the pile record below reads,
                // whether the value was cached or new.
                tipler[anahtar] = kh = (khTip, kvTip);
                // kh is divided by 1000 for display in MN units with 3 decimals; Kv is shown only
                // when it is positive.
                tipNotlari.Add(OrtakDil.K("Ø") + Math.Round(cap * 100, 1) + OrtakDil.K(" cm / L = ") + Math.Round(boy, 1) + OrtakDil.K(" m: Kobatı_h = ") + Math.Round(khTip / 1000, 3) + OrtakDil.K(" MNm/m") + (kvTip > 1e-9 ? (OrtakDil.K("  Kv = ") + Math.Round(kvTip, 0) + OrtakDil.K(" kN/m")) : ""));
            }
            s.Kaziklar.Add(new KazikRijitligi { No = ky.No, CapM = cap, BoyM = boy, KhKnM = kh.kh, KvKnM = kh.kv });
        }
        // Counts distinct keys, not piles; one key makes TekTip true.
        s.TipAdedi = tipler.Count;
        s.Notlar.Add(OrtakDil.K("Grup: ") + kaziklar.Count + OrtakDil.K(" kazık, ") + s.TipAdedi + OrtakDil.K(" farklı boy/çap tipi. ") + string.Join("; ", tipNotlari));
        if (s.TekTip) s.Notlar.Add(OrtakDil.K("Tüm kazıklar aynı boy ve çapta — tipk Kobatı (×iletkenlik tipk ve n) kullanıldı."));
        else
        {
            double khMax = s.Kaziklar.Max(c => c.KhKnM);
            // The minimum ignores failed types with zero kh. Example: 40000 and 60000 kN/m give
            // 40–60 and a ratio of 1.5; with no positive value the ratio shows 0.
            double khMin = s.Kaziklar.Where(c => c.KhKnM > 1e-9).Select(c => c.KhKnM).DefaultIfEmpty(0).Min();
            s.Notlar.Add(OrtakDil.K("Tip bazında rijitlik: Kobatı_h tipk min–max = ") + Math.Round(khMin / 1000, 3) + " – " + Math.Round(khMax / 1000, 3) + OrtakDil.K(" MNm/m (oran ") + Math.Round(khMin > 1e-9 ? khMax / khMin : 0, 2) + OrtakDil.K(")"));
        }
        // The result counts as computed if at least one pile has a positive lateral stiffness.
        s.Hesaplandi = s.Kaziklar.Any(c => c.KhKnM > 1e-9);
        if (!s.Hesaplandi) s.Notlar.Add(OrtakDil.K("Geçerli tip üretilemedi — tipk tek-kazık Kobatı_h kullanılmalı."));
        return s;
    }
}
