using System.Globalization;
using VeriRaporu.Litoloji;
using VeriRaporu.Model;

namespace VeriRaporu.Hesap;

/// <summary>
/// Log Tanım sütununun otomatik üretimi.
/// Kural: önce renk → (kaya ise ayrışma → dayanımlılık → kaya adı → RQD;
/// zemin ise temsilî sözcük → danelilik → özgün ad (birim adı) veya USCS adı (USCS)
/// ya da lejant adı) → parantez içinde formasyon adı.
/// </summary>
public static class Deskripsiyon {
    /// <summary>Tabakanın genel tanım cümlesi (renk + zemin/kaya ayrıntılı tanımı + formasyon).</summary>
    public static string Uret(Sondaj s, LogTabakasi t, IReadOnlyList<LabSonucu>? lab = null) {
        var parca = new List<string>();
        if (!string.IsNullOrWhiteSpace(t.Renk)) {
            parca.Add(t.Renk.Trim());
        }
        if (t.KayaMi) {
            // Zero means no class was chosen, so that part is left out.
            if (t.AyrismaDerecesi > 0) {
                parca.Add(Ek5Siniflar.Ayrisma(t.AyrismaDerecesi));
            }
            if (t.Dayanimlilik > 0) {
                parca.Add(Ek5Siniflar.Dayanimlilik(t.Dayanimlilik));
            }
            var kayaAdi = Ek6Lejant.Bul(t.LejantId);
            parca.Add(!string.IsNullOrWhiteSpace(t.KullaniciBirimAdi)
                ? TrBuyuk(t.KullaniciBirimAdi!.Trim())
                : kayaAdi != null
                    ? TrBuyuk(kayaAdi.Ad)
                    : QuadeLin.Ortak.OrtakDil.Sec("kaya", "rock"));
            var rqd = OrtalamaRqd(s, t);
            if (rqd != null) {
                parca.Add($"RQD={rqd.Value.ToString("0")} ({Ek5Siniflar.RqdSinifi(rqd.Value)})");
            }
        } else {
            var inceDaneli = UscsSiniflama.InceDaneliMi(t.Uscs);
            var temsiliSozcuk = TemsiliN.Sozcuk(s, t, inceDaneli);
            if (temsiliSozcuk != null) parca.Add(temsiliSozcuk);
            var danelilik = Aciklamalar(s, t, lab);
            if (danelilik.Length > 0) {
                parca.Add(danelilik);
            }
            // Özgün ad: kullanıcının yazdığı birim adı şablonun yerine geçer, USCS kısaltması metnin içine alınır (ör. “kil (CL)”).
            if (!string.IsNullOrWhiteSpace(t.KullaniciBirimAdi)) {
                // The user's unit name replaces the USCS name, but the USCS code is still appended
                // in upper case.
                parca.Add(TrBuyuk(t.KullaniciBirimAdi!.Trim()) + (string.IsNullOrWhiteSpace(t.Uscs) ? "" : $" ({t.Uscs!.Trim().ToUpperInvariant()})"));
            } else if (!string.IsNullOrWhiteSpace(t.Uscs)) {
                parca.Add($"{UscsSiniflama.Ad(t.Uscs)} ({t.Uscs!.Trim().ToUpperInvariant()})");
            } else {
                var lejant = Ek6Lejant.Bul(t.LejantId);
                if (lejant != null) {
                    parca.Add(TrBuyuk(lejant.Ad));
                }
            }
        }
        var sonuc = string.Join(" ", parca);
        if (!string.IsNullOrWhiteSpace(t.Formasyon)) {
            sonuc = $"{sonuc} ({t.Formasyon!.Trim()})";
        }
        return sonuc;
    }

    /// <summary>Metni Türkçe kurallarına göre büyük harfe çevirir.</summary>
    public static string TrBuyuk(string s)
        => s.ToUpper(CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Tabaka aralığına düşen manevralardan RQD ortalaması (uzunluk ağırlıklı).</summary>
    public static double? OrtalamaRqd(Sondaj s, LogTabakasi t) {
        double toplam = 0, agirlik = 0;
        foreach (var k in s.Karotlar) {
            var u = Math.Max(k.UstM, t.UstM);
            // Overlap of the core run with the layer. A run from 2 to 5 m in a layer from 3 to 8 m
            // gives 5 − 3 = 2 m; runs that only touch the boundary give 0 and are skipped.
            var l = Math.Min(k.AltM, t.AltM) - u;
            if (l <= 0) {
                continue;
            }
            toplam += l;
            agirlik += k.RqdYuzde * l;
        }
        // Null when no run overlaps the layer, which leaves the RQD part out of the sentence.
        return toplam > 0 ? agirlik / toplam : null;
    }

    /// <summary>Tabaka aralığındaki numunelerden ince daneli zeminde Ø 4,75 mm'de kalan,
    /// iri daneli zeminde 0,074 mm'den geçen yüzdeler ortalanıp oran derecesine çevrilir;
    /// %5'in altı yazılmaz.</summary>
    private static string Aciklamalar(Sondaj s, LogTabakasi t, IReadOnlyList<LabSonucu>? lab) {
        if (lab == null || lab.Count == 0) {
            return "";
        }
        var inceDaneli = UscsSiniflama.InceDaneliMi(t.Uscs);
        double toplam = 0;
        var adet = 0;
        foreach (var n in s.Numuneler) {
            // A sample belongs to the layer its depth midpoint falls in.
            if (!s.TabakadaMi(t, (n.UstM + n.AltM) / 2)) {
                continue;
            }
            var kimlik = n.Kimlik(s);
            foreach (var r in lab) {
                // Lab rows match by sample identity, ignoring case; every matching row with a
                // value counts toward the average.
                if (!string.Equals(r.NumuneKimligi, kimlik, StringComparison.OrdinalIgnoreCase)) {
                    continue;
                }
                if (inceDaneli) {
                    if (r.No4KalanYuzde != null) {
                        toplam += r.No4KalanYuzde.Value;
                        adet++;
                    }
                } else if (r.No200GecenYuzde != null) {
                    toplam += r.No200GecenYuzde.Value;
                    adet++;
                }
            }
        }
        if (adet == 0) {
            return "";
        }
        var ort = toplam / adet;
        // An average below 5% adds no text, so 4.9% prints nothing while 5% gets a ratio class.
        if (ort < 5) {
            return "";
        }
        var oran = Ek5Siniflar.Oran(ort);
        var ekZemin = QuadeLin.Ortak.OrtakDil.Sec("toplayıcı yumuşak ile", "containing soft");
        var ekKaya = QuadeLin.Ortak.OrtakDil.Sec("kapanlı dolgulu", "filled with");
        var ek = inceDaneli ? ekZemin : ekKaya;
        return $"{oran} {ek}";
    }

    /// <summary>Boş veya elle düzenlenmemiş tanım alanlarını üretilmiş metinle tazeler (toplu "Tanımları Tazele").</summary>
    public static int Tazele(Sondaj s, IReadOnlyList<LabSonucu>? lab) {
        var g = 0;
        foreach (var t in s.Tabakalar) {
            // A hand-edited description is kept only while it has text; a blank one is regenerated
            // like any other layer.
            if (t.TanimElle && !string.IsNullOrWhiteSpace(t.Tanim)) {
                continue;
            }
            var yeni = Uret(s, t, lab);
            // Only layers whose text actually changes are counted, so the return value is the
            // number of rewritten descriptions.
            if (yeni != t.Tanim) {
                t.Tanim = yeni;
                g++;
            }
        }
        return g;
    }
}
