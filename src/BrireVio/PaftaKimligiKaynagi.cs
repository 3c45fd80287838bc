/*
 * Builds the drawing-sheet title block from the project's site and report data. Any missing value
 * becomes an empty string, so a null project still yields a complete object.
 */
using QuadeLin.Cizim;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Çizim paftalarının kimlik bloğunu proje verisinden kurar.
/// </summary>
public static class PaftaKimligiKaynagi
{
    public static PaftaKimligi Kur(ProjectData? proje, string konu = "", string yonetmelik = "")
    {
        var site = proje?.Site;
        var genel = proje?.Report?.General;
        // Tarih falls back to today's date when there is no report section. Kaynak stays empty
        // without a project.
        return new PaftaKimligi
        {
            ProjeAdi = site?.ProjectName ?? "",
            Il = site?.City ?? "",
            Ilce = site?.District ?? "",
            Mahalle = site?.Neighborhood ?? "",
            Pafta = site?.Sheet ?? "",
            Ada = site?.Block ?? "",
            Parsel = site?.Parcel ?? "",
            Isveren = genel?.Employer ?? "",
            Muellif = genel?.GeotechnicalAuthor ?? "",
            Firma = genel?.ReportCompany ?? "",
            Tarih = genel == null
                ? DateTime.Now.ToString("dd.MM.yyyy")
                : genel.ReportDate.ToString("dd.MM.yyyy"),
            Konu = konu,
            Yonetmelik = yonetmelik,
            Kaynak = proje == null ? "" : "BrireVio"
        };
    }
}
