/*
 * Builds the preview rows by comparing each site field with the TKGM parcel data and geometry, and
 * later writes the rows the user ticked back into the site. Oner passes every candidate value
 * through Ekle, which decides whether the target is filled, whether the value is already the same,
 * and whether the row starts ticked. For area, the registered figure is preferred, with the
 * polygon area as the fallback. Edge and coordinate rows appear only when the geometry is valid.
 * Uygula applies rows by key, parsing edge texts back to decimals, so the same culture should be
 * passed to both calls.
 */
using System.Globalization;
using QuadeLin.Ortak;
using BrireVio.Models;

namespace BrireVio.Tkgm;

/// <summary>Bulunan TKGM alanlarını site/arsa bilgilerine aktarır. Dolu alanların üstüne
///  sessizce yazılmaz — dolu alanlar önizlemede işaretsiz gelir, kullanıcı onaylarsa yazılır.</summary>
public static class TkgmArsaAktarim
{
    /// <summary>Varsayılan proje değerleri; bunlarda kalmış enlem/boylam "zaten dolu" sayılmaz,
    ///  aksi halde kullanıcı bunları her projede elle boşaltmak zorunda kalırdı.</summary>
    private static readonly BrireVio.Models.SiteInfo Varsayilan = new();

    /// <summary>SiteInfo alanlarıyla karşılaştırılmış önizleme.</summary>
    public static List<TkgmAktarimSatiri> Oner(BrireVio.Models.SiteInfo site, TkgmParselVerisi veri, TkgmGeometriSonucu geometri, CultureInfo kultur = null)
    {
        // The culture formats every numeric value shown in the preview; Ondalik parses them back
        // with the culture given to Uygula.
        kultur ??= CultureInfo.CurrentCulture;
        var liste = new List<TkgmAktarimSatiri>();
        // Shared note marking the polygon-derived area and edge values as approximate.
        string yaklasik = OrtakDil.Sec("yaklaşık (sınır poligonundan)", "approximate (from boundary polygon)");

        // Kimlik alanları.
        Ekle(liste, "City", OrtakDil.Sec("İl", "Province"), site.City, veri.Il);
        // Ekle drops a field whose TKGM value is blank, so missing identity data produces no row
        // instead of a row that would clear the site value.
        Ekle(liste, "District", OrtakDil.Sec("İlçe", "District"), site.District, veri.Ilce);
        Ekle(liste, "Neighborhood", OrtakDil.Sec("Mahalle", "Neighborhood"), site.Neighborhood, veri.Mahalle);
        Ekle(liste, "Sheet", OrtakDil.Sec("Pafta", "Sheet"), site.Sheet, veri.Pafta);
        Ekle(liste, "Block", OrtakDil.Sec("Ada", "Block"), site.Block, veri.Ada);
        Ekle(liste, "Parcel", OrtakDil.Sec("Parsel", "Parcel"), site.Parcel, veri.Parsel);
        // Resmî tescilli alan varsa o, yoksa sınır poligonundan hesaplanan yaklaşık alan (m²) önerilir.
        if (veri.AlanM2 is > 0)
            Ekle(liste, "Area", OrtakDil.Sec("Alan (m²)", "Area (m²)"), site.Area, veri.AlanM2.Value.ToString("0.##", kultur), OrtakDil.Sec("TKGM resmî alanı", "TKGM official area"));
        else if (geometri is { Gecerli: true, AlanM2: > 0 })
            Ekle(liste, "Area", OrtakDil.Sec("Alan (m²)", "Area (m²)"), site.Area, geometri.AlanM2.ToString("0.##", kultur), yaklasik);

        // Yaklaşık kenar/merkez değerleri: geometri varsa önerilir; üstüne yazma koruması Ekle'deki
        // aynı kuraldan geçer.
        if (geometri is { Gecerli: true })
        {
            // Kenarlar sınır dikdörtgeninden türetilir — yaklaşıktır.
            if (geometri.KisaKenar > 0)
                Ekle(liste, "ParcelShortEdge", OrtakDil.Sec("Parsel kısa kenarı (m)", "Parcel short edge (m)"), site.ParcelShortEdge > 0 ? site.ParcelShortEdge.ToString("0.##", kultur) : "", geometri.KisaKenar.ToString("0.##", kultur), yaklasik);
            // A current edge of 0 or less is shown as empty text, so an unset decimal counts as
            // empty and the row starts ticked. New edges are formatted with up to two decimals.
            if (geometri.UzunKenar > 0)
                Ekle(liste, "ParcelLongEdge", OrtakDil.Sec("Parsel uzun kenarı (m)", "Parcel long edge (m)"), site.ParcelLongEdge > 0 ? site.ParcelLongEdge.ToString("0.##", kultur) : "", geometri.UzunKenar.ToString("0.##", kultur), yaklasik);
            // One centroid note is shared by the latitude and longitude rows.
            var merkezNotu = OrtakDil.Sec("parsel ağırlık merkezi", "parcel centroid");
            // Boş ya da varsayılan değerde kalmış koordinat dolu sayılmaz.
            Ekle(liste, "Latitude", OrtakDil.Sec("Enlem", "Latitude"), site.Latitude, geometri.MerkezEnlem.ToString("0.0000", kultur), merkezNotu, doluMu: KoordinatDolu(site.Latitude, Varsayilan.Latitude));
            // Coordinates are formatted to four decimals. Passing doluMu bypasses Ekle's own empty
            // test, so a value still equal to the SiteInfo default is treated as empty and its row
            // comes pre-ticked.
            Ekle(liste, "Longitude", OrtakDil.Sec("Boylam", "Longitude"), site.Longitude, geometri.MerkezBoylam.ToString("0.0000", kultur), merkezNotu, doluMu: KoordinatDolu(site.Longitude, Varsayilan.Longitude));
        }

        // When the geometry is missing or invalid, as on the DOM fallback, the list holds only
        // identity fields and possibly the registered area.
        return liste;
    }

