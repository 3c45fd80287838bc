/*
 * Holds the input model of a soil nail wall in a vertical two-dimensional section: a face polyline
 * of (x, elevation) points, stage elevations, nail rows, facing, partial factors and analysis
 * options, all kept as plain get/set state. Top, bottom and depth are recomputed from the face
 * points on every read, so editing Yuz changes them at once. YuzXKotta and YonuCoz read only the
 * face and Yon. ZeminCivisiKademesi separately carries one excavation stage with its number, type,
 * elevation, active rows, surface and notes.
 */
using System.Collections.Generic;
using System.Linq;

namespace Renvefen.Core
{
    /// <summary>
    /// Zemin civisi duvari modeli: iki boyutlu dusey kesit (x-kot) uzerinde
    /// yuz cizgisi, kademe kotlari ve civi siralari.
    /// </summary>
    public sealed class ZeminCivisiDuvari
    {
        private string ad = baa.bdm.jJ();
        public string Ad
        {
            get => ad;
            set => ad = value;
        }

        private CiviKullanim kullanim;
        private KorozyonKorumasi koruma;
        private KademeSozlesmesi sozlesme;
        private SolverChoice yontem = SolverChoice.MorgensternPrice;
        private CekmeCatlagiKipi cekmeCatlagi = CekmeCatlagiKipi.GelisenDayanim;
        private double cekmeCatlagiDerinligiM;
        private bool cekmeCatlagiSuDolu;
        private Polyline yuz = new Polyline();
        private KaziYonu yon;
        private double duvarUzunluguM;
        private ZeminDirenciKatsayisi zeminDirenci;
        private TmaksKaynagi tmaksKaynagi = TmaksKaynagi.Cozucu;
        private CiviYonetmeligi yonetmelik;
        private KaziKategorisi kategori;
        /// <summary>
        /// Stays NaN until set; every comparison with NaN is false, so code reading this value has
        /// to test it with double.IsNaN rather than with a range check.
        /// </summary>
        private double komsuYapiMesafesiM = double.NaN;
        private bool deplasmanaHassasYapi;
        private KaymaDepremKipi kaymaDepremi;
        private CiviDeneyAyarlari deneyAyarlari = new CiviDeneyAyarlari();
        /// <summary>
        /// The three lists below are readonly and exposed without setters, so callers fill and
        /// clear the same instances but can never swap them out.
        /// </summary>
        private readonly List<TabakaSurtunmesi> tabakaSurtunmeleri = new List<TabakaSurtunmesi>();
        private double servisOmruYil;
        private bool mobilizeTahminiTalepSay;
        private readonly List<double> kademeKotlari = new List<double>();
        private readonly List<CiviSirasi> siralar = new List<CiviSirasi>();
        private PuskurtmeBetonKaplama kaplama = new PuskurtmeBetonKaplama();
        private CiviKismiKatsayilari katsayilar = new CiviKismiKatsayilari();

        public CiviKullanim Kullanim { get => kullanim; set => kullanim = value; }
        public KorozyonKorumasi Koruma { get => koruma; set => koruma = value; }
        public KademeSozlesmesi Sozlesme { get => sozlesme; set => sozlesme = value; }
        public SolverChoice Yontem { get => yontem; set => yontem = value; }
        public CekmeCatlagiKipi CekmeCatlagi { get => cekmeCatlagi; set => cekmeCatlagi = value; }
        public double CekmeCatlagiDerinligiM { get => cekmeCatlagiDerinligiM; set => cekmeCatlagiDerinligiM = value; }
        public bool CekmeCatlagiSuDolu { get => cekmeCatlagiSuDolu; set => cekmeCatlagiSuDolu = value; }

        /// <summary>(x, kot) noktalari.</summary>
        public Polyline Yuz { get => yuz; set => yuz = value; }

        public KaziYonu Yon { get => yon; set => yon = value; }
        public double DuvarUzunluguM { get => duvarUzunluguM; set => duvarUzunluguM = value; }
        public List<double> KademeKotlari => kademeKotlari;
        public List<CiviSirasi> Siralar => siralar;
        public PuskurtmeBetonKaplama Kaplama { get => kaplama; set => kaplama = value; }
        public CiviKismiKatsayilari Katsayilar { get => katsayilar; set => katsayilar = value; }
        public ZeminDirenciKatsayisi ZeminDirenci { get => zeminDirenci; set => zeminDirenci = value; }
        public TmaksKaynagi TmaksKaynagi { get => tmaksKaynagi; set => tmaksKaynagi = value; }
        public CiviYonetmeligi Yonetmelik { get => yonetmelik; set => yonetmelik = value; }
        public KaziKategorisi Kategori { get => kategori; set => kategori = value; }
        public double KomsuYapiMesafesiM { get => komsuYapiMesafesiM; set => komsuYapiMesafesiM = value; }
        public bool DeplasmanaHassasYapi { get => deplasmanaHassasYapi; set => deplasmanaHassasYapi = value; }
        public KaymaDepremKipi KaymaDepremi { get => kaymaDepremi; set => kaymaDepremi = value; }
        public CiviDeneyAyarlari DeneyAyarlari { get => deneyAyarlari; set => deneyAyarlari = value; }
        public List<TabakaSurtunmesi> TabakaSurtunmeleri => tabakaSurtunmeleri;
        public double ServisOmruYil { get => servisOmruYil; set => servisOmruYil = value; }
        public bool MobilizeTahminiTalepSay { get => mobilizeTahminiTalepSay; set => mobilizeTahminiTalepSay = value; }

