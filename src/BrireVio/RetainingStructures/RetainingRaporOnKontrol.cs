/*
 * Runs a fixed series of checks on a retaining wall alternative before its report is built.
 * Missing inputs that stop the calculation are recorded as errors (Hata) and block the report, and
 * gaps the calculation can work around are recorded as warnings (Uyari). Kontrol creates one
 * RaporOnKontrol and passes it to each check in turn. Each check only adds messages to it and none
 * reads it back, so no check depends on another's outcome. OzetKontrol runs the full
 * governing-case analysis and turns its message into an error or a warning. OturmadaEsMvEksik
 * first asks the settlement calculation and falls back to reading the layer values.
 */
using QuadeLin.Cizim;
using BrireVio.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireVio.RetainingStructures
{
    /// <summary>
    /// Istinat duvari raporunda islem BASLAMADAN ONCE calisan on kontrol.
    /// <para>
    /// Eksik veriyle sessizce sifir/varsayilan basip rapor uretilmez. Bu nedenle:
    /// <list type="bullet">
    /// <item><description>Girilmemis gerekli girdi = <b>HATA</b> (rapor acilmaz).</description></item>
    /// <item><description>Eksik ama hesabi durdurmayan (ornegin Es/mv) = <b>UYARI</b>
    /// (rapor acilir, eksik olan belirtilir).</description></item>
    /// </list>
    /// </para>
    /// </summary>
    public static class RetainingRaporOnKontrol
    {
        /// <param name="w">Duvar alternatifi — geometri, zemin, deprem, ankraj burada.</param>
        /// <param name="ayar">Modul ayarlari — ankraj delgi capi gibi varsayimlar.</param>
        /// <param name="proje">Kunye kontrolu icin; null verilirse kunyeye hic bakilmaz.</param>
        public static RaporOnKontrol Kontrol(RetainingWallAlternative w, RetainingModuleSettings ayar, ProjectData? proje = null)
        {
            // This one result object collects the messages of every check below.
            var sonuc = new RaporOnKontrol();

            // The checks run in sequence with no early exit, so one pass reports every missing
            // input, not only the first.
            GeometriKontrol(w, sonuc);
            ZeminKontrol(w, sonuc);
            DepremKontrol(w, sonuc);
            OturmaKontrol(w, ayar, sonuc);
            AnkrajKontrol(w, ayar, sonuc);
            OzetKontrol(w, ayar, sonuc);
            MetrajKontrol(w, sonuc);
            // The title-block check is skipped when no project is passed, so no warnings about
            // employer or author come from a null project.
            if (proje != null) KunyeKontrol(proje, sonuc);

            return sonuc;
        }

        // ============================================================
        //  GEOMETRI — rapor acilamaz (H/B/gomulme olmadan tablo yok)
        // ============================================================

        private static void GeometriKontrol(RetainingWallAlternative w, RaporOnKontrol sonuc)
        {
            // The 1e-6 tolerance treats tiny positive values as zero, so H = 0.0000005 still
            // produces an error.
            if (w.Height <= 1e-6)
                sonuc.Hata("Geometri", "Duvar yüksekliği H sıfır veya negatif.",
                    "Duvar yüksekliği H", "Bütün stabilite ve kesit hesapları H'ye bağlıdır.",
                    "Duvar parametreleri › Yükseklik H");

            if (w.BaseWidth <= 1e-6)
                sonuc.Hata("Geometri", "Taban genişliği B sıfır veya negatif.",
                    "Taban genişliği B", "Taban basıncı, devrilme ve kayma B'ye bağlıdır.",
                    "Duvar parametreleri › Taban / pabuç genişlikleri");

            // Unlike H and B, an embedment of exactly zero is accepted here; only a negative value
            // is an error.
            if (w.Embedment < 0)
                sonuc.Hata("Geometri", "Gömülme derinliği negatif.",
                    "Gömülme derinliği", "Pasif direnç ve taban kotu buna bağlıdır.",
                    "Duvar parametreleri › Gömülme");
        }

        // ============================================================
        //  ZEMIN — rapor acilamaz
        // ============================================================

        private static void ZeminKontrol(RetainingWallAlternative w, RaporOnKontrol sonuc)
        {
            // There is no return after this error, so the layer loop below still checks any
            // passive layers.
            if (w.RetainedSoils.Count == 0)
            {
                sonuc.Hata("Zemin", "Duvar arkası (geri dolgu / tutulan) zemin tabakası yok.",
                    "Arka zemin tabakası", "Aktif itki zemin parametrelerinden hesaplanır.",
                    "Zemin sekmesi › Tabaka tablosu / Seçilmiş dolgu");
            }

            // Retained layers are checked first, then passive ones. A single layer can add up to
            // two errors and one warning.
            foreach (var z in w.RetainedSoils.Concat(w.PassiveSoils))
            {
                if (z.Gamma <= 1e-6)
                    sonuc.Hata("Zemin", $"'{z.Name}' tabakasında birim hacim ağırlık γ sıfır.",
                        $"'{z.Name}' — γ", "Zemin yükü ve itki γ'dan türer.",
                        "Zemin sekmesi › Tabaka tablosu › γ");

                // A warning comes only when both strengths are near zero. For example, φ = 0 with
                // c = 10 raises nothing.
                if (z.Phi <= 1e-6 && z.Cohesion <= 1e-6)
                    sonuc.Uyari("Zemin", $"'{z.Name}' tabakasında φ ve c ikisi de sıfır — direnç yok sayılıyor.",
                        $"'{z.Name}' — φ ve c", "Kayma dayanımı yoksa pasif/taşıma direnci sıfır sayılır.",
                        "Zemin sekmesi › Tabaka tablosu › φ, c");

                // The bottom must exceed the top by more than 1e-9. For example, top 2.0 and
                // bottom 2.0 gives an error.
                if (z.BottomDepth <= z.TopDepth + 1e-9)
                    sonuc.Hata("Zemin", $"'{z.Name}' tabakasında alt derinlik üst derinlikten büyük değil.",
                        $"'{z.Name}' — alt derinlik", "Tabaka kalınlığı sıfır/negatif olamaz.",
                        "Zemin sekmesi › Tabaka tablosu › derinlikler");
            }

            // Pasif zemin olmadan pasif direnc hesaba girmez — hata degil uyari.
            if (w.PassiveSoils.Count == 0)
                sonuc.Uyari("Zemin", "Ön (pasif) zemin tabakası yok — pasif direnç hesaba girmez.",
                    "Ön (pasif) zemin tabakası", "Pasif direnç kayma/devrilme/taşımada ön zeminden gelir.",
                    "Zemin sekmesi › Ön zemin tabakaları");
        }

        // ============================================================
        //  DEPREM
        // ============================================================

        private static void DepremKontrol(RetainingWallAlternative w, RaporOnKontrol sonuc)
        {
            // Sds sıfırsa deprem durumları statik durumun aynısı çıkar.
            if (w.Sds <= 1e-9)
                sonuc.Uyari("Hesap", "Sds sıfır: deprem yüklü durumlar statikle aynı çıkar.",
                    "Sds (deprem parametresi)", "kh, kv ve dinamik itki Sds'ten türer.",
                    "Duvar parametreleri › Deprem (Sds) ya da ortak deprem penceresi");
        }

        // ============================================================
        //  OTURMA
        // ============================================================

        private static void OturmaKontrol(RetainingWallAlternative w, RetainingModuleSettings ayar, RaporOnKontrol sonuc)
        {
            // Holds distinct layer names. An empty list means no settlement warning is added.
            var katkisiz = OturmadaEsMvEksik(w, ayar);
            if (katkisiz.Count > 0)
                sonuc.Uyari("Zemin", $"Es ve mv girilmeyen tabaka(lar) için oturma hesaplanamaz: {string.Join(", ", katkisiz)}.",
                    $"Es veya mv ({string.Join(", ", katkisiz)})",
                    "Oturma tablosu bu tabakalarda hesaplanamaz; rapor oturma bölümü eksik kalır.",
                    "Zemin sekmesi › Tabaka tablosu › Es / mv");
        }

        // ============================================================
        //  ANKRAJ
        // ============================================================

        private static void AnkrajKontrol(RetainingWallAlternative w, RetainingModuleSettings ayar, RaporOnKontrol sonuc)
        {
            // When anchor rows exist but RetainingAnkraj.Etkin rejects them for this wall, one
            // warning is added with the row count. The return then skips the per-row capacity
            // checks, because those rows are not used.
            if (w.Ankrajlar.Count > 0 && !RetainingAnkraj.Etkin(w))
            {
                sonuc.Uyari("Hesap", $"{w.Ankrajlar.Count} ankraj sırası bu duvar tipinde HESABA KATILMIYOR.",
                    "Ankraj hesabı (duvar tipi)",
                    "Ankraj yalnız betonarmede; taş duvarda ise pasif ankraj kutusu işaretliyse hesaba girer.",
                    "Duvar parametreleri › Taş duvar › Taş duvarda pasif ankraj / rock bolt");
                return;
            }

            // Ankraj var ama kapasite hesaplanamiyorsa sessizce gecilmez, uyari verilir.
            if (!RetainingAnkraj.Etkin(w)) return;
            // Rows are visited in order of depth, so their warnings appear from top to bottom.
            foreach (var sira in w.Ankrajlar.OrderBy(a => a.DerinlikM))
            {
                // The wall height passed is at least 0.1, so an H of zero, which is already
                // reported as an error, is sent as 0.1 and Hukum still receives a positive height.
                var res = RetainingAnkraj.Hukum(sira, Math.Max(0.1, w.Height), 30.0, ayar.EtkinAnkrajDelgiCapiM);
                // A design capacity at or below 1e-9 is treated as missing input, and each such
                // row adds its own warning.
                if (res.TasarimKapasitesiTon <= 1e-9)
                    sonuc.Uyari("Hesap", $"Ankraj {sira.No}: kapasite girdisi eksik (çelik alanı/dayanımı ya da kök boyu/aderans) — hesaba katılmadı.",
                        $"Ankraj {sira.No} — halat/çelik alanı, kök boyu, τ",
                        "Girdi eksikse ankraj hesaba girmez; eksik değer için varsayılan atanmaz.",
                        "Ankraj tablosu (üst ve alt liste)");
            }
        }

        /// <summary>
        /// Yoneten durum hesaplanamiyorsa rapor uretilmemeli; yetersizlik sonucu ise
        /// yalniz uyari olarak belirtilir.
        /// </summary>
        private static void OzetKontrol(RetainingWallAlternative w, RetainingModuleSettings ayar, RaporOnKontrol sonuc)
        {
            // Any exception from the analysis is caught below and turned into an error, so Kontrol
            // still returns a result.
            try
            {
                var ozet = RetainingAnalysisService.Governing(w, ayar);
                // A null message becomes empty. Neither branch then matches, so nothing is added.
                string msg = ozet.GoverningMessage ?? string.Empty;
                // These matches are ordinal and case-sensitive. A message that starts with "HESAP
                // DURDU" or contains the contact phrase blocks the report.
                if (msg.StartsWith("HESAP DURDU", StringComparison.Ordinal)
                    || msg.Contains("temas kurulamıyor", StringComparison.Ordinal))
                {
                    // Field, reason and location are passed as empty strings because this message
                    // comes from the analysis, not from a single input.
                    sonuc.Hata("Hesap", msg, "", "", "");
                }
                // Yetersiz stabilite bir SONUCTUR; "veri eksik" sayilmaz, sadece belirtilir.
                else if (msg.Contains("yetersiz", StringComparison.OrdinalIgnoreCase)
                    || msg.Contains("çekme", StringComparison.OrdinalIgnoreCase))
                {
                    sonuc.Uyari("Hesap", "Yöneten durumda: " + msg, "", "", "");
                }
            }
            catch (Exception ex)
            {
                // The exception text is kept in the error so the cause can be seen in the report
                // check.
                sonuc.Hata("Hesap", "Stabilite hesabı çözülemedi: " + ex.Message, "", "", "");
            }
        }

        // ============================================================
        //  METRAJ / TOPLAM UZUNLUK
        // ============================================================

        private static void MetrajKontrol(RetainingWallAlternative w, RaporOnKontrol sonuc)
        {
            // L girilmezse rapor yalniz "1 m serit" metraji verir.
            if (w.DuvarToplamUzunlukM <= 1e-9)
                sonuc.Uyari("Metraj", "Duvar toplam uzunluğu L girilmedi — raporda yalnız 1 m şerit metrajı olur, toplam metraj ve maliyet verilmez.",
                    "Duvar toplam uzunluğu L", "Toplam metraj ve maliyet L ile çarpılır.",
                    "Duvar parametreleri › Toplam uzunluk");
        }

        // ============================================================
        //  KUNYE
        // ============================================================

        private static void KunyeKontrol(ProjectData proje, RaporOnKontrol sonuc)
        {
            // Genel bilgi yoksa kapak/imza bloklari bos kalir.
            var g = proje.Report?.General;
            // A missing Report or a missing General both reach this point through the
            // null-conditional access. The return skips the field checks, so only this one warning
            // is added.
            if (g == null)
            {
                sonuc.Uyari("Künye", "Rapor künyesi (işveren, müellif) girilmedi.",
                    "Rapor künyesi", "Kapak ve imza bloğunda yer alır.", "Genel Bilgiler / Rapor künyesi");
                return;
            }
            // Whitespace-only text counts as missing.
            if (string.IsNullOrWhiteSpace(g.Employer))
                sonuc.Uyari("Künye", "İşveren girilmedi.", "İşveren", "Rapor kapağında yer alır.",
                    "Genel Bilgiler › İşveren");
            // The author warning appears only when both the geotechnical author and the civil
            // engineer are blank; either one is enough.
            if (string.IsNullOrWhiteSpace(g.GeotechnicalAuthor) && string.IsNullOrWhiteSpace(g.CivilEngineer))
                sonuc.Uyari("Künye", "Raporu hazırlayan (müellif) girilmedi.", "Müellif (jeoteknik / inşaat mühendisi)",
                    "İmza bloğunda yer alır.", "Genel Bilgiler › Müellif");
        }

        // ============================================================
        //  ORTAK YARDIMCILAR
        // ============================================================

        internal static List<string> OturmadaEsMvEksik(RetainingWallAlternative w, RetainingModuleSettings ayar)
        {
            // Once oturma hesabinin kendi sonucundan ogrenilir; olmazsa tabakalardan bakilir.
            try
            {
                // The settlement calculation's own list of layers without a contribution is used
                // only when it succeeded and the list is not null. Otherwise the code falls
                // through to the layer scan below.
                var r = RetainingSettlement.Hesapla(w, ayar);
                if (r.Basarili && r.KatkisizTabakalar != null) return r.KatkisizTabakalar.Distinct().ToList();
            }
            catch
            {
                // Oturma hesabi patlarsa on kontrol tabakalara bakarak devam eder.
            }

            // The fallback lists the layers counted by the settlement calculation where both Es
            // and Mv are at or below 1e-9. For example, Es = 0 with Mv = 0.002 is not listed.
            return RetainingSettlement.HesabaGirenTabakalar(w)
                .Where(s => s.Es <= 1e-9 && s.Mv <= 1e-9)
                .Select(s => s.Name)
                .Distinct()
                .ToList();
        }
    }
}