    /// <summary>
    /// Returns false for blank text and for text equal to the default, compared first as-is and
    /// then with commas turned into dots. For example, "39,9" against a default of "39.9" counts as
    /// not filled.
    /// </summary>
    private static bool KoordinatDolu(string mevcut, string varsayilan)
    {
        var a = (mevcut ?? "").Trim();
        if (a.Length == 0) return false;
        if (string.Equals(a, varsayilan, StringComparison.Ordinal)) return false;
        return !string.Equals(a.Replace(',', '.'), varsayilan.Replace(',', '.'), StringComparison.Ordinal);
    }

    /// <summary>
    /// A blank new value returns without adding a row. Both values are trimmed before they are
    /// compared.
    /// </summary>
    private static void Ekle(List<TkgmAktarimSatiri> liste, string anahtar, string ad, string mevcut, string yeni, string not = "", bool? doluMu = null)
    {
        if (string.IsNullOrWhiteSpace(yeni)) return;
        yeni = yeni.Trim();
        mevcut = (mevcut ?? "").Trim();
        // Mevcut "0" boş sayılır.
        var dolu = doluMu ?? (mevcut.Length > 0 && mevcut != "0");
        // The comparison is purely textual, ignoring case and treating commas as dots: "12,5"
        // matches "12.5", but "12.50" does not match "12.5".
        var ayni = string.Equals(mevcut, yeni, StringComparison.OrdinalIgnoreCase)
                   || string.Equals(mevcut.Replace(',', '.'), yeni.Replace(',', '.'), StringComparison.OrdinalIgnoreCase);

        // The caller's note comes first, followed by one status: "already the same" takes priority
        // over "will overwrite".
        var notlar = new List<string>();
        if (not.Length > 0) notlar.Add(not);
        if (ayni) notlar.Add(OrtakDil.Sec("zaten aynı", "already the same"));
        else if (dolu) notlar.Add(OrtakDil.Sec("üstüne yazılır", "will overwrite"));

        // Because Secili is !dolu && !ayni, only rows that fill an empty field start ticked.
        liste.Add(new TkgmAktarimSatiri
        {
            Anahtar = anahtar,
            AlanAdi = ad,
            Mevcut = mevcut,
            Yeni = yeni,
            Dolu = dolu,
            Ayni = ayni,
            Not = string.Join(" · ", notlar),
            // Boş alanlar varsayılan olarak işaretli. Dolular İŞARETSİZ gelir; işaretlenirse
            // "Yeni değer" sütunu üstüne yazılır.
            Secili = !dolu && !ayni
        });
    }

    /// <summary>Seçili satırları projeye uygular; uygulanan alan sayısını döndürür.</summary>
    public static int Uygula(BrireVio.Models.SiteInfo site, IEnumerable<TkgmAktarimSatiri> satirlar, Action<string, string> ekranaYaz = null, CultureInfo kultur = null)
    {
        // Must match the culture used in Oner, or edge texts may parse differently from how they
        // were formatted.
        kultur ??= CultureInfo.CurrentCulture;
        int adet = 0;
        foreach (var s in satirlar)
        {
            // Unticked rows are skipped, so the caller can pass the whole preview list or only the
            // form's Secilenler.
            if (!s.Secili) continue;
            switch (s.Anahtar)
            {
                case "City": site.City = s.Yeni; break;
                case "District": site.District = s.Yeni; break;
                case "Neighborhood": site.Neighborhood = s.Yeni; break;
                case "Sheet": site.Sheet = s.Yeni; break;
                case "Block": site.Block = s.Yeni; break;
                case "Parcel": site.Parcel = s.Yeni; break;
                // Area, coordinates and identity fields are stored as text exactly as shown; only
                // the two edges are converted to decimal.
                case "Area": site.Area = s.Yeni; break;
                case "ParcelShortEdge": site.ParcelShortEdge = Ondalik(s.Yeni, kultur); break;
                case "ParcelLongEdge": site.ParcelLongEdge = Ondalik(s.Yeni, kultur); break;
                case "Latitude": site.Latitude = s.Yeni; break;
                case "Longitude": site.Longitude = s.Yeni; break;
                // An unknown key continues without counting the row or calling back.
                default: continue;
            }
            adet++;
            // Called after the property is set, with the key and the text value rather than the
            // parsed decimal.
            ekranaYaz?.Invoke(s.Anahtar, s.Yeni);
        }
        return adet;
    }

    /// <summary>
    /// Tries the given culture first, so values Oner formatted in that culture parse back. Next it
    /// tries the invariant culture with commas turned into dots. Text that neither parse accepts
    /// becomes 0, which Oner later shows as an empty edge.
    /// </summary>
    private static decimal Ondalik(string s, CultureInfo k)
    {
        if (decimal.TryParse(s, NumberStyles.Any, k, out var v)) return v;
        if (decimal.TryParse(s.Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out v)) return v;
        return 0m;
    }

    /// <summary>Dolu-alan önizlemesindeki başlık satırı/durum etiketi için kısa metin.</summary>
    public static string HazirMetni(TkgmParselVerisi v) =>
        OrtakDil.K("{0} hazır — aktarmak için düğmeye basın", v.Ozet);
}
