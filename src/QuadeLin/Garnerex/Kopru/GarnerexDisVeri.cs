namespace QuadeLin.Garnerex.Kopru;

/// <summary>
/// Ana programdan (rapor formları, İksa, Şev, Dayanma) sızma modülüne aktarılan veri:
/// proje kimliği, sondajlar, temel, iksa cephesi ve bölgeli kesit.
/// </summary>
public sealed class GarnerexDisVeri
{
    /// <summary>Kaynağın damgası (hangi modülden, ne zaman).</summary>
    public string Kaynak { get; set; } = string.Empty;
    /// <summary><see cref="GarnerexKaynakModulKodu"/> kodlarından biri.</summary>
    public string KaynakModul { get; set; } = GarnerexKaynakModulKodu.BrireVio;
    public string ProjeAdi { get; set; } = string.Empty;
    public string IlIlce { get; set; } = string.Empty;
    public string AdaParsel { get; set; } = string.Empty;
    public string Isveren { get; set; } = string.Empty;
    public string Muellif { get; set; } = string.Empty;
    public string RaporSondaji { get; set; } = string.Empty;
    public List<GarnerexDisSondaj> Sondajlar { get; set; } = [];
    public GarnerexDisTemel? Temel { get; set; }
    public GarnerexDisIksa? Iksa { get; set; }
    public GarnerexDisKesit? Kesit { get; set; }
    public List<(double X, double Z)> RenvefenAraziCizgisi { get; set; } = [];
    public List<(double X, double Z)> RenvefenFreatik { get; set; } = [];
    /// <summary>Temel bilgisi projeye yazılsın mı.</summary>
    public bool TemelAktar { get; set; } = true;
    /// <summary>Sondajın yeraltı suyu derinliği başlangıç su seviyesi olarak alınsın mı.</summary>
    public bool YassAktar { get; set; } = true;
    /// <summary>Ana programın aktarım sırasında eklediği notlar.</summary>
    public List<string> KabukNotlari { get; set; } = [];
}

/// <summary>Bir sondaj: konum, arazi kotu, yeraltı suyu derinliği ve tabakalar.</summary>
public sealed class GarnerexDisSondaj
{
    public string Ad { get; set; } = string.Empty;
    public double AraziKotuM { get; set; }
    public double PlanXM { get; set; }
    public double PlanYM { get; set; }
    public double? YassDerinligiM { get; set; }
    public List<GarnerexDisTabaka> Tabakalar { get; set; } = [];
}

/// <summary>Bir zemin tabakası ya da malzeme; verilmeyen değerler null.</summary>
public sealed class GarnerexDisTabaka
{
    public string Ad { get; set; } = string.Empty;
    public string Uscs { get; set; } = string.Empty;
    public double UstDerinlikM { get; set; }
    public double AltDerinlikM { get; set; }
    public double GamaDoğalKnM3 { get; set; }
    public double GamaDoygunKnM3 { get; set; }
    public double? SurtunmeAcisiDerece { get; set; }
    public double? KohezyonKpa { get; set; }
    public double? CuKpa { get; set; }
    public double? EMpa { get; set; }
    public double? Poisson { get; set; }
    public double? InceOraniYuzde { get; set; }
    public double? CvM2Yil { get; set; }
    public string DrenajKosulu { get; set; } = string.Empty;
    public double? MvCm2Kg { get; set; }
    public double? Cc { get; set; }
    public double? Cr { get; set; }
    public double? E0 { get; set; }
    public double? OnKonsolidasyonKpa { get; set; }
    /// <summary>Ölçülmüş geçirimlilik (m/s); yoksa null.</summary>
    public double? KMs { get; set; }
    public string KKaynagi { get; set; } = string.Empty;
}

/// <summary>Yapının temeli.</summary>
public sealed class GarnerexDisTemel
{
    public string Tip { get; set; } = string.Empty;
    public double KisaKenarM { get; set; }
    public double UzunKenarM { get; set; }
    public double TemelDerinligiM { get; set; }
    public double EnBuyukKaziDerinligiM { get; set; }
    public int BodrumSayisi { get; set; }
    public double YapiAgirligiKn { get; set; }
    public double OrtalamaTabanBasinciKpa { get; set; }
    public List<(double X, double Y)> PlanPoligonu { get; set; } = [];
}

/// <summary>İksa cephesi: perde, kazı, aşamalar, su ve tabakalar. Verilmeyen uzunluklar NaN.</summary>
public sealed class GarnerexDisIksa
{
    public string CepheAdi { get; set; } = string.Empty;
    public string DuvarTipi { get; set; } = string.Empty;
    public bool Gecirimsiz { get; set; } = true;
    public double DuvarUstKotuM { get; set; }
    public double DuvarUcKotuM { get; set; } = double.NaN;
    public double DuvarBoyuM { get; set; } = double.NaN;
    public double DuvarKalinligiM { get; set; } = double.NaN;
    public double KazikCapiM { get; set; } = double.NaN;
    public double KazikAraligiM { get; set; } = double.NaN;
    public double SonKaziDerinligiM { get; set; } = double.NaN;
    public double CepheUzunluguM { get; set; } = double.NaN;
    public double KaziGenisligiM { get; set; } = double.NaN;
    public string KaziGenisligiKaynagi { get; set; } = string.Empty;
    public List<GarnerexDisIksaAsamasi> Asamalar { get; set; } = [];
    public List<double> AsamaKaziDerinlikleriM { get; set; } = [];
    public bool SuVar { get; set; }
    public double ArkaSuDerinligiM { get; set; } = double.NaN;
    public double OnSuDerinligiM { get; set; } = double.NaN;
    public List<GarnerexDisTabaka> Tabakalar { get; set; } = [];
    public bool JetGroutVar { get; set; }
    public double JetGroutDerinlikM { get; set; }
    public double JetGroutGenislikM { get; set; }
    /// <summary>Ankraj / destek satırları (bilgi olarak aktarılır).</summary>
    public List<string> DestekBilgisi { get; set; } = [];
}

/// <summary>Bir iksa kazı aşaması.</summary>
public sealed class GarnerexDisIksaAsamasi
{
    public string Ad { get; set; } = string.Empty;
    public double KaziDerinligiM { get; set; }
    /// <summary>Aşamada kazı içindeki su derinliği (arazi kotundan); verilmezse NaN.</summary>
    public double IcSuDerinligiM { get; set; } = double.NaN;
}
