/*
 * Builds a moment-curvature curve for one reinforced concrete pile under a given axial force, and
 * holds the data types for negative skin friction causes and results. Kur rejects unusable
 * geometry, pile type, reinforcement or concrete class and records the reason in Notlar. Otherwise
 * it hands a section and material to PMGenerator together with local concrete and steel stress
 * laws. At each curvature it bisects for the strain that balances nKn, then raises the curvature
 * by 12% until the concrete crushes or the steel strain limit is reached. The remaining classes
 * only carry user inputs, per-layer decisions and a settlement profile.
 */
using QuadeLin.Ortak;
using KazikTemelleri;
using Iksa.Core.Models.ConcreteDesign;
using Iksa.Core.Services;
using KazikTemelleri.Domain;
using KTBetonarme = Iksa.Core.Services.ConcreteDesign;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Mevcut PMGenerator motoruna dayanan moment-eğrilik eğrisi. Tekil kazık, verilen eksenel kuvvet altında
/// her eğrilik adımı için kuvvet dengesini sağlayan şekil değiştirme profili aranarak kurulur.
/// </summary>
public static class MomentEgrilik
{
    /// <summary>Beton ezilmesi şekil değiştirme sınırı (TS EN 1992-1-1 §3.1.7).</summary>
    public const double EpsilonCu = 0.0035;

