/*
 * Lazily yields the rows the settings screen lists; each row is a tuple of a display name, a value
 * text, a flag and where the value is given. Seven rows come first, one per AyarKaydi key, built
 * through RaporSatiri. Optional rows follow, and each appears only when its switch or matching
 * regime is set. The rim width row is yielded unconditionally and ends the sequence. Because this
 * is an iterator, every enumeration re-reads the current properties.
 */
using System;
using System.Collections.Generic;
using QuadeLin.Ortak;

namespace QuadeLin.Garnerex.Ayarlar
{
    /// <summary>
    /// Hesap ayarları. Ayar ekranının gösterdiği seçenek satırları buradan gelir.
    /// </summary>
    public sealed partial class HesapAyarlari
    {
        /// <summary>
        /// Seçenek satırları: ad, bu çözücüdeki davranışı, varsayılan değerde mi, nereden verildiği.
        /// </summary>
        public IEnumerable<(string Ad, string Durum, bool Uyari, string Verildigi)> SecenekKayitlari()
        {
            // These seven calls pair each AyarKaydi key with its current property value, so the
            // order here is the order the screen shows.
            yield return RaporSatiri(AyarKaydi.AkisRejimi, AkisRejimi);
            yield return RaporSatiri(AyarKaydi.Cozucu, Cozucu);
            yield return RaporSatiri(AyarKaydi.AgTuru, AgTuru);
            yield return RaporSatiri(AyarKaydi.KuyuYontemi, KuyuYontemi);
            yield return RaporSatiri(AyarKaydi.KabarmaOlcutu, KabarmaOlcutu);
            yield return RaporSatiri(AyarKaydi.DusurmeOturmasi, DusurmeOturmasi);
            yield return RaporSatiri(AyarKaydi.HasarOlcutu, HasarOlcutu);
            // Shown only when KabarmaOlcutu equals AyarMetinleri.KabarmaHyd. Both gammas are
            // formatted with at most two decimals in OrtakDil.Kultur. The flag is true only if
            // HydGammaDst is within 1e-9 of 1.35 and HydGammaStb is within 1e-9 of 0.9.
            if (KabarmaOlcutu == AyarMetinleri.KabarmaHyd)
                yield return new(QuadeLin.Ortak.OrtakDil.Sec("Serbest yüzey kabarma göstergeleri (γ_dış, γ_iç)", "Free-surface heave indicators (γ_out, γ_in)"), $"{HydGammaDst.ToString("0.##", QuadeLin.Ortak.OrtakDil.Kultur)} / {HydGammaStb.ToString("0.##", QuadeLin.Ortak.OrtakDil.Kultur)}", Math.Abs(HydGammaDst - 1.35) < 1e-9 && Math.Abs(HydGammaStb - 0.9) < 1e-9, AyarMetinleri.HydVerildigi);
            // The value text chooses the Newton or the Picard wording from NewtonYontemi, and the
            // flag is fixed at false.
            if (DoygunOlmayanAkis)
                yield return new(QuadeLin.Ortak.OrtakDil.Sec("Doygun olmayan akış", "Repeated transfer iteration"), NewtonYontemi ? QuadeLin.Ortak.OrtakDil.Sec("Newton yöntemi; ikincisine geçilmiş a rejimi Picard ile kapatılır", "Newton method; a-regime switch escape uses Picard") : QuadeLin.Ortak.OrtakDil.Sec("Picard geçiş yöntemi", "Picard transfer method"), false, AyarMetinleri.DoygunVerildigi);
            // This row prints the effective factor EtkinRenvefenEmmeCarpani, not a stored input, e.g.
            // 1.5 shows as "1.5" between the prefix and the language suffix.
            if (RenvefenEmmeAktarimi)
                yield return new(QuadeLin.Ortak.OrtakDil.Sec("Havalandırma etkilerinin aktarılması (renvefen emme)", "Ventilation-effect assembly"), AyarMetinleri.RenvefenEmmeCarpanOnEki + EtkinRenvefenEmmeCarpani.ToString("0.##", QuadeLin.Ortak.OrtakDil.Kultur) + QuadeLin.Ortak.OrtakDil.Sec(AyarMetinleri.RenvefenEmmeSonEkiTr, AyarMetinleri.RenvefenEmmeSonEkiEn), false, AyarMetinleri.RenvefenEmmeVerildigi);
            // Appears only when SuTablasiBaslangici is on and AkisRejimi equals
            // AyarMetinleri.SerbestAkisRejimi; BaslangicKosuluMetni receives NaN as its argument.
            if (SuTablasiBaslangici && AkisRejimi == AyarMetinleri.SerbestAkisRejimi)
                yield return new(QuadeLin.Ortak.OrtakDil.Sec("Serbest akışta basıncı serbest yüzeye kilitleme", "Free-surface clamping in serbest akışta"), BaslangicKosuluMetni(double.NaN), false, AyarMetinleri.Varsayilan);
            // AyarMetinleri.MetreBirimi is appended to the number. HedefKenarM of 0.5 sets the
            // flag, while 0.75 does not.
            yield return new(QuadeLin.Ortak.OrtakDil.Sec("Yaş kenar genişliği", "Rim width"), $"{HedefKenarM.ToString("0.##", QuadeLin.Ortak.OrtakDil.Kultur)}{AyarMetinleri.MetreBirimi}", Math.Abs(HedefKenarM - 0.5) < 1e-9, AyarMetinleri.Varsayilan);
        }
    }
}
