/*
 * Two static helpers support plan exchange. The first keeps a map from intermediate layer names to
 * plan roles as indented JSON, merging new entries into what is already on disk. The second turns
 * a computed plan, or a fixed sample plan, into DXF text. Every layer comes from
 * GpPlanBicimi.Katmanlar plus an annotation layer in colour 8, declared before any entity is
 * drawn. Plans are drawn in this order: raft boundary and holes, then elements with centred name
 * labels, then piles.
 */
using System.Text;
using System.Text.Json;
using QuadeLin.Ortak;
using KazikTemelleri.Cizim;
using KazikTemelleri.Domain;

namespace KazikTemelleri.Plan;

/// <summary>GEOPRO plan senkronu için ara katman eşlemesi — GeoteknikPro.Ortak.OrtakKullaniciKoku.Conf/Kazik.katman_eslemesi.json.</summary>
public static class KatmanEslemeKaydi
{
    private const string dosyaAdi = "Kazik.katman_eslemesi.json";

    private static string Yol() => Path.Combine(OrtakKullaniciKoku.Conf, dosyaAdi);

    /// <summary>Ara katman adı → rol sözlüğü (bozuk/eksik dosyada boş sözlük).</summary>
    public static Dictionary<string, PlanKatmanRolu> Oku(string? yol = null)
    {
        // Any read or parse failure, including keys that differ only by case and collide under the
        // case-insensitive comparer, ends in an empty map.
        try
        {
            var dosya = yol ?? Yol();
            if (!File.Exists(dosya)) return new(StringComparer.OrdinalIgnoreCase);
            var veri = JsonSerializer.Deserialize<Dictionary<string, PlanKatmanRolu>>(File.ReadAllText(dosya));
            // The deserializer builds a case-sensitive dictionary, so it is copied with
            // OrdinalIgnoreCase to make later lookups and merges ignore case.
            return veri == null ? new(StringComparer.OrdinalIgnoreCase) : new(veri, StringComparer.OrdinalIgnoreCase);
        }
        catch { return new(StringComparer.OrdinalIgnoreCase); }
    }

    /// <summary>Eşlemeyi birleştirip yazar — GEOPRO katman adlarıyla çakışanlar kaydedilmez.</summary>
    public static bool Kaydet(IReadOnlyDictionary<string, PlanKatmanRolu> esleme, string? yol = null)
    {
        // Any exception, such as an unwritable folder, is reported only as a false return.
        try
        {
            var dosya = yol ?? Yol();
            // Existing entries are read first so that names not present in esleme survive, while
            // incoming names replace stored ones in any letter case.
            var mevcut = Oku(dosya);
            // A name is skipped when GpPlanBicimi.GpRolu already gives it a role, so GEOPRO's own
            // layer names are never stored.
            foreach (var (ad, rol) in esleme)
                if (GpPlanBicimi.GpRolu(ad) == null) mevcut[ad] = rol;
            Directory.CreateDirectory(Path.GetDirectoryName(dosya)!);
            OrtakDosyaYaz.Metin(dosya, JsonSerializer.Serialize(mevcut,
                new JsonSerializerOptions { WriteIndented = true }), Encoding.UTF8);
            return true;
        }
        catch { return false; }
    }
}

/// <summary>Plan sonucunu — ve GEOPRO şablonunu — aynı katman sözlüğüyle çizen yazıcı (kanonik giriş: GpPlanBicimi).</summary>
public static class GpPlanYazici
{
    /// <summary>Plan katmanları ve ara metin katmanı tanımlanmış DXF yazıcısı.</summary>
    private static DxfYazici BicimliYazici()
    {
        var y = new DxfYazici();
        foreach (var (ad, rol, renk) in GpPlanBicimi.Katmanlar) y.Katman(ad, renk);
        y.Katman(GpPlanBicimi.AraMetin, 8);                 // gezici çizim metni (sınır/kazık etiketi)
        return y;
    }

