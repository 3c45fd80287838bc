/*
 * Runs a fixed series of checks on a KazikProjeModeli and collects every failed check as one Hata
 * or Uyari entry in a RaporOnKontrol, without throwing. Checks on stored plan results run only
 * when a non-null KazikPlanDurumu is passed. The capacity comparison runs only when soil, diameter
 * and length are all present.
 */
using System;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using KazikTemelleri.Rapor;

namespace KazikTemelleri.Plan;

public static class KazikRaporOnKontrol
{
    /// <summary>
    /// Rapor üretilmeden önce eksik girdileri ve eskimiş sonuçları RaporOnKontrol modeliyle bildirir.
    /// </summary>
    public static RaporOnKontrol Kontrol(KazikProjeModeli m, KazikPlanDurumu durum = null)
    {
        RaporOnKontrol onKontrol = new RaporOnKontrol();
        // Values at or below 1e-09, including zero and negatives, count as missing. The same
        // threshold is used for length, SdsG and the capacity guard below.
        if (m.Kazik.CapM <= 1e-09)
            onKontrol.Hata(D.A(194), D.A(22301), D.A(0), D.A(0), D.A(0));
        if (m.Kazik.BoyM <= 1e-09)
            onKontrol.Hata(D.A(194), D.A(22322), D.A(0), D.A(0), D.A(0));
        if (!m.Kazik.Donati.Var)
            onKontrol.Uyari(D.A(194), D.A(22354), D.A(0), D.A(0), D.A(0));
        if (!m.Zemin.Var)
            onKontrol.Hata(D.A(176), D.A(22379), D.A(0), D.A(0), D.A(0));
        // Fires only when all three load collections are empty, so any one non-empty source
        // suppresses it.
        if (m.KolonYukleri.Count <= 0 && m.KombinasyonYukleri.Count <= 0 && m.UstYapiElemanlari.Count <= 0)
            onKontrol.Uyari(D.A(341), D.A(22406), D.A(0), D.A(0), D.A(0));
        if (m.SdsG <= 1e-09)
            onKontrol.Uyari(D.A(341), D.A(22435), D.A(0), D.A(0), D.A(0));
        if (durum != null)
        {
            if (durum.SonYukZarfi == null)
                onKontrol.Uyari(D.A(394), D.A(22527), D.A(0), D.A(0), D.A(0));
            // Sorting keys ordinally keeps the warning order stable whatever order EskimeNedenleri
            // yields. Each entry gives one warning that joins its list items.
            foreach (var item in durum.EskimeNedenleri().OrderBy(e => e.Key, StringComparer.Ordinal))
            {
                var (sonucAdi, list) = item;
                onKontrol.Uyari(D.A(394), OrtakDil.K(D.A(22651), KazikGirdiDamgasi.SonucAdi(sonucAdi), string.Join(D.A(66), list)), D.A(0), D.A(0), D.A(0));
            }
            if (m.Zemin.Var && m.Kazik.CapM > 1e-09 && m.Kazik.BoyM > 1e-09)
            {
                ZarfSonucu sonYukZarfi = durum.SonYukZarfi;
                // Capacity is computed only if the envelope or the raft result has been
                // calculated. An empty text from YukKapasiteUyarisiKur adds no warning.
                if ((sonYukZarfi != null && sonYukZarfi.Hesaplandi) || durum.SonRadye?.Hesaplandi == true)
                {
                    DuseyKapasiteSonucu uluslararasi = DuseyKapasite.Hesapla(m.HesapProjesi(), 0d, null);
                    string text = KazikRaporAlanlari.YukKapasiteUyarisiKur(m, uluslararasi, durum.SonYukZarfi, durum.SonRadye);
                    if (text.Length > 0)
                    {
                        onKontrol.Uyari(D.A(394), text, D.A(0), D.A(0), D.A(0));
                    }
                }
            }
        }
        if (string.IsNullOrWhiteSpace(m.Kimlik.ProjeAdi))
        {
            onKontrol.Uyari(D.A(1390), D.A(22822), D.A(0), D.A(0), D.A(0));
        }
        // Warns only when Ada and Parsel are both blank.
        if (string.IsNullOrWhiteSpace(m.Kimlik.Ada) && string.IsNullOrWhiteSpace(m.Kimlik.Parsel))
        {
            onKontrol.Uyari(D.A(1390), D.A(22844), D.A(0), D.A(0), D.A(0));
        }
        return onKontrol;
    }
}
