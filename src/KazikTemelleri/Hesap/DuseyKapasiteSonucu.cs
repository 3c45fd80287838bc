using KazikTemelleri.Domain;

namespace KazikTemelleri.Hesap;

/// <summary>Düşey kazık kapasitesi sonucu. Kuvvetler kN cinsindendir.</summary>
public sealed class DuseyKapasiteSonucu
{
    /// <summary>
    /// Stays false unless set, so a default instance reads as not calculated.
    /// </summary>
    public bool Hesaplandi { get; set; }

    /// <summary>Dayanımsız tabakaların toplam boyu (m).</summary>
    public double DayanimsizBoyM { get; set; }
    public List<string> DayanimsizTabakalar { get; } = new();

    /// <summary>Gövde sürtünme kapasitesi (kN).</summary>
    public double QsKn { get; set; }

    /// <summary>Uç dayanımı (kN).</summary>
    public double QuKn { get; set; }

    public double QnKn { get; set; }

    /// <summary>Toplam kapasite: Qs + Qu.</summary>
    public double QtKn => QsKn + QuKn;

    /// <summary>
    /// Set independently; unlike QtKn, these are not derived from other members.
    /// </summary>
    public double QtvKn { get; set; }
    public double QtvSuruklemesizKn { get; set; }
    public double QnTamMobilizeKn { get; set; }

    /// <summary>Qn değerinin kaynağı.</summary>
    public string QnKaynak { get; set; } = string.Empty;

    /// <summary>İzlenen hesap yolu.</summary>
    public string Yol { get; set; } = string.Empty;

    /// <summary>Tabaka bazında gövde sürtünme katkıları.</summary>
    public List<TabakaKatkisi> Katkilar { get; } = new();

    /// <summary>Hesap notları.</summary>
    public List<string> Notlar { get; } = new();

    /// <summary>
    /// Public mutable fields, with text defaulting to empty rather than null.
    /// </summary>
    public sealed class TabakaKatkisi
    {
        public string Ad = string.Empty;
        public double UstKotM;
        public double AltKotM;
        public double FsKpa;
        public double QsKn;
        public string Kaynak = string.Empty;
    }
}
