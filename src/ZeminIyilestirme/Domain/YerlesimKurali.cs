/*
 * Describes one rule for placing improvement columns: their diameter, top and bottom elevations,
 * spacings for each layout type, an optional inner grid, offsets and forbidden points. EtkiAlaniM2
 * picks the area that matches the current layout type, and AlanDegistirmeOrani divides a column's
 * circular cross-section by that area. Which layout types are allowed depends on the method.
 * YontemiAyarla resets the dimensions from the YontemAdlari defaults and then calls TipiDuzelt, so
 * Tip ends up valid for the new method.
 */
using ZeminIyilestirme.Domain.Yontemler;
using ZeminIyilestirme.Plan;
using Nk = KazikTemelleri.Plan.Nk;

namespace ZeminIyilestirme.Domain
{
    public sealed class YerlesimKurali
    {
        public int No { get; set; }
        public string Ad { get; set; } = "Ana kural";
        public bool Aktif { get; set; } = true;
        public YerlesimTipi Tip { get; set; }
        public IyilestirmeYontemi Yontem { get; set; }

        public double CapM { get; set; } = 0.6;
        public double UstKotM { get; set; } = -3;
        public double AltKotM { get; set; } = -18;
        public double BosDelgiM { get; set; }
        public double AralikXM { get; set; } = 2;
        public double AralikYM { get; set; } = 2;
        public double UcgenKenariM { get; set; } = 2;
        public double BirincilAralikM { get; set; } = 2;

        public bool IkincilAcik { get; set; } = true;
        public bool UcunculAcik { get; set; }

        public bool IcAgAcik { get; set; }
        public YerlesimTipi IcAgTipi { get; set; }
        public double IcCapM { get; set; } = 0.6;
        public double IcAralikXM { get; set; } = 2;
        public double IcAralikYM { get; set; } = 2;
        public double IcUcgenKenariM { get; set; } = 2;

        /// <summary>
        /// Computes the area for the inner grid. Triangular grids use sqrt(3)/2·a² and every other
        /// type uses X·Y. Each length is floored at 1e-9, so the area is never zero; a 2 m triangle
        /// edge gives about 3.46 m².
        /// </summary>
        public double IcEtkiAlaniM2
        {
            get
            {
                if (IcAgTipi != YerlesimTipi.Ucgenleme)
                    return Math.Max(1e-9, IcAralikXM) * Math.Max(1e-9, IcAralikYM);
                return Math.Sqrt(3) / 2 * Math.Max(1e-9, IcUcgenKenariM) * Math.Max(1e-9, IcUcgenKenariM);
            }
        }

        public double AciDerece { get; set; }
        public KarelajDogrultusu Dogrultu { get; set; }
        public int ParalelKenarSirasi { get; set; }
        public double OtelemeXM { get; set; }
        public double OtelemeYM { get; set; }
        public KolonDayanagi Dayanak { get; set; } = KolonDayanagi.Merkez;

        public double EkKenarPayiM { get; set; }
        public double EnAzNetAciklikM { get; set; }

        public double EtkiAlaniM2
        {
            get
            {
                switch (Tip)
                {
                    case YerlesimTipi.Karelaj:
                        return Math.Max(1e-9, AralikXM) * Math.Max(1e-9, AralikYM);
                    case YerlesimTipi.KutuCevreleyici:
                        // The box layout multiplies the spacing by the column diameter instead of
                        // by a second spacing.
                        return Math.Max(1e-9, AralikXM) * Math.Max(1e-9, CapM);
                    case YerlesimTipi.Ucgenleme:
                        return Math.Sqrt(3) / 2 * Math.Max(1e-9, UcgenKenariM) * Math.Max(1e-9, UcgenKenariM);
                    default:
                        // Any other type, such as the staged injection layout, divides the squared
                        // primary spacing by 1, plus 2 when the secondary set is on and 1 when the
                        // tertiary set is on. With 2 m spacing and only the secondary set on, this
                        // gives 4 / 3 ≈ 1.33 m².
                        return Math.Max(1e-9, BirincilAralikM) * Math.Max(1e-9, BirincilAralikM)
                            / Math.Max(1, 1 + (IkincilAcik ? 2 : 0) + (UcunculAcik ? 1 : 0));
                }
            }
        }

        /// <summary>
        /// Divides the column area π·D²/4 by EtkiAlaniM2. With the defaults of D 0.6 on a 2×2 grid,
        /// this gives 0.2827 / 4 ≈ 0.071.
        /// </summary>
        public double AlanDegistirmeOrani => Math.PI * CapM * CapM / 4 / Math.Max(1e-9, EtkiAlaniM2);

        public List<Nk> YasakNoktalar { get; set; } = new List<Nk>();

        public YerlesimKurali Kopyala()
        {
            YerlesimKurali k = (YerlesimKurali)MemberwiseClone();
            // MemberwiseClone would share the list reference, so the copy gets its own list;
            // adding or removing forbidden points on one rule then leaves the other unchanged.
            k.YasakNoktalar = new List<Nk>(YasakNoktalar);
            return k;
        }

        /// <summary>
        /// Enjeksiyon allows only the staged layout, JetGrout and Dsm add the box layout, and other
        /// methods allow grid and triangle. Each call returns a new array, and its first entry is
        /// the fallback that TipiDuzelt uses.
        /// </summary>
        public static IReadOnlyList<YerlesimTipi> GecerliTipler(IyilestirmeYontemi y)
        {
            if (y == IyilestirmeYontemi.Enjeksiyon)
                return new[] { YerlesimTipi.EnjeksiyonKademeli };
            return y == IyilestirmeYontemi.JetGrout || y == IyilestirmeYontemi.Dsm
                ? new[] { YerlesimTipi.Karelaj, YerlesimTipi.Ucgenleme, YerlesimTipi.KutuCevreleyici }
                : new[] { YerlesimTipi.Karelaj, YerlesimTipi.Ucgenleme };
        }

        public static bool TipUygunMu(IyilestirmeYontemi y, YerlesimTipi t)
        {
            return GecerliTipler(y).Contains(t);
        }

        /// <summary>
        /// Tip seçili yöntem için geçerli değilse yöntemin ilk geçerli tipine alınır.
        /// </summary>
        /// <returns>Tip düzeltildiyse true.</returns>
        public bool TipiDuzelt()
        {
            if (TipUygunMu(Yontem, Tip)) return false;
            Tip = GecerliTipler(Yontem)[0];
            return true;
        }

        /// <summary>
        /// Yöntem değiştiğinde çap, aralıklar, ad ve tip yöntemin başlangıç değerlerine alınır.
        /// </summary>
        public void YontemiAyarla(IyilestirmeYontemi y)
        {
            Yontem = y;
            // Overwrites the diameter and all four spacings, including values the user entered.
            // The inner-grid values and the elevations are kept.
            CapM = YontemAdlari.VarsayilanCapM(y);
            AralikXM = YontemAdlari.VarsayilanAralikM(y);
            AralikYM = YontemAdlari.VarsayilanAralikM(y);
            UcgenKenariM = YontemAdlari.VarsayilanAralikM(y);
            BirincilAralikM = YontemAdlari.VarsayilanAralikM(y);
            Ad = YontemAdlari.Ad(y);
            // Runs last so that a type left over from the previous method is replaced. For
            // example, KutuCevreleyici becomes Karelaj after switching to TasKolon.
            TipiDuzelt();
        }
    }
}
