using System.Collections.Generic;

namespace Iksa.Core.Services.Reporting;

/// <summary>Bir mekanizma şeması tanımı: kimlik + başlık + açıklama + kaynak + boyutlar + çizim öğeleri.</summary>
public sealed record SemaTanim(SemaKimlik Kimlik, string Baslik, string Aciklama, string Kaynak,
    double Genislik, double Yukseklik, IReadOnlyList<SemaOge> Ogeler);
