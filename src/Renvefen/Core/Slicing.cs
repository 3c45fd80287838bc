namespace Renvefen.Core;

/// <summary>Kayma kütlesinin tek bir dilimi (kama): geometri, ağırlıklar, taban malzemesi ve su etkileri.</summary>
public sealed class Slice
{
    /// <summary>
    /// Number is set by whoever builds the slice. Nothing here ties it to its position in
    /// SliceSet.Slices.
    /// </summary>
    public int Number { get; init; }
    /// <summary>Sol kenar X koordinatı</summary>
    public double X1 { get; init; }
    /// <summary>Sağ kenar X koordinatı</summary>
    public double X2 { get; init; }
    /// <summary>Kama genişliği (m)</summary>
    public double Width { get; init; }
    /// <summary>Kama orta X (= (X1+X2)/2)</summary>
    public double Xm => (X1 + X2) / 2.0;
    /// <summary>Alt kenar sol Y (kayma yüzeyi)</summary>
    public double YBaseLeft { get; init; }
    /// <summary>Alt kenar sağ Y</summary>
    public double YBaseRight { get; init; }
    /// <summary>Alt kenar orta Y</summary>
    public double YBaseMid { get; init; }
    /// <summary>Üst kenar (zemin yüzeyi) sol Y</summary>
    public double YTopLeft { get; init; }
    /// <summary>Üst kenar sağ Y</summary>
    public double YTopRight { get; init; }
    /// <summary>Taban eğim açısı (radyan)</summary>
    public double AlphaRad { get; init; }
    /// <summary>
    /// Derived from AlphaRad on every read, so only the radian value is stored. Example: 0.5236 rad
    /// reads as 30°.
    /// </summary>
    public double AlphaDeg => AlphaRad * 180.0 / Math.PI;
    /// <summary>Kama alanı (m²)</summary>
    public double Area { get; init; }
    /// <summary>Zemin ağırlığı (kN/m, ağırlık faktörü uygulanmamış ham değer).</summary>
    public double SoilWeight { get; init; }
    /// <summary>Sürşarj ağırlığı (kN/m).</summary>
    public double SurchargeWeight { get; init; }
    /// <summary>Kalıcı yük bileşeni (kN/m, ağırlık faktörü uygulanmamış ham değer).</summary>
    public double PermanentSurcharge { get; init; }
    /// <summary>Değişken yük bileşeni (kN/m, ağırlık faktörü uygulanmamış ham değer).</summary>
    public double VariableSurcharge { get; init; }

    /// <summary>Kısmi katsayılarla çarpılmış ağırlık: zemin, kalıcı ve değişken yük bileşenleri kendi katsayılarıyla toplanır.</summary>
    public double FactoredWeight(PartialFactors f, bool driving) =>
        SoilWeight * f.SoilWeightFactor(driving) +
        PermanentSurcharge * f.SurchargeFactor(LoadKind.Permanent, driving) +
        VariableSurcharge * f.SurchargeFactor(LoadKind.Variable, driving);

    /// <summary>Toplam ağırlık (zemin + sürşarj).</summary>
    public double Weight => SoilWeight + SurchargeWeight;
    /// <summary>Kama tabanından geçen zemin tabakası indeksi</summary>
    public int BaseLayerIndex { get; init; }
    /// <summary>c (kPa) — kama tabanından geçen malzemenin kohezyonu.</summary>
    public double Cohesion { get; init; }
    /// <summary>
    /// Defaults to empty rather than null, so it can be formatted without a null check.
    /// </summary>
    public string MaterialName { get; init; } = string.Empty;
    /// <summary>φ (derece)</summary>
    public double FrictionAngleDeg { get; init; }
    /// <summary>Kama tabanındaki boşluk suyu basıncı (kPa).</summary>
    public double PoreWaterPressure { get; init; }
    public double Hc { get; init; }
    /// <summary>Ağırlık merkezi koordinatları.</summary>
    public double CentroidX { get; init; }
    /// <summary>
    /// Paired with CentroidX as the point where the slice weight acts.
    /// </summary>
    public double CentroidY { get; init; }
    public double LeverArmShear { get; init; }
    public double LeverArmNormal { get; init; }
    public double MomentArmWeight { get; init; }
    public double MomentArmSeismic { get; init; }
    /// <summary>tan(φ)</summary>
    public double TanPhi => Math.Tan(FrictionAngleDeg * Math.PI / 180.0);
    /// <summary>Çatlak suyu kuvveti (kN/m).</summary>
    public double CrackWaterForce { get; init; }
    /// <summary>Çatlak suyu kuvvetinin etki Y koordinatı.</summary>
    public double CrackWaterY { get; init; }
    /// <summary>Çatlak suyu kuvvetinin moment kolu.</summary>
    public double CrackWaterArm { get; init; }
}

/// <summary>
/// Bir kayma yüzeyi için dilimleme çıktısı: dilimlerin listesi, giriş/çıkış noktaları, kayma yönü ve mesajlar.
/// </summary>
public sealed class SliceSet
{
    /// <summary>
    /// Defaults to an empty array, so a set built without slices enumerates as empty rather than
    /// null.
    /// </summary>
    public IReadOnlyList<Slice> Slices { get; init; } = Array.Empty<Slice>();
    /// <summary>Kayma yüzeyinin zemin yüzeyine giriş X koordinatı.</summary>
    public double XEntry { get; init; }
    /// <summary>Kayma yüzeyinin zemin yüzeyinden çıkış X koordinatı.</summary>
    public double XExit { get; init; }
    /// <summary>Kayma yönü (+1 / −1).</summary>
    public int SlideDirection { get; init; }
    /// <summary>
    /// IsValid is an init value independent of Slices. An empty Slices list does not make it false.
    /// </summary>
    public bool IsValid { get; init; }
    /// <summary>Kayma yüzeyi türü.</summary>
    public SurfaceKind Kind { get; init; }
    /// <summary>Düz tabanlı dilim sayısı.</summary>
    public int FlatSliceCount { get; init; }
    /// <summary>
    /// Dilimleme sırasında üretilen mesajlar.
    /// </summary>
    public IReadOnlyList<string> Messages { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Etkin çatlak derinliği (m).
    /// </summary>
    public double CatlakDerinligiM { get; init; }
    /// <summary>Çatlağın X koordinatı (m).</summary>
    public double CatlakX { get; init; } = double.NaN;
    /// <summary>
    /// Çatlaktaki su itkisi (kN/m).
    /// </summary>
    public double CatlakSuItkisi { get; init; }
}
