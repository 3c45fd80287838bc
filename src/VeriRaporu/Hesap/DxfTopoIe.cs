namespace VeriRaporu.Hesap;

/// <summary>DXF katman bilgisi: ad, çizgi/nokta sayıları ve kotlu tepe aralığı.</summary>
public sealed record DxfTopoKatmani(string Ad, int Egri, int Nokta, int Kotsuz, double ZMin, double ZMax);

/// <summary>DXF'ten çıkan katmanlar, topoğrafya eğrileri, noktalar ve uyarılar.</summary>
public sealed class DxfTopoSonucu {
    /// <summary>
    /// Each curve carries the name of the DXF layer it was read from.
    /// </summary>
    public List<(string Katman, Model.EsYukselti Egri)> Egriler { get; } = new();
    public List<(string Katman, Model.TopoNoktasi Nokta)> Noktalar { get; } = new();
    public List<DxfTopoKatmani> Katmanlar { get; } = new();
    public List<string> Uyarilar { get; } = new();
}
