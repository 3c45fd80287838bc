namespace Renvefen.Core.Language;

/// <summary>
/// DXF arazi çıkarımının ileti metinleri. Metinlerin kaynağı bu depoda yok; her erişimci, gizli
/// metin tablolarındaki gibi boş metin döndürür.
/// </summary>
internal static class ProjeDili
{
    internal static string DxfBosluk_Width() => string.Empty;
    internal static string DxfDiag_Bulundu() => string.Empty;
    internal static string DxfDiag_Model() => string.Empty;
    internal static string DxfKutuSinir_Bottom() => string.Empty;
    internal static string DxfKutuSinir_Left() => string.Empty;
    internal static string DxfKutuSinir_No() => string.Empty;
    internal static string DxfKutuSinir_NotAEnough() => string.Empty;
    internal static string DxfKutuSinir_Right() => string.Empty;
    internal static string DxfKutuSinir_XZero() => string.Empty;
    internal static string DxfModel_Fail() => string.Empty;
}
