using QuadeLin.Korelasyon;
using U = QuadeLin.Ortak.OrtakDil;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// DXF'e giden kesit çiziminin üretimi.
/// </summary>
public static class RenvefenCizim
{
    /// <summary>
    /// Verilen modelde statik durum için en kritik kayma yüzeyini arar, dilimleri
    /// ve TBDY detayını hesaplar, DXF'i yazar.
    /// </summary>
    public static (double? GammaRk, bool Var) KesitYaz(string yol, SlopeModel model,
        SearchSettings arama, string baslik, Func<GocmeBolgesi?, Action<DxfWriter>?>? ekUretici)
    {
        var sonuc = SurfaceSearch.Run(model, AnalysisCase.Static, arama);
        // With no critical surface, slices and detail stay null and the DXF is still written.
        var dilim = sonuc.Critical == null ? null : Slicer.Build(model, sonuc.Critical.Surface);
        var detay = sonuc.Critical == null ? null
            : Tbdy2018Solver.SolveAuto(model, sonuc.Critical.Surface, AnalysisCase.Static,
                model.Settings.KohezyonTerimi);
        // The factory is called even when no failure zone can be built, so it must accept null.
        SectionDxfExport.Write(yol, model, dilim, detay, baslik,
            ekUretici?.Invoke(GocmeBolgesiKur(dilim, detay)));
        return (sonuc.Critical?.FactorOfSafety, sonuc.Critical != null);
    }

    /// <summary>
    /// Dilimlerin giriş/çıkış aralığı (XEntry/XExit) ile TBDY detayının Gs ve
    /// gerekli Gs değerlerinden göçme bölgesini kurar. Dilim ya da detay yoksa
    /// veya geçersizse null döner.
    /// </summary>
    public static GocmeBolgesi? GocmeBolgesiKur(SliceSet? set, CircleResult? detay)
    {
        if (set == null || !set.IsValid || detay == null || !detay.IsValid) return null;
        return GocmeBolgesi.Kur(set.XEntry, set.XExit, detay.FactorOfSafety,
            detay.RequiredFactor);
    }

    /// <summary>
    /// Proje, kesit ve isteğe bağlı aşama bilgisinden çizim başlığını kurar.
    /// </summary>
    public static string Baslik(ReportProjectInfo bilgi, string planKesitAdi, RenvefenAsama? asama = null)
    {
        // The model's section name wins; the plan section name is used only when that is empty.
        var kesit = bilgi.SectionName.Length > 0 ? bilgi.SectionName
            : string.IsNullOrWhiteSpace(planKesitAdi) ? L.T.Bos
            : L.T.Section + planKesitAdi;
        var parca = bilgi.ProjectName.Length > 0
            ? (kesit.Length > 0 ? bilgi.ProjectName + L.T.Sep + kesit : bilgi.ProjectName)
            : (kesit.Length > 0 ? L.T.Renvefen + kesit : L.T.Sevazf);
        if (asama != null)
            parca += $"{L.T.Phase}{asama.No}" + (asama.Aciklama.Length > 0 ? L.T.Dash + asama.Aciklama : L.T.Bos);
        return parca;
    }

    /// <summary>Aşama açıklamasını dosya adına indirger; en çok 40 karakter tutulur.</summary>
    public static string AsamaDosyaAdi(RenvefenAsama a)
    {
        var ad = a.Aciklama.Trim();
        // Replacement runs before truncation, so the 40-character limit counts replaced
        // characters.
        foreach (var c in Path.GetInvalidFileNameChars()) ad = ad.Replace(c, '_');
        ad = ad.Replace(' ', '_');
        if (ad.Length > 40) ad = ad[..40];
        // D2 sets a minimum width: stage 3 gives "RENVEFEN_03", stage 123 gives "RENVEFEN_123".
        return $"RENVEFEN_{a.No:D2}" + (ad.Length > 0 ? L.T.Alt + ad : L.T.Bos) + L.T.CizimKesitXdxfde;
    }

    /// <summary>Çakışan kesit adları sessizce ÜZERİNE YAZILMASIN.</summary>
    public static string BenzersizYol(string klasor, string dosyaAdi,
        ISet<string> kullanilan)
    {
        var taban = Path.GetFileNameWithoutExtension(dosyaAdi);
        var uzanti = Path.GetExtension(dosyaAdi);
        var yol = Path.Combine(klasor, taban + uzanti);
        int sayac = 2;
        // Lower-cased comparison makes "A.dxf" and "a.dxf" collide; only the set is checked, not
        // the disk.
        while (kullanilan.Contains(yol.ToLowerInvariant()))
        {
            // Numbering starts at 2, so the first clash gets suffix 2 and the next one 3.
            yol = Path.Combine(klasor, $"{taban}{L.T.Alt}{sayac}{uzanti}");
            sayac++;
        }
        // This holds only if the caller passes the same set for every file of one export.
        kullanilan.Add(yol.ToLowerInvariant());
        return yol;
    }
}