        /// <summary>(x, kot) noktalari listesinden en yuksek kotlu nokta.</summary>
        public Pt TepeNoktasi => Yuz.Count <= 0 ? new Pt(0, 0) : Yuz.Points.OrderByDescending(c => c.Y).First();

        /// <summary>(x, kot) noktalari listesinden en dusuk kotlu nokta.</summary>
        public Pt TabanNoktasi => Yuz.Count <= 0 ? new Pt(0, 0) : Yuz.Points.OrderBy(c => c.Y).First();

        /// <summary>
        /// With an empty face both elevations are 0, so DerinlikM is 0. Each read sorts the points
        /// again; when several points share the highest or lowest elevation, the stable ordering
        /// returns the first of them in list order.
        /// </summary>
        public double TepeKotu => Yuz.Count > 0 ? TepeNoktasi.Y : 0.0;
        public double TabanKotu => Yuz.Count > 0 ? TabanNoktasi.Y : 0.0;
        /// <summary>
        /// Example: top at 10 and bottom at 2 give a depth of 8.
        /// </summary>
        public double DerinlikM => System.Math.Max(0.0, TepeKotu - TabanKotu);

        /// <summary>
        /// Yuzeyin verilen kotta bulunan x karsiligini dogrusal interpolasyonla dondurur.
        /// Kot aralik disindaysa tepe ya da taban noktasinin x'i alinir.
        /// </summary>
        public double YuzXKotta(double kot)
        {
            if (Yuz.Count == 0)
            {
                return 0.0;
            }

            if (Yuz.Count == 1)
            {
                return Yuz.Points[0].X;
            }

            // Segments are scanned in point order and the first one whose elevation range holds
            // kot, within a 1e-9 tolerance, decides the result, so a face that crosses the same
            // elevation twice answers with its earlier crossing.
            for (int i = 1; i < Yuz.Count; i++)
            {
                var on = Yuz.Points[i - 1];
                var sonraki = Yuz.Points[i];
                double ustKot = System.Math.Max(on.Y, sonraki.Y);
                double altKot = System.Math.Min(on.Y, sonraki.Y);
                if (kot <= ustKot + 1.0e-9 && kot >= altKot - 1.0e-9)
                {
                    double payda = on.Y - sonraki.Y;
                    // A horizontal segment has no single x for its elevation; its end point's x is
                    // taken.
                    if (System.Math.Abs(payda) < 1.0e-12)
                    {
                        return sonraki.X;
                    }

                    // Example: on = (0, 10), sonraki = (2, 4), kot = 7 gives payda = 6, oran = (10
                    // - 7) / 6 = 0.5 and x = 0 + 0.5 * 2 = 1.
                    double oran = (on.Y - kot) / payda;
                    return on.X + oran * (sonraki.X - on.X);
                }
            }

            // Reached only when no segment holds kot; a NaN kot also lands here and, since kot >
            // TepeKotu is false, gets the bottom point's x.
            return kot > TepeKotu ? TepeNoktasi.X : TabanNoktasi.X;
        }

        /// <summary>
        /// Yon ayarlanmamissa tepe ve taban noktalarinin x konumuna gore sol/sag belirlenir.
        /// </summary>
        public KaziYonu YonuCoz()
        {
            // An explicitly set direction always wins over the geometry.
            if (Yon != KaziYonu.Belirsiz)
            {
                return Yon;
            }

            // Fewer than two points give no top-to-bottom offset to judge from.
            if (Yuz.Count < 2)
            {
                return KaziYonu.Belirsiz;
            }

            // Example: top (0, 10) and bottom (5, 0) give fark = 5, so Sagda; top (5, 10) and
            // bottom (0, 0) give -5, so Solda. A vertical face, with the x values within 1e-6 of
            // each other, stays Belirsiz.
            double fark = TabanNoktasi.X - TepeNoktasi.X;
            if (System.Math.Abs(fark) < 1.0e-6)
            {
                return KaziYonu.Belirsiz;
            }

            return fark > 0.0 ? KaziYonu.Sagda : KaziYonu.Solda;
        }
    }

    /// <summary>
    /// One excavation stage: its number, type, excavation elevation, the nail rows active in it,
    /// its surface polyline, unsupported height, label and free-text notes.
    /// </summary>
    public sealed class ZeminCivisiKademesi
    {
        private int no;
        public int No
        {
            get => this.no;
            set => this.no = value;
        }
        private KademeTuru tur;
        public KademeTuru Tur { get => tur; set => tur = value; }
        private double kaziKotu;
        public double KaziKotu { get => kaziKotu; set => kaziKotu = value; }
        /// <summary>
        /// Both lists are readonly and exposed without setters, so entries are added and removed in
        /// place on the same instance.
        /// </summary>
        private readonly List<int> aktifSiralar = new List<int>();
        public List<int> AktifSiralar => aktifSiralar;

        private Polyline yuzey = new Polyline();

        /// <summary>(x, kot) noktalari listesi olarak kademe yuzeyi.</summary>
        public Polyline Yuzey { get => yuzey; set => yuzey = value; }

        private double desteksizYukseklikM;
        public double DesteksizYukseklikM { get => desteksizYukseklikM; set => desteksizYukseklikM = value; }
        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string etiket = string.Empty;
        public string Etiket { get => etiket; set => etiket = value; }
        private readonly List<string> notlar = new List<string>();
        public List<string> Notlar => notlar;
    }
}
