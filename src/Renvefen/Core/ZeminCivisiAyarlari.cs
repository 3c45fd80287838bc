/*
 * Holds the project-level soil-nail design settings and moves them to and from a
 * ZeminCivisiSihirbazGirdisi. SihirbazaUygula pushes them into a wizard input, SihirbazdanAl pulls
 * them back, and SihirbazKaydindanGoc performs a one-time import from a stored wizard JSON record
 * through that same pull. Both directions replace a non-positive GammaSd or KabarmaNc with 1 or
 * 5.14. The design-code string is mapped to the engine enum only on demand, and OzetSatirlari
 * renders the settings as five display lines.
 */
using System;
using QuadeLin.Ortak;

namespace Renvefen.Core
{
    public sealed class ZeminCivisiAyarlari : ITasarimYonetmeligiSahibi
    {
        public string TasarimYonetmeligi { get; set; } = baa.bdm.vs();
        /// <summary>
        /// Explicit interface member, so the scope text is reachable only through
        /// ITasarimYonetmeligiSahibi; Duzelt passes the same scope when normalising the stored
        /// code.
        /// </summary>
        string ITasarimYonetmeligiSahibi.YonetmelikKapsami => baa.bdm.VO();

        public void Duzelt() => TasarimYonetmeligi = OrtakYonetmelik.Duzelt(baa.bdm.VO(), TasarimYonetmeligi);
        public DesignBasis Esas { get; set; } = DesignBasis.PartialFactors;
        public KademeSozlesmesi Sozlesme { get; set; }
        public SolverChoice Yontem { get; set; } = SolverChoice.WallTwoWedge;
        public CekmeCatlagiKipi CekmeCatlagi { get; set; } = CekmeCatlagiKipi.GelisenDayanim;
        public double CatlakDerinligiM { get; set; } = 1;
        public bool CatlakSuDolu { get; set; }
        public ZeminDirenciKatsayisi ZeminDirenci { get; set; }
        public bool AnormalRisk { get; set; }
        public double GammaSd { get; set; } = 1;
        public TmaksKaynagi TmaksKaynagi { get; set; } = TmaksKaynagi.Cozucu;
        public KaymaDepremKipi KaymaDepremKipi { get; set; } = KaymaDepremKipi.Yok;
        public KaymaKaYontemi KaymaKaYontemi { get; set; }
        public KabarmaSuresi KabarmaSuresi { get; set; } = KabarmaSuresi.Belirsiz;
        public double KabarmaNc { get; set; } = 5.14;
        public string KabarmaNcNotu { get; set; } = string.Empty;
        public double DeneyGammaD { get; set; } = 2;
        public DeneyKsiEsasi DeneyKsi { get; set; }
        public double DeneyK { get; set; } = 1.25;
        public bool SihirbazGocuYapildi { get; set; }

        /// <summary>
        /// Only an exact match with one specific code text selects FhwaGec7_2015; any other value,
        /// including an empty or unrecognised string, falls back to Kdyy2026.
        /// </summary>
        public CiviYonetmeligi MotorYonetmeligi => TasarimYonetmeligi == baa.bdm.Vo()
            ? CiviYonetmeligi.FhwaGec7_2015 : CiviYonetmeligi.Kdyy2026;

        public void SihirbazaUygula(ZeminCivisiSihirbazGirdisi g)
        {
            ArgumentNullException.ThrowIfNull(g, baa.bdm.cy());
            // The enum is derived fresh on each call from the current code text; SihirbazdanAl
            // does not copy it back.
            g.Yonetmelik = MotorYonetmeligi;
            g.Esas = Esas;
            g.Sozlesme = Sozlesme;
            g.Yontem = Yontem;
            g.CekmeCatlagi = CekmeCatlagi;
            g.CatlakDerinligiM = CatlakDerinligiM;
            // The water-filled flag goes through only when a tension crack is considered at all;
            // with Hesapsiz it is sent as false even if stored as true.
            g.CatlakSuDolu = CekmeCatlagi != CekmeCatlagiKipi.Hesapsiz && CatlakSuDolu;
            g.ZeminDirenci = ZeminDirenci;
            g.AnormalRisk = AnormalRisk;
            // A non-positive factor falls back to 1.0, e.g. a stored GammaSd of 0 reaches the
            // wizard as 1.
            g.GammaSd = GammaSd > 0 ? GammaSd : 1.0;
            g.TmaksKaynagi = TmaksKaynagi;
            g.KaymaDepremKipi = KaymaDepremKipi;
            g.KaymaKaYontemi = KaymaKaYontemi;
            g.KabarmaSuresi = KabarmaSuresi;
            // Same guard for KabarmaNc: zero or negative becomes 5.14, and a null note becomes an
            // empty string.
            g.KabarmaNc = KabarmaNc > 0 ? KabarmaNc : 5.14;
            g.KabarmaNcNotu = KabarmaNcNotu ?? string.Empty;
            g.DeneyGammaD = DeneyGammaD;
            g.DeneyKsi = DeneyKsi;
            g.DeneyK = DeneyK;
        }

