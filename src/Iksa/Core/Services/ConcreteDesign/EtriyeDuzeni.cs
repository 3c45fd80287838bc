using System;
using System.Collections.Generic;
using System.Linq;

namespace Iksa.Core.Services.ConcreteDesign
{
    /// <summary>
    /// Kolon/kiriş enkesiti içindeki dikdörtgen etriyelerin düzeni.
    /// Kesit genişliği 47 cm'yi veya yüksekliği 60 cm'yi aşarsa tek etriye yetmez;
    /// düşey veya yatay yönde ÇİFT ETRİYE yerleştirilir.
    /// 
    /// Tüm koordinatlar etriye çekirdeğinin sol-alt noktasına göre, cm birimindedir.
    /// X yatay, Y düşeydir. Her etriye kendi dış dikdörtgeniyle betimlenir; iç içe
    /// etriye biçimi bu dikdörtgenin içinde daha dar bir dikdörtgen olarak üretilir.
    /// </summary>
    public static class EtriyeDuzeni
    {
        /// <summary>Kesit genişliği 47 cm'yi geçerse çift etriye gerekir (yatay taraf).</summary>
        public const double GenislikSiniriCm = 47.0;
        /// <summary>Kesit yüksekliği 60 cm'yi geçerse çift etriye gerekir (düşey taraf).</summary>
        public const double YukseklikSiniriCm = 60.0;
        /// <summary>Düşey çift etriyede bindirme boyu — etriye çapının katı (36φ).</summary>
        public const double BindirmeCapKati = 36.0;
        /// <summary>Yatay çift etriyede her etriyenin çekirdek genişliğine oranı (2/3).</summary>
        public const double YataySarmaOrani = 2.0 / 3.0;
        /// <summary>İç içe etriyede varsayılan içeri çekme mesafesinin çekirdek boyutuna oranı.</summary>
        public const double IcIceVarsayilanIceriOrani = 0.25;

        /// <summary>
        /// Bu kesit için ÇİFT ETRİYE gerekli mi?
        /// Burada HANGİ YÖNDE çift etriye gerektiği değil, yalnızca gerekip gerekmediği belirlenir.
        /// </summary>
        public static bool Gerekli(double genislikCm, double yukseklikCm)
        {
            return genislikCm > GenislikSiniriCm || yukseklikCm > YukseklikSiniriCm;
        }

