/*
 * Compresses a project's images one at a time on a BackgroundWorker, so the thread that adds work
 * never waits for it. Tara builds a signature of the project's image paths to skip projects that
 * have not changed. It queues new candidates stamped with the current session number, then calls
 * Baslat. Baslat starts a worker for the next item of the current session. The worker's completion
 * handler hands the result to ProjeGorselleri.SikistirmaSonucunuIsle, raises Sikistirildi and
 * calls Baslat again, so jobs run as a chain. IptalEt increments the session, which drops queued
 * items and makes any running job's result be ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using BrireVio.Models;

namespace BrireVio;

/// <summary>
/// Proje görsellerini kayıt akışından ayrı bir arka plan kuyruğunda sıkıştırır.
/// Ekleme yapan akış beklemez; oturum değişince bekleyen ve süren işlerin sonuçları yok sayılır.
/// </summary>
internal sealed class GorselSikistirmaKuyrugu : IDisposable
{
    /// <summary>
    /// Loads the stored limit before any instance exists, so the first compression already uses it.
    /// </summary>
    static GorselSikistirmaKuyrugu()
    {
        GorselSikistirmaAyari.Yukle();
    }

    /// <summary>Sıkıştırılan görselin özgün dosya adı.</summary>
    public event Action<string>? Sikistirildi;

    private readonly Queue<(int Oturum, ProjectData Proje, string KalYol, string Anahtar, string TamYol)>
        _kuyruk = new();
    /// <summary>
    /// Holds "key=path" pairs, compared case-insensitively, so each candidate is queued at most
    /// once until IptalEt clears the set.
    /// </summary>
    private readonly HashSet<string> _gorulen = new(StringComparer.OrdinalIgnoreCase);
    private BackgroundWorker? _isci;
    private int _oturum;
    /// <summary>
    /// An empty value forces the next Tara to rescan.
    /// </summary>
    private string _sonImza = string.Empty;

    public void Tara(ProjectData proje)
    {
        if (proje == null)
            return;
        try
        {
            // Example: images a→x.jpg and b→y.png with one compressed path give
            // "a=x.jpg|b=y.png#1". Any path change or new compressed entry produces a different
            // signature.
            string imza = string.Join("|",
                    ProjeGorselleri.Yollar(proje).Select(x => x.Anahtar + "=" + x.Yol))
                + "#" + proje.SikistirilmisYollar.Count;
            if (imza == _sonImza)
                return;
            _sonImza = imza;

            var adaylar = ProjeGorselleri.SikistirmaAdaylari(proje);
            if (adaylar.Count == 0)
                return;
            string kalYol = ProjeGorselleri.KimlikSagla(proje);
            foreach ((string anahtar, string tamYol) in adaylar)
            {
                // Add returns false for pairs queued earlier, so repeated scans do not duplicate
                // work.
                if (_gorulen.Add(anahtar + "=" + tamYol))
                    _kuyruk.Enqueue((_oturum, proje, kalYol, anahtar, tamYol));
            }
            // If a worker is already busy this returns at once, and the running worker's
            // completion handler picks up the new items.
            Baslat();
        }
        catch
        {
        }
    }

    /// <summary>Yeni proje açılırken bekleyenleri düşür; devam eden işin sonucu da UI tarafından reddedilir.</summary>
    public void IptalEt()
    {
        // Items stamped with the old number, and the result of a job already running, now fail the
        // Oturum check.
        _oturum++;
        _kuyruk.Clear();
        _gorulen.Clear();
        _sonImza = string.Empty;
        try
        {
            if (_isci is { IsBusy: true })
                _isci.CancelAsync();
        }
        catch
        {
        }
    }

    private void Baslat()
    {
        // Only one worker runs at a time.
        if (_isci is { IsBusy: true })
            return;
        while (_kuyruk.Count > 0)
        {
            var is_ = _kuyruk.Dequeue();
            // Stale items are discarded and the loop moves on to the next one.
            if (is_.Oturum != _oturum)
                continue;
            var isci = new BackgroundWorker { WorkerSupportsCancellation = true };
            isci.DoWork += (s, e) =>
            {
                BackgroundWorker w = (BackgroundWorker)s!;
                // An exception thrown in DoWork surfaces as e.Error, and the completion handler
                // then ignores the job.
                byte[] veri = File.ReadAllBytes(is_.TamYol);
                if (w.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                // UI dışında: pencere döngüsü sıkıştırmayı beklemez.
                var sonuc = GorselSikistirma.Sikistir(veri, Path.GetFileName(is_.TamYol),
                    new ResimKucultucu());
                if (w.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                if (!sonuc.Sikistirildi)
                {
                    e.Result = null;
                    return;
                }
                string yol = is_.TamYol;
                // This is a reference comparison: if Sikistir returned the same array, the
                // original path is reported. Otherwise the bytes go to a "_k" file in the working
                // folder, named from the key with ':' replaced by '_' and passed through TemizAd.
                if (sonuc.Veri != veri)
                {
                    yol = Path.Combine(GeoGurur.CalismaKlasoru(is_.KalYol),
                        GeoGurur.TemizAd(is_.Anahtar.Replace(':', '_')) + "_k"
                        + Path.GetExtension(sonuc.DosyaAdi));
                    QuadeLin.Ortak.OrtakDosyaYaz.Bayt(yol, sonuc.Veri);
                }
                e.Result = yol;
            };
            isci.RunWorkerCompleted += (s, e) =>
            {
                try
                {
                    // A result is applied only if the job was not cancelled, raised no error,
                    // still belongs to the current session and produced a path.
                    if (!e.Cancelled && e.Error == null && is_.Oturum == _oturum &&
                        e.Result is string yeniYol &&
                        ProjeGorselleri.SikistirmaSonucunuIsle(is_.Proje, is_.Anahtar, is_.TamYol, yeniYol))
                    {
                        // Clears the signature because the project has changed, so the next Tara
                        // scans it again.
                        _sonImza = string.Empty;
                        Sikistirildi?.Invoke(Path.GetFileName(is_.TamYol));
                    }
                }
                catch
                {
                }
                finally
                {
                    (s as BackgroundWorker)?.Dispose();
                    // Clears the field only if it still points at this worker.
                    if (ReferenceEquals(_isci, s))
                        _isci = null;
                    // Called in finally so that a failed or rejected job still lets the queue
                    // continue.
                    Baslat();
                }
            };
            _isci = isci;
            isci.RunWorkerAsync();
            // Returns after starting one job, and the completion handler continues the chain.
            return;
        }
    }

    public void Dispose()
    {
        // Cancels first so the running job's result is dropped, then disposes the worker.
        IptalEt();
        _isci?.Dispose();
        _isci = null;
    }
}
