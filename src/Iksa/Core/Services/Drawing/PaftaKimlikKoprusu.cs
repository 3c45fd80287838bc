/*
 * Builds the shared sheet identity for a title block from a project: location, parcel and party
 * fields come from the project dossier, subject and regulation text are fixed, the material line
 * is derived from the project's grades, and sheet name, number and scale come from the caller.
 */
using QuadeLin.Cizim;
using Iksa.Core.Domain;

namespace Iksa.Core.Services.Drawing;

/// <summary>
/// Proje dosyasındaki kimlik alanlarını paylaşılan
/// <see cref="PaftaKimligi"/> sözleşmesine çevirir. Proje başlığı
/// boşsa proje adı kullanılır; rapor tarihi boşsa bugünün tarihi yazılır.
/// </summary>
public static class PaftaKimlikKoprusu
{
    /// <summary>
    /// Throws ArgumentNullException for a null project; the three sheet strings are stored
    /// unchanged.
    /// </summary>
    public static PaftaKimligi Kur(ProjectModel p, string paftaAdi, string paftaNo,
        string olcek)
    {
        ArgumentNullException.ThrowIfNull(p);
        ProjectDossier d = p.Dossier;
        // A blank or whitespace title falls back to ProjectName, and a blank report date becomes
        // today's local date written as day.month.four-digit year.
        return new PaftaKimligi
        {
            ProjeAdi = string.IsNullOrWhiteSpace(d.ProjectTitle)
                ? p.ProjectName
                : d.ProjectTitle,
            Il = d.Province,
            Ilce = d.District,
            Mahalle = d.Neighbourhood,
            Pafta = d.Sheet,
            Ada = d.Block,
            Parsel = d.Parcel,
            Isveren = d.Employer,
            Muellif = d.DesignerName,
            Firma = d.CompanyName,
            Tarih = string.IsNullOrWhiteSpace(d.ReportDate)
                ? DateTime.Now.ToString("dd.MM.yyyy")
                : d.ReportDate,
            Konu = "İksa Şev Destek Paftası",
            Yonetmelik = "Karayolları Toprak İşleri Teknik Şartnamesi — "
                + "TBY 2008 (EK-9) ve KTİTŞ (EK-21)",
            Malzeme = PaftaKimligi.MalzemeMetni(p.Materials.ConcreteGrade,
                p.Materials.RebarGrade, p.Materials.SteelGrade),
            PaftaAdi = paftaAdi,
            PaftaNo = paftaNo,
            Olcek = olcek,
        };
    }
}