        public void SihirbazdanAl(ZeminCivisiSihirbazGirdisi g)
        {
            ArgumentNullException.ThrowIfNull(g, baa.bdm.cy());
            Esas = g.Esas;
            Sozlesme = g.Sozlesme;
            Yontem = g.Yontem;
            CekmeCatlagi = g.CekmeCatlagi;
            // A non-positive depth in the wizard input leaves the current depth in place instead
            // of overwriting it.
            CatlakDerinligiM = g.CatlakDerinligiM > 0 ? g.CatlakDerinligiM : CatlakDerinligiM;
            CatlakSuDolu = g.CatlakSuDolu;
            ZeminDirenci = g.ZeminDirenci;
            AnormalRisk = g.AnormalRisk;
            GammaSd = g.GammaSd > 0 ? g.GammaSd : 1.0;
            TmaksKaynagi = g.TmaksKaynagi;
            KaymaDepremKipi = g.KaymaDepremKipi;
            KaymaKaYontemi = g.KaymaKaYontemi;
            KabarmaSuresi = g.KabarmaSuresi;
            KabarmaNc = g.KabarmaNc > 0 ? g.KabarmaNc : 5.14;
            KabarmaNcNotu = g.KabarmaNcNotu ?? string.Empty;
            DeneyGammaD = g.DeneyGammaD;
            DeneyKsi = g.DeneyKsi;
            DeneyK = g.DeneyK;
        }

