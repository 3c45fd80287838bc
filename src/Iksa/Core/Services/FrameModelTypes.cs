namespace Iksa.Core.Services;

/// <summary>
/// Çerçeve modelinin bir düğümü: numarası, derinliği ve yatay/dönme serbestlik dereceleri.
/// </summary>
public sealed record FrameNodeAssembly(
    int Number,
    double Depth,
    int HorizontalDof,
    int RotationDof);

/// <summary>
/// Bir çerçeve elemanı: uç düğümleri, boyu, yerel ve genel rijitlik matrisleri,
/// taban ve yüzey yükü şiddetleri ile bunların genel koordinatlardaki eşdeğer yükleri.
/// </summary>
public sealed record FrameElementAssembly(
    int Number,
    int StartNode,
    int EndNode,
    /// <summary>Eleman boyu.</summary>
    double Length,
    /// <summary>Yerel rijitlik matrisi.</summary>
    double[,] LocalStiffness,
    /// <summary>Genel rijitlik matrisi.</summary>
    double[,] GlobalStiffness,
    /// <summary>Taban net şiddeti — elemanın başlangıç düğümü tarafı.</summary>
    double BaseNetPressureStart,
    /// <summary>Taban net şiddeti — elemanın bitiş düğümü tarafı.</summary>
    double BaseNetPressureEnd,
    /// <summary>Yüzey yükü şiddeti — elemanın başlangıç düğümü tarafı.</summary>
    double SurchargePressureStart,
    /// <summary>Yüzey yükü şiddeti — elemanın bitiş düğümü tarafı.</summary>
    double SurchargePressureEnd,
    /// <summary>Taban eşdeğer yükü — genel koordinatlarda.</summary>
    double[] BaseEquivalentGlobalLoad,
    /// <summary>Yüzey yükü eşdeğer yükü — genel koordinatlarda.</summary>
    double[] SurchargeEquivalentGlobalLoad);

/// <summary>
/// Dayanma rijitliği matrisine düğüm bazlı katkı.
/// </summary>
public sealed record SupportMatrixContribution(
    string Type,
    int Number,
    int NodeNumber,
    /// <summary>Çerçevedeki derinlik.</summary>
    double Depth,
    double Kxx,
    double Fx,
    string Note,
    double ReferenceDisplacement = 0.0);