    public static string PlaniYaz(EslemeliPlanSonucu sonuc)
    {
        var y = BicimliYazici();
        var plan = sonuc.Plan;
        // A boundary with fewer than three points cannot close a polygon, so it is left out; holes
        // are drawn as closed polygons on the same raft layer.
        if (plan.RadyeSiniri.Count >= 3)
            y.Poligon(GpPlanBicimi.Gp(PlanKatmanRolu.Radye), plan.RadyeSiniri.Select(n => (n.X, n.Y)), true);
        foreach (var bosluk in sonuc.RadyeBosluklari) y.Poligon(GpPlanBicimi.Gp(PlanKatmanRolu.Radye), bosluk.Select(n => (n.X, n.Y)), true);
        foreach (var eleman in plan.Elemanlar)
        {
            // Any element type other than Kolon goes on the wall layer.
            var rol = eleman.Tip == ElemanTipi.Kolon ? PlanKatmanRolu.Kolon : PlanKatmanRolu.Perde;
            var katman = GpPlanBicimi.Gp(rol);
            // BxM is treated as the diameter of a round element; footprint polygons take
            // precedence over the centred BxM by ByM rectangle.
            if (eleman.Dairesel) y.Daire(katman, eleman.XM, eleman.YM, eleman.BxM / 2);
            else if (eleman.AyakIzi is { Count: >= 3 } iz) y.Poligon(katman, iz.Select(p => (p.X, p.Y)), true);
            else y.Dikdortgen(katman, eleman.XM - eleman.BxM / 2, eleman.YM - eleman.ByM / 2, eleman.XM + eleman.BxM / 2, eleman.YM + eleman.ByM / 2);
            // For example, 0.5 by 0.3 gives 0.12; 1.0 by 1.0 gives 0.4, clamped to 0.3; 0.2 by 0.2
            // gives 0.08, raised to 0.10.
            var h = Math.Clamp(Math.Min(eleman.BxM, eleman.ByM) * 0.4, 0.10, 0.3);
            y.MetinOrta(GpPlanBicimi.AraMetin, eleman.XM, eleman.YM, h, eleman.Ad);
        }
        // The third tuple value is a diameter, so it is halved for the radius.
        foreach (var (x, yy, cap) in sonuc.Kaziklar) y.Daire(GpPlanBicimi.Gp(PlanKatmanRolu.Kazik), x, yy, cap / 2);
        return y.Uret();
    }

    /// <summary>Örnek/şablon plan: radye sınırı, örnek kolon, perde ve kazık ile katman açıklama metinleri.</summary>
    public static string Sablon()
    {
        var y = BicimliYazici();
        y.Poligon(GpPlanBicimi.Gp(PlanKatmanRolu.Radye), [(0, 0), (12, 0), (12, 8), (0, 8)], true);
        y.Dikdortgen(GpPlanBicimi.Gp(PlanKatmanRolu.Kolon), 1.65, 1.65, 2.35, 2.35);
        y.MetinOrta(GpPlanBicimi.AraMetin, 2, 2, 0.15, "K1");
        y.Daire(GpPlanBicimi.Gp(PlanKatmanRolu.Kolon), 6, 2, 0.3);
        y.MetinOrta(GpPlanBicimi.AraMetin, 6, 2, 0.15, "P1");
        // This closed six-point outline forms an L-shaped wall.
        y.Poligon(GpPlanBicimi.Gp(PlanKatmanRolu.Perde), [(9, 4), (11, 4), (11, 4.3), (9.3, 4.3), (9.3, 6.5), (9, 6.5)], true);
        y.MetinOrta(GpPlanBicimi.AraMetin, 9.15, 5.2, 0.15, "Y1");
        y.Daire(GpPlanBicimi.Gp(PlanKatmanRolu.Kazik), 4, 6, 0.4);
        string[] ornekMetinler = ["KAT ALANI", "RADYE SINIRI", "KAZIK", "KOLON", "PERDE", "KOLON F", "KOT F", "DIKME F", "DIKME K"];
        for (var i = 0; i < ornekMetinler.Length; i++)
            y.Metin(GpPlanBicimi.AraMetin, 0, -1 - 0.45 * i, 0.25, ornekMetinler[i]);
        return y.Uret();
    }
}
