namespace Renvefen.Core.Uygulama;

/// <summary>Şema çizim seçenekleri.</summary>
public sealed class FigureOptions
{
    /// <summary>Çıktı resim genişliği (piksel).</summary>
    public int Width { get; set; } = 1600;
    /// <summary>Çıktı resim yüksekliği (piksel).</summary>
    public int Height { get; set; } = 900;
    /// <summary>Tüm deneme kayma yüzeylerini silik çizgiyle çiz (null → çizilmez).</summary>
    public IReadOnlyList<SlipSurface>? Trials { get; set; }
    /// <summary>Kritik dairesel kayma yüzeyi (null → çizilmez).</summary>
    public SlipSurface? Critical { get; set; }
    /// <summary>Kritik yüzeye ait şerit seti (şerit bölüm çizgileri için).</summary>
    public SliceSet? Slices { get; set; }
    /// <summary>Bölge/katman dolgularını çiz.</summary>
    public bool FillRegions { get; set; } = true;
    /// <summary>Deneme kayma yüzeylerinin saydamlığı (0..1; varsayılan 0.13).</summary>
    public double TrialOpacity { get; set; } = 0.13;
    /// <summary>Deneme kayma yüzeylerinin çizgi kalınlığı (varsayılan 0.8).</summary>
    public double TrialWidth { get; set; } = 0.8;
    /// <summary>Zarf olarak çizilecek kayma yüzeyleri (null → çizilmez).</summary>
    public IReadOnlyList<SlipSurface>? Envelope { get; set; }
    /// <summary>Çizilecek işaret noktaları (null → çizilmez). Şemada yeşil eşkenar dörtgen olarak
    /// gösterilir.</summary>
    public IReadOnlyList<Pt>? Markers { get; set; }
    /// <summary>Turuncu kalın çizgiyle vurgulanacak zemin yüzeyi aralıkları; her aralık [x1,x2]
    /// (null → çizilmez).</summary>
    public List<(double, double)>? GroundRanges { get; set; }
    /// <summary>Şematik durum yüzeyleri (<see cref="RenvefenDurumYuzeyi"/>). Doluysa bunlar çizilir
    /// (kırmızı; belirleyici olan kalın, çizgi türüne göre düz/kesikli/noktalı); boşsa
    /// <see cref="Critical"/> çizilir.</summary>
    public IReadOnlyList<RenvefenDurumYuzeyi>? DurumYuzeyleri { get; set; }
}
