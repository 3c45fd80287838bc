/*
 * Runs the soil nail wizard's two long background jobs: a length search and a full design run.
 * Both refuse to start unless the form's sonuc is valid and no run is active. Each then sets
 * kosumSuruyor, disables chx, stores a new cancellation source in iptalKaynagi and runs its work
 * through Task.Run inside a DusukOncelikKapsami. Progress and status text return through
 * Progress<T> callbacks created on the form's thread. In finally, each passes its own source to
 * taramaBitir and refreshes the buttons if the form still exists. The length search asks the user
 * which length to apply, while the design run stores its outputs and shows them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Renvefen.Core;
using U = Renvefen.Core.Uygulama.U;

namespace Renvefen.Ui;

public sealed partial class ZeminCivisiSihirbaziForm : Form
{
    /// <summary>
    /// The explicit values give each step a fixed integer, from 0 for SondajSecimi to 6 for Sonuc.
    /// </summary>
    private enum SihirbazAdimi
    {
        SondajSecimi = 0,
        Yaslanma = 1,
        Gefa = 2,
        Eqsf = 3,
        Dogrulama = 4,
        Tasarim = 5,
        Sonuc = 6
    }

    /// <summary>
    /// Returns without doing anything if the user declines RDeseniniSor. Every exception is caught
    /// inside, so none escapes this async void method.
    /// </summary>
    private async void BoySihirbaziniCalistir()
    {
        if (sonuc is null || !sonuc.Gecerli || kosumSuruyor) return;

        veriToplaUi();
        if (!RDeseniniSor(out var rdeseni)) return;

        girdi.RDeseni = rdeseni;

        // The background run gets the object read back from the saved record of girdi, not girdi
        // itself.
        var kopya = ZeminCivisiTasarim.KayitOku(ZeminCivisiTasarim.KayitYaz(girdi));
        // DepremVar true selects SeismicPlusKv; otherwise the static case is analysed.
        AnalysisCase durum = girdi.DepremVar ? AnalysisCase.SeismicPlusKv : AnalysisCase.Static;
        // The flag is set before the first await, so a second call made while this run is active
        // stops at the guard above.
        kosumSuruyor = true;
        chx.Enabled = false;
        CiktiButonlariniGuncelle();

        // The source is also kept in a local, so finally ends this run's source even if
        // iptalKaynagi has been replaced by then.
        CancellationTokenSource kaynak = new CancellationTokenSource();
        iptalKaynagi = kaynak;
        CancellationToken iptal = kaynak.Token;
        IProgress<string> mesaj = new Progress<string>(metin => DurumYaz(metin));
        IProgress<(int, int)> ilerleme = new Progress<(int, int)>(adim => IlerlemeyiGoster(adim));

        chy.Value = 0;
        DurumYaz(U.Pick("Cözüm başlıyor…", "Design started…"));

        try
        {
            using var mesgul = new DusukOncelikKapsami();
            ZeminCivisiTasarim.BoyOptimizasyonu sonuc = await Task.Run(
                () => BoyOptimizasyonuYap(kopya, rdeseni, durum, mesaj, ilerleme, iptal), iptal);

            // The form may have closed during the await; the finally block still runs but skips
            // its control updates.
            if (IsDisposed) return;

            chy.Value = chy.Maximum;

            string fr = string.Join(System.Environment.NewLine + System.Environment.NewLine,
                sonuc.Notlar.Select(OrtakDil.Metin));

            // If no uniform length was found, only a warning with the notes is shown and nothing
            // is applied.
            if (!sonuc.EsitBulundu)
            {
                QuadeLin.Ortak.Mesaj.Goster(fr, U.Pick("Zemin çivisi sihirbazı", "Soil nail wizard"), MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                return;
            }

            // Accepting the EC7 pattern applies it and returns, so the uniform and staged question
            // is never asked.
            if (sonuc.RDeseniBulundu && QuadeLin.Ortak.Mesaj.Goster(
                    $"{fr}\r\n\r\n{U.Pick("Tam EC7 deseni uygulansın mı?", "Apply the full EC7 pattern?")}",
                    U.Pick("Zemin çivisi sihirbazı", "Soil nail wizard"), MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
            {
                RDeseniUygula(sonuc.RDeseniBoylar, sonuc.RDeseniL);
                OnizlemeyiGuncelle();
                chw.Text = U.Pick("Doner aşk EC7 tam deseni seçildi — raporlara zemin çivisi düştü.", "Grond pin EC7 full pattern selected — the reports gained a soil nail.") + "\r\n" + chw.Text;
                return;
            }

            DialogResult yanit = QuadeLin.Ortak.Mesaj.Goster(
                $"{fr}\r\n\r\n{(sonuc.KademeliBulundu
                    ? U.Pick("Evet: kademeli boylar, Hayır: eşit boy, İptal: değişiklik yok.",
                        "Yes: staged lengths, No: uniform length, Cancel: no change.")
                    : U.Pick("Eşit boy uygulansın mı?", "Apply the uniform length?"))}",
                U.Pick("Zemin çivisi sihirbazı", "Soil nail wizard"),
                sonuc.KademeliBulundu ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);

            // Yes with staged lengths writes both the uniform length and the list; for example,
            // staged lengths of 6 and 7.5 become "6; 7,5" under a Turkish culture, which is why ";
            // " is the separator.
            if (sonuc.KademeliBulundu && yanit == DialogResult.Yes)
            {
                // Out-of-range values are clamped; for example, a uniform length of 25 with a
                // Maximum of 20 puts 20 in cfr.
                cfr.Value = Math.Clamp((decimal)sonuc.EsitBoyM, cfr.Minimum, cfr.Maximum);
                cfs.Text = string.Join("; ", sonuc.KademeliBoylar.Select(
                    e => e.ToString(CultureInfo.CurrentCulture)));
            }
            else if (sonuc.KademeliBulundu && yanit == DialogResult.No ||
                     !sonuc.KademeliBulundu && yanit == DialogResult.Yes)
            {
                cfr.Value = Math.Clamp((decimal)sonuc.EsitBoyM, cfr.Minimum, cfr.Maximum);
                cfs.Text = string.Empty;
            }
            else
            {
                // Cancel, or No when there are no staged lengths, leaves the inputs and preview
                // unchanged.
                return;
            }
            OnizlemeyiGuncelle();
            chw.Text = U.Pick("Sihirbaz sonucu uygulandı.", "Wizard result applied.") + "\r\n" + chw.Text;
        }
        catch (OperationCanceledException)
        {
            if (!IsDisposed) chw.Text = U.Pick("Sihirbaz iptal edildi.", "Sorcery was canceled.");
        }
        catch (Exception exc)
        {
            if (!IsDisposed)
                QuadeLin.Ortak.Mesaj.Goster(exc.Message, U.Pick("Zemin çivisi sihirbazı", "Soil nail wizard"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        finally
        {
            taramaBitir(kaynak);
            if (!IsDisposed)
            {
                // Here sonuc is the form's field, not the search result declared inside the try
                // block.
                chx.Enabled = sonuc is not null && sonuc.Gecerli;
                CiktiButonlariniGuncelle();
            }
        }
    }

    private async void TasarimiBaslat()
    {
        if (sonuc is null || !sonuc.Gecerli || kosumSuruyor) return;

        kosumSuruyor = true;
        chx.Enabled = false;
        CiktiButonlariniGuncelle();
        chy.Value = 0;

        // The lambda captures these locals instead of the fields.
        ZeminCivisiSihirbazSonucu sihirbaz = sonuc;
        var depo = girdi;
        var taban = sonuc.Taban;
        var duvar = sonuc.Duvar;
        AnalysisCase durum = girdi.DepremVar ? AnalysisCase.SeismicPlusKv : AnalysisCase.Static;

        string anahtar;
        try
        {
            // The saved record of girdi becomes the key stored in sonKosum alongside the
            // successful run.
            anahtar = ZeminCivisiTasarim.KayitYaz(girdi);
        }
        catch
        {
            // If writing the record throws, a new Guid is used, so this run's key cannot equal any
            // earlier one.
            anahtar = Guid.NewGuid().ToString();
        }

        CancellationTokenSource kaynak = new CancellationTokenSource();
        iptalKaynagi = kaynak;
        CancellationToken iptal = kaynak.Token;
        IProgress<(int, int)> ilerleme = new Progress<(int, int)>(adim => IlerlemeyiGoster(adim));
        DurumYaz(U.Pick("Tasarım çalışıyor…", "Design running…"));

        try
        {
            SearchSettings ayarlar = SearchSettings.ForQuality(SearchQuality.Normal);
            using var mesgul = new DusukOncelikKapsami();
            (ZeminCivisiKosumSonucu kosum, ZeminCivisiTasarimCiktisi cikti) = await Task.Run(
                () => TasarimCalistir(sihirbaz, depo, taban, duvar, durum, ayarlar, ilerleme, iptal), iptal);

            if (IsDisposed) return;

            kosumSonucu = kosum;
            tasarimCiktisi = cikti;
            // kosumSonucu and tasarimCiktisi always take the latest run. Only an error-free run replaces the
            // last successful one.
            if (kosum.Hatalar.Count == 0)
            {
                sonKosum = (anahtar, kosum, cikti);
            }

            SonucuGoster(kosum);
        }
        catch (OperationCanceledException)
        {
            if (!IsDisposed) chw.Text = U.Pick("Çözüm iptal edildi.", "Design was canceled.");
        }
        catch (Exception exc)
        {
            if (!IsDisposed)
                chw.Text = U.Pick("Çözüm hatası: ", "Design error: ") + exc.Message;
        }
        finally
        {
            taramaBitir(kaynak);
            if (!IsDisposed)
            {
                // Unlike the length search, this path re-enables chx without checking sonuc.
                chx.Enabled = true;
                CiktiButonlariniGuncelle();
                cizimPaneli.Invalidate();
            }
        }
    }
}

/// <summary>
/// Carries a layer list, a name string and an optional double.
/// </summary>
public sealed record CiviGrAktarimi(IReadOnlyList<SihirbazTabakasi> Tabakalar, string SondajAdi,
    double? YassDerinligiM);
