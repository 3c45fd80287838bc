using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;

namespace KazikTemelleri.Cizim;

// Pafta diyaloğundaki "Donatıyı otomatik seç ve çiz" seçeneği: donatı tanımsızsa önerici (DonatiSecimi.Sec) çalıştırılır,
// sonucu geçici olarak m.Kazik.Donati'ye atanır ve Dispose'da önceki tanıma geri döner.
public static class PaftaDonatiHazirligi
{
    public const string Uyari = "DONATI TANIMLI DEĞİL — donatı açılımı, Z rot ve ring ÇİZİLEMEDİ. 8 · Betonarme bölümünden düzeni projeye yazın ya da 'Donatıyı otomatik seç ve çiz'i kullanın.";

    /// <summary>Otomatik seçim uygulandığında döndürülen not.</summary>
    public const string OtomatikNot = "DONATI OTOMATİK SEÇİLDİ (öneri, karar değil): talep analizi yok → TBDY 16.10.2.3 minimum donatısı. 8 · Betonarme ile doğrulayıp projeye yazın.";

    public static bool Tanimsiz(KazikProjeModeli m) => !m.Kazik.Donati.Var;

    /// <summary>Otomatik geçici donatı: yalnız donatı tanımsızsa ve kazık çapı ile boyu tanımlıysa uygulanır (aksi hâlde Uygulandi=false); önerici öneri vermezse de hiçbir şey değişmez. Geçici atama Dispose'da eski hâline döner.</summary>
    /// <param name="ndKn">Diyalogdan gelen eksenel kuvvet (kN/kazık).</param>
    public static Gecici Otomatik(KazikProjeModeli m, double ndKn = 0, double mdKnM = 0, double vdKn = 0)
    {
        // Returns an unapplied instance with no model, so its Dispose changes nothing.
        if (!Tanimsiz(m) || m.Kazik.CapM <= 1e-9 || m.Kazik.BoyM <= 1e-9)
            return new Gecici(null, null, false, "", "");
        KazikDonatisi onceki = m.Kazik.Donati;
        var sec = DonatiSecimi.Sec(m.Kazik, ndKn, mdKnM, vdKn, m.Dts, m.Ayarlar.PaspayiCm,
            string.IsNullOrWhiteSpace(onceki.CelikSinifi) ? "420" : onceki.CelikSinifi);
        if (sec.Oneri == null)
            return new Gecici(null, null, false, "", "");
        DonatiAdayi o = sec.Oneri;
        // The reference is replaced instead of edited, so the previous object stays intact for the
        // restore.
        m.Kazik.Donati = new KazikDonatisi
        {
            Var = true,
            CubukAdedi = o.CubukAdedi,
            CubukCapiMm = o.CubukCapiMm,
            FretCapiMm = o.FretCapiMm,
            FretAraligiCm = o.FretAraligiCm,
            PaspayiCm = m.Ayarlar.PaspayiCm,
            CelikSinifi = onceki.CelikSinifi,
            IcHalkaAdedi = o.IcHalkaAdedi,
            IcHalkaCapiMm = o.IcHalkaCapiMm,
            IcHalkaBoyuM = o.IcHalkaAdedi >= 3 ? Math.Max(2.0 * m.Kazik.CapM, 3.0) : 0.0,
            Kaynak = DonatiKaynagi.Oneri,
        };
        // The proposal stays in the model until this instance is disposed.
        return new Gecici(m, onceki, true, OtomatikNot, m.Kazik.Donati.Ad);
    }

    /// <summary>using ile kullanılan geçici atama — Dispose'da önceki donatı tanımı geri yüklenir.</summary>
    public sealed class Gecici : IDisposable
    {
        private readonly KazikProjeModeli? Model;
        private readonly KazikDonatisi? Onceki;
        public bool Uygulandi { get; }
        public string Not { get; }
        /// <summary>Geçici atanan donatının adı (m.Kazik.Donati.Ad).</summary>
        public string DonatiAdi { get; }
        internal Gecici(KazikProjeModeli? m, KazikDonatisi? onceki, bool uygulandi, string notMetni, string donatiAdi = "") { Model = m; Onceki = onceki; Uygulandi = uygulandi; Not = notMetni; DonatiAdi = donatiAdi; }
        public void Dispose()
        {
            // Restores only when an assignment was actually made.
            if (Uygulandi && Model != null && Onceki != null)
                Model.Kazik.Donati = Onceki;
        }
    }
}