        /// <summary>
        /// Tam etriye/çift-etriye çözümlemesi.
        ///
        /// Sınır aşılmazsa tek etriye döner. Aşılırsa aşılan yöne göre (ikisi de aşılıyorsa
        /// aşım miktarı büyük olan yön, eşitlikte düşey) seçilen yerleşim uygulanır:
        ///   • İç içe: dış etriyenin içine, o yönde daraltılmış ikinci etriye,
        ///   • Düşey: üst üste iki etriye, ortada 36φ bindirmeli,
        ///   • Yatay: yan yana iki etriye, her biri çekirdek genişliğinin 2/3'ü.
        ///
        /// araDonatiIceriCm: iç içe etriyede içeri çekme mesafesi (cm); verilmezse çekirdek
        /// boyutunun çeyreği alınır, en fazla çekirdek boyutunun %40'ı olacak şekilde kırpılır.
        /// duseyYerlesim/yatayYerlesim: aşma düşey yöndeyse duseyYerlesim,
        /// yatay yöndeyse yatayYerlesim kullanılır.
        /// </summary>
        public static Sonuc Coz(
            double genislikCm,
            double yukseklikCm,
            double paspayiCm,
            double etriyeCapMm,
            double kancaPayiToplamPhi,
            CiftEtriyeYerlesimi duseyYerlesim = CiftEtriyeYerlesimi.KenardanBindirmeli,
            CiftEtriyeYerlesimi yatayYerlesim = CiftEtriyeYerlesimi.KenardanBindirmeli,
            double araDonatiIceriCm = 0)
        {
            // Diameter is floored at 0.1 mm before the mm-to-cm division, so zero or negative
            // input still gives a positive φ. Example: 10 mm gives 1.0 cm.
            double phi = Math.Max(0.1, etriyeCapMm) / 10.0; // mm → cm
            // Core is the gross size minus cover on both sides, floored at 1 cm. Example: 50 −
            // 2·2.5 = 45 cm.
            double taraf = Math.Max(1, genislikCm - 2 * paspayiCm);
            double yukari = Math.Max(1, yukseklikCm - 2 * paspayiCm);
            // Hook allowance is given in multiples of φ. Example: 20φ with φ = 1.0 cm adds 20 cm
            // to each stirrup length.
            double ekBoyut = kancaPayiToplamPhi * phi;

            // Every returned stirrup gets the same hook allowance. The single-piece length is
            // taken from the first (outer or lower or left) stirrup.
            Sonuc Sonucla(List<Etriye> etriyeler, string gerekce)
            {
                double toplam = etriyeler.Sum(e => e.CevreCm + ekBoyut);
                return new Sonuc(etriyeler, taraf, yukari, etriyeler.Count > 0 ? etriyeler[0].CevreCm + ekBoyut : 0, toplam, gerekce);
            }

            // The limits are checked on the gross section, not the core, and strictly, so exactly
            // 47 or 60 cm still gives one stirrup.
            if (!Gerekli(genislikCm, yukseklikCm))
            {
                // Sınır aşılmıyor — tek etriye yeterli.
                var tek = new List<Etriye>(1)
                {
                    new Etriye(0, 0, taraf, yukari),
                };
                return Sonucla(tek, Dil.C(aya.bcb.aRC(), genislikCm, yukseklikCm, GenislikSiniriCm, YukseklikSiniriCm));
            }

            // Taşma ekseni: her iki kenar da aşılıyorsa aşım miktarı büyük olan yön seçilir (eşitlikte düşey).
            bool yukariTasiyor = yukseklikCm > YukseklikSiniriCm;
            bool genislikTasiyor = genislikCm > GenislikSiniriCm;
            // When both limits are exceeded, the larger excess wins. Example: 70×80 exceeds by 23
            // horizontally and 20 vertically, so the horizontal layout is used. A tie goes
            // vertical.
            bool duseyDuzlemde = yukariTasiyor && (!genislikTasiyor || yukseklikCm - YukseklikSiniriCm >= genislikCm - GenislikSiniriCm);

            CiftEtriyeYerlesimi yerlesim = duseyDuzlemde ? duseyYerlesim : yatayYerlesim;

            if (yerlesim == CiftEtriyeYerlesimi.IcIce)
            {
                // Any value at or below 1e-9, including negatives, falls back to a quarter of the
                // core along the exceeding axis.
                double ice = araDonatiIceriCm > 1e-9 ? araDonatiIceriCm : IcIceVarsayilanIceriOrani * (duseyDuzlemde ? yukari : taraf);
                // The 40% cap leaves the inner stirrup at least 20% of the core. Example: core 75,
                // default 18.75 (cap 30), inner side 37.5.
                ice = Math.Min(ice, (duseyDuzlemde ? yukari : taraf) * 0.4);
                // The inner stirrup is narrowed only along the exceeding axis and is centred in
                // the outer one.
                double orta1 = duseyDuzlemde ? taraf : Math.Max(1, taraf - 2 * ice);
                double orta2 = duseyDuzlemde ? Math.Max(1, yukari - 2 * ice) : yukari;
                var icIce = new List<Etriye>(2)
                {
                    new Etriye(0, 0, taraf, yukari),
                    new Etriye((taraf - orta1) / 2.0, (yukari - orta2) / 2.0, orta1, orta2),
                };
                return Sonucla(icIce, Dil.C(aya.bcb.aRc(), taraf, yukari, orta1, orta2, ice));
            }

            if (duseyDuzlemde)
            {
                // Düşey aşma: üst üste iki etriye; ortada 36φ bindirme
                // (en fazla çekirdek yüksekliğinin %90'ı).
                double bindirme = Math.Min(BindirmeCapKati * phi, yukari * 0.9);
                // Each stirrup is (core + overlap)/2, so together they span the core exactly and
                // share the overlap. Example: core 75, φ 1.0, overlap 36 gives two 55.5 cm
                // stirrups, the upper starting at 19.5.
                double ustYukseklik = (yukari + bindirme) / 2.0;
                var cift = new List<Etriye>(2)
                {
                    new Etriye(0, 0, taraf, ustYukseklik),
                    new Etriye(0, yukari - ustYukseklik, taraf, ustYukseklik),
                };
                return Sonucla(cift, Dil.C(aya.bcb.aRD(), taraf, ustYukseklik, bindirme));
            }

            {
                // Yatay aşma: yan yana iki etriye, her biri çekirdek genişliğinin 2/3'ü;
                // ortada bindirme oluşur.
                double yatayBindirme = Math.Min(YataySarmaOrani * taraf, taraf);
                // Two stirrups of 2/3 of the core width overlap by one third of the core. Example:
                // core 60 gives two 40 cm stirrups, the right one from 20, overlapping 20.
                double toplamGenislik = 2 * yatayBindirme - taraf;
                var yanYana = new List<Etriye>(2)
                {
                    new Etriye(0, 0, yatayBindirme, yukari),
                    new Etriye(taraf - yatayBindirme, 0, yatayBindirme, yukari),
                };
                return Sonucla(yanYana, Dil.C(aya.bcb.aRd(), yatayBindirme, yukari, toplamGenislik));
            }
        }

