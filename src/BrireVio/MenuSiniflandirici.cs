/*
 * Classifies command-palette tab captions and recognizes file and project commands written in
 * Turkish, English, Spanish or Russian. Every input goes through Norm, and every name set is built
 * with the same Norm through Kume, so a lookup compares like with like. UstTur checks help, then
 * file, then slash-joined tab names, then single report, drawing or output names. CizimKomutuMu is
 * a plain fragment search. KayitKomutuMu tries an exact set first, then prefix rules for each
 * language that leave out export formats. The only state is the static readonly sets, filled once
 * and never changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BrireVio;

/// <summary>
/// Komut-paleti sekme sınıflandırması ve dosya-yeri komut tanıma — saf, UI'sız.
/// Metinler Norm() ile normalize edilip karşılaştırılır.
/// </summary>
internal static class MenuSiniflandirici
{
    internal enum Tur { Diger, Dosya, Yardim, RaporCizimBirlesik, Rapor, Cizim, Cikti }

    /// <summary>Küçük harf (invariant), '&amp;' ve üç nokta atılır, aksanlar ve Türkçe harfler sadeleştirilir;
    /// yalnızca harf, rakam ve '/' kalır.</summary>
    internal static string Norm(string metin)
    {
        var sb = new StringBuilder();
        // Example: "&Farklı Kaydet..." loses '&' and "...", becomes "farklı kaydet", has ı mapped
        // to i and the space dropped, giving "farklikaydet". FormD splits accented letters into a
        // base letter plus combining marks.
        string s = (metin ?? string.Empty).Replace("&", "").Replace("…", "").Replace("...", "")
            .ToLowerInvariant().Normalize(NormalizationForm.FormD);
        foreach (char c in s)
        {
            // The marks split off by FormD are dropped here, so ç, ö, ü and similar letters arrive
            // at the switch already bare. The switch still maps ı, which has no decomposed form.
            if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                continue;
            char h = c switch
            {
                'ı' => 'i',
                'ç' => 'c',
                'ö' => 'o',
                'ş' => 's',
                'ü' => 'u',
                'ğ' => 'g',
                _ => c
            };
            // Cyrillic letters pass this test, so Russian text survives. Spaces and punctuation do
            // not.
            if (char.IsLetterOrDigit(h) || h == '/')
                sb.Append(h);
        }
        return sb.ToString();
    }

    // Norm() ile normalize edilmiş sekme adı kümeleri.
    private static HashSet<string> Kume(params string[] ogeler) => new(ogeler.Select(Norm));
    private static readonly HashSet<string> YardimAdlari = Kume("Yardim", "Help", "Ayuda", "Справка");
    private static readonly HashSet<string> DosyaAdlari = Kume("Dosya", "File", "Archivo", "Файл");
    private static readonly HashSet<string> RaporAdlari = Kume("Rapor", "Report", "Reports", "Informe",
        "Informes", "Reporte", "Reportes", "Отчет", "Отчеты");
    private static readonly HashSet<string> CizimAdlari = Kume("Cizim", "Cizimler", "Drawing", "Drawings",
        "Dibujo", "Dibujos", "Чертеж", "Чертежи");
    private static readonly HashSet<string> CiktiAdlari = Kume("Cikti", "Ciktilar", "Output", "Outputs");
    private static readonly HashSet<string> AyarAdlari = Kume("Ayarlar", "Settings", "Ajustes",
        "Configuracion", "Настройки");

    internal static bool AyarMi(string metin) => AyarAdlari.Contains(Norm(metin));

    /// <summary>Üst sekme sınıfı; ‘/’ ile birleşik rapor/çizim/çıktı sekmeleri ayrıca sınıflanır.</summary>
    internal static Tur UstTur(string metin)
    {
        string n = Norm(metin);
        if (n.Length == 0)
            return Tur.Diger;
        if (YardimAdlari.Contains(n))
            return Tur.Yardim;
        if (DosyaAdlari.Contains(n))
            return Tur.Dosya;
        // A slash name such as "Rapor/Çizim" becomes "rapor/cizim". If every part is a report,
        // drawing or output name, it is the combined kind. Any other slash name is Diger and never
        // reaches the single-name checks below.
        if (n.Contains('/'))
        {
            string[] par = n.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (par.Length >= 2 && par.All(p => RaporAdlari.Contains(p) || CizimAdlari.Contains(p) ||
                    CiktiAdlari.Contains(p)))
                return Tur.RaporCizimBirlesik;
            return Tur.Diger;
        }
        if (RaporAdlari.Contains(n))
            return Tur.Rapor;
        if (CizimAdlari.Contains(n))
            return Tur.Cizim;
        if (CiktiAdlari.Contains(n))
            return Tur.Cikti;
        return Tur.Diger;
    }

    /// <summary>Çizim komutu belirteci (pafta/sheet/dibujo/plano/чертеж…).</summary>
    internal static bool CizimKomutuMu(string metin)
    {
        string n = Norm(metin);
        // This is a substring test, so any caption that contains one of these fragments anywhere
        // counts as a drawing command.
        return n.Contains("dxf") || n.Contains("pafta") || n.Contains("cizim") || n.Contains("drawing") ||
               n.Contains("sheet") || n.Contains("png") || n.Contains("gorsel") || n.Contains("dibujo") ||
               n.Contains("plano") || n.Contains("imagen") || n.Contains("чертеж") || n.Contains("лист");
    }

    // Dosya/yer (proje aç-kaydet) komut tanıma — normalize edilmiş aday üzerinde.
    private static bool Icerir(string n, params string[] p) => p.Any(n.Contains);
    private static readonly HashSet<string> KayitKomutlari = Kume("yeni", "yeniproje", "yenibirproje",
        "ac", "projeac", "projeyiac", "kaydet", "projeyikaydet", "farklikaydet", "farklikaydetme",
        "cikis", "new", "open", "save", "saveas", "exit", "newproject", "openproject",
        "saveproject", "quit", "close", "nuevo", "nuevoproyecto", "abrir", "abrirproyecto",
        "guardar", "guardarcomo", "guardarproyecto", "salir", "salida", "новый", "новыйпроект",
        "открыть", "открытьпроект", "сохранить", "сохранитькак", "сохранитьпроект", "выход");

    internal static bool KayitKomutuMu(string metin) => KayitKomutuNorm(Norm(metin));

    internal static bool KayitKomutuNorm(string n)
    {
        // An exact match ends the search. The rules below catch longer or reworded forms, one
        // group per language.
        if (KayitKomutlari.Contains(n))
            return true;
        if (n.StartsWith("yeni") && n.Contains("proje"))
            return true;
        if (n.StartsWith("ac") && Icerir(n, "gpx", "geos", "proje", "dosya"))
            return true;
        if (n.Contains("proje") && (n.EndsWith("ac") || n.Contains("kaydet")))
            return true;
        // Bare "kaydet" or any "farkli…kaydet" form qualifies. A caption that also names an export
        // such as dxf or rapor does not, so "raporukaydet" is rejected.
        if (n.Contains("kaydet") && !Icerir(n, "dxf", "excel", "xlsx", "rapor", "png", "docx") &&
            (n.Contains("farkli") || n == "kaydet"))
            return true;
        if (n.StartsWith("new") && n.Contains("project"))
            return true;
        if (n.StartsWith("open") && Icerir(n, "gpx", "geos", "project", "file") &&
            !Icerir(n, "sample", "example", "demo"))
            return true;
        if (n.Contains("project") && n.StartsWith("save"))
            return true;
        // "saveasdxf" or "saveaspdf" is rejected because it names an export format. Plain "saveas"
        // is already in the exact set.
        if (n.StartsWith("saveas") && !Icerir(n, "dxf", "excel", "xlsx", "report", "png", "docx", "pdf"))
            return true;
        if (n.StartsWith("nuevo") && n.Contains("proyecto"))
            return true;
        if (n.StartsWith("abrir") && Icerir(n, "gpx", "geos", "proyecto", "archivo") &&
            !Icerir(n, "ejemplo", "muestra"))
            return true;
        if (n.StartsWith("guardar") && !Icerir(n, "dxf", "excel", "xlsx", "informe", "png", "docx", "pdf", "imagen") &&
            (n.StartsWith("guardarcomo") || n.Contains("proyecto")))
            return true;
        // This literal goes through Norm because FormD splits й into и plus a breve, and Norm
        // drops the breve. A raw "новый" would never match normalized input.
        if (n.StartsWith(Norm("новый")) && n.Contains("проект"))
            return true;
        if (n.StartsWith("открыть") && Icerir(n, "gpx", "geos", "проект", "файл") &&
            !Icerir(n, "пример"))
            return true;
        if (n.StartsWith("сохранить") && !Icerir(n, "dxf", "excel", "xlsx", "отчет", "png", "docx", "pdf", "изображ") &&
            (n.StartsWith("сохранитькак") || n.Contains("проект")))
            return true;
        return false;
    }
}
