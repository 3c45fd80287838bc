namespace VeriRaporu.Hesap;

/// <summary>Denetimin tek bir kural/yönetmelik maddesi için ürettiği bulgu;
/// isteğe bağlı olarak ilgili sondajın adını taşır.</summary>
public sealed record BekciBulgusu(string Kod, string Kural, string Madde,
    BekciDurumu Durum, string Aciklama, string Sondaj = "");