        /// <summary>
        /// Tek bir kolon/kiriş etriyesi — çekirdeğin sol-alt noktasına (0,0) göreli dikdörtgen.
        /// </summary>
        public readonly record struct Etriye(
            double XCm,
            double YCm,
            double EnCm,
            double BoyCm)
        {
            /// <summary>
            /// Outline perimeter only; hook allowance is added by the caller.
            /// </summary>
            public double CevreCm => 2.0 * (EnCm + BoyCm);

            /// <summary>Dış kabuk köşeleri — (x0,y0),(x1,y0),(x1,y1),(x0,y1) (düz poligon).</summary>
            public IReadOnlyList<(double X, double Y)> Koseler => new (double, double)[]
            {
                (XCm, YCm),
                (XCm + EnCm, YCm),
                (XCm + EnCm, YCm + BoyCm),
                (XCm, YCm + BoyCm),
            };
        }

        /// <summary>
        /// Düzenin sayısal çıktısı.
        /// </summary>
        public readonly record struct Sonuc(
            IReadOnlyList<Etriye> Etriyeler,  // çift etriye varsa 2 adet, yoksa 1 adet
            double CekirdekEnCm,
            double CekirdekBoyCm,
            double BirAdetBoyCm,             // ilk etriyenin çevresi + kanca payı — TEK adet için
            double ToplamBoyCm,               // tüm etriyelerin (çevre + kanca payı) toplamı
            string Gerekce)
        {
            public int Adet => Etriyeler.Count;
            public bool Cift => Etriyeler.Count > 1;
            public double KolCarpani => Etriyeler.Count; // etriye sayısı

            /// <summary>
            /// Tüm etriyelerin dış köşe noktaları birleştirilmiş hâlde. Çakışan köşeler
            /// tek nokta olarak tutulur; yön bileşenleri yalnızca çakışan köşelerde
            /// aynıysa korunur, farklıysa 0 olur.
            /// </summary>
            public IReadOnlyList<(double X, double Y, int Dx, int Dy)> ZorunluNoktalar
            {
                get
                {
                    var sonuc = new List<(double X, double Y, int Dx, int Dy)>();
                    foreach (var e in Etriyeler)
                    {
                        (int Dx, int Dy)[] isaretler = { (+1, +1), (-1, +1), (-1, -1), (+1, -1) };
                        var koseler = e.Koseler;
                        for (int i = 0; i < koseler.Count; i++)
                        {
                            var (x, y) = koseler[i];
                            var (dx, dy) = isaretler[i];
                            // Points closer than 0.5 cm on both axes are merged. The first stored
                            // coordinates are kept, and a direction component becomes 0 when the
                            // merged corners disagree.
                            int mevcut = sonuc.FindIndex(v => Math.Abs(v.X - x) < 0.5 && Math.Abs(v.Y - y) < 0.5);
                            if (mevcut < 0)
                                sonuc.Add((x, y, dx, dy));
                            else
                            {
                                var onceki = sonuc[mevcut];
                                sonuc[mevcut] = (
                                    onceki.X, onceki.Y,
                                    onceki.Dx == dx ? dx : 0,
                                    onceki.Dy == dy ? dy : 0);
                            }
                        }
                    }
                    return sonuc;
                }
            }

            /// <summary>
            /// Tüm etriye köşelerindeki donatı noktaları — 0.5 cm'den yakın noktalar
            /// tek nokta sayılır.
            /// </summary>
            public IReadOnlyList<(double X, double Y)> ZorunluDonatiNoktalari
            {
                get
                {
                    var sonuc = new List<(double X, double Y)>();
                    foreach (var e in Etriyeler)
                        foreach (var (x, y) in e.Koseler)
                            if (!sonuc.Any(v => Math.Abs(v.X - x) < 0.5 && Math.Abs(v.Y - y) < 0.5))
                                sonuc.Add((x, y));
                    return sonuc;
                }
            }
        }
    }
}
