namespace VeriRaporu.Hesap;

/// <summary>Bir denetim bulgusunun durumu.</summary>
public enum BekciDurumu { Gecti, KosullaGecti, Kaldi, Manuel }

/// <summary>Denetimin tek bir kural/yönetmelik maddesi için ürettiği bulgu;
/// isteğe bağlı olarak ilgili sondajın adını taşır.</summary>
public sealed record BekciBulgusu(string Kod, string Kural, string Madde,
    BekciDurumu Durum, string Aciklama, string Sondaj = "");
