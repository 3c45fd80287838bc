/*
 * Exports the computed soil-nail design as a DXF plan file, shows PLAXIS command XML and a phase
 * plan in a read-only preview window, closes the form with a transfer request, and draws the wall
 * cross-section. Each of the three actions first checks that the stored result exists and is
 * valid, and reads the form's shared fields (input, built result, run result, design output, sheet
 * identity). The cross-section drawing first widens a world-coordinate box so the wall, the
 * longest nail and both critical slip curves fit inside it. It then picks one uniform scale and
 * paints the layers, ground, excavation, face, water, surcharges, levels, nails and curves in that
 * order. Slip curves are clipped against the surface so that only their buried parts show.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using Renvefen.Core;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui
{
    /// <summary>Sınıra kurulan zemin çivisi razi için: önizleme + plan + Renvefen'e aktarma.</summary>
    public sealed partial class ZeminCivisiSihirbaziForm : Form
    {
        private void ExcelAktar()
        {
            // The field is copied to a local once, so the null and validity test and the rest of
            // the method see the same reference.
            ZeminCivisiSihirbazSonucu? sonuc = this.sonuc;
            if (sonuc == null || !sonuc.Gecerli)
            {
                return;
            }

            using SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = ama.apx.aKJ();
            // When the input has no usable name, a fixed default name is used instead; a suffix
            // from the same string table is always appended.
            dialog.FileName = (string.IsNullOrWhiteSpace(this.girdi.Ad) ? ama.apx.aKi() : this.girdi.Ad) + ama.apx.rY();
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            // Any exception from sheet generation, writing or the follow-up document call ends in
            // the error box below and is not rethrown.
            try
            {
                // The sheet identity falls back to a new empty instance, so the generator never
                // receives a null identity.
                ZeminCivisiPaftasiGirdi paftaGirdisi = new ZeminCivisiPaftasiGirdi
                {
                    Girdi = this.girdi,
                    Kurulan = this.sonuc,
                    Kosum = this.kosumSonucu,
                    Cikti = this.tasarimCiktisi,
                    Kimlik = this.paftaKimligi ?? new PaftaKimligi()
                };
                // The whole DXF text is built in memory first; the file is written only after
                // generation succeeds.
                string dxf = ZeminCivisiPaftasi.Uret(paftaGirdisi);
                File.WriteAllBytes(dialog.FileName, DxfWriter.Cp1254Bytes(dxf));
                OrtakBelgeCevirici.Dosya(dialog.FileName);
                // The pre-check warnings are gathered after the file is already on disk, so
                // warnings never stop the export.
                List<string> uyarilar = ZeminCivisiPaftasi.OnKontrolUyarilari(paftaGirdisi);
                // The warning block, with a heading and one bullet per warning, is appended only
                // when the list is non-empty.
                string message = U.Pick("AutoCAD plan çıktısı yazıldı:\r\n", "AutoCAD plan output written:\r\n") + dialog.FileName + ((uyarilar.Count <= 0) ? string.Empty : (Environment.NewLine
                    + Environment.NewLine + U.Pick("Çizim kabul kapısı:", "Drawing acceptance gate:") + Environment.NewLine
                    + string.Join(Environment.NewLine, uyarilar.Select((string uyari) => "• " + uyari))));
                // The icon switches to Warning whenever at least one pre-check warning exists, and
                // otherwise uses the information icon.
                QuadeLin.Ortak.Mesaj.Show(message, this.Text, MessageBoxButtons.OK, (uyarilar.Count > 0) ? MessageBoxIcon.Warning : MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                QuadeLin.Ortak.Mesaj.Show(U.Pick("Plan çıktısı yazılamadı:\r\n", "Plan output could not be written:\r\n") + ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OnizlemePenceresiniAc()
        {
            // The scope object is created before the validity check; the generated result is
            // stored on it so that the clipboard handler below can reach it.
            ZeminCivisiSihirbaziForm.apr kapsam = new ZeminCivisiSihirbaziForm.apr();
            ZeminCivisiSihirbazSonucu? sonuc = this.sonuc;
            if (sonuc == null || !sonuc.Gecerli)
            {
                return;
            }

            // The UI values are collected into the input first, so the commands reflect what is
            // currently on screen rather than the last calculation.
            veriToplaUi();
            kapsam.coo = ZeminCivisiPlaxis.Uret(this.girdi, this.sonuc);
            // When generation fails, the blocking reasons are listed as bullets and no window
            // opens.
            if (!kapsam.coo.Uretildi)
            {
                QuadeLin.Ortak.Mesaj.Show(U.Pick("PLAXIS komut üretilemedi:", "PLAXIS commands could not be generated:") + Environment.NewLine + Environment.NewLine
                    + string.Join(Environment.NewLine, kapsam.coo.Engeller.Select((string d) => "• " + d)), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The stages are rebuilt from the ground surface and the wall, and they only feed the
            // phase-plan text.
            List<ZeminCivisiKademesi> kademeler = ZeminCivisiKurucu.Kademeler(this.sonuc.Taban.GroundSurface, this.sonuc.Duvar);
            string fazPlani = string.Join(Environment.NewLine, ZeminCivisiCikti.FazPlaniMetni(this.sonuc.Duvar, kademeler));
            using Form form = new Form();
            form.Text = U.Pick("PLAXIS komut XML (.p2dat)", "PLAXIS command XML (.p2dat)");
            form.Size = new Size(960, 720);
            form.StartPosition = FormStartPosition.CenterParent;
            form.Font = this.Font;
            TabControl tabControl = new TabControl
            {
                Dock = DockStyle.Fill
            };
            // The commands, preview and phase-plan tabs are always present; the notes tab is added
            // only when there is at least one note.
            tabControl.TabPages.Add(SekmeOlustur(U.Pick("Komutlar (XML)", "Commands (XML)"), SaltOkunurMetinKutusu(kapsam.coo.Komutlar)));
            tabControl.TabPages.Add(SekmeOlustur(U.Pick("Plan ve poz önizleme", "Plan and position preview"), SaltOkunurMetinKutusu(kapsam.coo.Onizleme)));
            if (kapsam.coo.Notlar.Count > 0)
            {
                tabControl.TabPages.Add(SekmeOlustur(U.Pick("Notlar", "Notes"), SaltOkunurMetinKutusu(string.Join(Environment.NewLine, kapsam.coo.Notlar.Select((string d) => "• " + d)))));
            }

            tabControl.TabPages.Add(SekmeOlustur(U.Pick("Faz planı", "Phase plan"), SaltOkunurMetinKutusu(OrtakDil.Metin(fazPlani))));
            Button button = new Button
            {
                Text = U.Pick("Panoya Kopyala", "Copy to Clipboard"),
                Dock = DockStyle.Bottom,
                Height = 32
            };
            button.Click += new EventHandler(kapsam.A);
            // The fill control is added before the bottom-docked button, which leaves the tab
            // control filling the area above the button.
            form.Controls.Add(tabControl);
            form.Controls.Add(button);
            // The form is modal and is disposed by its using declaration once the dialog returns.
            form.ShowDialog(this);
        }

        /// <summary>Hesaplanmış tasarımı Renvefen'e aktarma sinyaliyle formu kapatır.</summary>
        private void SeveAktar()
        {
            ZeminCivisiSihirbazSonucu? sonuc = this.sonuc;
            if (sonuc == null || !sonuc.Gecerli)
            {
                return;
            }

            // The flag is set before the dialog result and the close, so it is already true when
            // the closing form reports OK.
            this.SeveAktarIstendi = true;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void SonucCiz(Graphics g)
        {
            // The live chart always draws in view A, sized to the chart control's client area.
            ZeminCivisiSihirbaziForm.DuvarKesitiniCiz(g, this.cht.ClientSize, this.sonuc, this.kosumSonucu, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.A);
        }

        private static void DuvarKesitiniCiz(Graphics g, Size boyut, ZeminCivisiSihirbazSonucu? sonuc, ZeminCivisiKosumSonucu? kosum, ZeminCivisiSihirbaziForm.OnizlemeVurgusu gorunum)
        {
            ZeminCivisiSihirbaziForm.aps cizim = new ZeminCivisiSihirbaziForm.aps();
            cizim.cos = gorunum;
            // The background is cleared before any early return, so a missing result or a control
            // that is too small leaves a blank white panel.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.Clear(Color.White);
            if (sonuc == null || sonuc.Taban.GroundSurface.Count < 2)
            {
                return;
            }
            cizim.cop = sonuc.Taban;
            ZeminCivisiDuvari duvar = sonuc.Duvar;
            // The depth is floored at 1 so the extents stay non-zero for a wall with zero or
            // negative depth.
            double derinlik = Math.Max(1.0, duvar.DerinlikM);
            IReadOnlyList<Pt> zeminNoktalari = cizim.cop.GroundSurface.Points;
            // With no nail rows, the depth stands in for the longest nail length.
            double enUzunCivi = ((duvar.Siralar.Count <= 0) ? derinlik : duvar.Siralar.Max((CiviSirasi d) => d.BoyM));
            // The result is -1 for right-to-left excavation and +1 otherwise, and it flips every
            // horizontal offset below.
            double yon = ((duvar.YonuCoz() == KaziYonu.SagdanSola) ? (-1.0) : 1.0);
            // The horizontal range runs from a point behind the face at -yon·(1.3·L+2) to the wall
            // base plus yon·(0.6·H+2). For yon=1, L=8, H=6 and base X=0 this gives -12.4 and 5.6.
            cizim.cor = Math.Min(-yon * (enUzunCivi * 1.3 + 2.0), duvar.TabanNoktasi.X + yon * (0.6 * derinlik + 2.0));
            double xMax = Math.Max(-yon * (enUzunCivi * 1.3 + 2.0), duvar.TabanNoktasi.X + yon * (0.6 * derinlik + 2.0));
            // The top of the range is the highest ground point plus 1, but never below 2.
            cizim.B = Math.Max(2.0, zeminNoktalari.Max((Pt d) => d.Y) + 1.0);
            // The bottom sits 3 below the negated depth, and the slip curves below can only lower
            // it.
            double yMin = -derinlik - 3.0;
            KademeKosumSonucu? kademeSonucu = kosum?.Belirleyen;
            List<(double, double)>? kademeEgrisi = null;
            SlipSurface? kritikYuzey = kademeSonucu?.KritikYuzey;
            if (kritikYuzey != null)
            {
                // The critical surface is sampled at 60 points between the entry and exit x
                // values, ordered with the smaller one first whichever side each is on.
                kademeEgrisi = (from d in kritikYuzey.Sample(Math.Min(kademeSonucu.XEntry, kademeSonucu.XExit), Math.Max(kademeSonucu.XEntry, kademeSonucu.XExit), 60)
                                select ValueTuple.Create(d.X, d.Y)).ToList<(double, double)>();
                if (kademeEgrisi.Count > 1)
                {
                    // Each extent is pushed outward by 1 beyond the curve, so the curve never
                    // touches the frame.
                    cizim.cor = Math.Min(cizim.cor, kademeEgrisi.Min(d => d.Item1) - 1.0);
                    xMax = Math.Max(xMax, kademeEgrisi.Max(d => d.Item1) + 1.0);
                    yMin = Math.Min(yMin, kademeEgrisi.Min(d => d.Item2) - 1.0);
                    cizim.B = Math.Max(cizim.B, kademeEgrisi.Max(new Func<(double, double), double>(cizim.A)) + 1.0);
                }
            }

            DisStabiliteSonucu? disSonucu = kosum?.DisBelirleyen;
            List<(double, double)>? disEgrisi = null;
            SlipSurface? disKritikYuzey = disSonucu?.KritikYuzey;
            if (disKritikYuzey != null)
            {
                // The external curve widens the left, right and bottom extents but, unlike the
                // stage curve, never raises the top.
                disEgrisi = (from d in disKritikYuzey.Sample(Math.Min(disSonucu.XEntry, disSonucu.XExit), Math.Max(disSonucu.XEntry, disSonucu.XExit), 60)
                             select ValueTuple.Create(d.X, d.Y)).ToList<(double, double)>();
                if (disEgrisi.Count > 1)
                {
                    cizim.cor = Math.Min(cizim.cor, disEgrisi.Min(d => d.Item1) - 1.0);
                    xMax = Math.Max(xMax, disEgrisi.Max(d => d.Item1) + 1.0);
                    yMin = Math.Min(yMin, disEgrisi.Min(d => d.Item2) - 1.0);
                }
            }

            // Margin is 20 px in view OnizlemeVurgusu.A and 8 px in the others.
            cizim.coq = ((gorunum == ZeminCivisiSihirbaziForm.OnizlemeVurgusu.A) ? 20 : 8);
            // The margin is taken off both sides, and anything under 50 pixels in either direction
            // skips all drawing.
            int genislik = boyut.Width - 2 * cizim.coq;
            int yukseklik = boyut.Height - 2 * cizim.coq;
            if (genislik < 50 || yukseklik < 50)
            {
                return;
            }

            // One scale is used for both axes, namely the smaller ratio, so the shapes keep their
            // proportions. For example, 600 px over a range of 18 gives 33.3, and 400 px over 15
            // gives 26.7, so 26.7 is used.
            cizim.a = Math.Min(genislik / (xMax - cizim.cor), yukseklik / (cizim.B - yMin));
            // Coloured layer bands are painted only in view B, and the four colours repeat by
            // layer index.
            if (gorunum == ZeminCivisiSihirbaziForm.OnizlemeVurgusu.B)
            {
                Color[] renkler = new Color[4]
                {
                    Color.FromArgb(245, 230, 200),
                    Color.FromArgb(225, 235, 210),
                    Color.FromArgb(215, 225, 240),
                    Color.FromArgb(240, 215, 215)
                };
                using (Font font = new Font(ama.apx.K(), 7.5f))
                {
                    for (int i = 0; i < cizim.cop.Layers.Count; i++)
                    {
                        // Only the first point of each top boundary is used, so every band is a
                        // horizontal strip. The first band reaches up to the top of the range and
                        // the last one down to its bottom.
                        double ust = ((i == 0) ? cizim.B : cizim.cop.Layers[i].TopBoundary.Points[0].Y);
                        double alt = ((i + 1 >= cizim.cop.Layers.Count) ? yMin : cizim.cop.Layers[i + 1].TopBoundary.Points[0].Y);
                        // Bands whose top is not above their bottom are skipped, which also skips
                        // NaN levels.
                        if (!(ust <= alt))
                        {
                            using (SolidBrush brush = new SolidBrush(renkler[i % renkler.Length]))
                            {
                                PointF solUst = cizim.A(cizim.cor, ust);
                                PointF sagAlt = cizim.A(xMax, alt);
                                g.FillRectangle(brush, solUst.X, solUst.Y, sagAlt.X - solUst.X, sagAlt.Y - solUst.Y);
                                // The label's screen Y is never above the level of min(band top,
                                // 0), which keeps the first layer's name from floating at the top
                                // of the frame.
                                g.DrawString(cizim.cop.Layers[i].Name ?? string.Empty, font, Brushes.DimGray, solUst.X + 2f, Math.Max(solUst.Y, cizim.A(cizim.cor, Math.Min(ust, 0.0)).Y) + 2f);
                            }
                        }
                    }
                }
            }
            using Pen tabakaKalemi = new Pen(Color.FromArgb(160, 140, 110), cizim.A(1f, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.B))
            {
                DashStyle = DashStyle.Dash
            };
            // The first layer is skipped, and each remaining layer gets a full-width dashed line
            // at its first boundary point's level.
            foreach (SoilLayer tabaka in cizim.cop.Layers.Skip(1))
            {
                double tabakaY = tabaka.TopBoundary.Points[0].Y;
                g.DrawLine(tabakaKalemi, cizim.A(cizim.cor, tabakaY), cizim.A(xMax, tabakaY));
            }

            using Pen zeminKalemi = new Pen(Color.FromArgb(120, 120, 120), 1.2f)
            {
                DashStyle = DashStyle.Dot
            };
            for (int i = 1; i < zeminNoktalari.Count; i++)
            {
                g.DrawLine(zeminKalemi, cizim.A(zeminNoktalari[i - 1].X, zeminNoktalari[i - 1].Y), cizim.A(zeminNoktalari[i].X, zeminNoktalari[i].Y));
            }

            // The excavated profile is computed at the wall's base level and drawn as a solid
            // polyline.
            Polyline kaziYuzeyi = ZeminCivisiKurucu.KademeYuzeyi(cizim.cop.GroundSurface, duvar, duvar.TabanKotu);
            using Pen kaziKalemi = new Pen(Color.FromArgb(60, 60, 60), cizim.A(2f, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.a));
            for (int i = 1; i < kaziYuzeyi.Count; i++)
            {
                g.DrawLine(kaziKalemi, cizim.A(kaziYuzeyi.Points[i - 1].X, kaziYuzeyi.Points[i - 1].Y), cizim.A(kaziYuzeyi.Points[i].X, kaziYuzeyi.Points[i].Y));
            }

            using Pen yuzKalemi = new Pen((gorunum == ZeminCivisiSihirbaziForm.OnizlemeVurgusu.D) ? Color.FromArgb(30, 90, 200) : Color.FromArgb(90, 110, 140), cizim.A(4f, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.D));
            for (int i = 1; i < duvar.Yuz.Count; i++)
            {
                g.DrawLine(yuzKalemi, cizim.A(duvar.Yuz.Points[i - 1].X, duvar.Yuz.Points[i - 1].Y), cizim.A(duvar.Yuz.Points[i].X, duvar.Yuz.Points[i].Y));
            }

            // Water is drawn only when it is enabled and has at least two points.
            if (cizim.cop.Water.Enabled && cizim.cop.Water.Level.Count > 1)
            {
                using Pen suKalemi = new Pen(Color.FromArgb(40, 120, 200), cizim.A(1.4f, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.c));
                IReadOnlyList<Pt> suNoktalari = cizim.cop.Water.Level.Points;
                for (int i = 1; i < suNoktalari.Count; i++)
                {
                    g.DrawLine(suKalemi, cizim.A(suNoktalari[i - 1].X, suNoktalari[i - 1].Y), cizim.A(suNoktalari[i].X, suNoktalari[i].Y));
                }
            }

            using SolidBrush sarjFircasi = new SolidBrush(Color.FromArgb(200, 90, 60));
            foreach (Surcharge sarj in cizim.cop.Surcharges)
            {
                // Surcharges are always placed at level 0, whatever the ground shape is there. Min
                // and Abs keep the rectangle valid when StartX is greater than EndX.
                PointF baslangic = cizim.A(sarj.StartX, 0.0);
                PointF bitis = cizim.A(sarj.EndX, 0.0);
                // Surcharge rectangles are twice as tall in view c and sit 2 pixels above the
                // level-0 line.
                int sarjYuksekligi = ((gorunum == ZeminCivisiSihirbaziForm.OnizlemeVurgusu.c) ? 12 : 6);
                g.FillRectangle(sarjFircasi, Math.Min(baslangic.X, bitis.X), baslangic.Y - (float)sarjYuksekligi - 2f, Math.Abs(bitis.X - baslangic.X), sarjYuksekligi);
            }

            using Pen kotKalemi = new Pen(Color.FromArgb(200, 170, 60), cizim.A(1f, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.C))
            {
                DashStyle = DashStyle.DashDot
            };
            using SolidBrush kotFircasi = new SolidBrush(Color.FromArgb(184, 134, 11));
            using Font kotYazisi = new Font(ama.apx.K(), 7.5f);
            foreach (double kot in duvar.KademeKotlari)
            {
                // Each stage-level mark starts at the face and runs half the depth away from it in
                // the yon direction, with the level text at its far end.
                double yuzX = duvar.YuzXKotta(kot);
                g.DrawLine(kotKalemi, cizim.A(yuzX, kot), cizim.A(yuzX + yon * 0.5 * derinlik, kot));
                g.DrawString(kot.ToString(ama.apx.aKr(), CultureInfo.CurrentCulture), kotYazisi, kotFircasi, cizim.A(yuzX + yon * 0.5 * derinlik, kot));
            }

            using Pen civiKalemi = new Pen(Color.FromArgb(180, 40, 40), cizim.A(2f, ZeminCivisiSihirbaziForm.OnizlemeVurgusu.b));
            foreach (CiviSirasi sira in duvar.Siralar)
            {
                double baslikX = duvar.YuzXKotta(sira.BaslikKotu);
                double egim = sira.EgimDerece * Math.PI / 180.0;
                // Each nail runs back from its head on the face into the retained soil. For
                // example, with L=8, 15°, yon=1 and head level -2, it ends at headX-7.73 and level
                // -4.07.
                double x = baslikX - yon * sira.BoyM * Math.Cos(egim);
                double y = sira.BaslikKotu - sira.BoyM * Math.Sin(egim);
                g.DrawLine(civiKalemi, cizim.A(baslikX, sira.BaslikKotu), cizim.A(x, y));
            }

            if (kademeSonucu != null && kademeEgrisi != null && kademeEgrisi.Count > 1)
            {
                using (Pen egriKalemi = new Pen(Color.FromArgb(220, 30, 160), 1.6f))
                {
                    Polyline? yuzey = kademeSonucu.Kademe?.Yuzey;
                    // The stage's own excavation surface is drawn as a thin dashed line only when
                    // its level differs from the wall base by more than 1e-6, so the final stage
                    // is not drawn twice.
                    if ((yuzey != null) && yuzey.Count > 1 && Math.Abs(kademeSonucu.Kademe.KaziKotu - duvar.TabanKotu) > 1E-06)
                    {
                        Pen yeniKademeKalemi = new Pen(Color.FromArgb(220, 30, 160), 0.8f){
                            DashStyle = DashStyle.Dash
                        };
                        using (Pen kademeKalemi = yeniKademeKalemi)
                        {
                            for (int i = 1; i < yuzey.Count; i++)
                            {
                                g.DrawLine(kademeKalemi, cizim.A(yuzey.Points[i - 1].X, yuzey.Points[i - 1].Y), cizim.A(yuzey.Points[i].X, yuzey.Points[i].Y));
                            }
                        }
                    }

                    // The curve is clipped against the stage surface when one exists and against
                    // the ground otherwise.
                    ZeminAltiEgriyiCiz(g, egriKalemi, kademeEgrisi, kademeSonucu.Kademe?.Yuzey ?? cizim.cop.GroundSurface, cizim.A);
                    if (kademeSonucu.CatlakDerinligiM > 0.0 && kademeEgrisi.Count > 1)
                    {
                        (double catlakX, double catlakY) = ((yon > 0.0) ? kademeEgrisi[0] : kademeEgrisi[kademeEgrisi.Count - 1]);
                        double zeminY = cizim.cop.GroundSurface.YAt(catlakX);
                        Pen yeniCatlakKalemi = new Pen(Color.FromArgb(220, 30, 160), 1.6f){
                            DashStyle = DashStyle.Dash
                        };
                        using (Pen catlakKalemi = yeniCatlakKalemi)
                        {
                            g.DrawLine(catlakKalemi, cizim.A(catlakX, zeminY), cizim.A(catlakX, catlakY));
                        }
                    }
                }
            }

            if (disSonucu != null && disEgrisi != null && disEgrisi.Count > 1)
            {
                Pen yeniDisKalemi = new Pen(Color.FromArgb(0, 150, 170), 1.6f){
                    DashStyle = DashStyle.Dash
                };
                using Pen disKalemi = yeniDisKalemi;
                ZeminAltiEgriyiCiz(g, disKalemi, disEgrisi, disSonucu.Kademe?.Yuzey ?? cizim.cop.GroundSurface, cizim.A);
                using Font disYazisi = new Font(ama.apx.K(), 7.5f);
                using SolidBrush disFircasi = new SolidBrush(Color.FromArgb(0, 120, 140));
                (double etiketX, double etiketY) = disEgrisi.OrderBy<(double, double), double>((Func<(double, double), double>)((d) => d.Item1)).First<(double, double)>();
                g.DrawString(string.Format(CultureInfo.CurrentCulture, U.Pick("Dış stab. g={0:F2}", "Ext. stab. FS={0:F2}"), disSonucu.GuvenlikSayisi), disYazisi, disFircasi, cizim.A(etiketX, etiketY));
            }
        }

        private static void ZeminAltiEgriyiCiz(Graphics g, Pen kalem, IReadOnlyList<(double, double)> egri, Polyline yuzey, Func<double, double, PointF> donustur)
        {
            // The curve and the surface travel together in one struct passed by reference to
            // ZeminUstuYukseklik.
            ZeminCivisiSihirbaziForm.EgriKesimi kesim = default;
            kesim.Egri = egri;
            kesim.Yuzey = yuzey;
            for (int i = 1; i < kesim.Egri.Count; i++)
            {
                double onceki = ZeminUstuYukseklik(i - 1, ref kesim);
                double sonraki = ZeminUstuYukseklik(i, ref kesim);
                // Values above 0.001 count as above the surface, and segments with both ends above
                // it are dropped entirely.
                if (onceki > 0.001 && sonraki > 0.001)
                {
                    continue;
                }
                ValueTuple<double, double> baslangic = kesim.Egri[i - 1];
                ValueTuple<double, double> bitis = kesim.Egri[i];
                // A segment with one end above the surface is cut where the interpolated value
                // reaches zero. For example, 0.5 and -1.5 give a ratio of 0.25, and the
                // above-surface end moves to that point.
                if (onceki > 0.001 || sonraki > 0.001)
                {
                    double oran = onceki / (onceki - sonraki);
                    ValueTuple<double, double> kesisim = new ValueTuple<double, double>(baslangic.Item1 + oran * (bitis.Item1 - baslangic.Item1), baslangic.Item2 + oran * (bitis.Item2 - baslangic.Item2));
                    if (onceki > 0.001)
                    {
                        baslangic = kesisim;
                    }
                    else
                    {
                        bitis = kesisim;
                    }
                }
                g.DrawLine(kalem, donustur(baslangic.Item1, baslangic.Item2), donustur(bitis.Item1, bitis.Item2));
            }
        }
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not from a finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            // The base class is always disposed, whatever the disposing flag is.
            base.Dispose(disposing);
        }
    }
}
