namespace VeriRaporu.Hesap;

/// <summary>Bir kurala verilen hükmün ciddiyeti.</summary>
public enum BekciDurumu { Uygun, Uyari, Hata, Belirsiz }
