/*
 * Turns CPT analysis results into chart scenes and renders those scenes as PNG bytes. The scenes
 * cover the soil profile, liquefaction, foundation and acceptance checks. Each scene builder
 * converts result rows into (value, depth) point lists and places them in panels, together with
 * vertical reference lines and horizontal depth lines. Uret takes a result package and optional
 * project settings, fills in defaults, and calls each builder whose input is present. It passes
 * every non-empty scene to PngCiz, and a figure that fails is simply left out of the returned
 * list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using App.Text;
using QuadeLin.Cpt.Kabul;
using QuadeLin.Cpt.Proje;
using QuadeLin.Cpt.Rapor;
using QuadeLin.Cpt.Sivilasma;
using QuadeLin.Cpt.Temel;
using QuadeLin.Cpt.Yorum;
using QuadeLin.Ortak;

namespace QuadeLin.Cpt.Ui {
    public static class CptSekilUretici {
        /// <summary>
        /// Builds four side-by-side panels (qc, fs, Rf, Ic) with one point per result row in each
        /// series. A missing reading becomes NaN instead of being skipped, so all four series keep
        /// the same row count and depths.
        /// </summary>
        public static CptProfilTuvali.Sahne ProfilSahnesi(YorumSonucu y, string sondajAdi, double? yass) {
            var sahne = new CptProfilTuvali.Sahne { Baslik = sondajAdi, BaslikY = StringTable.X() };
            var qc = new List<(double, double)>(); var fs = new List<(double, double)>();
            var rf = new List<(double, double)>(); var ic = new List<(double, double)>();
            foreach (var m in y.Satirlar) {
                qc.Add((m.QcMPa ?? double.NaN, m.Z));
                fs.Add((m.FsKPa ?? double.NaN, m.Z));
                rf.Add((m.RfYuzde ?? double.NaN, m.Z));
                ic.Add((m.Ic ?? double.NaN, m.Z));
            }
            var pQc = new CptProfilTuvali.Panel { Baslik = StringTable.x(), Agirlik = 1.3f };
            pQc.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.Y(), Noktalar = qc, Renk = Tema.Accent });
            var pFs = new CptProfilTuvali.Panel { Baslik = StringTable.y() };
            pFs.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.Z(), Noktalar = fs, Renk = Tema.Basari });
            // The Rf panel is capped at 10 on the x axis. The Ic panel is fixed to the range 1–4
            // and carries a labelled vertical line at 2.6.
            var pRf = new CptProfilTuvali.Panel { Baslik = StringTable.z(), XMax = 10 };
            pRf.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.aA(), Noktalar = rf, Renk = Tema.Warning });
            var pIc = new CptProfilTuvali.Panel { Baslik = StringTable.aa(), XMin = 1, XMax = 4 };
            pIc.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.aB(), Noktalar = ic, Renk = Tema.KesitSu });
            pIc.Dikeyler.Add(new CptProfilTuvali.DikeyCizgi(2.6, Tema.SolukMetin, StringTable.ab(), true));
            sahne.Paneller.Add(pQc); sahne.Paneller.Add(pFs); sahne.Paneller.Add(pRf); sahne.Paneller.Add(pIc);
            // The groundwater line is added only when a depth is supplied; a null yass leaves the
            // scene without horizontal lines.
            if (yass is double ys) sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(ys, Tema.KesitSu, StringTable.aC(), true));
            return sahne;
        }

        public static CptProfilTuvali.Sahne SivilasmaFsSahnesi(SivilasmaSonucu sv, string sondajAdi, double gerekliFs, double? yass) {
            var sahne = new CptProfilTuvali.Sahne { Baslik = sondajAdi, BaslikY = StringTable.X() };
            var csr = new List<(double, double)>(); var crr = new List<(double, double)>(); var fs = new List<(double, double)>();
            foreach (var s in sv.Satirlar) {
                csr.Add((s.Csr, s.Z));
                // CRR is plotted only when it exists and is below 1.0; otherwise that point
                // becomes NaN. Fs is capped at 3.0 so it fits the panel's fixed 0–3 range: an Fs
                // of 5.2 is drawn at 3.0, while 0.8 stays at 0.8.
                crr.Add(((s.Crr is double c && c < 1.0) ? c : double.NaN, s.Z));
                fs.Add((Math.Min(s.Fs, 3.0), s.Z));
            }
            var pCsr = new CptProfilTuvali.Panel { Baslik = StringTable.ac(), Agirlik = 1.2f };
            pCsr.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.aD(), Noktalar = csr, Renk = Tema.Warning });
            pCsr.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.ad(), Noktalar = crr, Renk = Tema.Accent });
            var pFs = new CptProfilTuvali.Panel { Baslik = StringTable.aE(), XMin = 0, XMax = 3 };
            pFs.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.ae(), Noktalar = fs, Renk = Tema.Metin });
            pFs.Dikeyler.Add(new CptProfilTuvali.DikeyCizgi(1.0, Tema.Warning, StringTable.aF(), true));
            // Two reference lines are drawn on the Fs panel: a fixed one at 1.0 and one at the
            // required factor, whose label includes that value (for example 1.2 when the project
            // default is used).
            pFs.Dikeyler.Add(new CptProfilTuvali.DikeyCizgi(gerekliFs, Tema.UyariMetin, OrtakDil.K(StringTable.af(), gerekliFs), true));
            sahne.Paneller.Add(pCsr); sahne.Paneller.Add(pFs);
            if (yass is double y) sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(y, Tema.KesitSu, StringTable.aC(), true));
            return sahne;
        }

        /// <summary>
        /// Plots running totals instead of per-row values. Settlement rows of 2, 0 and 3 mm give
        /// the points 2, 2 and 5 at their depths, and the LPI increments are accumulated the same
        /// way.
        /// </summary>
        public static CptProfilTuvali.Sahne SivilasmaOturmaSahnesi(SivilasmaSonucu sv, string sondajAdi, double? yass) {
            var sahne = new CptProfilTuvali.Sahne { Baslik = sondajAdi, BaslikY = StringTable.X() };
            var otu = new List<(double, double)>(); var lpi = new List<(double, double)>();
            double toplamO = 0, toplamL = 0;
            foreach (var s in sv.Satirlar) {
                toplamO += s.OturmaMm; toplamL += s.LpiArtisi;
                otu.Add((toplamO, s.Z)); lpi.Add((toplamL, s.Z));
            }
            var pS = new CptProfilTuvali.Panel { Baslik = StringTable.aG() };
            pS.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.ag(), Noktalar = otu, Renk = Tema.Basari, Basamakli = true });
            var pL = new CptProfilTuvali.Panel { Baslik = StringTable.aH() };
            pL.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.ah(), Noktalar = lpi, Renk = Tema.KesitSu, Basamakli = true });
            sahne.Paneller.Add(pS); sahne.Paneller.Add(pL);
            if (yass is double y) sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(y, Tema.KesitSu, StringTable.aC(), true));
            return sahne;
        }

        /// <summary>
        /// Builds the Fs scene and appends the settlement scene's two panels to it, giving four
        /// panels in the order CSR/CRR, Fs, settlement, LPI. The title and groundwater line come
        /// from the Fs scene only, because the second scene's horizontal lines are discarded.
        /// </summary>
        public static CptProfilTuvali.Sahne SivilasmaSahnesi(SivilasmaSonucu sv, string sondajAdi, double gerekliFs,
            double? yass) {
            var sahne = SivilasmaFsSahnesi(sv, sondajAdi, gerekliFs, yass);
            var son = SivilasmaOturmaSahnesi(sv, sondajAdi, yass);
            sahne.Paneller.AddRange(son.Paneller);
            return sahne;
        }

        /// <summary>Temel: solda iz eğrisi, sağda birikimli oturma ve izin verilen oturma.</summary>
        public static CptProfilTuvali.Sahne TemelSahnesi(TemelTanimi t, GerekliQcSonucu g, OturmaSonucu o,
            double? cptSonDerinligi) {
            // The title is formatted from the foundation's name, B, L, Df and gross pressure.
            var sahne = new CptProfilTuvali.Sahne {
                Baslik = OrtakDil.K(StringTable.aI(), t.Ad, t.B, t.L, t.Df, t.QBrutKPa),
                BaslikY = StringTable.ai()
            };
            // The x range starts at 0 and extends to the curve's peak plus 0.1, but never below
            // 0.6. A peak of 0.8 gives 0.9, while a peak of 0.3 gives 0.6.
            var pIz = new CptProfilTuvali.Panel {
                Baslik = StringTable.aJ(), XMin = 0,
                XMax = Math.Max(0.6, g.IzTepeKare + 0.1)
            };
            pIz.Seriler.Add(new CptProfilTuvali.Seri {
                Ad = StringTable.aj(),
                Noktalar = g.IzEgrisi.Select(x => (x.Iz, x.Derinlik)).ToList(), Renk = Tema.Accent
            });
            var pOt = new CptProfilTuvali.Panel { Baslik = StringTable.aG(), Agirlik = 1.3f };
            // Both settlement curves come from precomputed cumulative (mm, depth) lists. The
            // elastic curve is marked Kesikli to set it apart from the Schmertmann one.
            pOt.Seriler.Add(new CptProfilTuvali.Seri {
                Ad = StringTable.aK(), Noktalar = o.SchmertmannBirikim.Select(x => (x.mm, x.z)).ToList(),
                Renk = Tema.Basari
            });
            pOt.Seriler.Add(new CptProfilTuvali.Seri {
                Ad = StringTable.ak(), Noktalar = o.ElastikBirikim.Select(x => (x.mm, x.z)).ToList(),
                Renk = Tema.Warning, Kesikli = true
            });
            // The allowable settlement appears as a vertical line on the settlement panel, and its
            // value is written into the label.
            pOt.Dikeyler.Add(new CptProfilTuvali.DikeyCizgi(t.IzinVerilenOturmaMm, Tema.UyariMetin,
                OrtakDil.K(StringTable.aL(), t.IzinVerilenOturmaMm), true));
            sahne.Paneller.Add(pIz); sahne.Paneller.Add(pOt);
            // The influence-depth line is drawn only when that depth is positive.
            if (g.EtkiDerinligi > 0)
                sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(g.EtkiDerinligi, Tema.SolukMetin, OrtakDil.K(StringTable.al(), g.EtkiDerinligi), true));
            // The CPT end depth is drawn at its depth minus Df. With an end depth of 12 and Df of
            // 2 the line is at 10; when the result is zero or negative, no line is drawn.
            if (cptSonDerinligi is double cz && cz - t.Df > 0)
                sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(cz - t.Df, Tema.Warning, StringTable.aM(), true));
            return sahne;
        }

        /// <summary>Kabul: ölçülen qc, Baldi qc ve hedef qc'yi derinliğe göre çizer; belirli durumdaki qc noktalarını işaretler.</summary>
        public static CptProfilTuvali.Sahne KabulSahnesi(KabulSonucu k, KabulAyari a, string sondajAdi) {
            var sahne = new CptProfilTuvali.Sahne { Baslik = sondajAdi, BaslikY = StringTable.X() };
            var qc = new List<(double, double)>(); var baldi = new List<(double, double)>(); var hedef = new List<(double, double)>();
            var yaygin = new List<(double, double)>();
            // The target series is shown only if at least one row has both a target and a Baldi
            // value that differ by more than 1e-6. Otherwise it would repeat the Baldi curve.
            bool ayriHedef = false;
            foreach (var s in k.Satirlar) {
                qc.Add((s.QcMPa ?? double.NaN, s.Z));
                baldi.Add((s.BaldiQcMPa ?? double.NaN, s.Z));
                hedef.Add((s.HedefQcMPa ?? double.NaN, s.Z));
                if (s.HedefQcMPa is double dh && s.BaldiQcMPa is double db && Math.Abs(dh - db) > 1e-6) ayriHedef = true;
                // Only rows whose Durum equals this string-table value and that have a measured qc
                // become marker points. They are drawn as dots only, in a fixed red, on top of the
                // lines.
                if (s.Durum == StringTable.am() && s.QcMPa is double ys) yaygin.Add((ys, s.Z));
            }
            var pQc = new CptProfilTuvali.Panel { Baslik = StringTable.x() };
            pQc.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.aN(), Noktalar = qc, Renk = Tema.Accent });
            // The Baldi series label includes the configured relative-compaction percentage.
            pQc.Seriler.Add(new CptProfilTuvali.Seri { Ad = OrtakDil.K(StringTable.an(), a.RcYuzde), Noktalar = baldi, Renk = Tema.Basari, Kesikli = true, Kalinlik = 1.8f });
            if (ayriHedef)
                pQc.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.aO(), Noktalar = hedef, Renk = Tema.UyariMetin, Kalinlik = 1.8f });
            pQc.Seriler.Add(new CptProfilTuvali.Seri { Ad = StringTable.ao(), Noktalar = yaygin, Renk = System.Drawing.Color.FromArgb(200, 40, 40), YalnizNokta = true, IsaretCapi = 5f });
            sahne.Paneller.Add(pQc);
            // The improvement-depth and groundwater lines are always added from the settings. The
            // shallow-depth limit is added only when it is positive.
            sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(a.IyilestirmeDerinligi, Tema.Basari, OrtakDil.K(StringTable.aP(), a.IyilestirmeDerinligi), true));
            if (a.SigDerinlikSiniri > 0)
                sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(a.SigDerinlikSiniri, Tema.SolukMetin, StringTable.ap(), true));
            sahne.Yataylar.Add(new CptProfilTuvali.YatayCizgi(a.YassDerinligi, Tema.KesitSu, StringTable.aC(), true));
            return sahne;
        }

        /// <summary>Tüm şekilleri ad→PNG baytları olarak üretir; her biri ayrı korumalı (bir hata diğerlerini durdurmaz).</summary>
        public static List<(string ad, byte[] png)> Uret(CptHesapPaketi? paket, int genislik = 1600, int yukseklik = 1000,
            CptProjeModeli? proje = null) {
            // A null package gives an empty list, not an exception.
            var liste = new List<(string, byte[])>();
            if (paket == null) return liste;
            // Project settings take priority. The groundwater depth falls back to the sampled
            // data's value, the required Fs falls back to 1.20, and acceptance settings fall back
            // to a fresh default KabulAyari.
            double? yass = proje?.Yorum.YassDerinligi ?? paket.Orneklenmis?.YassDerinligi;
            double gerekliFs = proje?.Sivilasma.GerekliFs ?? 1.20;
            var kabulAyar = proje?.Kabul ?? new KabulAyari();
            string ad = paket.SondajAdi;

            // Runs one scene builder and adds its PNG under the given name. Scenes that are not
            // Dolu, or that render to 16 bytes or fewer, are dropped. Any exception from building
            // or rendering is swallowed, so the remaining figures are still produced. The list
            // order follows the order of the calls below.
            void Ekle(string c, Func<CptProfilTuvali.Sahne> f) {
                try {
                    var s = f();
                    if (!s.Dolu) return;                                  // boş şekli gömme
                    var png = PngCiz(s, genislik, yukseklik);
                    if (png.Length > 16) liste.Add((c, png));        // geçersiz/boş baytı dahil etme
                } catch { /* bir şekil olmazsa genel rapor yine de üretilsin */ }
            }

            if (paket.Yorum is YorumSonucu y)
                Ekle(OrtakDil.K(StringTable.aQ(), ad), () => ProfilSahnesi(y, ad, yass));
            // A liquefaction result produces two separate figures here (Fs and settlement) rather
            // than the combined four-panel scene.
            if (paket.Sivilasma is SivilasmaSonucu sv) {
                Ekle(OrtakDil.K(StringTable.aq(), ad), () => SivilasmaFsSahnesi(sv, ad, gerekliFs, yass));
                Ekle(OrtakDil.K(StringTable.aR(), ad), () => SivilasmaOturmaSahnesi(sv, ad, yass));
            }
            // Each foundation triple produces its own figure, named after the foundation rather
            // than the borehole. Each one receives the sampled data's end depth when it exists.
            foreach (var (t, g, o) in paket.Temeller)
                Ekle(OrtakDil.K(StringTable.ar(), t.Ad), () => TemelSahnesi(t, g, o, paket.Orneklenmis?.SonDerinlik));
            if (paket.Kabul is KabulSonucu ks)
                Ekle(OrtakDil.K(StringTable.aS(), ad), () => KabulSahnesi(ks, kabulAyar, ad));
            return liste;
        }

        /// <summary>Verilen şekli PNG olarak üretir.</summary>
        public static byte[] PngCiz(CptProfilTuvali.Sahne sahne, int genislik = 1600, int yukseklik = 1000) {
            // Sizes are clamped to at least 200×150. The bitmap is set to 192 dpi, and the 2×
            // transform means the scene is laid out in half-size units: a 1600×1000 image is drawn
            // into an 800×500 rectangle.
            genislik = Math.Max(200, genislik); yukseklik = Math.Max(150, yukseklik);
            // Ölçek 2: yarı boyutlu mantıksal alana çizilir, tam çözünürlüklü PNG'ye büyütülür.
            using var bmp = new Bitmap(genislik, yukseklik, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bmp.SetResolution(192f, 192f);
            // The Graphics block closes before the bitmap is encoded, so all drawing is complete
            // before Save reads the pixels.
            using (var g = Graphics.FromImage(bmp)) {
                g.Clear(Color.White);
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                g.ScaleTransform(2f, 2f);
                CptProfilTuvali.Ciz(g, new RectangleF(0, 0, genislik / 2f, yukseklik / 2f), sahne, StringTable.J());
            }
            using var ms = new MemoryStream();
            // The PNG is encoded into memory and returned as a new byte array. The bitmap and
            // stream are disposed when the method exits.
            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return ms.ToArray();
        }
    }
}