    public static MomentEgrilikSonucu Kur(KazikTanimi k, double nKn)
    {
        // Gross stiffness is set before any check, so every early return still carries E·I,brüt.
        var sonuc = new MomentEgrilikSonucu { NKn = nKn, EiBrutKnM2 = k.EKpa * k.AtaletM4 };

        var donati = k.Donati;
        if (k.CapM <= 1e-9) { sonuc.Notlar.Add("Kazık geometrisi tanımsız (çap sıfır)."); return sonuc; }
        if (k.CelikBoruMu || k.MikroBoruMu)
        {
            sonuc.Notlar.Add(OrtakDil.K("Çelik boru/mikro kazık için donatı dağılımı tanımsız; moment-eğrilik kurulmadı (E·I tabloyla kullanılır)."));
            return sonuc;
        }
        if (k.Tip == KazikTipi.PlastikKazik || !donati.Var || donati.CubukAdedi < 1 || donati.CubukCapiMm <= 1e-9)
        {
            sonuc.Notlar.Add(OrtakDil.K("Donatı tanımsız/yok; plain beton kapasitesi moment-eğrilik yerine E·I üzerinden okunur."));
            return sonuc;
        }

        double fck = Beton.FckMpa(k.BetonSinifi);
        // EKpa divided by 1000 gives MPa, the same unit as fck, so both stress laws work in MPa.
        double ecm = k.EKpa / 1000.0;
        if (fck <= 1e-9 || ecm <= 1e-9 || !Beton.Tanimli(k.BetonSinifi))
        { sonuc.Notlar.Add(OrtakDil.K("Geçerli beton sınıfı tanımsız; moment-eğrilik kurulamadı ({0}).", k.BetonSinifi)); return sonuc; }

        // Beton gerilme-şekil değiştirme ilişkisi:
        //   Basınç: ε ≤ εc2 için σ = fc(2(ε/εc2)-(ε/εc2)^2); εc2 < ε ≤ εcu arasında 0,85·fc'ye doğrusal düşüş; εcu ötesinde sıfır.
        //   Çekme: çatlama şekil değiştirmesine kadar σ = Ecm·ε, sonrasında sıfır.
        double deltaC2 = 0.35 * System.Math.Sqrt(fck);
        // deltaC2 is used as the tensile strength and aciMdl as the cracking strain; for fck = 30
        // and Ecm = 33000 MPa this gives 1.917 MPa and about 5.8e-5.
        double aciMdl = deltaC2 / ecm;
        // Strain at peak compressive stress; with fck = 30 and Ecm = 33000 it is about 0.00182,
        // below EpsilonCu.
        double epsC2 = 2.0 * fck / ecm;
        // Steel yield stress in MPa, 500 for the Anahtar class and 420 for any other class.
        double femin = donati.CelikSinifi == BetonarmeAciklama.Anahtar ? 500.0 : 420.0;

        var section = new SectionModel
        {
            Diameter = k.CapM * 100.0,
            Cover = donati.PaspayiCm,
            StirrupDiameter = donati.FretCapiMm,
            LongitudinalBarDiameter = donati.CubukCapiMm,
            LongitudinalBarCount = System.Math.Max(3, donati.CubukAdedi),
            StirrupSpacing = donati.FretAraligiCm,
            StirrupLegCount = 2,
            ShearRegion = "Temel altı",
        };
        var material = new MaterialModel
        {
            ConcreteClass = k.PMBetonSinifi(),
            SteelClass = donati.CelikSinifi == BetonarmeAciklama.Anahtar ? BetonarmeAciklama.Anahtar : BetonarmeAciklama.AnahtarFallback,
        };
        var reinforcement = new GeometryEngine().CreateReinforcement(section);
        var generator = new KTBetonarme.PMGenerator(section, material, reinforcement, new MaterialEngine());

        double BetonGerilmesi(double eps)
        {
            // Compression is positive strain; tension is negative.
            if (eps >= 0.0)
            {
                if (eps <= epsC2)
                {
                    double oran = eps / epsC2;
                    return fck * (2.0 * oran - oran * oran);
                }
                if (eps <= EpsilonCu)
                    return fck * (1.0 - 0.15 * (eps - epsC2) / System.Math.Max(1e-9, EpsilonCu - epsC2));
                return 0.0;
            }
            // Concrete carries tension linearly down to -aciMdl and nothing beyond.
            return eps >= -aciMdl ? ecm * eps : 0.0;
        }

        // Elastic-perfectly plastic steel with E = 200000 MPa, capped at ±femin.
        double CelikGerilmesi(double eps) => System.Math.Clamp(200000.0 * eps, -femin, femin);

        // Verilen eğrilik için eksenel kuvvet dengesini sağlayan şekil değiştirmeyi ikiye bölme ile arar.
        double? Coz(double egrilik, out KTBetonarme.PMPoint? nokta)
        {
            nokta = null;
            // The bracket from -0.02 to EpsilonCu assumes axial force rises with strain; nKn
            // outside the forces at both ends yields null.
            double alt = -0.02;
            double ust = EpsilonCu;
            double nAlt = generator.EvaluateStrainProfile(alt, egrilik, BetonGerilmesi, CelikGerilmesi).AxialForce;
            double nUst = generator.EvaluateStrainProfile(ust, egrilik, BetonGerilmesi, CelikGerilmesi).AxialForce;
            if (nKn < nAlt || nKn > nUst) return null;
            // Fifty-five halvings shrink the 0.0235-wide bracket to about 6.5e-19.
            for (int adim = 0; adim < 55; adim++)
            {
                double orta = 0.5 * (alt + ust);
                if (generator.EvaluateStrainProfile(orta, egrilik, BetonGerilmesi, CelikGerilmesi).AxialForce < nKn)
                    alt = orta;
                else
                    ust = orta;
            }
            double dengeEps = 0.5 * (alt + ust);
            nokta = generator.EvaluateStrainProfile(dengeEps, egrilik, BetonGerilmesi, CelikGerilmesi);
            return dengeEps;
        }

        // Radius in cm, because section.Diameter was set as CapM·100.
        double cap = section.Diameter / 2.0;
        double kabulAtaleti = k.AtaletM4 / (k.CapM / 2.0);
        // Başlangıç eğriliği: çatlama momentinin brüt rijitliğe oranının yirmide biri.
        double pVals = (deltaC2 * 1000.0 + System.Math.Max(0.0, nKn) / System.Math.Max(1e-9, k.AlanM2)) * kabulAtaleti;
        // Curvature is in 1/m; the floor of 1e-7 keeps the first step above zero.
        double meuKabul = System.Math.Max(1e-7, pVals / System.Math.Max(1e-9, sonuc.EiBrutKnM2) / 20.0);

        bool catlamaBildirildi = false;
        for (int i = 0; i < 200; i++)
        {
            // Dividing by 100 gives curvature per cm, matching the cm radius.
            double? kok = Coz(meuKabul / 100.0, out var point);
            if (kok is null || point is null)
            {
                // A failure after the first point ends the curve with the points found so far;
                // failure at the first point means nKn is outside the section capacity.
                if (sonuc.Noktalar.Count != 0) break;
                sonuc.Notlar.Add(OrtakDil.K("Eksenel kuvvet (N = {0} kN) kesit kapasitesi dışında; moment-eğrilik kurulamadı.", nKn));
                return sonuc;
            }
            // The root minus curvature times radius gives the strain at the extreme tension fibre.
            double kenarEps = kok.Value - meuKabul / 100.0 * cap;
            if (!catlamaBildirildi && kenarEps < -aciMdl)
            {
                catlamaBildirildi = true;
                // Mcr is taken from the last point before the tension edge cracked, or from this
                // point if it is the first.
                sonuc.McrKnM = sonuc.Noktalar.Count > 0 ? sonuc.Noktalar[^1].MKnM : point.Moment;
            }
            sonuc.Noktalar.Add((meuKabul, point.Moment));
            // Beton ezilmesi veya çekme donatısının kopma şekil değiştirmesi aşıldığında dur.
            if (point.MaxConcreteStrain >= EpsilonCu - 1e-9 || point.MinSteelStrain < -0.05) break;
            // Over 200 steps the curvature can grow by up to 1.12^199, about 6e9 times the start.
            meuKabul *= 1.12;
        }

        // Fewer than three points leave Hesaplandi false.
        if (sonuc.Noktalar.Count < 3) { sonuc.Notlar.Add("Moment-eğrilik noktası üretilemedi."); return sonuc; }

        // Initial stiffness is the secant through the first point.
        sonuc.EiBaslangicKnM2 = sonuc.Noktalar[0].MKnM / sonuc.Noktalar[0].KappaRdm;
        sonuc.MmaksKnM = sonuc.Noktalar.Max(x => x.MKnM);
        // Without cracking, Mcr is set to the peak moment.
        if (!catlamaBildirildi)
            sonuc.McrKnM = sonuc.MmaksKnM;
        sonuc.Notlar.Add(OrtakDil.K("Moment-eğrilik eğrisi üretildi (tabaka modeli + çekme bölgesi, N = {0} kN). E·I0: {1} kN·m²; E·I,brüt: {2} kN·m²; Mcr = {3} kN·m; Mmaks = {4} kN·m; {5} nokta.",
            nKn, sonuc.EiBaslangicKnM2, sonuc.EiBrutKnM2, sonuc.McrKnM, sonuc.MmaksKnM, sonuc.Noktalar.Count));
        // Hesaplandi becomes true only on this path.
        sonuc.Hesaplandi = true;
        return sonuc;
    }
}

