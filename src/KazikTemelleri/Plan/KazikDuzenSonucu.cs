namespace KazikTemelleri.Plan;

/// <summary>Kazık düzeni uygulama sonucu: uygulanıp uygulanmadığı, mesaj ve etkilenen kazık adedi.</summary>
public sealed record KazikDuzenSonucu(bool Uygulandi, string Mesaj, int EtkilenenAdet = 0);
