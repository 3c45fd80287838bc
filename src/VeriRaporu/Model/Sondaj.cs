using System.Text.Json;
using System.Text.Json.Serialization;
using VeriRaporu.Hesap;

namespace VeriRaporu.Model;

/// <summary>Sondaj kuyusu veri modeli — her alan JSON sözleşmesiyle eşleşir.</summary>
public sealed class Sondaj
{
    public string Ad { get; set; } = "";
    public double AgizKotuM { get; set; }
    public double DerinlikM { get; set; }

    // --- Konum ---
    public string Enlem { get; set; } = "";
    public string Boylam { get; set; } = "";
    public string X { get; set; } = "";
    public string Y { get; set; } = "";
    public string KonumGrHesabi { get; set; } = "";

    // --- Tarih ve saat ---
    public string BaslamaTarihi { get; set; } = "";
    public string BitisTarihi { get; set; } = "";

    // --- Sondaj ---
    public string MakineTipi { get; set; } = "";
    public string Yontem { get; set; } = "";
    public string UygulamaSekli { get; set; } = "";
    public SondajTuru Tur { get; set; }

    // --- Sondör ---
    public string Sondor { get; set; } = "";
    public string SondorBelgeNo { get; set; } = "";
    public string SorumluJeolojiMuhendisi { get; set; } = "";

    // --- Boru ---
    public string DelgiCapiMm { get; set; } = "";
    public string KarotCapi { get; set; } = "";
    public string SptSahmerdanTipi { get; set; } = "";
    public double MuhafazaBorusuM { get; set; }

    // --- Ortam ---
    public string HavaDurumu { get; set; } = "";
    public string Notlar { get; set; } = "";

    public List<LogTabakasi> Tabakalar { get; set; } = new();
    public List<Numune> Numuneler { get; set; } = new();
    public List<SptKaydi> Sptler { get; set; } = new();
    public List<KarotManevrasi> Karotlar { get; set; } = new();
    public List<PresiyometreDeneyi> Presiyometreler { get; set; } = new();
    public List<KuyuIciDeney> DigerDeneyler { get; set; } = new();
    public List<GarnerexOlcumu> GarnerexOlcumleri { get; set; } = new();
    public List<string> FotografKimlikleri { get; set; } = new();
    /// <summary>Sondaj sahasındaki karot sandıkları.</summary>
    public List<KarotSandigi> KarotSandiklari { get; set; } = new();

    /// <summary>Sondaj dip kotu (Ağız - Derinlik), m.</summary>
    public double DipKotuM => AgizKotuM - DerinlikM;

    /// <summary>
    /// This is the deepest layer bottom, not the sum of thicknesses, and it does not depend on
    /// DerinlikM. It is 0 when there are no layers.
    /// </summary>
    public double TabakaDerinligiM => Tabakalar.Count == 0 ? 0 : Tabakalar.Max(t => t.AltM);

    /// <summary>
    /// Yeraltı su seviyesi: en geç tarihli okumadaki su derinliği.
    /// Su yok (SuYok) işaretli okumalar hesaba katılmaz.
    /// </summary>
    public double? SonGarnerexM
    {
        get
        {
            // Readings marked SuYok are excluded, so if every reading is SuYok the level is null.
            var okumalar = GarnerexOlcumleri.Where(o => !o.SuYok).ToList();
            if (okumalar.Count == 0) return null;

            // Her okumayı (tarih + saat) olarak tek bir zaman damgasına çevir; tarihi
            // tanınmayan okuma varsa son eklenen okuma alınır.
            var damgalar = okumalar.Select(GarnerexDamgasi).ToList();
            // If even one reading has an unrecognised date, timestamps are ignored and the last
            // added reading is used.
            if (damgalar.Any(d => d == null))
                return okumalar[^1].DerinlikM;

            int son = 0;
            for (int i = 1; i < okumalar.Count; i++)
                if (damgalar[i]!.Value >= damgalar[son]!.Value) son = i;
            return okumalar[son].DerinlikM;
        }
    }

    /// <summary>Ölçüm tarihi + saatinden zaman damgası; tarih tanınmıyorsa null.</summary>
    private static DateTime? GarnerexDamgasi(GarnerexOlcumu o)
    {
        var tarih = TebligBekcisi.Tarih(o.Tarih);
        if (tarih == null) return null;

        // A dot is accepted as the separator, so "14.30" reads as 14:30. An unparsable time leaves
        // the bare date.
        var saat = (o.Saat ?? "").Trim().Replace('.', ':');
        if (saat.Length > 0 && TimeSpan.TryParseExact(
                saat, new[] { "h\\:mm", "h\\:m", "hh\\:mm", "hh\\:m" },
                System.Globalization.CultureInfo.InvariantCulture, out var ts))
            return tarih.Value + ts;
        return tarih.Value;
    }