/// <summary>Negatif sürtünmeye (sürüklenme) yol açan, kullanıcının girdiği nedenler.</summary>
    public sealed class SuruklemeNedenleri
    {
        /// <summary>Kullanıcı nedenleri belirtti mi.</summary>
        public bool Belirtildi { get; set; }
        /// <summary>Yeni dolgu tabakası kalınlığı (m).</summary>
        public double YeniDolguKalinligiM { get; set; }
        /// <summary>Yeni dolgu birim hacim ağırlığı (kN/m³).</summary>
        public double YeniDolguGamaKnM3 { get; set; } = 18.0;
        /// <summary>Yüzey sürşarj yükü (kPa).</summary>
        public double SursarjKpa { get; set; }
        /// <summary>Su seviyesi düşümü (m).</summary>
        public double SuSeviyesiDusumuM { get; set; }
        /// <summary>Taze dolgu var mı.</summary>
        public bool TazeDolguVar { get; set; }
        /// <summary>Dolgu ve sürşarjdan gelen yüzey ek gerilmesi (kPa).</summary>
        public double YuzeyEkGerilmeKpa => Math.Max(0.0, YeniDolguKalinligiM) * Math.Max(0.0, YeniDolguGamaKnM3) + Math.Max(0.0, SursarjKpa);
        /// <summary>En az bir etkin neden var mı.</summary>
        public bool NedenVar => YuzeyEkGerilmeKpa > 1e-9 || SuSeviyesiDusumuM > 1e-9 || TazeDolguVar;

        public string Ozet()
        {
            // When Belirtildi is false, the fixed text is returned whatever the other values are.
            if (!Belirtildi) return "Sürtünme çekici nedenleri girilmedi (V2 çubuk koruması).";
            var p = new System.Collections.Generic.List<string>();
            if (YeniDolguKalinligiM > 1e-9) p.Add($"yeni dolgu {YeniDolguKalinligiM} m × {YeniDolguGamaKnM3} kN/m³ = {YeniDolguKalinligiM * YeniDolguGamaKnM3} kPa");
            if (SursarjKpa > 1e-9) p.Add($"yüzey sürşarjı {SursarjKpa} kPa");
            if (SuSeviyesiDusumuM > 1e-9) p.Add($"tabanüstü su seviyesi düşümü {SuSeviyesiDusumuM} m (konsolidasyon)");
            if (TazeDolguVar) p.Add("taze (yeni) dolgu varlığı");
            // Causes were specified but none is active, so the no-cause text is returned.
            return p.Count > 0 ? string.Join("; ", p) : "nedensiz (yüzey oturması dolgu/sursarj/su düşümü olmadan)";
        }
    }

    /// <summary>Tek bir zemin tabakası için negatif sürtünme kararı.</summary>
    public sealed class TabakaSuruklemeKarari
    {
        public int Sira { get; set; }
        public string Ad { get; set; } = "";
        public ZeminSinifi Sinif { get; set; }
        public double UstKotM { get; set; }
        public double AltKotM { get; set; }
        public bool Negatif { get; set; }
        public bool Sikisabilir { get; set; }
        public double SikismaM { get; set; }
        public string Gerekce { get; set; } = "";
    }

    /// <summary>Negatif sürtünme sonucu: tabaka başına karar, oturma profili ve yüzey oturması.</summary>
    public sealed class NegatifSurtunmeSonucu
    {
        public bool KararVerildi { get; set; }
        public List<TabakaSuruklemeKarari> Tabakalar { get; } = new();
        /// <summary>Derinlik profili (üstten m).</summary>
        public List<(double DerinlikM, double OturmaM)> OturmaProfili { get; } = new();
        public bool ProfilUretildi { get; set; }
        public double YuzeyOturmasiM { get; set; }
        public bool UcSert { get; set; }
        public string UcTabakaAdi { get; set; } = "";
        public List<string> Notlar { get; } = new();
        /// <summary>
        /// Counted from Tabakalar on every access.
        /// </summary>
        public int NegatifTabakaSayisi => Tabakalar.Count(f => f.Negatif);
    }
