/*
 * Event handlers for this partial user control: each forwards a signal to a refresh or navigation
 * step, writes status text into kenarBandi, or re-raises ProjeDegisti or ProjeNesnesiDegisti for
 * outside listeners. KenarlariDoldur rebuilds kenarTablosu with one row per edge of
 * durum.Proje.Alan.
 */
using System.Globalization;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Ui.Sekmeler;

public sealed partial class PlanSekmesi : UserControl
{
    private void HesaplaVeBildir(object? sender, EventArgs e)
    {
        Guncelle();
        KesitiTazele();
        // Raised last, so subscribers see state after Guncelle() and KesitiTazele() have run.
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void CizimIstendi(object? sender, EventArgs e)
    {
        ElemanListesiniTazele();
    }

    private void DurumMetniGeldi(object? sender, string metin)
    {
        kenarBandi.Text = metin;
    }

    private void IslemIstendi(object? sender, EventArgs e)
    {
        KipDugmeleriniTazele();
    }

    private void SayiGeldi(object? sender, int deger)
    {
        SeciliKenaraGit(deger);
    }

    private void OnEkliDurumGeldi(object? sender, string metin)
    {
        // Adds DurumOnEki in front, unlike DurumMetniGeldi, which shows the text unchanged.
        kenarBandi.Text = DurumOnEki + metin;
    }

    private void TumuTazelendi(object? sender, EventArgs e)
    {
        // Runs TazeleTumu before KesitiTazele, so the event below again fires after both
        // refreshes.
        TazeleTumu();
        KesitiTazele();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void EkOlayiBildir()
    {
        ProjeNesnesiDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void KenarlariDoldur()
    {
        // Clearing first makes each call rebuild the table, so row index i matches edge index i.
        kenarTablosu.Rows.Clear();
        TemelAlani alan = durum.Proje.Alan;
        for (int i = 0; i < alan.Kenarlar.Count; i++)
        {
            TemelKenari kenar = alan.Kenarlar[i];
            // Rows.Add() returns the new row's index, which is used to fetch that row.
            DataGridViewRow satir = kenarTablosu.Rows[kenarTablosu.Rows.Add()];
            satir.Cells[KENAR].Value = kenar.Ad;
            // The length comes from alan.KenarBoyuM(i) rather than from the edge object.
            satir.Cells[UZUNLUK].Value = alan.KenarBoyuM(i).ToString(OrtakDil.M, CultureInfo.CurrentCulture);
            satir.Cells[BITISIK].Value = kenar.BitisikNizam;
            satir.Cells[YOLA_SIFIR].Value = kenar.YolaSifir;
            satir.Cells[TUKME_METRE].Value = kenar.CekmeMesafesiM.ToString(OrtakDil.N3, CultureInfo.CurrentCulture);
            satir.Cells[GERI_METRE].Value = kenar.DisariTasirmaM.ToString(OrtakDil.N3, CultureInfo.CurrentCulture);
        }
    }

    private void SeciliUygulaTiklandi(object? sender, EventArgs e)
    {
        SeciliKenaraGit(SeciliKenarIndeksi());
        // TipDegisti is called directly with a null sender.
        TipDegisti(null, EventArgs.Empty);
    }

    /// <summary>
    /// Same steps as SeciliUygulaTiklandi; both ignore their sender.
    /// </summary>
    private void SeciliUygulaDegisti(object? sender, EventArgs e)
    {
        SeciliKenaraGit(SeciliKenarIndeksi());
        TipDegisti(null, EventArgs.Empty);
    }
}
