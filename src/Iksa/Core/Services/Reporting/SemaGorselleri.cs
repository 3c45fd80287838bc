/*
 * These are immutable schematic records: a point, plus paths, arrows, arcs and circles sharing one
 * abstract base so they fit in one list.
 */
using System.Collections.Generic;

namespace Iksa.Core.Services.Reporting;

public readonly record struct SemaNokta(double X, double Y);

public abstract record SemaOge;

public sealed record SemaYol(IReadOnlyList<SemaNokta> Noktalar, bool Kapali, SemaRenk Dolgu, SemaRenk Kenar, SemaKalem Kalem) : SemaOge;

/// <summary>
/// If omitted, BasUzunluk is 4.0 and CiftBasli is false.
/// </summary>
public sealed record SemaOk(SemaNokta Bas, SemaNokta Uc, SemaRenk Renk, SemaKalem Kalem, double BasUzunluk = 4.0, bool CiftBasli = false) : SemaOge;

public sealed record SemaYay(SemaNokta Merkez, double Yaricap, double BaslangicDeg, double SupurmeDeg, SemaRenk Renk, SemaKalem Kalem, bool OkluBitis = false) : SemaOge;

public sealed record SemaDaire(SemaNokta Merkez, double Yaricap, SemaRenk Dolgu, SemaRenk Kenar, SemaKalem Kalem = SemaKalem.Normal) : SemaOge;