        public bool SihirbazKaydindanGoc(string sihirbazJson)
        {
            // The flag is set before the blank check and the parse, so the import runs at most
            // once per settings object: a blank or unreadable record still uses up the attempt,
            // and every later call returns false.
            if (SihirbazGocuYapildi) return false;
            SihirbazGocuYapildi = true;
            if (string.IsNullOrWhiteSpace(sihirbazJson)) return false;
            try
            {
                // Any exception from KayitOku or SihirbazdanAl, including its null-argument check,
                // is caught and reported as false.
                ZeminCivisiSihirbazGirdisi kayit = ZeminCivisiTasarim.KayitOku(sihirbazJson);
                SihirbazdanAl(kayit);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds exactly five lines in a fixed order: the design code; Esas, ZeminDirenci,
        /// AnormalRisk and GammaSd; Yontem, the crack options and Sozlesme; TmaksKaynagi and the
        /// two Kayma options; and KabarmaSuresi with KabarmaNc and the Deney values. Numbers are
        /// printed through Sayi.
        /// </summary>
        public System.Collections.Generic.List<string> OzetSatirlari()
        {
            System.Collections.Generic.List<string> ozet = new System.Collections.Generic.List<string>();
            ozet.Add(Diagnostics.Pick(baa.bdm.VP(), baa.bdm.Vp()) + OrtakYonetmelik.KisaAd(TasarimYonetmeligi));
            ozet.Add(Diagnostics.Pick(baa.bdm.VQ(), baa.bdm.Vq())
                + (Esas == DesignBasis.PartialFactors ? Diagnostics.Pick(baa.bdm.VS(), baa.bdm.Vs()) : Diagnostics.Pick(baa.bdm.VR(), baa.bdm.Vr())) + Diagnostics.Pick(baa.bdm.VT(), baa.bdm.Vt())
                + (ZeminDirenci == ZeminDirenciKatsayisi.UstDeger ? Diagnostics.Pick(baa.bdm.VV(), baa.bdm.Vv()) : Diagnostics.Pick(baa.bdm.VU(), baa.bdm.Vu()))
                + (AnormalRisk ? Diagnostics.Pick(baa.bdm.VW(), baa.bdm.Vw()) : string.Empty) + baa.bdm.VX() + Sayi(GammaSd, baa.bdm.al()));
            // Only Elle mode prints the crack depth, and the water-filled text is added only
            // outside Hesapsiz, matching the filter in SihirbazaUygula.
            ozet.Add(Diagnostics.Pick(baa.bdm.Vx(), baa.bdm.VY()) + (Yontem == SolverChoice.Spencer ? baa.bdm.Dw() : baa.bdm.DX()) + Diagnostics.Pick(baa.bdm.Vy(), baa.bdm.VZ())
                + (CekmeCatlagi switch
                {
                    CekmeCatlagiKipi.Hesapsiz => Diagnostics.Pick(baa.bdm.Lf(), baa.bdm.LG()),
                    CekmeCatlagiKipi.Elle => Diagnostics.Pick(baa.bdm.Vz(), baa.bdm.vA()) + Sayi(CatlakDerinligiM, baa.bdm.al()) + baa.bdm.EM(),
                    _ => Diagnostics.Pick(baa.bdm.va(), baa.bdm.vB()),
                })
                + (CatlakSuDolu && CekmeCatlagi != CekmeCatlagiKipi.Hesapsiz ? Diagnostics.Pick(baa.bdm.lB(), baa.bdm.vb()) : string.Empty)
                + Diagnostics.Pick(baa.bdm.vC(), baa.bdm.vc()) + (Sozlesme == KademeSozlesmesi.Yapim ? Diagnostics.Pick(baa.bdm.vE(), baa.bdm.ve()) : Diagnostics.Pick(baa.bdm.vD(), baa.bdm.vd())));
            ozet.Add(Diagnostics.Pick(baa.bdm.vF(), baa.bdm.vf())
                + TmaksKaynagi switch
                {
                    TmaksKaynagi.Elle => Diagnostics.Pick(baa.bdm.La(), baa.bdm.LB()),
                    TmaksKaynagi.PlaxisAktarim => Diagnostics.Pick(baa.bdm.kz(), baa.bdm.LA()),
                    _ => Diagnostics.Pick(baa.bdm.vG(), baa.bdm.vg()),
                }
                + Diagnostics.Pick(baa.bdm.vH(), baa.bdm.vh()) + (KaymaKaYontemi == KaymaKaYontemi.Geoteknik ? baa.bdm.vJ() : Diagnostics.Pick(baa.bdm.vI(), baa.bdm.vi()))
                + baa.bdm.L() + KaymaDepremKipi switch
                {
                    KaymaDepremKipi.MononobeOkabe => baa.bdm.vj(),
                    KaymaDepremKipi.IkisiBirden => Diagnostics.Pick(baa.bdm.vK(), baa.bdm.vk()),
                    _ => Diagnostics.Pick(baa.bdm.vL(), baa.bdm.vl()),
                });
            ozet.Add(Diagnostics.Pick(baa.bdm.vM(), baa.bdm.vm())
                + (KabarmaSuresi switch
                {
                    KabarmaSuresi.KisaSureli => Diagnostics.Pick(baa.bdm.Ra(), baa.bdm.vN()),
                    KabarmaSuresi.UzunSureli => Diagnostics.Pick(baa.bdm.Rb(), baa.bdm.vn()),
                    _ => Diagnostics.Pick(baa.bdm.vO(), baa.bdm.vo()),
                })
                + baa.bdm.vP() + Sayi(KabarmaNc, baa.bdm.al()) + Diagnostics.Pick(baa.bdm.vp(), baa.bdm.vQ()) + Sayi(DeneyGammaD, baa.bdm.al())
                + baa.bdm.vq() + (DeneyKsi == DeneyKsiEsasi.Ortalama ? baa.bdm.vr() : baa.bdm.vR()) + Diagnostics.Pick(baa.bdm.vS(), baa.bdm.vS()) + Sayi(DeneyK, baa.bdm.al()));
            return ozet;
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy: value-typed members are duplicated, while
        /// reference-typed ones, such as the strings, are shared with the original.
        /// </summary>
        public ZeminCivisiAyarlari Kopya() => (ZeminCivisiAyarlari)MemberwiseClone();

        /// <summary>
        /// The invariant culture keeps the decimal separator independent of the user's locale.
        /// </summary>
        internal static string Sayi(double deger, string bicim) => deger.ToString(bicim, System.Globalization.CultureInfo.InvariantCulture);
    }
}
