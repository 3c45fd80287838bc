namespace QuadeLin.Ortak;

/// <summary>
/// Bir yönetmeliğin katalog kaydı. Kapsamlar yönetmeliğin seçilebildiği modül kapsamlarıdır;
/// YururlukTr/YururlukEn hazırlanan bir yönetmeliğin beklenen yürürlük bilgisidir;
/// Eslikciler yönetmelikle birlikte anılan yönetmeliklerin kimlikleridir.
/// </summary>
public sealed record TasarimYonetmeligi(
    string Kimlik,
    string AdTr,
    string AdEn,
    string KisaAdTr,
    string KisaAdEn,
    string UlkeTr,
    string UlkeEn,
    YonetmelikTuru Tur,
    YonetmelikDurumu Durum,
    string[] Kapsamlar,
    string YururlukTr,
    string YururlukEn,
    string[]? Eslikciler)
{
    public IReadOnlyList<string> EslikciListesi => Eslikciler ?? [];
}

/// <summary>Bir modül kapsamında seçilebilen yönetmelik ve modülün ona düştüğü not.</summary>
public sealed record ModulYonetmelikSecenegi(string Kimlik, string ModulNotuTr, string ModulNotuEn);

/// <summary>
/// Bir modül kapsamının yönetmelik bildirimi: kapsamın adı, varsayılan yönetmeliği, seçenekleri ve
/// yalnızca başvuru için anılan yönetmelikler.
/// </summary>
public sealed record ModulYonetmelikBildirimi(
    string Kapsam,
    string AdTr,
    string AdEn,
    string Varsayilan,
    IReadOnlyList<ModulYonetmelikSecenegi> Secenekler,
    IReadOnlyList<string> Basvurular);
