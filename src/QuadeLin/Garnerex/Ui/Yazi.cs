using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ui;

/// <summary>Pencerelerin yazı tipi aileleri: ana ve başlık yazıları ortak form yazı tipi, sabit genişlikli yazı sistemin tek aralıklı ailesi.</summary>
internal static class Yazi
{
    public static string Ana => OrtakDil.Fontu;
    public static string Bl => OrtakDil.Fontu;
    public static string Sabitte => FontFamily.GenericMonospace.Name;
}
