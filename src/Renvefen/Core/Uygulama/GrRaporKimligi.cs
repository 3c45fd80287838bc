/*
 * Holds project identity text and a list of images, each a path, extension and report section, and
 * copies the identity text into a ReportProjectInfo. Doldur sends each of eight info fields
 * through Oto and passes one counter by reference to every call, so the return value is the number
 * of fields that actually changed. Doldur never reads Gorseller. Birlestir is a separate helper
 * that joins the non-blank parts, trimmed, with the given separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using QuadeLin.Cizim;
using QuadeLin.Korelasyon;

namespace Renvefen.Core.Uygulama;

/// <summary>
/// Rapora yazılan proje kimliği bilgilerini, modelde eksik olanı dolduracak
/// şekilde birleştirir.
/// </summary>
public sealed class GrRaporKimligi
{
    public string ProjeAdi { get; init; } = string.Empty;

    public string Isveren { get; init; } = string.Empty;

    public string Yer { get; init; } = string.Empty;

    public string AdaParsel { get; init; } = string.Empty;

    public string ProjeNo { get; init; } = string.Empty;

    public string Firma { get; init; } = string.Empty;

    public string Hazirlayan { get; init; } = string.Empty;

    public string ZeminEtuduRef { get; init; } = string.Empty;

    public List<(string Yol, string Uzanti, ReportSection Bolum)> Gorseller { get; init; } = new();

    /// <summary>
    /// <paramref name="info"/>'nun alanlarını, buradaki değer dolu olduğunda doldurur.
    /// <paramref name="ustuneYaz"/> false ise yalnız boş alanlar doldurulur, true ise
    /// dolu alanların da üstüne yazılır.
    ///
    /// Değiştirilen alan sayısını döndürür.</summary>
    public int Doldur(ReportProjectInfo info, bool ustuneYaz)
    {
        // Every Oto call below adds to this counter. The result is 0 when every source value is
        // blank or already matches.
        int sayac = 0;
        info.ProjectName        = Oto(info.ProjectName,        ProjeAdi,       ustuneYaz, ref sayac);
        info.Client             = Oto(info.Client,             Isveren,        ustuneYaz, ref sayac);
        info.Location           = Oto(info.Location,           Yer,            ustuneYaz, ref sayac);
        info.Parcel             = Oto(info.Parcel,             AdaParsel,      ustuneYaz, ref sayac);
        info.ProjectNumber      = Oto(info.ProjectNumber,      ProjeNo,        ustuneYaz, ref sayac);
        info.Company            = Oto(info.Company,            Firma,          ustuneYaz, ref sayac);
        info.PreparedBy         = Oto(info.PreparedBy,         Hazirlayan,     ustuneYaz, ref sayac);
        info.SoilReportReference = Oto(info.SoilReportReference, ZeminEtuduRef, ustuneYaz, ref sayac);
        return sayac;
    }

    /// <summary>Boş olmayan parçaları kırpıp ayraçla birleştirir.</summary>
    public static string Birlestir(string ayrac, params string[] parcalar) =>
        string.Join(ayrac, parcalar.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));

    private static string Oto(string mevcut, string hesaplanan, bool ustuneYaz, ref int sayac)
    {
        // A blank source never clears an existing value, even when ustuneYaz is true.
        if (string.IsNullOrWhiteSpace(hesaplanan)) return mevcut;
        // With ustuneYaz false, only fields whose current value is blank can change.
        if (!ustuneYaz && !string.IsNullOrWhiteSpace(mevcut)) return mevcut;
        // The candidate is trimmed here but the current value is not. For example, current "Ankara
        // " and candidate "Ankara" are unequal, so the counter rises and "Ankara" is returned.
        if (mevcut == hesaplanan.Trim()) return mevcut;
        sayac++;
        return hesaplanan.Trim();
    }
}
