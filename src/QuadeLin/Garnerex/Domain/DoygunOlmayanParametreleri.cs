using System.Text.Json.Serialization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex;

namespace QuadeLin.Garnerex.Domain;

/// <summary>
/// Doymamış zemin için opsiyonel ek parametreler: SWCC eğrisi ve göreli geçirgenlik fonksiyonu Kr(ψ).
/// SWCC modeli <see cref="Tr.SwccPasif"/> ise <see cref="Aktif"/> false döner.
/// </summary>
public sealed class DoygunOlmayanParametreleri
{
    /// <summary>
    /// Kopya copies this reference, so a copy starts with the same table. Fxh only ever replaces
    /// the field and never edits a built table, so a copy whose parameters change builds its own.
    /// </summary>
    private FxhOnbellek? fxhOnbellek;
    /// <summary>
    /// SWCC (Su Tutma Eğrisi) modeli:
    /// <see cref="Tr.SwccPasif"/>, <see cref="Tr.Vg"/> (Van Genuchten — varsayılan) ya da
    /// <see cref="Tr.Fredlund"/> (Fredlund-Xing).
    /// </summary>
    public string SwccModeli { get; set; } = Tr.Vg;
    /// <summary>
    /// Göreli geçirgenlik fonksiyonu Kr(ψ): <see cref="Tr.KMarm"/> (Gardner, Kr = exp(α·ψ)),
    /// <see cref="Tr.KFredlund"/> (Fredlund-Xing-Huang integrali) ya da
    /// <see cref="Tr.KMualem"/> (Mualem-Van Genuchten — varsayılan).
    /// </summary>
    public string KFonksiyonu { get; set; } = Tr.KMualem;
    /// <summary>
    /// Doygun su içeriği θs [-]. SWCC için 0'dan büyük olmalı; aksi durumda <see cref="SwccGecerli"/> false.
    /// </summary>
    public double ThetaS { get; set; } = double.NaN;
    /// <summary>
    /// Kalıcı su içeriği θr [-]; boşsa 0 alınır.
    /// </summary>
    public double ThetaR { get; set; } = double.NaN;
    /// <summary>
    /// Van Genuchten α [m⁻¹] (&gt; 0 olmak zorunda).
    /// </summary>
    public double VgAlfa1M { get; set; } = double.NaN;
    /// <summary>
    /// Van Genuchten n (&gt; 1 olmak zorunda).
    /// </summary>
    public double VgN { get; set; } = double.NaN;
    /// <summary>
    /// Mualem üssü L (Kr(Se)=Se^L·[1-(1-Se^(n/(n-1)))^(1-1/n)]²). Boş = 0.5.
    /// </summary>
    public double MualemL { get; set; } = double.NaN;
    /// <summary>
    /// Fredlund-Xing parametresi a [kPa] (&gt; 0 olmak zorunda).
    /// </summary>
    public double FxAKpa { get; set; } = double.NaN;
    /// <summary>
    /// Fredlund-Xing n (&gt; 0).
    /// </summary>
    public double FxN { get; set; } = double.NaN;
    /// <summary>
    /// Fredlund-Xing m (&gt; 0).
    /// </summary>
    public double FxM { get; set; } = double.NaN;
    /// <summary>
    /// Fredlund-Xing artık emme ψr [kPa].
    /// Boş/0 → 1500 kPa.
    /// </summary>
    public double FxPsiRKpa { get; set; } = double.NaN;
    /// <summary>
    /// Gardner α [m⁻¹]. <see cref="Tr.KMarm"/> seçiliyken gerekli.
    /// </summary>
    public double GardnerAlfa1M { get; set; } = double.NaN;
    /// <summary>
    /// Fredlund-Xing-Huang integralinin alt sınırı için opsiyonel hava giriş değeri [kPa]; boşsa
    /// FxAKpa/10 (en az 0.0001 kPa) kullanılır, verilirse 100000 kPa ile sınırlanır.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public double? FxHavaGirisKpa { get; set; } = null;
    /// <summary>
    /// Unset parameters are NaN and fail these comparisons.
    /// </summary>
    [JsonIgnore] internal bool FxGecerli => FxAKpa > 0 && FxN > 0 && FxM > 0;
    /// <summary>
    /// Only Kr validity is required here. SWCC validity is checked separately, and only by Eksik
    /// when the analysis is time-dependent.
    /// </summary>
    [JsonIgnore] public bool Aktif => SwccModeli != Tr.SwccPasif && KGecerli;
    [JsonIgnore]
    public bool KGecerli => KFonksiyonu switch
    {
        Tr.KMarm => GardnerAlfa1M > 0,
        Tr.KFredlund => FxGecerli,
        _ => VgAlfa1M > 0 && VgN > 1.0
    };
    /// <summary>
    /// NaN compares false, so a ThetaS or model parameter left unset makes this false. A passive or
    /// unknown model is never valid.
    /// </summary>
    [JsonIgnore] public bool SwccGecerli => ThetaS > 0 && SwccModeli switch
    {
        Tr.Vg => VgAlfa1M > 0 && VgN > 1.0,
        Tr.Fredlund => FxGecerli,
        _ => false
    };
    /// <summary>
    /// Eksik/geçersiz parametre için bir mesaj döndürür, her şey tamamsa <see cref="Tr.D0"/>.
    /// <paramref name="zamanaBagli"/>: true ise SWCC parametrelerinin geçerliliği de denetlenir.
    /// </summary>
    public string Eksik(bool zamanaBagli)
    {
        // A passive SWCC returns before the Kr check, so no Kr parameters are demanded in that
        // case.
        if (SwccModeli == Tr.SwccPasif) return Tr.D0;
        // Kr is checked before SWCC, and only one message is returned at a time.
        if (!KGecerli)
            return KFonksiyonu switch
            {
                Tr.KMarm => OrtakDil.Sec(D.BDoygunEksikKarmar, D.IDoygunEksikKarmar),
                Tr.KFredlund => OrtakDil.Sec(D.BDoygunEksikFredlund, D.IDoygunEksikFredlund),
                _ => OrtakDil.Sec(D.BDoygunEksikKvg, D.IDoygunEksikKvg),
            };

        if (zamanaBagli && !SwccGecerli)
            return OrtakDil.Sec(D.BDoygunEksikSwccVan, D.IDoygunEksikSwccVan);
        return Tr.D0;
    }

