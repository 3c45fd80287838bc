namespace QuadeLin.Cpt.Temel;

/// <summary>Taslak temel tanımı (boyutlar ve yük).</summary>
public sealed class TemelTanimi
{
    /// <summary>
    /// The defaults describe a 5 m square footing 2 m deep under 200 kPa gross pressure, checked
    /// against 25 mm of settlement.
    /// </summary>
    public string Ad { get; set; } = "Temel";
    /// <summary>Temel genişliği B (m).</summary>
    public double B { get; set; } = 5.0;
    /// <summary>Temel boyu L (m).</summary>
    public double L { get; set; } = 5.0;
    /// <summary>Temel derinliği Df (m).</summary>
    public double Df { get; set; } = 2.0;
    /// <summary>Brüt taban basıncı (kPa).</summary>
    public double QBrutKPa { get; set; } = 200;
    /// <summary>İsteğe bağlı servis düzeyi basıncı (kPa).</summary>
    public double? QServisKPa { get; set; }
    /// <summary>İzin verilen toplam oturma (mm).</summary>
    public double IzinVerilenOturmaMm { get; set; } = 25;
}

/// <summary>Taslak temel hesap ayarları.</summary>
public sealed class TemelAyari
{
    /// <summary>qc ortalama çarpanı.</summary>
    public double QcOrtalamaKati { get; set; } = 1.0;

    /// <summary>Elle girilmiş qc ortalama derinliği (m), isteğe bağlı.</summary>
    public double? QcOrtalamaElleDerinlik { get; set; }

    /// <summary>K_φ katsayısı.</summary>
    public double KPhi { get; set; } = 0.16;

    public double TasimaGs { get; set; } = 3.0;

    /// <summary>Açı (derece).</summary>
    public double Alpha { get; set; } = 5.0;

    /// <summary>Süre (yıl).</summary>
    public double SureYil { get; set; } = 20;

    /// <summary>Birim hacim ağırlık (kN/m³).</summary>
    public double GammaKNm3 { get; set; } = 18.5;

    /// <summary>Doygun birim hacim ağırlık (kN/m³).</summary>
    public double GammaSatKNm3 { get; set; } = 20.0;

    /// <summary>Suyun birim hacim ağırlığı (kN/m³).</summary>
    public double GammaSuKNm3 { get; set; } = 9.81;

    /// <summary>Yeraltı su seviyesi derinliği (m).</summary>
    public double YassDerinligi { get; set; } = 11.5;

    /// <summary>Atmosfer basıncı (kPa).</summary>
    public double PaKPa { get; set; } = 100.0;

    /// <summary>α_M üst sınırı.</summary>
    public double AlphaMTavan { get; set; } = 8.0;

    /// <summary>Varsayılan zemin davranış indeksi Ic.</summary>
    public double VarsayilanIc { get; set; } = 1.8;

    /// <summary>Ortalama penceresi kalınlığı (m).</summary>
    public double OrtalamaPenceresi { get; set; } = 0.1;
}

/// <summary>Gerekli qc ve izin verilen kapasite hesap sonucu (özet + izlenebilirlik detayı).</summary>
public sealed class GerekliQcSonucu
{
    /// <summary>Net taban basıncı q_net (kPa).</summary>
    public double QNetKPa { get; set; }
    /// <summary>Taşıma gücü için gerekli qc (MPa).</summary>
    public double QcTasimaMPa { get; set; }
    /// <summary>Schmertmann yöntemine göre gerekli qc (MPa).</summary>
    public double QcSchmertmannMPa { get; set; }
    /// <summary>Meyerhof yöntemine göre gerekli qc (MPa).</summary>
    public double QcMeyerhofMPa { get; set; }
    /// <summary>Yöneten qc (MPa).</summary>
    public double QcYonetenMPa { get; set; }
    /// <summary>Yöneten sınamanın adı.</summary>
    public string Yoneten { get; set; } = string.Empty;
    /// <summary>C1 düzeltme faktörü.</summary>
    public double C1 { get; set; }
    /// <summary>C2 düzeltme faktörü.</summary>
    public double C2 { get; set; }
    /// <summary>Kare temel için tepe Iz değeri.</summary>
    public double IzTepeKare { get; set; }
    /// <summary>Şerit temel için tepe Iz değeri.</summary>
    public double IzTepeSerit { get; set; }
    /// <summary>Şerit ağırlığı.</summary>
    public double SeritAgirligi { get; set; }
    /// <summary>Iz eğrisinin derinlik üzerinden integrali.</summary>
    public double IzIntegrali { get; set; }
    /// <summary>Etki derinliği (m).</summary>
    public double EtkiDerinligi { get; set; }
    /// <summary>(derinlik, Iz) izlenebilirlik tablosu.</summary>
    public List<(double Derinlik, double Iz)> IzEgrisi { get; } = new();
    /// <summary>Tepe noktası derinliği (m) — bu derinliğe kadar Iz, Iz0'dan IzTepe'ye doğrusal artar.</summary>
    public double ZTepe { get; set; }

