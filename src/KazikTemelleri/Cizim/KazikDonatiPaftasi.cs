/*
 * Builds a DXF reinforcement sheet for a single pile from the project model and returns it as
 * text. It draws the raft and pile profile with longitudinal bars, raft anchorage, spiral zones,
 * rings and any inner basket, then a cross-section with bar circles. Developed views come from
 * KazikDonatiDetayi, and numbered notes are stacked under the profile. Zone depths and cage data
 * come from KafesDuzeni. Hook and straight-length geometry comes from RadyeAnkrajGeometrisi. An
 * optional BirlesimSonucu adds a required-anchorage check. Everything is written through one
 * DxfYazici, whose layers are declared before any entity is drawn.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Hesap;
using KazikTemelleri.Proje;
using baa;

namespace KazikTemelleri.Cizim
{
    /// <summary>
    /// Kazık donatı paftasının üreticisi. Yalnız <see cref="KazikProjeModeli"/>'nden beslenir; çıktı DXF metnidir.
    /// Donatı kuralları <see cref="KazikTemelleri.Hesap.KafesDuzeni"/>'ndan (tek kaynak).
    /// Açılım gösterimleri: <see cref="KazikDonatiDetayi"/>.
    /// </summary>
    public static class KazikDonatiPaftasi
    {
        /// <summary>
        /// Formats with the invariant culture, then turns the decimal point into a comma, so A(2.5)
        /// gives "2,5" and A(3.0) with "0.##" gives "3".
        /// </summary>
        private static string A(double b, string c = "0.##") =>
            b.ToString(c, System.Globalization.CultureInfo.InvariantCulture).Replace('.', ',');

        /// <param name="birlesim">Ankraj birleşim sonucu (null = donatısız/eski çağrı — edilgen uyumluluk); hesaplanmışsa radye ankraj notu yazılır.</param>
        public static string Uret(KazikProjeModeli m, BirlesimSonucu birlesim = null)
        {
            // Layers are registered with their colour numbers before any geometry, so that every
            // later call can name an existing layer.
            DxfYazici d = new DxfYazici();
            d.Katman(bdw.awt(), 8);
            d.Katman(bdw.awU(), 1);
            d.Katman(bdw.awu(), 4);
            d.Katman(bdw.awV(), 3);
            d.Katman(bdw.axM(), 7);
            d.Katman(bdw.awv(), 2);
            d.Katman(bdw.awx(), 6);

            var k = m.Kazik;
            var donati = k.Donati;
            // A zero diameter or a pile without reinforcement returns a drawing that holds only
            // the registered layers and no geometry.
            if (k.CapM <= 1e-9 || !donati.Var)
            {
                return d.Uret();
            }

            int pay = QuadeLin.Cizim.StandartOlcek.Detay;
            // Text sizes scale with the detail scale. If pay were 50, then f = 0.05, yayilis =
            // 0.125, yazi = 0.09 and yazi2 = 0.175.
            double f = pay / 1000.0;
            double yayilis = 2.5 * f;
            double yazi = 1.8 * f;
            double yazi2 = 3.5 * f;

            double cap = k.CapM;
            // A missing or zero raft thickness falls back to 1.0 m, so the raft rectangle and its
            // label still get a height.
            double kalinlik = m.RadyeKalinlikM > 1e-9 ? m.RadyeKalinlikM : 1.0;
            // The raft spans from -1.5·cap to 2.5·cap, four diameters wide. The pile sits between
            // x = 0 and x = cap, and y = 0 is the raft underside, with depth drawn as negative y.
            const double x0 = -1.5;

            RadyeAnkrajGeometrisi radyeAngraj = RadyeAnkrajGeometrisi.Kur(m);
            // Both heights stay 0 when there is no anchorage geometry or no computed joint result,
            // and the later dimension and notes test them against 1e-9.
            double radyeIciDuzM = radyeAngraj.Var ? radyeAngraj.MevcutDuzBoyM : 0;
            double anabarTepeM = birlesim != null && birlesim.Hesaplandi ? birlesim.AnkrajBoyuM : 0;

            // Profil + bölge konumları kafes düzeninden
            KafesDuzeni kafes = KafesDuzeni.Kur(m);
            // The drawn pile length is at least 6 m or 6 diameters, but never more than the real
            // length. For cap = 1.2 and BoyM = 20 it is min(20, max(6, 7.2)) = 7.2.
            double pileDrawH = Math.Min(k.BoyM, Math.Max(6.0, 6.0 * cap));

            double bas = m.Ayarlar.FretBasSikBolgeCapKati;
            // The first zone that starts at the pile top and whose name has the given prefix; its
            // length becomes the dense-zone dimension drawn beside the pile.
            var bsik = kafes.Bolgeler.FirstOrDefault(b => b.UstM <= 1e-9 && b.Ad.StartsWith(bdw.BcH()));
            double pitch = bsik.BoyM;
            // The first zone's pitch is used when zones exist; otherwise 10 cm is used, and 20 cm
            // is the fallback for a missing stirrup spacing.
            double adimCm = kafes.Bolgeler.Count > 0 ? kafes.Bolgeler[0].AdimCm : 10.0;
            double etrafAraligi = donati.FretAraligiCm > 1e-9 ? donati.FretAraligiCm : 20.0;

            // Profil
            d.Metin(bdw.axM(), x0 * cap, kalinlik + 6 * yayilis, yazi2,
                OrtakDil.Metin(bdw.axm()) + bdw.DI() + OrtakDil.Metin(StandartOlcek.Metin(pay)) + bdw.DI() +
                OrtakDil.Metin(bdw.axN()) + bdw.DT() + OrtakDil.K(bdw.axn(), new object[] { pay, A(2.5, bdw.e()) }), 0);
            // The raft rectangle sits on y = 0 up to the thickness, and the pile rectangle hangs
            // from y = 0 down to the drawn length.
            d.Dikdortgen(bdw.awt(), x0 * cap, 0, 2.5 * cap, kalinlik);
            d.Metin(bdw.axM(), 2.5 * cap + 0.2, kalinlik / 2, yayilis, OrtakDil.K(bdw.axO(), new object[] { A(kalinlik, bdw.j()) }), 0);
            d.Dikdortgen(bdw.awt(), 0, -pileDrawH, cap, 0);
            d.Metin(bdw.axM(), cap + 0.2, -pileDrawH - 0.35, yayilis,
                OrtakDil.K(bdw.axo(), new object[] { A(cap * 100, bdw.cI()), A(k.BoyM, bdw.j()) }) +
                (pileDrawH < k.BoyM - 1e-9 ? OrtakDil.K(bdw.axP(), new object[] { A(pileDrawH, bdw.j()) }) : bdw.A()), 0);

            // Boyuna demirler: paspas + fret çapı kadar içeride, radye içinde kanca ile biter
            double pasi = donati.PaspayiCm / 100.0;
            // Bar centre lines lie cover plus stirrup diameter inside each face. With 7.5 cm cover
            // and a 12 mm stirrup, solX = 0.087 m and sagX = cap − 0.087.
            double solX = pasi + donati.FretCapiMm / 1000.0;
            double sagX = cap - solX;
            // With a hook the bar ends at the hook's in-raft straight length; otherwise it ends at
            // the existing straight length, which may be 0.
            double ankrajUstY = radyeAngraj.Kanca ? radyeAngraj.RadyeIciDuzCm / 100.0 : radyeIciDuzM;
            double kancaR = radyeAngraj.YayYaricapiCm / 100.0;
            double kuyruk = radyeAngraj.KuyrukCm / 100.0;
            foreach (double al in new double[] { solX, sagX })
            {
                d.Cizgi(bdw.awU(), al, -pileDrawH, al, ankrajUstY);
                if (radyeAngraj.Kanca && kancaR > 1e-9)
                {
                    // s is -1 for the left bar and +1 for the right one, so each hook bends away
                    // from the pile axis, and ucX is the arc centre.
                    double s = al < cap / 2.0 ? -1.0 : 1.0;
                    double ucX = al + s * kancaR;
                    // Angles of 179° or more are drawn as a 180° hook: a half circle from al to al
                    // + 2·s·R, then a tail hanging down from its far end.
                    if (radyeAngraj.BukumAcisiDerece >= 179.0)
                    {
                        d.Yay(bdw.awU(), ucX, ankrajUstY, kancaR, 0, 180);
                        double f1 = al + 2 * s * kancaR;
                        d.Cizgi(bdw.awU(), f1, ankrajUstY, f1, ankrajUstY - kuyruk);
                    }
                    else
                    {
                        // A 90° hook is a quarter arc that starts at the bar top and ends R above
                        // it at x = ucX, followed by a horizontal tail running outward from there.
                        if (s < 0) d.Yay(bdw.awU(), ucX, ankrajUstY, kancaR, 0, 90);
                        else d.Yay(bdw.awU(), ucX, ankrajUstY, kancaR, 90, 180);
                        d.Cizgi(bdw.awU(), ucX, ankrajUstY + kancaR, ucX + s * kuyruk, ankrajUstY + kancaR);
                    }
                }
            }
            if (radyeIciDuzM > 1e-9)
            {
                // A dimension left of the pile marks y = 0 and the straight length inside the
                // raft, joined by a vertical line at -0.8·cap.
                d.Cizgi(bdw.awv(), -1.0 * cap, 0, -0.6 * cap, 0);
                d.Cizgi(bdw.awv(), -1.0 * cap, radyeIciDuzM, -0.6 * cap, radyeIciDuzM);
                d.Cizgi(bdw.awv(), -0.8 * cap, 0, -0.8 * cap, radyeIciDuzM);
                d.Metin(bdw.awv(), -1.45 * cap, radyeIciDuzM / 2, yazi,
                    OrtakDil.K(bdw.axp(), new object[] { A(radyeIciDuzM, bdw.EN()), A(radyeAngraj.KirilmaDerinligiCm, bdw.e()) }), 0);
                if (anabarTepeM > 1e-9)
                {
                    // The required anchorage line is set 1.6 text heights below the first label,
                    // and only when a computed joint result exists.
                    d.Metin(bdw.awv(), -1.45 * cap, radyeIciDuzM / 2 - 1.6 * yazi, yazi,
                        OrtakDil.K(bdw.axQ(), new object[] { A(anabarTepeM, bdw.EN()) }), 0);
                }
            }

            // Spiral bölgeleri
            foreach (var bs in kafes.Bolgeler)
            {
                // The 2 cm floor keeps the loop advancing even for a zero pitch. A zone from 0 to
                // 1.5 m at 10 cm gives about 15 lines, and depths beyond the drawn length are
                // skipped.
                double bN = Math.Max(0.02, bs.AdimCm / 100.0);
                for (double sir = bs.UstM; sir < Math.Min(bs.AltM, pileDrawH) - 1e-9; sir += bN)
                {
                    d.Cizgi(bdw.awu(), solX, -sir, sagX, -sir);
                }
            }

            // Only rings within the drawn length are shown, each one labelled just right of the
            // pile.
            foreach (double rd in kafes.RingDerinlikleriM.Where(v => v <= pileDrawH))
            {
                d.Cizgi(bdw.awV(), solX, -rd, sagX, -rd);
                d.Metin(bdw.axM(), cap + 0.05, -rd - yazi / 2, yazi,
                    OrtakDil.K(bdw.axq(), new object[] { A(kafes.RingCapMm, bdw.cI()) }), 0);
            }
            if (kafes.IcSepetVar)
            {
                double cubukYaricapCm = KazikTemelleri.Hesap.DaireKesitPM.CubukYaricapCm(
                    cap, donati.PaspayiCm, donati.FretCapiMm, donati.CubukCapiMm);
                double cw = donati.CubukCapiMm / 10.0, iw = donati.IcHalkaCapiEtkin / 10.0;
                // The inner radius is the bar radius minus half a bar, a clear gap of max(4 cm,
                // bar, inner bar) and half an inner bar. For 50 cm, 2.5 and 2.0 this gives 50 −
                // 1.25 − 4 − 1 = 43.75 cm, or 0.4375 m.
                double rs = (cubukYaricapCm - cw / 2 - Math.Max(4, Math.Max(cw, iw)) - iw / 2) / 100.0;
                double iA = cap / 2 - rs, iB = cap / 2 + rs;
                // The basket is clipped to the drawn length and runs up to the raft straight
                // length when there is one, else to y = 0.
                double sbos = Math.Min(kafes.IcSepetBoyuM, pileDrawH);
                double sepetUstY = radyeIciDuzM > 1e-9 ? radyeIciDuzM : 0.0;
                d.Cizgi(bdw.awU(), iA, -sbos, iA, sepetUstY);
                d.Cizgi(bdw.awU(), iB, -sbos, iB, sepetUstY);
                // Spacers at each depth within the basket join the outer bar line to the inner
                // basket on both sides.
                foreach (double dd in kafes.DistansDerinlikleriM.Where(v => v <= sbos + 1e-9))
                {
                    d.Cizgi(bdw.awx(), solX, -dd, iA, -dd);
                    d.Cizgi(bdw.awx(), iB, -dd, sagX, -dd);
                }
                d.Metin(bdw.axM(), cap + 0.05, -sbos, yazi,
                    bdw.axR() + donati.IcHalkaAdedi + bdw.dG() + A(donati.IcHalkaCapiEtkin, bdw.cI()) +
                    bdw.axr() + A(kafes.IcSepetBoyuM, bdw.QB()) + bdw.K() + bdw.axS() + A(2.0, bdw.e()) +
                    bdw.axs() + A(kafes.IcSepetUzatmaM, bdw.ci()) + bdw.axT(), 0);
            }

            // The dense-zone dimension runs from y = 0 down to pitch, close to the left face.
            d.Cizgi(bdw.awv(), -0.35 * cap, 0, -0.05 * cap, 0);
            d.Cizgi(bdw.awv(), -0.35 * cap, -pitch, -0.05 * cap, -pitch);
            d.Metin(bdw.awv(), -0.33 * cap, -pitch / 2, yazi,
                OrtakDil.K(bdw.axt(), new object[] { A(bas, bdw.j()), A(pitch, bdw.j()), A(donati.FretCapiMm, bdw.cI()), A(adimCm, bdw.e()) }), 0);
            d.Metin(bdw.awv(), -0.33 * cap, -pitch - 0.5, yazi,
                OrtakDil.K(bdw.axU(), new object[] { A(donati.FretCapiMm, bdw.cI()), A(etrafAraligi, bdw.e()) }), 0);

            // Kesit
            double kesitX = 5 * cap, kesitY = -pileDrawH / 2;
            d.Daire(bdw.awt(), kesitX, kesitY, cap / 2);
            // The stirrup circle is drawn at the outer radius minus cover.
            double basla = cap / 2 - pasi;
            d.Daire(bdw.awu(), kesitX, kesitY, basla);
            double cs = KazikTemelleri.Hesap.DaireKesitPM.CubukYaricapCm(cap, donati.PaspayiCm, donati.FretCapiMm, donati.CubukCapiMm);
            // Each entry is one bar circle: radius in cm, count, bar diameter, and an angular
            // offset in bar steps. The outer circle always has at least 3 bars.
            List<(double Yaricap, int Adet, double DemirMm, double Ofset)> ofsetSim =
                new List<(double, int, double, double)> { (cs, Math.Max(3, donati.CubukAdedi), donati.CubukCapiMm, 0) };
            if (donati.IcHalkaVar)
            {
                double cd = donati.CubukCapiMm / 10.0, hb = donati.IcHalkaCapiEtkin / 10.0;
                // The inner circle uses the same clear-gap rule as the profile basket. Its 0.5
                // offset shifts its bars by half of their own spacing.
                ofsetSim.Add((cs - cd / 2 - Math.Max(4.0, Math.Max(cd, hb)) - hb / 2,
                              donati.IcHalkaAdedi, donati.IcHalkaCapiEtkin, 0.5));
            }
            foreach (var sim in ofsetSim)
            {
                // Circles with no bars or a non-positive radius are skipped entirely.
                if (sim.Adet <= 0 || sim.Yaricap <= 0) continue;
                double yc = sim.Yaricap / 100.0;
                d.Daire(bdw.awx(), kesitX, kesitY, yc);
                for (int fi2 = 0; fi2 < sim.Adet; fi2++)
                {
                    // With 8 bars and offset 0.5, the first bar lies at 22.5°. Bar dots use
                    // DemirMm/2000, which turns a diameter in mm into a radius in metres.
                    double ang = 2 * Math.PI * (fi2 + sim.Ofset) / sim.Adet;
                    d.DoluDaire(bdw.awU(), kesitX + yc * Math.Cos(ang), kesitY + yc * Math.Sin(ang), sim.DemirMm / 2000.0);
                }
            }
            string aciklama = OrtakDil.Metin(bdw.axu()) + bdw.DI() +
                Math.Max(3, donati.CubukAdedi) + bdw.dG() + A(donati.CubukCapiMm, bdw.cI()) +
                (donati.IcHalkaVar ? OrtakDil.K(bdw.axV(), new object[] { donati.IcHalkaAdedi, A(donati.IcHalkaCapiEtkin, bdw.cI()) }) : bdw.A()) +
                OrtakDil.K(bdw.axv(), new object[] { A(donati.FretCapiMm, bdw.cI()), A(donati.PaspayiCm, bdw.e()) });
            d.Metin(bdw.axM(), kesitX - cap / 2, kesitY - cap / 2 - 0.35, yayilis, aciklama, 0);
            if (kafes.RingVar)
            {
                // RingMerkezCapCm/200 turns the ring's centre-line diameter in cm into a radius in
                // metres.
                d.Daire(bdw.awV(), kesitX, kesitY, kafes.RingMerkezCapCm / 200.0);
            }

            // Açılımlar
            KazikDonatiKalemi kalem = new KazikDonatiKalemi(d, f);
            DonatiKatmanlari dk = new DonatiKatmanlari(bdw.awU(), bdw.awu(), bdw.awV(), bdw.axM(), bdw.awv(), null);
            // Developed views start 30·f right of the section, and each following view is shifted
            // by the previous one's width plus 40·f.
            double acilimX = kesitX + cap / 2 + 30 * f;
            // Zone lines index BolgeSpiralleri with the zone's position, so that list must have an
            // entry for every zone.
            var bolgeSatirlari = kafes.Bolgeler.Select((b, i) =>
                OrtakDil.Metin(b.Ad) + bdw.Op() + A(b.UstM, bdw.j()) + bdw.sp() + A(b.AltM, bdw.j()) +
                bdw.Bch() + A(b.AdimCm, bdw.e()) + bdw.lz() +
                OrtakDil.K(bdw.BcI(), new object[] { kafes.BolgeSpiralleri[i].Item1 })).ToList();
            bolgeSatirlari.Add(bdw.axW() + A(kafes.SpiralBoyuM, bdw.ci()) + bdw.axw());
            QuadeLin.Cizim.KazikDonatiDetayi.SpiralAcilimi(kalem, dk, acilimX, 0, kafes.SpiralMerkezCapM * 100, etrafAraligi, donati.FretCapiMm, 0.01, 6, bolgeSatirlari);
            if (kafes.RingVar)
            {
                QuadeLin.Cizim.KazikDonatiDetayi.RingAcilimi(kalem, dk, acilimX + kafes.SpiralMerkezCapM + 40 * f, 0, kafes.RingMerkezCapCm, kafes.RingCapMm, kafes.RingBindirmeCm, kafes.RingAraligiM * 100.0, 0.01, bdw.aHv());
            }
            if (kafes.ZVar && kafes.ZBolgeSayisi > 0)
            {
                // The Z view leaves out the ring's width and gap when no ring view was drawn.
                double sagOfs = kafes.SpiralMerkezCapM + 40 * f + (kafes.RingVar ? kafes.RingMerkezCapCm / 100.0 + 40 * f : 0.0);
                double zCm = kafes.ZAraligiM * 100.0;
                // The connection length is the smaller of the Z spacing and 55% of the Z cage
                // diameter. For 100 cm and 0.8 m this is min(100, 44) = 44 cm.
                double baglantiCm = Math.Min(zCm, kafes.ZKafesCapM * 100.0 * 0.55);
                QuadeLin.Cizim.KazikDonatiDetayi.ZRotAcilimi(kalem, dk, acilimX + sagOfs, 0, kafes.ZKafesCapM * 100.0, zCm, kafes.ZKolCm, kafes.ZCapMm, baglantiCm, 0.01, bdw.ahA(), kafes.ZBolgeBasiAdet);
            }

            // Notlar profilin altına satır satır yazılır
            double notY = -pileDrawH - 1.2;
            void Not(string metin)
            {
                d.Metin(bdw.axM(), 0, notY, yayilis, metin, 0);
                notY -= 1.8 * yayilis;
            }

            Not(bdw.axX());
            // The reinforcement ratio from Oran(cap) is shown as a percentage.
            Not(bdw.axx() + Math.Max(3, donati.CubukAdedi) + bdw.dG() + A(donati.CubukCapiMm, bdw.cI()) +
                bdw.axY() + A(donati.AsCm2, bdw.e()) + bdw.dI() + bdw.axy() + A(donati.Oran(cap) * 100, bdw.ci()));
            if (donati.IcHalkaVar)
            {
                Not(bdw.axZ() + donati.IcHalkaAdedi + bdw.dG() + A(donati.IcHalkaCapiEtkin, bdw.cI()) +
                    bdw.axz() + A(donati.IcHalkaBoyuM, bdw.QB()) + bdw.aYA() + bdw.aYa());
            }
            Not(bdw.aYB() + A(bas, bdw.j()) + bdw.aeu() + A(pitch, bdw.j()) + bdw.sh() +
                bdw.aYb() + A(donati.FretCapiMm, bdw.cI()) + bdw.dH() + A(adimCm, bdw.e()) + bdw.aYC() +
                bdw.aYc() + A(donati.FretCapiMm, bdw.cI()) + bdw.dH() + A(etrafAraligi, bdw.e()) + bdw.aYD());
            Not(OrtakDil.K(bdw.aYd(), new object[] { kafes.BolgeOzeti(donati.FretCapiMm) }));
            if (kafes.ZVar && kafes.ZBolgeSayisi > 0)
            {
                Not(bdw.aYE() + A(kafes.ZCapMm, bdw.cI()) + bdw.aYe() + A(kafes.ZBaslangicM, bdw.j()) + bdw.K() +
                    bdw.L() + A(kafes.ZAraligiM, bdw.j()) + bdw.K() + kafes.ZBolgeSayisi + bdw.ahc() +
                    kafes.ZBolgeBasiAdet + bdw.aYF() + bdw.aYf() + A(kafes.ZKafesCapM, bdw.EN()) + bdw.ahE() +
                    A(kafes.ZKolCm, bdw.e()) + bdw.aYG() + A(kafes.ZBoyKazikM, bdw.ci()) + bdw.axw());
            }
            if (kafes.RingVar)
            {
                Not(bdw.aYg() + A(kafes.RingCapMm, bdw.cI()) + bdw.aYH() + A(m.Ayarlar.RingBaslangicM, bdw.j()) + bdw.K() +
                    bdw.L() + A(kafes.RingAraligiM, bdw.j()) + bdw.K() + kafes.RingAdedi + bdw.aYh() +
                    bdw.aHY() + A(kafes.RingMerkezCapCm, bdw.e()) + bdw.aHy() + A(kafes.RingBindirmeCm, bdw.cI()) +
                    bdw.aYI() + A(kafes.RingBoyuM, bdw.EN()) + bdw.f());
            }
            // Anchorage notes are written only when anchorage geometry exists and its straight
            // length is positive.
            if (radyeAngraj.Var && radyeIciDuzM > 1e-9)
            {
                Not(bdw.aYi() + OrtakDil.K(bdw.aXV(), new object[] { A(radyeIciDuzM, bdw.EN()), A(kalinlik, bdw.j()), A(radyeAngraj.KirilmaDerinligiCm, bdw.e()) }));
                Not(radyeAngraj.Kanca
                    ? bdw.aYi() + OrtakDil.K(bdw.aXw(), new object[]
                        {
                            A(radyeAngraj.BukumAcisiDerece, bdw.cI()), A(radyeAngraj.IcBukumCapiMm, bdw.cI()),
                            A(radyeAngraj.RadyeIciDuzCm, bdw.e()), A(radyeAngraj.YayCm, bdw.e()), A(radyeAngraj.KuyrukCm, bdw.e())
                        }) + bdw.a() + OrtakDil.K(bdw.aYJ(), new object[] { A(radyeAngraj.AcilimCm, bdw.e()) })
                    : bdw.aYi() + OrtakDil.Metin(bdw.aXW()));
                if (anabarTepeM > 1e-9)
                {
                    // Each listed solution type picks its own label, and any other value falls to
                    // the default label.
                    string cozumAdi = birlesim.AnkrajTipi switch
                    {
                        AnkrajCozumu.Kanca90 => bdw.aYj(),
                        AnkrajCozumu.Kanca180 => bdw.aYK(),
                        AnkrajCozumu.BaslikliBar => bdw.aYk(),
                        AnkrajCozumu.RadyeKalinlastir => bdw.aYL(),
                        _ => bdw.aYl()
                    };
                    // A straight length of 0.90 m against a required 0.95 m counts as
                    // insufficient; equal values pass within 1e-9.
                    bool yeterli = radyeIciDuzM >= anabarTepeM - 1e-9;
                    Not(bdw.aYi() + OrtakDil.K(bdw.aYM(), new object[]
                        {
                            A(birlesim.DuzAnkrajBoyuM, bdw.EN()), A(birlesim.AnkrajCarpani, bdw.ci()), A(anabarTepeM, bdw.EN()),
                            OrtakDil.Metin(yeterli ? bdw.Es() : bdw.ES())
                        }) + bdw.Fd() + OrtakDil.Metin(cozumAdi) + bdw.bD());
                }
            }

            // Returns the whole accumulated drawing as DXF text.
            return d.Uret();
        }
    }
}
