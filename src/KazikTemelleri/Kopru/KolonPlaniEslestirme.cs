using QuadeLin.Ortak;
using KazikTemelleri.Plan;
using CizimBirimi = ZeminIyilestirme.Plan.CizimBirimi;
using CizimBirimiUzantilari = ZeminIyilestirme.Plan.CizimBirimiUzantilari;

namespace KazikTemelleri.Kopru;

/// <summary>Eşleme sonucu — kaç kolon bulundu, kaçı bulunamadı.</summary>
public sealed class EslestirmeSonucu
{
    public bool Hesaplandi { get; set; }
    public int EslesenAdet { get; set; }
    /// <summary>Yükler listesindeki adı plan etiketlerinde bulunamayanlar.</summary>
    public List<string> EslesmeyenAdlar { get; } = [];
    /// <summary>Aynı ada sahip, farklı konumlarda birden fazla etiket bulunanlar (atlanır).</summary>
    public List<string> CokAnlamliAdlar { get; } = [];
    public List<string> Notlar { get; } = [];
}

/// <summary>
/// Plan dosyasındaki etiketler ile kolon yükleri arasındaki köprü.
/// Etiket metni <see cref="KolonYuku.Ad"/> ile eşleşen (boşluk ve benzeri
/// basım farkları gözetilmeden) etiket varsa
/// <see cref="KolonYuku.XM"/>/<see cref="KolonYuku.YM"/> metre cinsinden doldurulur.
/// Eşleşmeyen ya da farklı konumlarda birden çok etiketi olan adlar ayrı
/// listelere eklenir.
/// </summary>
public static class KolonPlaniEslestirme
{
    public static EslestirmeSonucu Uygula(
        IReadOnlyList<KolonYuku> yukler,
        IReadOnlyList<CizimEtiketi> etiketler,
        CizimBirimi birim,
        string? katmanSuzgeci = null)
    {
        var sonuc = new EslestirmeSonucu();
        // Each early return leaves Hesaplandi false and changes no load position.
        if (yukler.Count == 0) { sonuc.Notlar.Add("Kolon yükü listesi yok — önce Kolon yükleri sayfasına yapıştırın veya KPM'den bakın."); return sonuc; }
        if (etiketler.Count == 0) { sonuc.Notlar.Add(OrtakDil.K("Planda hiç etiket bulunamadı — plan dosyası okunamadı veya boş.")); return sonuc; }

        double metreCarpani = CizimBirimiUzantilari.MetreCarpani(birim);
        // A blank filter keeps every label; otherwise layer names are compared ignoring case.
        var filtreli = etiketler
            .Where(e => string.IsNullOrWhiteSpace(katmanSuzgeci) ||
                        e.Katman.Equals(katmanSuzgeci, StringComparison.OrdinalIgnoreCase))
            .ToList();
        if (filtreli.Count == 0) { sonuc.Notlar.Add(OrtakDil.K("Belirtilen katman etiketleriyle eşleşen kayıt yok: {0}", katmanSuzgeci)); return sonuc; }

        // Metin → konum sözlüğü (normalleştirilmiş — boşluk/tırnak vb. tolerans).
        // Aynı ada sahip birden fazla etiket → hepsi kaydedilir.
        var haritaTum = new Dictionary<string, List<CizimEtiketi>>();
        foreach (var e in filtreli)
        {
            string anahtar = Normalle(e.Metin);
            // Labels that normalize to empty are never keyed, so a load whose name normalizes to
            // empty always ends up unmatched.
            if (anahtar.Length > 0)
            {
                if (!haritaTum.TryGetValue(anahtar, out var liste))
                    haritaTum[anahtar] = liste = [];
                liste.Add(e);
            }
        }

        // Each load is looked up on its own, so two loads with the same name both get the same
        // position.
        foreach (var yuk in yukler)
        {
            string anahtar = Normalle(yuk.Ad);
            if (!haritaTum.TryGetValue(anahtar, out var adaySecenekler))
            {
                // The original name is reported here, not the normalized key.
                sonuc.EslesmeyenAdlar.Add(yuk.Ad);
                continue;
            }

            // Aynı ada sahip etiketler farklı konumlardaysa ad atlanır.
            var farkliKonumlar = adaySecenekler
                .GroupBy(e => (Math.Round(e.X * metreCarpani, 2), Math.Round(e.Y * metreCarpani, 2)))
                .ToList();
            // Positions are compared in metres rounded to 0.01, so labels at 12.341 and 12.338
            // count as one place. Labels at 12.344 and 12.346 round to different values and count
            // as two.
            if (farkliKonumlar.Count > 1)
            {
                sonuc.CokAnlamliAdlar.Add(yuk.Ad);
                continue;
            }

            // All candidates share one rounded position here, but the first label's unrounded
            // coordinates are stored.
            var aday = adaySecenekler[0];
            yuk.XM = aday.X * metreCarpani;
            yuk.YM = aday.Y * metreCarpani;
            // Unmatched and ambiguous loads keep whatever XM/YM they already had.
            sonuc.EslesenAdet++;
        }

        sonuc.Notlar.Add(
            $"{sonuc.EslesenAdet} / {yukler.Count} kolon planla eşlendi (birim: {CizimBirimiUzantilari.Ad(birim)} → ×{metreCarpani:0.#####} m)." +
            (string.IsNullOrWhiteSpace(katmanSuzgeci) ? "" : " Etiket katmanı filtresi: '" + katmanSuzgeci + "'."));
        if (sonuc.EslesmeyenAdlar.Count > 0)
            sonuc.Notlar.Add($"Eşleşmeyen ad sayısı: {sonuc.EslesmeyenAdlar.Count} — " +
                string.Join(", ", sonuc.EslesmeyenAdlar.Take(15)) + (sonuc.EslesmeyenAdlar.Count > 15 ? " …" : "") +
                " (plandaki etiketi 'KOLON 1' gibi yaz veya Kolon yükleri'nde adı değiştir).");
        if (sonuc.CokAnlamliAdlar.Count > 0)
            sonuc.Notlar.Add($"Plandaki tek bir çizimde aynı kolon iki kez etiketli: {sonuc.CokAnlamliAdlar.Count} ad atlandı." +
                " Adlar: " + string.Join(", ", sonuc.CokAnlamliAdlar.Take(15)) + " — eşleme sayfasından elle seçin veya plan katmanını tek seferde etiketleyin.");
        if (sonuc.EslesenAdet == 0)
            sonuc.Notlar.Add(OrtakDil.K("Hiç kolon eşleşmedi — kolon yük ad(lar)ı, AutoCAD'deki TEXT içeriği ile BİREBİR AYNI olmalı."));
        // This is true only when at least one column got a position.
        sonuc.Hesaplandi = sonuc.EslesenAdet > 0;
        return sonuc;
    }

    /// <summary>
    /// Tırnak/boşluk/tab toleransı. "36 KOLON" ile "KOLON 36" hâlâ farklı ad
    /// sayılır — uygulama sadece basım farklarını affeder.
    /// </summary>
    internal static string Normalle(string ad)
        => (ad ?? "")
            .Trim()
            .ToUpperInvariant()
            .Replace("\"", "")
            .Replace("'", "")
            .Replace("´", "")
            .Replace("′", "")
            .Replace(" ", "")!
            .Replace("\t", "")!
            .Replace("\r", "");
}
