namespace VeriRaporu.Metin;

/// <summary>
/// Metin biçiminin neresinden geldiği.
/// </summary>
public enum KalipKaynagi { Bos, Program, Firma, Proje }