    /// <summary>Sıfır noktası derinliği (m) — bu derinlikten sonra Iz=0.</summary>
    public double ZSifir { get; set; }

    /// <summary>Taban altı derinliğe göre Iz(z): 0..ZTepe arasında Iz0'dan IzTepe'ye, ZTepe..ZSifir
    /// arasında IzTepe'den 0'a doğrusal; daha derinde 0.</summary>
    public double Iz(double zTaban)
    {
        // Iz reads Iz0, IzTepe, ZTepe and ZSifir, so these must be set before it is called. With
        // all four left at 0 it returns 0 at every depth. At or above the base it returns Iz0.
        if (zTaban <= 0) return
            Iz0;
        // This is the rising limb. Example: Iz0 0.1, IzTepe 0.5 and ZTepe 2.5 give 0.1 + 0.4 ×
        // 1.25 / 2.5 = 0.3 at 1.25 m below the base.
        if (zTaban <= ZTepe)
            return ZTepe > 0 ? Iz0 + (IzTepe - Iz0) * zTaban / ZTepe : IzTepe;
        // This is the falling limb. Example: IzTepe 0.5, ZTepe 2.5 and ZSifir 10 give 0.5 × (10 −
        // 6.25) / 7.5 = 0.25 at 6.25 m; at ZSifir itself it already gives 0.
        if (zTaban <= ZSifir)
            return ZSifir > ZTepe ? IzTepe * (ZSifir - zTaban) / (ZSifir - ZTepe) : 0.0;
        // Past ZSifir the factor stays zero at any depth.
        return 0.0;
    }
    /// <summary>Taban seviyesinde efektif düşey gerilme σ'v0 (kPa).</summary>
    public double Sv0EfTabanKPa { get; set; }
    /// <summary>Yöneten oturma (mm).</summary>
    public double YonetenOturmaMm { get; set; }
    /// <summary>Ortalama qc (MPa); hesaplanamazsa null.</summary>
    public double? QcOrtalamaMPa { get; set; }

    /// <summary>Ortalama penceresinin üst derinliği (m).</summary>
    public double QcOrtalamaUst { get; set; }

    /// <summary>Ortalama penceresinin alt derinliği (m).</summary>
    public double QcOrtalamaAlt { get; set; }

    /// <summary>Ortalamaya giren okuma sayısı.</summary>
    public int QcOrtalamaOkuma { get; set; }
    /// <summary>Nihai taşıma gücü q_ult (kPa); hesaplanamazsa null.</summary>
    public double? QultKPa { get; set; }
    /// <summary>İzin verilen taşıma gücü q_izin (kPa); hesaplanamazsa null.</summary>
    public double? QizinKPa { get; set; }
    /// <summary>Tepe Iz değeri.</summary>
    public double IzTepe { get; set; }
    /// <summary>Yüzeydeki Iz değeri.</summary>
    public double Iz0 { get; set; }
    /// <summary>Uyarılar (boş ise uyarı yok).</summary>
    public List<string> Uyarilar { get; } = new();

    /// <summary>Taşıma gücü hükmü.</summary>
    public string TasimaHukmu { get; set; } = string.Empty;
}

/// <summary>Tek temel oturma sonucu: Schmertmann ve elastik yöntem özetleri.</summary>
public sealed class OturmaSonucu
{
    /// <summary>
    /// The numeric results default to zero and the verdict strings to empty. Hesaplandi stays false
    /// until it is set, so a zero settlement alone does not show that a calculation ran.
    /// </summary>
    public double SchmertmannMm { get; set; }
    /// <summary>Elastik yöntemle oturma (mm).</summary>
    public double ElastikMm { get; set; }
    public double EsdegerQcMPa { get; set; }
    public double Kapsama { get; set; }
    public string SchmertmannHukmu { get; set; } = string.Empty;
    public string ElastikHukmu { get; set; } = string.Empty;
    /// <summary>
    /// The list properties are get-only and created with the object, so they are never null.
    /// Callers fill them in place rather than replace them.
    /// </summary>
    public List<(double z, double mm)> SchmertmannBirikim { get; } = new();
    public List<(double z, double mm)> ElastikBirikim { get; } = new();
    public List<string> Uyarilar { get; } = new();
    public bool Hesaplandi { get; set; }
    public int KullanilanOkuma { get; set; }
    /// <summary>(derinlik, Iz) eğrisi.</summary>
    public List<(double, double)> IzEgrisi { get; } = new();
    /// <summary>(derinlik, Δσ) eğrisi.</summary>
    public List<(double, double)> DeltaSigmaEgrisi { get; } = new();

    /// <summary>(derinlik, M) eğrisi.</summary>
    public List<(double, double)> MEgrisi { get; } = new();

    /// <summary>Hesapta kullanılan (derinlik, qc) okumaları.</summary>
    public List<(double, double)> KullanilanQc { get; } = new();
}
