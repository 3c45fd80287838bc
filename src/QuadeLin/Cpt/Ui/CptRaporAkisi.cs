/*
 * Builds a CPT report interactively. It checks that the model has boreholes with readings and a
 * calculation stamp, then settles which boreholes to report: a given list, the single candidate,
 * or a selection dialog. It warns about unsaved changes, asks for a target path, runs the
 * calculation and figure generation for each borehole, and passes everything to the report writer.
 * After a successful write it justifies the text, adds page numbers and runs an optional callback
 * on the same file. Justification and callback failures become notes, while other failures end in
 * a warning dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Ortak;
using QuadeLin.Cizim;
using Utilities;

namespace QuadeLin.Cpt.Ui;

/// <summary>
/// CPT rapor akışı: arazi verisi olan sondajlardan raporlanacaklar seçilir, her sondaj için hesap
/// ve şekiller üretilir, seçilen şablonla rapor dosyası yazılır; iki yana yaslama ve sayfa
/// numaraları uygulanır.
/// </summary>
public static class CptRaporAkisi
{
    /// <summary>
    /// Raporu üretir. <paramref name="sondajlar"/> verilirse sondaj seçim penceresi atlanır;
    /// <paramref name="sablonYolu"/> boşsa kayıtlı şablon kullanılır. <paramref name="sonIslem"/>
    /// başarılı rapor dosyası için çağrılır, <paramref name="durum"/> durum iletilerini alır.
    /// </summary>
    public static RaporSonucu? Uret(IWin32Window? sahip, CptProjeModeli? model, IReadOnlyList<string> sondajlar, string sablonYolu,
        Action<string>? sonIslem = null, Action<string>? durum = null)
    {
        if (model == null)
        {
            return null;
        }
        // Only boreholes with at least one reading are candidates. Duplicate names collapse to one
        // entry, so the name lookup for the project name below finds the first matching borehole.
        var sonajlar = model!.Sondajlar
            .Where(b => b.Okumalar.Count > 0)
            .Select(b => b.Ad)
            .Distinct()
            .ToList();
        if (sonajlar.Count == 0)
        {
            MessageDialog.Show(sahip, "Dosya Bilgileri'nde henüz arazi verisi olan sondaj yok.", "CPT raporu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return null;
        }
        // Hesap yapılmamışsa rapor üretilmez.
        if (string.IsNullOrWhiteSpace(model!.HesapDamgasi))
        {
            MessageDialog.Show(sahip, "Tüm sondajlar için CPT hesabı yapılmadan rapor üretilemez.", "CPT raporu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return null;
        }

        List<string> secilen;
        // A non-empty list always skips the dialog, even if none of its names match. For example,
        // ["X"] with no borehole X filters to an empty selection and stops at the "no selection"
        // message.
        if (sondajlar != null && sondajlar.Count > 0)
        {
            // Verilen sondaj adları — pencere gösterilmez.
            secilen = sondajlar.Where(sonajlar.Contains).Distinct().ToList();
        }
        else if (sonajlar.Count == 1)
        {
            // With exactly one candidate no dialog is shown, and the candidate list itself becomes
            // the selection.
            secilen = sonajlar;
        }
        else
        {
            using var forma = new SondajSecimFormu(sonajlar, model!.AktifSondaj);
            if (forma.ShowDialog(sahip) != DialogResult.OK)
            {
                return null;
            }
            secilen = forma.Secilenler;
        }
        if (secilen.Count == 0)
        {
            MessageDialog.Show(sahip, "Seçilen sondaj yok.", "CPT raporu", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return null;
        }
        // Aktif sondaj varsa seçimin en üstünde gelsin — ilk şekil/tablo oradan beklenir.
        var aktif = model!.AktifSondaj;
        // Remove returns false when the active borehole was not selected, so it is never added.
        // For example, [B, A, C] with A active becomes [A, B, C].
        if (aktif != null && secilen.Remove(aktif))
        {
            secilen.Insert(0, aktif);
        }
        // Rapor kayıtlı dosyadan üretilir — kaydedilmemiş değişiklik varsa sorulur.
        bool guncel;
        // The stored stamp is compared ordinally with one recomputed from the current model. Any
        // exception while computing it counts as out of date, so the user is asked.
        try { guncel = string.Equals(model!.HesapDamgasi, QuadeLin.Cpt.Proje.CptProjeDosyasi.Damga(model!), StringComparison.Ordinal); }
        catch { guncel = false; }
        if (!guncel
            && MessageDialog.Show(sahip, "Dosyaya kaydedilmemiş değişiklikler var; rapor KAYITLI haliyle üretilecek. Önce Dosya → Kaydet'i öneririz.\n\nYine de devam edilsin mi?", "CPT raporu", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
        {
            return null;
        }

        // Dosya adı için proje adı: künye, yoksa ilk sondaj, yoksa sondaj adı.
        string? projeAdi = model!.Kunye?.ProjeAdi;
        if (string.IsNullOrWhiteSpace(projeAdi))
        {
            projeAdi = model!.Sondajlar.FirstOrDefault(b => b.Ad == secilen[0])?.ProjeAdi;
        }
        if (string.IsNullOrWhiteSpace(projeAdi))
        {
            projeAdi = secilen.Count == 1 ? secilen[0] : "CPT_Rapor";
        }

        using var kayit = new SaveFileDialog
        {
            Filter = FileDialogHelper.Filter("PDF|*.pdf"),
            DefaultExt = "pdf",
            AddExtension = true,
            OverwritePrompt = true,
            FileName = "CPT_Rapor_" + Dosya(projeAdi) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".pdf",
            Title = OrtakDil.C("CPT raporunu kaydet"),
        };
        if (kayit.ShowDialog(sahip) != DialogResult.OK)
        {
            return null;
        }
        var yol = FileDialogHelper.TargetPath(kayit);

        RaporSonucu sonuc;
        var imlec = Cursor.Current;
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // Her sondaj için hesap paketi ve şekiller.
            var yildiz = new List<(CptHesapPaketi Paket, IReadOnlyList<(string Id, byte[] Png)> Sekiller)>();
            foreach (var ad in secilen)
            {
                var paket = CptHesap.Kos(model, ad);
                List<(string Id, byte[] Png)>? s = null;
                if (paket.Basarili)
                {
                    // A figure error is only reported through durum. The borehole is still added,
                    // so its package reaches the report without figures.
                    try { s = CptSekilUretici.Uret(paket, 1600, 1000, model); }
                    catch (Exception ex) { durum?.Invoke(QuadeLin.Ortak.OrtakDil.K("Şekil üretilemedi — {0}", ex.Message)); }
                }
                yildiz.Add((paket, s!));
            }

            if (string.IsNullOrWhiteSpace(sablonYolu))
            {
                sablonYolu = QuadeLin.Ortak.OrtakSablonDeposu.Secili("CptRapor");
            }
            // An empty template path falls back to the stored selection under the key "CptRapor".
            sonuc = CptRapor.Uret(model, yildiz, yol, sablonYolu);
            if (sonuc.Basarili)
            {
                // The post-processing steps all rewrite the file at yol in this order. Page
                // numbering has no catch of its own, so an exception there goes to the outer
                // catch.
                try { QuadeLin.Ortak.OrtakIkiYanaYasla.Dosya(yol); }
                catch (Exception yex) { sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Word otomasyonu iki yana yaslama uygulayamadı — PDF'te üretimdeki politika girişimi kalır: {0}", yex.Message)); }
                QuadeLin.Ortak.OrtakSayfaNumarasi.Dosya(yol);
                if (sonIslem != null)
                {
                    try { sonIslem(yol); }
                    catch (Exception aex) { sonuc.Notlar.Add(QuadeLin.Ortak.OrtakDil.K("Çıkan PDF son işleme alınamadı — bu raporda AI alternatifi atlandı: {0}", aex.Message)); }
                }
            }
        }
        catch (Exception ex)
        {
            MessageDialog.Show(sahip, QuadeLin.Ortak.OrtakDil.K("CPT raporu hazırlanamadı: {0}", ex.Message), "CPT raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            durum?.Invoke(QuadeLin.Ortak.OrtakDil.C("CPT raporu üretilemedi"));
            // A failed attempt returns a result holding the path and the exception message.
            // Cancellations above return null instead, so callers can tell the two apart.
            return new RaporSonucu { Yol = yol, Notlar = { ex.Message } };
        }
        finally
        {
            // The previous cursor is restored on success and on exception alike.
            Cursor.Current = imlec;
        }

        // A failure reported by the writer shows its joined notes. The path is not confirmed on
        // this route.
        if (!sonuc.Basarili)
        {
            durum?.Invoke(QuadeLin.Ortak.OrtakDil.C("CPT raporu üretilemedi"));
            MessageDialog.Show(sahip, ValueConverter.JoinLines(sonuc.Notlar), "CPT raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return sonuc;
        }
        // The path is confirmed only after success, and the confirmed path replaces Yol. It is
        // also the path used in the status message and for opening the file.
        var yeniYol = FileDialogHelper.ConfirmPath(sahip, kayit);
        sonuc.Yol = yeniYol;

        durum?.Invoke(QuadeLin.Ortak.OrtakDil.K("CPT raporu hazır: {0} sondaj, {1} şekil — {2}", secilen.Count, sonuc.SekilAdet, yeniYol));
        // Notes are appended after a line break only when there are any.
        var acKayit = sonuc.Notlar.Count == 0 ? string.Empty : Environment.NewLine + ValueConverter.JoinLines(sonuc.Notlar);
        if (MessageDialog.Show(sahip,
            QuadeLin.Ortak.OrtakDil.K("{0} sondaj için CPT raporu hazırlandı ({1} şekil).", secilen.Count, sonuc.SekilAdet) + acKayit
                + Environment.NewLine + QuadeLin.Ortak.OrtakDil.C("Şimdi açılsın mı?"), "CPT raporu", MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
        {
            // UseShellExecute lets the shell open the file with its associated program. A failure
            // only shows a warning, and the result is still returned.
            try { Process.Start(new ProcessStartInfo(yeniYol) { UseShellExecute = true }); }
            catch (Exception ex) { MessageDialog.Show(sahip, QuadeLin.Ortak.OrtakDil.K("{0}", ex.Message), "CPT raporu", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }
        return sonuc;
    }

    /// <summary>
    /// Makes a file-name fragment from the project name. It trims the name, turns invalid file-name
    /// characters and spaces into underscores, and strips leading and trailing underscores. An
    /// empty result falls back to "CPT_Rapor", and the output is cut to 60 characters. For example,
    /// " Proje A/B " becomes "Proje_A_B", and "//" becomes "CPT_Rapor".
    /// </summary>
    private static string Dosya(string b)
    {
        var gecersiz = Path.GetInvalidFileNameChars();
        var sb = new StringBuilder();
        foreach (var c in b.Trim())
        {
            sb.Append(Array.IndexOf(gecersiz, c) >= 0 || c == ' ' ? '_' : c);
        }
        var d = sb.ToString().Trim('_');
        return d.Length == 0 ? "CPT_Rapor" : d.Length > 60 ? d.Substring(0, 60) : d;
    }
}