    public DoygunOlmayanParametreleri Kopya() => (DoygunOlmayanParametreleri)MemberwiseClone();

    /// <summary>
    /// <c>SuTutma.FxhAltSinirKpa</c> ile aynı alt sınırı kullanan Fredlund-Xing-Huang integral önbelleği;
    /// parametreler değişince yeniden kurulur.
    /// </summary>
    internal FxhOnbellek Fxh()
    {
        // ThetaS is left out of the key. In the Kr ratio the numerator and the denominator both
        // scale with θs², so θs cancels. The fifth item is the lower bound, so changing
        // FxHavaGirisKpa or FxAKpa also forces a rebuild.
        var anahtar = (FxAKpa, FxN, FxM, FxPsiRKpa, SuTutma.FxhAltSinirKpa(this));
        // The field is read once, so the key check and the returned table refer to the same
        // instance.
        var onbellek = fxhOnbellek;
        if (onbellek is not null && onbellek.Anahtar.Equals(anahtar)) return onbellek;
        onbellek = FxhOnbellek.Kur(this, anahtar);
        fxhOnbellek = onbellek;
        return onbellek;
    }

    /// <summary>
    /// ln(ψ) ızgarasında üst sınırdan (10⁶ kPa) geriye doğru biriktirilmiş yamuk integralleri.
    /// </summary>
    internal sealed class FxhOnbellek
    {
        public const int AdimSayisi = 4000;

        public (double, double, double, double, double) Anahtar;
        /// <summary>Izgaranın alt ucu ln(ψ [kPa]).</summary>
        public double LnAlt;
        /// <summary>ln(ψ) adım boyu.</summary>
        public double Adim;
        /// <summary>Kr normalleştirme paydası.</summary>
        public double Payda;
        /// <summary>∫ θ·θ'/ψ dln(ψ), ilgili düğümden üst sınıra.</summary>
        public double[] ThetaIntegrali = [];
        /// <summary>∫ θ'/ψ dln(ψ), ilgili düğümden üst sınıra.</summary>
        public double[] TurevIntegrali = [];

        public static FxhOnbellek Kur(DoygunOlmayanParametreleri p, (double, double, double, double, double) anahtar)
        {
            // Item5 comes from FxhAltSinirKpa. It must be positive and below 10⁶ kPa, otherwise
            // the step would be non-positive.
            double lnAlt = Math.Log(anahtar.Item5);
            // The upper limit 10⁶ kPa is where the Fredlund-Xing correction factor reaches 0. For
            // a lower bound of 0.1 kPa the span is ln(10⁷) ≈ 16.12, giving a step of about
            // 0.00403.
            double adim = (Math.Log(1e6) - lnAlt) / AdimSayisi;
            var thetaTurev = new double[AdimSayisi + 1];
            var turev = new double[AdimSayisi + 1];
            for (int i = 0; i <= AdimSayisi; i++)
            {
                double psiKpa = Math.Exp(lnAlt + i * adim);
                double dTheta = SuTutma.FxTurev(p, psiKpa);
                // The integrand is split into θ·θ'/ψ and θ'/ψ. This lets one table serve every ψ:
                // the numerator becomes ThetaIntegrali − θ(ψ)·TurevIntegrali.
                thetaTurev[i] = SuTutma.FxTheta(p, psiKpa) * dTheta / psiKpa;
                turev[i] = dTheta / psiKpa;
            }

            var onbellek = new FxhOnbellek
            {
                Anahtar = anahtar,
                LnAlt = lnAlt,
                Adim = adim,
                ThetaIntegrali = new double[AdimSayisi + 1],
                TurevIntegrali = new double[AdimSayisi + 1],
            };
            // The sums run backwards and the last entry stays 0, so entry i holds the integral
            // from node i up to 10⁶ kPa.
            for (int i = AdimSayisi - 1; i >= 0; i--)
            {
                onbellek.ThetaIntegrali[i] = onbellek.ThetaIntegrali[i + 1] + 0.5 * (thetaTurev[i] + thetaTurev[i + 1]) * adim;
                onbellek.TurevIntegrali[i] = onbellek.TurevIntegrali[i + 1] + 0.5 * (turev[i] + turev[i + 1]) * adim;
            }
            // The denominator is the numerator taken at the lower grid end, where FxTheta(p, 0)
            // gives θs. This makes Kr equal 1 at the lower bound, matching the early return in
            // KrFxh.
            onbellek.Payda = onbellek.ThetaIntegrali[0] - SuTutma.FxTheta(p, 0) * onbellek.TurevIntegrali[0];
            return onbellek;
        }
    }
}