    /// <summary>Bir derinliğin düştüğü zemin tabakası; sınırdaki değer alt tabakaya sayılır.</summary>
    public LogTabakasi? TabakaBul(double derinlikM)
    {
        for (int i = 0; i < Tabakalar.Count; i++)
        {
            var t = Tabakalar[i];
            bool sonTabaka = i == Tabakalar.Count - 1;
            // A depth on a shared boundary goes to the lower layer, but the last layer also keeps
            // its own bottom, so the deepest logged point still finds a layer. With layers 0–2 and
            // 2–5, depth 2 gives the second layer and depth 5 also gives it. Layers are checked in
            // list order, so with overlaps the first match wins. A depth in a gap returns null.
            if (derinlikM >= t.UstM && (derinlikM < t.AltM || (sonTabaka && derinlikM <= t.AltM)))
                return t;
        }
        return null;
    }

    /// <summary>
    /// A listed layer is tested through TabakaBul so that boundary and overlap rules match the
    /// lookup. A layer not in the list gets a plain half-open test and never contains its own
    /// bottom.
    /// </summary>
    public bool TabakadaMi(LogTabakasi t, double derinlikM)
        => Tabakalar.Contains(t)
            ? ReferenceEquals(TabakaBul(derinlikM), t)
            : derinlikM >= t.UstM && derinlikM < t.AltM;

    /// <summary>Şablon bilinmeyen alanları (geleceğe dönük) kaybetmemek için bag.</summary>
    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}

public sealed class LogTabakasi
{
    public double UstM { get; set; }
    public double AltM { get; set; }

    /// <summary>UI lejantındaki birim kimliği. Model motor kimliklerini bilmez; uyum katmanı çözer.</summary>
    public string LejantId { get; set; } = "";
    /// <summary>UI tarafından elle düzenlenebilen ham USCS metni.</summary>
    public string Uscs { get; set; } = "";
    /// <summary>Log çiziminde kullanılan renk; boşsa veri katmanı birim varsayılanı verebilir.</summary>
    public string Renk { get; set; } = "";
    /// <summary>Stratigrafi etiketleri için opsiyonel formasyon adı.</summary>
    public string Formasyon { get; set; } = "";
    /// <summary>Kullanıcı lejantında seçili grup/birim adı.</summary>
    public string KullaniciBirimAdi { get; set; } = "";

    public string Tanim { get; set; } = "";

    /// <summary>Kullanıcı "Tanım" alanını elle düzenlediyse işaretlenir.</summary>
    public bool TanimElle { get; set; }

    public int AyrismaDerecesi { get; set; }
    public int Dayanimlilik { get; set; }

    /// <summary>Tabaka kaya mı (zemin değil)?</summary>
    public bool KayaMi { get; set; }

    /// <summary>
    /// When AltM lies above UstM, the thickness is clamped to 0 instead of going negative.
    /// </summary>
    public double KalinlikM => Math.Max(0, AltM - UstM);

    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}

public sealed class Numune
{
    public NumuneTuru Tur { get; set; }
    public int No { get; set; }
    public double UstM { get; set; }
    public double AltM { get; set; }
    public int KaliteSinifi { get; set; }
    public string Kategori { get; set; } = "";
    public bool Alinamadi { get; set; }
    public string Aciklama { get; set; } = "";
    public string Tarih { get; set; } = "";

    public string TurKisaltma => Tur switch
    {
        NumuneTuru.UD => "UD",
        NumuneTuru.DS => "DS",
        NumuneTuru.SPT => "SPT-NS",
        NumuneTuru.Karot => "KAROT",
        NumuneTuru.Blok => "BLOK",
        NumuneTuru.Torba => "TORBA",
        NumuneTuru.Su => "SU",
        _ => "N",
    };

    /// <summary>
    /// A zero or negative No is written as 0. For example, "SK-1" with SPT No 3 gives
    /// "SK-1-SPT-NS-3".
    /// </summary>
    public string Kimlik(Sondaj s) => $"{s.Ad}-{TurKisaltma}-{(No > 0 ? No : 0)}";

    /// <summary>Araştırma çukuru numunesi kimliği (SK çıktılarıyla aynı biçim).</summary>
    public string KimlikCukur(ArastirmaCukuru c) => $"{c.Ad}-{TurKisaltma}-{(No > 0 ? No : 0)}";

    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}

public sealed class SptKaydi
{
    public double DerinlikM { get; set; }
    public int N0_15 { get; set; }
    public int N15_30 { get; set; }
    public int N30_45 { get; set; }
    public bool Refu { get; set; }
    public int RefuPenetrasyonCm { get; set; }

    /// <summary>Bu yarım metrelik ilerlemede numune alındı mı? Varsayılan Evet.</summary>
    public bool NumuneAlindi { get; set; } = true;

    public string? N0_15Metin { get; set; }
    public string? N15_30Metin { get; set; }
    public string? N30_45Metin { get; set; }

    /// <summary>N = N15_30 + N30_45 (ASTM D1586).</summary>
    public int N => N15_30 + N30_45;

    /// <summary>
    /// The three 15 cm increments end 0.45 m below the start, so a test at 3.00 ends at 3.45.
    /// </summary>
    public double BitisM => DerinlikM + 0.45;

    [JsonExtensionData]
    public Dictionary<string, JsonElement>? Ek { get; set; }
}
