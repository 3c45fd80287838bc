using System.Globalization;
using ZeminIyilestirme.Domain;

namespace ZeminIyilestirme.Ui.Sekmeler;

public sealed partial class PlanSekmesi : UserControl
{
    private void HesaplaVeBildir(object? sender, EventArgs e)
    {
        n();
        P();
        // Raised last, so subscribers see state after n() and P() have run.
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void CizimIstendi(object? sender, EventArgs e)
    {
        O();
    }

    private void DurumMetniGeldi(object? sender, string metin)
    {
        kenarBandi.Text = metin;
    }

    private void IslemIstendi(object? sender, EventArgs e)
    {
        o();
    }

    private void SayiGeldi(object? sender, int deger)
    {
        A(deger);
    }

    private void OnEkliDurumGeldi(object? sender, string metin)
    {
        kenarBandi.Text = K.DurumOnEki + metin;
    }

    private void TumuTazelendi(object? sender, EventArgs e)
    {
        TazeleTumu();
        P();
        ProjeDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void EkOlayiBildir()
    {
        ProjeNesnesiDegisti?.Invoke(this, EventArgs.Empty);
    }

    private void KenarlariDoldur()
    {
        // Clearing first lets this run again without duplicating rows; row i always matches edge
        // i.
        kenarTablosu.Rows.Clear();
        TemelAlani alan = durum.Proje.Alan;
        for (int i = 0; i < alan.Kenarlar.Count; i++)
        {
            TemelKenari kenar = alan.Kenarlar[i];
            // Rows.Add() returns the new row's index, which is used to fetch that row.
            DataGridViewRow satir = kenarTablosu.Rows[kenarTablosu.Rows.Add()];
            satir.Cells[K.Kenar].Value = kenar.Ad;
            // Numeric cells hold current-culture strings, so reading them back must use the same
            // culture.
            satir.Cells[K.Uzunluk].Value = alan.KenarBoyuM(i).ToString(K.MetreB, CultureInfo.CurrentCulture);
            satir.Cells[K.Komsu].Value = kenar.BitisikNizam;
            satir.Cells[K.Yola].Value = kenar.YolaSifir;
            satir.Cells[K.Cekme].Value = kenar.CekmeMesafesiM.ToString(K.Hassas, CultureInfo.CurrentCulture);
            satir.Cells[K.DisTasirim].Value = kenar.DisariTasirmaM.ToString(K.Hassas, CultureInfo.CurrentCulture);
        }
    }

    private void SeciliUygulaTiklandi(object? sender, EventArgs e)
    {
        A(I());
        // h is called directly with a null sender.
        h(null, EventArgs.Empty);
    }

    private void SeciliUygulaDegisti(object? sender, EventArgs e)
    {
        A(I());
        h(null, EventArgs.Empty);
    }
}
