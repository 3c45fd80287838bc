using System.Collections.Generic;

namespace Iksa.Core.Services.Reporting;

// An older form of the diagram elements; SemaGorselleri.cs holds the form that the callers use.
#if ESKI_SEMA_OGELERI
/// <summary>
/// Bir <b>şemanın</b> tek çizim öğesi. Başlıca tabanlar:
/// <list type="bullet">
///   <item><see cref="SemaYol"/> — bir çizgi/çokgen (kapalıysa düz üçgen vb.)</item>
///   <item><see cref="SemaDaire"/> — ince düğüm gösterimi (dolgu+kenar)</item>
///   <item><see cref="SemaOk"/> — göreli hareket ve yük okları</item>
/// </list>
/// Tüm öğeler domain-nötrdür; konum/yön parametreyle gelir, HESAPLANMAZ.
/// </summary>
public abstract record SemaOge;

/// <summary>Çizgi/çokgen — duvar çizgisi, gövde, ankraj, bulon şaft, kazık, sınır hattı.</summary>
public sealed record SemaYol(IReadOnlyList<SemaNokta> Noktalar, bool Kapali, SemaRenk Kenar,
    SemaKalem Kalem, SemaRenk? Dolgu = null) : SemaOge;

/// <summary>İnce düğüm daire/elips — bulon gövde, tabaka, serbest yüzey, brülör.</summary>
public sealed record SemaDaire(SemaNokta Merkez, double Yaricap, SemaRenk Kenar,
    SemaKalem Kalem, SemaRenk? Dolgu = null) : SemaOge;

/// <summary>Göreli hareket oku (Bas→Uc) — dolu uç ile. CiftBasli ⇒ iki ucu da dolu.</summary>
public sealed record SemaOk(SemaNokta Bas, SemaNokta Uc, double BasUzunluk, SemaRenk Renk,
    SemaKalem Kalem, bool CiftBasli = false) : SemaOge;

/// <summary>Düğüm devir/rotasyon açığı yayı — (Merkez,Yaricap) çevreli Başlangıç°'den sapmasıyla;
/// <see cref="OkluBitis"/> ⇒ bitiş ucunda dolu ok başı (devir oku). Skaler yüz; domain-nötr.</summary>
public sealed record SemaYay(SemaNokta Merkez, double Yaricap, double BaslangicDeg, double SupurmeDeg,
    bool OkluBitis, SemaRenk Renk, SemaKalem Kalem) : SemaOge;

#endif

/// <summary>
/// Horizontal placement relative to Konum.X: Sol starts the text there, Orta centres it on it, and
/// Sag ends it there (Near, Center and Far when drawn as PNG). Vertically, Konum.Y acts roughly as
/// the baseline, because the PNG renderer puts the top of the text 0.98 × Punto above it.
/// </summary>
public enum YaziHiza { Sol, Orta, Sag }

/// <summary>Mekanizma şeması üzerindeki yazı (γ değeri, işaretçi ad, δ anlatım, "Ö:"/"A:" göstergeleri).</summary>
public sealed record SemaYazi(SemaNokta Konum, string Metin, double Punto, SemaRenk Renk,
    YaziHiza Hiza = YaziHiza.Sol, bool Kalin = false, bool Egik = false) : SemaOge;
