/*
 * Lets the user run and inspect a multi-pile analysis for a bound plan, and shows its results as a
 * table, depth diagrams, a 3D scene and a raft map. Bagla stores the KazikPlanDurumu and calls
 * Tazele. CokluGorunum then builds one load record per pile, from the load envelope or from the
 * raft spring forces, and passes them to CokluCoz. CokluCoz solves them, writes the notes and
 * summary and refreshes every view. The current result lives in cozum and cozumOzeti, and
 * cozumOnbellegi keeps results per combo-box selection. Until Bagla is called, plan is null and
 * nearly every method returns early.
 */
using QuadeLin.Ortak;
using KazikTemelleri.Hesap;
using KazikTemelleri.Plan;
using KazikTemelleri.Proje;
using KazikTemelleri.Rapor;

namespace KazikTemelleri.Ui.Sekmeler
{
    /// <summary>
    /// Görsellerin tamamıyla arayüz: solda kontrol paneli, sağda sekmelerde görseller.
    /// </summary>
    public sealed partial class GorsellerSekmesi : UserControl
    {
        /// <summary>
        /// Series colours. DiyagramYenile picks them in turn with si % Palet.Length, so the seventh
        /// series reuses the first colour; other charts use fixed indices 0, 1, 2 and 4.
        /// </summary>
        private static readonly Color[] Palet =
        {
            Color.FromArgb(28, 86, 148), Color.FromArgb(180, 90, 20), Color.FromArgb(30, 120, 70),
            Color.FromArgb(150, 60, 160), Color.FromArgb(160, 40, 40), Color.FromArgb(90, 90, 110)
        };

        /// <summary>Çoklu-kazık çözümü başarıyla tazelendiğinde tetiklenir.</summary>
        public event Action? CokluCozuldu;

        /// <summary>
        /// Null until Bagla runs; most refresh methods check it first and do nothing while it is
        /// null.
        /// </summary>
        private KazikPlanDurumu? plan;
        /// <summary>
        /// The solution every view draws. CokluCoz or a cache hit replaces it, and it is kept even
        /// when Hesaplandi is false, so views can still show a failed run.
        /// </summary>
        private CokluCozumSonucu? cozum;
        /// <summary>
        /// Solutions keyed by SonucAnahtari, each with its summary text. The whole cache is dropped
        /// on every Tazele and whenever KaziklarAnahtari changes, so entries live only while those
        /// inputs stay the same.
        /// </summary>
        private readonly Dictionary<string, (CokluCozumSonucu Cozum, string Ozet)> cozumOnbellegi = new(StringComparer.Ordinal);
        /// <summary>
        /// The last pile fingerprint from KaziklarAnahtari. When the next fingerprint differs,
        /// CokluGorunum empties the whole cache first.
        /// </summary>
        private string sonKaziklarAnahtari = MetinSabitleri.bf();
        /// <summary>
        /// Summary text for the current solution. It goes to lblSeciliKazik and is stored in the
        /// cache next to the solution.
        /// </summary>
        private string cozumOzeti = MetinSabitleri.bf();

        /// <summary>
        /// Names for the cmbDiyagram indices that DiyagramYenile checks as literals: 0–2 lateral
        /// profiles, 3 axial force, 4 and 5 the two envelope sides, 6 the load-transfer charts
        /// panel and 7 the pile settlements.
        /// </summary>
        private const int DiyagramMoment = 0, DiyagramKesme = 1, DiyagramYerdegistirme = 2, DiyagramEksenel = 3,
            DiyagramZarfUst = 4, DiyagramZarfAlt = 5, DiyagramYukAktarimi = 6, DiyagramOturma = 7;
        private const string ZarfEtiketi = "ZARF (hesaba giren βG)";

        public GorsellerSekmesi()
        {
            Baslat();
            // Start indices are set before the matching SelectedIndexChanged handlers are
            // attached, so setting them does not fire IncCozumAlanGuncelle, DiyagramYenile or a
            // re-solve.
            cmbCozumKip.SelectedIndex = 0;
            cmbYukKip.SelectedIndex = 0;
            // Changing the load mode enables or disables the case list and re-solves, though
            // OrnekListesiDoldur only re-solves once a solution exists.
            cmbYukKip.SelectedIndexChanged += (_, _) => { IncCozumAlanGuncelle(); OrnekListesiDoldur(); };
            cmbDiyagram.SelectedIndex = 0;
            cmbDiyagram.SelectedIndexChanged += (_, _) => DiyagramYenile();
            cmbKazik.SelectedIndex = 0;
            // The scene mode controls whether the βG view list is usable, so the list is rebuilt
            // before the 3D scene.
            cmbKazik.SelectedIndexChanged += (_, _) => { BetaGListesiDoldur(); UcBoyutSahnesiYenile(); };
            cmbGorunum.SelectedIndexChanged += (_, _) => UcBoyutSahnesiYenile();
            cmbHarita.SelectedIndex = 0;
            cmbHarita.SelectedIndexChanged += (_, _) => HaritaYenile();
            // Adds fifteen non-sortable columns, the same number and order as the values
            // TabloYenile writes per row. Because sorting is off, rows stay in TabloYenile's
            // descending-N order. SeciliKazik reads the pile number back by the first column's
            // name.
            foreach (var (ad, baslik) in new[]
            {
                (MetinSabitleri.uW(), MetinSabitleri.Gt()), (MetinSabitleri.uw(), MetinSabitleri.uX()), (MetinSabitleri.ux(), MetinSabitleri.ns()),
                (MetinSabitleri.uY(), MetinSabitleri.Nz()), (MetinSabitleri.uy(), MetinSabitleri.uZ()), (MetinSabitleri.uz(), MetinSabitleri.VA()),
                (MetinSabitleri.Va(), MetinSabitleri.VB()), (MetinSabitleri.Vb(), MetinSabitleri.VC()), (MetinSabitleri.Vc(), MetinSabitleri.VD()),
                (MetinSabitleri.Vd(), MetinSabitleri.VE()), (MetinSabitleri.Ve(), MetinSabitleri.hw()), (MetinSabitleri.VF(), MetinSabitleri.Vf()),
                (MetinSabitleri.VG(), MetinSabitleri.Vg()), (MetinSabitleri.VH(), MetinSabitleri.Vh()), (MetinSabitleri.Ua(), MetinSabitleri.VI())
            })
                dgvTablo.Columns.Add(new DataGridViewTextBoxColumn { Name = ad, HeaderText = baslik, SortMode = DataGridViewColumnSortMode.NotSortable });
            // Both handlers go through OrnekListesiDoldur, so a combo change never starts a solve
            // before the first solution exists.
            cmbOrnek.SelectedIndexChanged += (_, _) => OrnekListesiDoldur();
            cmbCozumKip.SelectedIndexChanged += (_, _) => OrnekListesiDoldur();
            lblCozumBilgi.Text = OrtakDil.K(lblCozumBilgi.Text);
            lblBilgi.Text = OrtakDil.K(lblBilgi.Text);
            lblCozumAlan.Text = OrtakDil.K(lblCozumAlan.Text);
            lblDepremFark.Text = OrtakDil.K(lblDepremFark.Text);
            lblBetaGBilgi.Text = OrtakDil.K(lblBetaGBilgi.Text);
            lblAlanBilgi.Text = OrtakDil.K(lblAlanBilgi.Text);
            Tema.AciklamaOlcer(new[] { lblCozumBilgi, lblBilgi, lblCozumAlan, lblDepremFark, lblBetaGBilgi, lblAlanBilgi });
        }

        /// <summary>
        /// Builds the solution for the current selections, or takes it from the cache when the key
        /// matches.
        /// </summary>
        private void btnTablo_Click(object? sender, EventArgs e) => CokluGorunum();

        private void btnBetaGOzet_Click(object? sender, EventArgs e) => IncOzetGoster();

        private void btnAc_Click(object? sender, EventArgs e) => ucBoyut.Sifirla();

        private void chkSiraHepsi_CheckedChanged(object? sender, EventArgs e) => DiyagramYenile();

        /// <summary>
        /// The single-pile diagrams follow the selected row, so a new selection redraws them.
        /// </summary>
        private void dgvTablo_SelectionChanged(object? sender, EventArgs e) => DiyagramYenile();

        private void GorsellerSekmesi_Load(object? sender, EventArgs e)
        {
            // The SplitterDistance setter throws when the value breaks the panels' minimum sizes,
            // for example while the control is still small. The exception is swallowed so loading
            // carries on with the designer's split.
            try { verSplit.SplitterDistance = 300; }
            catch { }
        }

        /// <summary>Plan durumunu bağlar ve görselleri tazeler.</summary>
        public void Bagla(KazikPlanDurumu durum)
        {
            plan = durum;
            // Binding always refreshes at once; this clears the cache and the stored βG
            // combination.
            Tazele();
        }

        public void Tazele()
        {
            // Tazele does not re-solve. cozum keeps the previous result until CokluGorunum runs
            // again.
            if (plan is null) return;
            // Every refresh empties the cache, so a later solve never reuses results from before
            // the plan changed.
            cozumOnbellegi.Clear();
            var zrf = plan.SonYukZarfi;
            var rdy = plan.SonRadye;
            // Picks one request text when the envelope or the raft has at least one pile load, and
            // another when there is nothing to solve.
            lblCozumIstek.Text = (zrf is not null && zrf.Kaziklar is { Count: > 0 }) ||
                                 (rdy is not null && rdy.KazikYukleri is { Count: > 0 })
                ? MetinSabitleri.bf()
                : MetinSabitleri.Vi();
            IncCozumAlanGuncelle();
            // Clearing the stored combination makes BetaGListesiDoldur rebuild it from the current
            // project through BetaGKombinasyonu.Kur.
            plan.SonBetaGKombinasyon = null;
            BetaGListesiDoldur();
            HaritaYenile();
        }

        private void IncCozumAlanGuncelle()
        {
            // Load mode 2 means "chosen combination case", the only mode that reads cmbOrnek, so
            // the list is enabled only then.
            bool zarf = cmbYukKip.SelectedIndex == 2;
            cmbOrnek.Enabled = zarf;
            var zrf = plan?.SonYukZarfi;
            // The case list is filled only while it is empty. Later refreshes keep the existing
            // names even if the envelope's cases change.
            if (cmbOrnek.Items.Count == 0 && zrf is not null && zrf.Haller is { Count: > 0 })
            {
                // Sorted by base shear, largest first, so the preselected first entry is the case
                // with the largest base shear.
                foreach (var ornek in zrf.Haller.OrderByDescending(o => o.TabanKesmesiKn)) cmbOrnek.Items.Add(ornek.Ad);
                if (cmbOrnek.Items.Count > 0) cmbOrnek.SelectedIndex = 0;
            }
            if (zarf)
            {
                lblOrnekBilgi.ForeColor = Tema.Vurgu;
                lblOrnekBilgi.Text = cmbOrnek.Items.Count > 0 ? MetinSabitleri.Vj() : MetinSabitleri.VJ();
            }
            else
            {
                lblOrnekBilgi.ForeColor = Tema.Uyari;
                // In the governing-state modes the hint repeats the envelope's pile count, and
                // writes 0 when no envelope exists.
                lblOrnekBilgi.Text = MetinSabitleri.VK() + (zrf?.Kaziklar.Count ?? 0) + MetinSabitleri.Vk() +
                    (zrf?.Kaziklar.Count ?? 0) + MetinSabitleri.VL();
            }
        }

        private void OrnekListesiDoldur()
        {
            // Does nothing before the first solution, so changing combo boxes on a fresh control
            // never starts a computation.
            if (plan is null || cozum is null) return;
            CokluGorunum();
        }

        /// <summary>
        /// Cache key: solution mode, load mode and selected case name, joined with the same
        /// separator. For example, mode 0, load 2 and case "E1" give "0", sep, "2", sep, "E1". The
        /// case name is part of the key in every load mode, so changing it in modes 0 or 1 also
        /// gives a new key.
        /// </summary>
        private string SonucAnahtari()
        {
            return cmbCozumKip.SelectedIndex + MetinSabitleri.Vl() + cmbYukKip.SelectedIndex + MetinSabitleri.Vl() +
                   cmbOrnek.SelectedItem?.ToString();
        }

        /// <summary>
        /// Fingerprint of the pile inputs: pile count, diameter, sum of all X+Y, envelope pile
        /// count, envelope maximum N and the raft envelope's Kosulan. Any change to these
        /// invalidates every cached solution.
        /// </summary>
        private string KaziklarAnahtari()
        {
            if (plan is null) return MetinSabitleri.bf();
            var proje = plan.Proje;
            var zarf = plan.SonYukZarfi;
            return proje.Kaziklar.Count + MetinSabitleri.Vl() + proje.Kazik.CapM.ToString(MetinSabitleri.ac()) + MetinSabitleri.Vl() +
                   proje.Kaziklar.Sum(k => k.X + k.Y).ToString(MetinSabitleri.ac()) + MetinSabitleri.Vl() +
                   (zarf?.Kaziklar.Count ?? 0) + MetinSabitleri.Vl() +
                   (zarf?.EnBuyukNKn ?? 0).ToString(MetinSabitleri.ai()) + MetinSabitleri.Vl() +
                   (plan.SonRadyeZarfi?.Kosulan ?? 0);
        }

        /// <summary>
        /// Lets a caller make sure a solution exists. It returns at once if the plan already holds
        /// a computed one; otherwise it runs CokluGorunum and reports whether that produced one.
        /// </summary>
        public bool KosGerekirse()
        {
            if (plan?.SonCokluCozum is { Hesaplandi: true }) return true;
            CokluGorunum();
            return plan?.SonCokluCozum is { Hesaplandi: true };
        }

        private void CokluGorunum()
        {
            if (plan is null) return;
            var kaziklar = KaziklarAnahtari();
            // The fingerprint check comes before the key lookup, so a changed layout can never be
            // served an older cached solution.
            if (kaziklar != sonKaziklarAnahtari) { cozumOnbellegi.Clear(); sonKaziklarAnahtari = kaziklar; }
            var anahtar = SonucAnahtari();
            // On a hit, the stored solution and summary are restored and all views are refreshed
            // without solving again. Only computed solutions are cached, so the plan always gets a
            // solution here.
            if (cozumOnbellegi.TryGetValue(anahtar, out var onbellekten))
            {
                (cozum, cozumOzeti) = onbellekten;
                plan.SonCokluCozum = cozum.Hesaplandi ? cozum : null;
                TabloYenile();
                DiyagramYenile();
                UcBoyutSahnesiYenile();
                HaritaYenile();
                lblSeciliKazik.Text = MetinSabitleri.VM() + Environment.NewLine + Environment.NewLine + cozumOzeti;
                return;
            }
            var proje = plan.Proje;
            var kaz = new List<CokluKazikCozumu.KazikYuku2>();
            string etiket;
            // Solution mode 0 takes pile loads from the load envelope; any other mode takes them
            // from the raft spring forces.
            if (cmbCozumKip.SelectedIndex == 0) // zarf
            {
                var zrf = plan.SonYukZarfi;
                if (zrf is null || zrf.Kaziklar.Count == 0) { lblSeciliKazik.Text = MetinSabitleri.Vm(); return; }
                // Load mode 0 uses each pile's N-governing state, mode 1 its H-governing state,
                // and mode 2 one named combination case for all piles.
                int yercekimi = cmbYukKip.SelectedIndex;
                if (yercekimi == 2) // seçilen kombinasyon hâli
                {
                    var secMetin = cmbOrnek.SelectedItem?.ToString() ?? MetinSabitleri.bf();
                    // The case is found by exact name. If it is missing or has no piles, a message
                    // is shown and nothing is solved.
                    var ornek = zrf.Haller.FirstOrDefault(o => string.Equals(o.Ad, secMetin, StringComparison.Ordinal));
                    if (ornek is null || ornek.Kaziklar.Count == 0)
                    { lblSeciliKazik.Text = OrtakDil.K(MetinSabitleri.VN()); return; }
                    // The summed x and y shears of the case give the group's load direction. Rows
                    // and p-multipliers are then taken along that direction.
                    double acc = ornek.Kaziklar.Sum(kh => kh.VxKn), acc2 = ornek.Kaziklar.Sum(kh => kh.VyKn);
                    var grupAci = GrupOtomatik.Aci(acc, acc2);
                    // Row data per pile number. A pile missing from the row result gets
                    // p-multiplier 0 and row 1.
                    var siralar = GrupOtomatik.SiralarDogrultuda(proje.Kaziklar, proje.Kazik.CapM, grupAci, false, null).ToDictionary(s => s.No, s => s);
                    // The service N comes from the envelope for each pile; where the envelope
                    // lacks the pile, the case's own N is used instead.
                    var zarfH = zrf.Kaziklar.ToDictionary(k => k.No, k => k.NServisKn);
                    foreach (var kh in ornek.Kaziklar)
                    {
                        var z = siralar.TryGetValue(kh.No, out var sh) ? sh : null;
                        kaz.Add(new CokluKazikCozumu.KazikYuku2(kh.No, kh.NKn, kh.HKn,
                            zarfH.TryGetValue(kh.No, out var zh) ? zh : kh.NKn, MetinSabitleri.Vn() + ornek.Ad + MetinSabitleri.ly(),
                            z?.PCarpani ?? 0, MetinSabitleri.VO(), ornek.Ad, grupAci, z?.Sira ?? 1, 0, 0));
                    }
                    etiket = MetinSabitleri.Vo() + ornek.Ad + MetinSabitleri.VP() + ornek.TabanKesmesiKn.ToString(MetinSabitleri.gn()) +
                             MetinSabitleri.Vp() + grupAci.ToString(MetinSabitleri.Bq()) + MetinSabitleri.VQ() + MetinSabitleri.Vq();
                    // The combination case is solved here and returns, so it skips the shared
                    // CokluCoz call at the end.
                    CokluCoz(proje, kaz, etiket);
                    return;
                }
                // sayac counts piles that have a governing state. Every other pile falls back to
                // its envelope maximum N and H, with p-multiplier 0 and row 1.
                int sayac = 0;
                foreach (var z in zrf.Kaziklar)
                {
                    var d = z.Durumlar;
                    // A pile without Durumlar, or whose chosen state has Var false, takes the
                    // fallback branch.
                    var durum = d is null ? null : yercekimi == 1 ? d.HYoneten : d.NYoneten;
                    if (durum is not null && durum.Var)
                    {
                        sayac++;
                        kaz.Add(new CokluKazikCozumu.KazikYuku2(z.No, durum.NKn, durum.HKn, z.NServisKn,
                            durum.Ad + MetinSabitleri.Op() + durum.Kombinasyon + MetinSabitleri.ly(), durum.PCarpani,
                            durum.Ad, durum.Kombinasyon, durum.AciDerece, durum.SiraNo, 0, 0));
                    }
                    else kaz.Add(new CokluKazikCozumu.KazikYuku2(z.No, z.NMaksKn, z.HMaksKn, z.NServisKn, MetinSabitleri.VR() + z.NMaksKombinasyon + MetinSabitleri.BD(), 0, MetinSabitleri.bf(), MetinSabitleri.bf(), 0, 1, 0, 0));
                }
                // The label reports how many piles had a governing state out of the envelope's
                // total. For example, 7 of 9 means two piles used the maximum-load fallback.
                etiket = sayac > 0
                    ? MetinSabitleri.VS() + (yercekimi == 1 ? MetinSabitleri.Rq() : MetinSabitleri.RQ()) + MetinSabitleri.gC() + sayac + MetinSabitleri.lq() + zrf.Kaziklar.Count + MetinSabitleri.Vs()
                    : MetinSabitleri.Vr();
            }
            else // radye taban yay kuvvetleri
            {
                var rdy = plan.SonRadye;
                // Raft springs give only vertical loads, so H is 0 and the service N equals N for
                // each pile.
                if (rdy is null || rdy.KazikYukleri.Count == 0) { lblSeciliKazik.Text = MetinSabitleri.VT(); return; }
                foreach (var ky in rdy.KazikYukleri)
                    kaz.Add(new CokluKazikCozumu.KazikYuku2(ky.No, ky.NKn, 0, ky.NKn, MetinSabitleri.Vt(), 0, MetinSabitleri.bf(), MetinSabitleri.bf(), 0, 1, 0, 0));
                etiket = MetinSabitleri.VU();
            }
            CokluCoz(proje, kaz, etiket);
        }

        /// <summary>
        /// Returns the p-multiplier of the group direction closest in angle to acc. (a − acc + 270)
        /// % 180 − 90 folds the difference into a ±90° window. For a = 170 and acc = 0: 440 % 180 =
        /// 80, minus 90 gives −10, so 170° counts as 10° from 0°. The fallback is used when the
        /// group result is not computed, has no directions, or the nearest multiplier is about
        /// zero.
        /// </summary>
        private static double YonPCarpani(GrupOtomatikSonucu grupSonucu, double acc, double varsayilan)
        {
            if (!grupSonucu.Hesaplandi || grupSonucu.Dogrultular.Count == 0) return varsayilan;
            var d = grupSonucu.Dogrultular.OrderBy(x => Math.Abs((x.AciDerece - acc + 270d) % 180d - 90d)).First();
            return d.PCarpani > 1e-9 ? d.PCarpani : varsayilan;
        }

        private void CokluCoz(KazikProjeModeli proje, List<CokluKazikCozumu.KazikYuku2> kaz, string etiket)
        {
            var durum = plan;
            if (durum is null) return;
            // The group result is recomputed on each solve from the current layout. Without a
            // result, pGrup is 1. pX and pY are the multipliers nearest 0° and 90°.
            var grupSonucu = GrupOtomatik.Coz(proje.Kaziklar, proje.Kazik.CapM);
            double pGrup = grupSonucu.Hesaplandi ? grupSonucu.PCarpani : 1d;
            double pX = YonPCarpani(grupSonucu, 0, pGrup), pY = YonPCarpani(grupSonucu, 90, pGrup);
            // The finally block restores the cursor even if the solver throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                cozum = CokluKazikCozumu.Coz(proje.HesapProjesi(), proje.Kaziklar, kaz, pGrup, null, 0,
                    proje.Ayarlar.KilKaliciOran, proje.Ayarlar.KayaZKritM, true, true, true, pX, pY);
            }
            finally { Cursor = Cursors.Default; }
            // The plan only gets a computed solution, and the CokluCozuldu event is raised only in
            // that case.
            durum.SonCokluCozum = cozum.Hesaplandi ? cozum : null;
            if (cozum.Hesaplandi) CokluCozuldu?.Invoke();
            var notlar = new List<string> { MetinSabitleri.Vu(), MetinSabitleri.VV() + etiket + MetinSabitleri.Vv() + pGrup.ToString(MetinSabitleri.av()) + MetinSabitleri.VW() + MetinSabitleri.Vw() };
            // When every pile has H of about zero, a note says the run is axial only.
            if (kaz.All(k => Math.Abs(k.HKn) < 1e-9)) notlar.Add(QuadeLin.Ortak.OrtakDil.K(MetinSabitleri.VX()));
            int ikiEksenli = cozum.Kaziklar.Count(c => c.IkiEksenli), yanal = cozum.Kaziklar.Count(c => c.YanalVar);
            // The lateral note has two forms. If any pile is biaxial, it also gives the x and y
            // p-multipliers used; otherwise it gives only the lateral pile count.
            if (yanal > 0) notlar.Add(ikiEksenli > 0
                ? MetinSabitleri.VZ() + yanal + MetinSabitleri.Vz() + ikiEksenli + MetinSabitleri.vA() + MetinSabitleri.va() + pX.ToString(MetinSabitleri.OR()) + MetinSabitleri.l() + MetinSabitleri.vB() + pY.ToString(MetinSabitleri.OR()) + MetinSabitleri.vb() + MetinSabitleri.vC()
                : MetinSabitleri.Vx() + yanal + MetinSabitleri.VY() + MetinSabitleri.Vy());
            notlar.AddRange(cozum.Notlar);
            foreach (var ik in cozum.Kaziklar.Where(c => c.Notlar.Count > 0)) notlar.AddRange(ik.Notlar);
            // A load-transfer check on the first pile with an axial result. The top axial force
            // minus the tip axial force should equal the shaft load within 2% of max(1, |shaft|).
            // For example, top 1200, tip 710 and shaft 500 give a 490 drop, which is within 10 of
            // 500, so the check passes.
            var ilk = cozum.Kaziklar.FirstOrDefault(c => c.EksenelVar);
            if (ilk is not null && ilk.NzKn.Length != 0)
            {
                var basT = ilk.NzKn[0]; var sonT = ilk.NzKn[^1];
                notlar.Add(MetinSabitleri.bf());
                notlar.Add(MetinSabitleri.vc() + ilk.No + MetinSabitleri.vD() + basT.ToString(MetinSabitleri.BM()) + MetinSabitleri.MQ() + MetinSabitleri.vd() + sonT.ToString(MetinSabitleri.BM()) + MetinSabitleri.vE() + (basT - sonT).ToString(MetinSabitleri.BM()) + MetinSabitleri.ve() + MetinSabitleri.vF() + MetinSabitleri.vf() + ilk.CevreYukuKn.ToString(MetinSabitleri.BM()) + MetinSabitleri.Mo() + (Math.Abs(basT - sonT - ilk.CevreYukuKn) <= 0.02 * Math.Max(1, Math.Abs(ilk.CevreYukuKn)) ? MetinSabitleri.vg() : MetinSabitleri.vG()));
                notlar.Add(QuadeLin.Ortak.OrtakDil.K(MetinSabitleri.vH(), ilk.UcYukuKn, ilk.UcMobilizasyon * 100, ilk.CevreYukuKn));
            }
            mlkRapor.Text = string.Join(Environment.NewLine, notlar);
            TabloYenile();
            DiyagramYenile();
            UcBoyutSahnesiYenile();
            HaritaYenile();
            // enYuklu and enCok may be null; the ?. chains then leave their parts of the summary
            // empty.
            var enYuklu = cozum.EnYuklu;
            var enCok = cozum.EnCokOturan;
            var ekSi = MetinSabitleri.bf();
            var zrf2 = durum.SonYukZarfi;
            if (zrf2 is not null && zrf2.Kaziklar.Count > 0)
            {
                // The envelope pile with the largest maximum N is named with its combination in
                // the summary.
                var hakim = zrf2.Kaziklar.OrderByDescending(z => z.NMaksKn).First();
                ekSi = MetinSabitleri.vh() + hakim.No + MetinSabitleri.lC() + hakim.NMaksKn.ToString(MetinSabitleri.gn()) + MetinSabitleri.le() + MetinSabitleri.lF() + hakim.NMaksKombinasyon + MetinSabitleri.lf();
            }
            // Settlement is turned from metres to millimetres. For example, OturmaBasM 0.012 is
            // shown as 12.
            cozumOzeti = !cozum.Hesaplandi
                ? MetinSabitleri.vI()
                : cozum.Kaziklar.Count + MetinSabitleri.vi() + etiket + ekSi + MetinSabitleri.l() + cozum.YanalKosuAdedi + MetinSabitleri.vJ() + cozum.EksenelKosuAdedi + MetinSabitleri.vj() +
                  enYuklu?.No + MetinSabitleri.vK() + enYuklu?.NKn.ToString(MetinSabitleri.gn()) + MetinSabitleri.vk() +
                  enCok?.No + MetinSabitleri.BZ() + MetinSabitleri.aV() + (enCok?.OturmaBasM * 1000)?.ToString(MetinSabitleri.ai()) + MetinSabitleri.pX() +
                  (cozum.YanalHepsiAyni ? MetinSabitleri.vL() : MetinSabitleri.bf());
            // Only computed results are cached, so a failed selection is solved again on the next
            // request.
            if (cozum.Hesaplandi) cozumOnbellegi[SonucAnahtari()] = (cozum, cozumOzeti);
            lblSeciliKazik.Text = cozumOzeti;
        }

        /// <summary>
        /// Rebuilds the pile table from cozum; with no solution the table stays empty.
        /// </summary>
        private void TabloYenile()
        {
            dgvTablo.Rows.Clear();
            if (cozum is null) return;
            double S = 0;
            // The group settlement S, in mm, needs at least two piles and a positive total service
            // load. The block size is the pile extent plus one diameter per axis; for example, X
            // from 0 to 6 m with a 1 m diameter gives 7 m.
            if (plan is not null && plan.Proje.Kaziklar.Count >= 2)
            {
                var k = plan.Proje.Kaziklar;
                var dcap = plan.Proje.Kazik.CapM;
                var dalan = k.Max(e => e.X) - k.Min(e => e.X) + dcap;
                var dyalan = k.Max(e => e.Y) - k.Min(e => e.Y) + dcap;
                var dqnet = cozum.Kaziklar.Sum(c => c.NServisKn);
                if (dqnet > 1e-9)
                {
                    var drag = GrupOturmasi.Hesapla(plan.Proje.HesapProjesi(), dqnet, dalan, dyalan, 0, 0);
                    if (drag.Hesaplandi) S = drag.OturmaM * 1000;
                }
            }
            // Rows are sorted by N, largest first, so the row selected at the end is the most
            // loaded pile.
            foreach (var z in cozum.Kaziklar.OrderByDescending(c => c.NKn))
            {
                // The mean mobilisation uses only non-zero entries and gives 0 when there are
                // none. [0, 0.4, 0.6] averages to 0.5 and is shown as 50.
                var mob = z.Mobilizasyon.Length > 0 ? z.Mobilizasyon.Where(m => Math.Abs(m) > 1e-12).DefaultIfEmpty(0).Average() : 0;
                dgvTablo.Rows.Add(new object[]
                {
                    z.No.ToString(), z.X.ToString(MetinSabitleri.ai()), z.Y.ToString(MetinSabitleri.ai()),
                    z.NKn.ToString(MetinSabitleri.BM()), z.HKn.ToString(MetinSabitleri.BM()),
                    (z.OturmaBasM * 1000).ToString(MetinSabitleri.ai()), (z.OturmaBasM * 1000 + S).ToString(MetinSabitleri.ai()), (mob * 100).ToString(MetinSabitleri.BM()),
                    z.MaksMKnM.ToString(MetinSabitleri.BM()), z.MaksVKn.ToString(MetinSabitleri.BM()), (z.Y0M * 1000).ToString(MetinSabitleri.ai()),
                    z.Kombinasyon.Length > 0 ? z.Kombinasyon : MetinSabitleri.bF(), z.HKn > 1e-9 ? z.AciDerece.ToString(MetinSabitleri.Bq()) : MetinSabitleri.bF(), z.SiraNo.ToString(),
                    z.PCarpani.ToString(MetinSabitleri.av())
                });
            }
            if (dgvTablo.Rows.Count > 0) dgvTablo.Rows[0].Selected = true;
        }

        /// <summary>
        /// Reads the pile number from the selected row's first column. With no selection, an
        /// unparsable number or no matching pile, it returns the solution's first pile.
        /// </summary>
        private KazikCozumu? SeciliKazik()
        {
            if (cozum is null || dgvTablo.SelectedRows.Count == 0)
                return cozum?.Kaziklar.FirstOrDefault();
            int no = int.TryParse(dgvTablo.SelectedRows[0].Cells[MetinSabitleri.uW()].Value?.ToString(), out var v) ? v : -1;
            return cozum.Kaziklar.FirstOrDefault(k => k.No == no) ?? cozum.Kaziklar.FirstOrDefault();
        }

        private void DiyagramYenile()
        {
            // Index 6 swaps the single chart for the three-chart panel. Visibility is switched
            // before the null check, so the layout follows the combo even without a solution.
            bool dgmYokMod = cmbDiyagram.SelectedIndex == 6;
            matrisIcerik.Visible = dgmYokMod;
            kutuDiyagram.Visible = !dgmYokMod;
            if (cozum is null) return;
            if (dgmYokMod) { DgmYokUygula(); return; }
            diyagram.Temizle();
            int dgmIdx = cmbDiyagram.SelectedIndex;
            // Settlement per pile, plotted against rank by descending N: the most loaded pile is x
            // = 1. Only piles with an axial result are included.
            if (dgmIdx == 7) // kazık oturmaları, yüke göre sıralı
            {
                int sira = 0;
                var seri = new EgriTuvali.Seri(MetinSabitleri.vM(), cozum.Kaziklar.Where(c => c.EksenelVar).OrderByDescending(c => c.NKn)
                    .Select(k => ((double)++sira, k.OturmaBasM * 1000)).ToList(), Palet[0], false, EgriTuvali.Bicim.Cizgi, 8f, null);
                diyagram.BaslikX = MetinSabitleri.vl(); diyagram.BaslikY = MetinSabitleri.VA();
                diyagram.YAsagiPozitif = true;
                diyagram.SeriEkle(seri);
                return;
            }
            bool eksenel = dgmIdx is 4 or 5;
            if (eksenel) // zarf diyagramları
            {
                // The envelope arrays share the depth nodes in npt. Depth is measured from the
                // first node: bas − npt[i].
                var (npt, top, zemin) = cozum.Zarf();
                if (npt.Length == 0) return;
                double bas = npt[0];
                var veriZarf = dgmIdx == 4 ? top : zemin;
                diyagram.BaslikX = dgmIdx == 4 ? MetinSabitleri.VD() : MetinSabitleri.VE(); diyagram.BaslikY = MetinSabitleri.Nc(); diyagram.YAsagiPozitif = true;
                var zarfEks = new List<(double, double)>();
                for (int i = 0; i < npt.Length; i++) zarfEks.Add((veriZarf[i], bas - npt[i]));
                diyagram.SeriEkle(new EgriTuvali.Seri(MetinSabitleri.vm(), zarfEks, Palet[4], false, EgriTuvali.Bicim.Cizgi, 8f, null));
                return;
            }
            diyagram.BaslikY = MetinSabitleri.Nc(); diyagram.YAsagiPozitif = true;
            diyagram.BaslikX = dgmIdx switch { 0 => MetinSabitleri.ND(), 1 => MetinSabitleri.NE(), 2 => MetinSabitleri.NF(), _ => MetinSabitleri.Nz() };
            // In all-piles mode, moment, shear and displacement use piles with a lateral result
            // and index 3 uses piles with an axial result, up to 120 series. Otherwise only the
            // selected pile is drawn.
            var secili = chkSiraHepsi.Checked ? cozum.Kaziklar.Where(k => dgmIdx != 3 ? k.YanalVar : k.EksenelVar).ToList()
                : new List<KazikCozumu>();
            if (!chkSiraHepsi.Checked) { var sec = SeciliKazik(); if (sec is not null) secili.Add(sec); }
            int si = 0;
            foreach (var k in secili.Take(chkSiraHepsi.Checked ? 120 : 1))
            {
                List<(double, double)> nokt;
                if (dgmIdx == 3)
                {
                    if (!k.EksenelVar || k.NzKn.Length == 0) continue;
                    var dcap = k.EksenelKotM[0];
                    nokt = new List<(double, double)>();
                    // NzKn has one value per segment, one fewer than EksenelKotM, so each value is
                    // placed at its segment's mid-depth. Elevations 0, −1, −2 give depths 0.5 and
                    // 1.5.
                    for (int i = 0; i < k.NzKn.Length; i++) nokt.Add((k.NzKn[i], dcap - (k.EksenelKotM[i] + k.EksenelKotM[i + 1]) / 2));
                }
                else
                {
                    if (!k.YanalVar || k.YanalKotM.Length == 0) continue;
                    var lyoy = k.YanalKotM[0];
                    // Displacement is turned from metres to millimetres; moment and shear are used
                    // as they are.
                    var veri = dgmIdx switch { 0 => k.MKnM, 1 => k.VKn, _ => k.YM.Select(v => v * 1000).ToArray() };
                    nokt = new List<(double, double)>();
                    for (int i = 0; i < k.YanalKotM.Length; i++) nokt.Add((veri[i], lyoy - k.YanalKotM[i]));
                }
                // The Kopyalandi marker is added only in single-pile mode. Colours cycle through
                // Palet.
                diyagram.SeriEkle(new EgriTuvali.Seri(!chkSiraHepsi.Checked ? MetinSabitleri.vN() + k.No + (k.Kopyalandi ? MetinSabitleri.vn() : MetinSabitleri.bf()) : MetinSabitleri.vN() + k.No, nokt, Palet[si++ % Palet.Length], false, EgriTuvali.Bicim.Cizgi, 8f, null));
            }
        }

        /// <summary>
        /// Fills the three load-transfer charts for the selected pile. All three charts are cleared
        /// first, so a pile without an axial result leaves them empty.
        /// </summary>
        private void DgmYokUygula()
        {
            var k = SeciliKazik();
            taban.Temizle(); kesme.Temizle(); moment.Temizle();
            if (k is null || !k.EksenelVar || k.EksenelKotM.Length == 0) return;
            double cepe = k.EksenelKotM[0];
            // Segment length is BoyM over the number of segments; the divisor is kept at least 1.
            double boy = k.BoyM / Math.Max(1, k.EksenelKotM.Length - 1);
            var dgn = new List<(double, double)>();
            for (int i = 0; i < k.TKapKn.Length; i++)
            {
                // The end nodes carry half a segment, so capacity per unit length there uses
                // boy/2. With BoyM 10 and 11 nodes, boy is 1 and the ends use 0.5. The divisor is
                // kept above zero.
                double a = (i == 0 || i == k.TKapKn.Length - 1) ? boy / 2 : boy;
                dgn.Add((k.TKapKn[i] / Math.Max(1e-9, a), cepe - k.EksenelKotM[i]));
            }
            taban.BaslikX = MetinSabitleri.vO(); taban.BaslikY = MetinSabitleri.vo(); taban.YAsagiPozitif = true;
            taban.SeriEkle(new EgriTuvali.Seri(MetinSabitleri.vP(), dgn, Palet[2], false, EgriTuvali.Bicim.Cizgi, 8f, null));
            var mob = new List<(double, double)>();
            for (int i = 0; i < k.Mobilizasyon.Length; i++) mob.Add((k.Mobilizasyon[i], cepe - k.EksenelKotM[i]));
            kesme.BaslikX = MetinSabitleri.vp(); kesme.BaslikY = MetinSabitleri.vo();
            // The mobilisation axis is fixed at 0 to 1, so piles can be compared on the same
            // scale.
            kesme.XSabitMin = 0; kesme.XSabitMax = 1; kesme.YAsagiPozitif = true;
            kesme.SeriEkle(new EgriTuvali.Seri(MetinSabitleri.vQ(), mob, Palet[1], false, EgriTuvali.Bicim.Cizgi, 8f, null));
            var nz = new List<(double, double)>();
            for (int i = 0; i < k.NzKn.Length; i++) nz.Add((k.NzKn[i], cepe - (k.EksenelKotM[i] + k.EksenelKotM[i + 1]) / 2));
            moment.BaslikX = MetinSabitleri.Nz(); moment.BaslikY = MetinSabitleri.vo(); moment.YAsagiPozitif = true;
            moment.SeriEkle(new EgriTuvali.Seri(MetinSabitleri.vq(), nz, Palet[0], false, EgriTuvali.Bicim.Cizgi, 8f, null));
        }

        private void IncOzetGoster()
        {
            // Prefers this control's solution and falls back to the one stored in the plan.
            var s = cozum ?? plan?.SonCokluCozum;
            if (s is null || !s.Hesaplandi || s.Kaziklar.Count == 0)
            { MessageBox.Show(this, MetinSabitleri.vR(), MetinSabitleri.vr(), MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            var frm = new Form
            {
                Text = MetinSabitleri.vS() + s.Kaziklar.Count + MetinSabitleri.vs(),
                StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(1200, 680),
                BackColor = Tema.Zemin
            };
            // The dialog is modal and disposed in finally, so it is released even if building the
            // grid throws.
            try
            {
                var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, BackgroundColor = Tema.Yuzey, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells, Font = Tema.Kucuk };
                foreach (var col in KazikTablosu.Basliklar) grid.Columns.Add(col, col);
                foreach (DataGridViewColumn c in grid.Columns) c.SortMode = DataGridViewColumnSortMode.NotSortable;
                foreach (var satir in KazikTablosu.Satirlar(s)) grid.Rows.Add(satir.Cast<object?>().ToArray());
                var ozet = new TextBox
                {
                    Multiline = true, ReadOnly = true, Dock = DockStyle.Bottom, Height = 150,
                    ScrollBars = ScrollBars.Vertical, WordWrap = true, Font = Tema.Kucuk,
                    Text = string.Join(Environment.NewLine + Environment.NewLine, KazikTablosu.Ozet(s))
                };
                var altbar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40, BackColor = Tema.Yuzey };
                altbar.Controls.Add(Tema.Dugme(MetinSabitleri.vT(), (_, _) =>
                {
                    using var sfd = new SaveFileDialog { Filter = QuadeLin.Ortak.OrtakDil.Metin(MetinSabitleri.ahD()), FileName = MetinSabitleri.ahd() };
                    if (sfd.ShowDialog(frm) != DialogResult.OK) return;
                    // The CSV is written through DosyaUyarisi.Dene. The success message appears
                    // only when Dene returns true.
                    if (!DosyaUyarisi.Dene(FindForm(), sfd.FileName, () => File.WriteAllText(sfd.FileName, QuadeLin.Ortak.OrtakDil.Metin(KazikTablosu.Csv(s)), System.Text.Encoding.UTF8), MetinSabitleri.ahE())) return;
                    MessageBox.Show(frm, MetinSabitleri.ahe() + sfd.FileName, MetinSabitleri.vr(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }, 200));
                altbar.Controls.Add(Tema.Etiket(MetinSabitleri.vt()));
                frm.Controls.Add(grid); frm.Controls.Add(ozet); frm.Controls.Add(altbar);
                frm.ShowDialog(this);
            }
            finally { frm.Dispose(); }
        }

        private void BetaGListesiDoldur()
        {
            // Scene mode 12 is the only one that uses the βG view list, so the list is enabled and
            // filled only then.
            bool ornek = cmbKazik.SelectedIndex == 12;
            cmbGorunum.Enabled = ornek;
            if (!ornek) { lblCozumAlanBilgi.Text = OrtakDil.K(MetinSabitleri.vU()); return; }
            if (plan is null) return;
            // The βG combination is built lazily and stored in the plan; Tazele clears it.
            var bg = plan.SonBetaGKombinasyon ?? (plan.SonBetaGKombinasyon = BetaGKombinasyonu.Kur(plan.Proje));
            // The previous selection is read before the list is cleared, so it can be chosen again
            // by exact text. If it is not found, the first entry is chosen.
            var secili = cmbGorunum.SelectedItem?.ToString();
            cmbGorunum.Items.Clear();
            cmbGorunum.Items.Add(MetinSabitleri.vu());
            // Only combinations that contain an earthquake are listed.
            foreach (var kb in bg.Satirlar.Where(k => k.DepremVar))
                cmbGorunum.Items.Add(kb.Kombinasyon + MetinSabitleri.vV() + kb.AciDerece.ToString(MetinSabitleri.Bq()) + MetinSabitleri.vv());
            int idx = 0;
            for (int i = 0; i < cmbGorunum.Items.Count; i++)
                if (string.Equals(cmbGorunum.Items[i]?.ToString(), secili, StringComparison.Ordinal)) { idx = i; break; }
            cmbGorunum.SelectedIndex = idx;
            lblCozumAlanBilgi.Text = !bg.Hesaplandi ? MetinSabitleri.vW()
                : bg.Satirlar.Count(k => k.DepremVar) + MetinSabitleri.vw() + bg.AyriDegerAdedi + MetinSabitleri.vX() + bg.Kip + MetinSabitleri.Md() + MetinSabitleri.vx();
        }

        private void UcBoyutSahnesiYenile()
        {
            if (cozum is null || plan is null) { ucBoyut.Sahne = null; return; }
            var proje = plan.Proje;
            var sec = (SahneKipi)cmbKazik.SelectedIndex;
            // For the earthquake scene modes, when no pile has a combined-moment profile of two or
            // more points, a design envelope is built here and stored in the plan.
            if (sec is SahneKipi.Depremli or SahneKipi.Deprem1 or SahneKipi.CokluDepIkincil or SahneKipi.CokluDepUcuncul or SahneKipi.CokluDepDorduncu or SahneKipi.CokluDepBeslencesi or SahneKipi.CokluDepOrnek
                && cozum.Kaziklar.All(k => k.MBirlesikKnM.Length < 2))
            {
                var kinematik = plan.SonKinematik;
                var ayar = proje.Ayarlar;
                var grup = GrupOtomatik.Coz(proje.Kaziklar, proje.Kazik.CapM);
                double kinematikAci = grup.Hesaplandi ? grup.KinematikAciDerece : 0;
                var kinematikDagilim = plan.SonKinematikDagitim;
                // The kinematic row distribution is built only when the plan has none. It is
                // stored only when computed, so a failed build is tried again next time.
                if (kinematikDagilim is null)
                {
                    var zarfS = plan.SonZarfTakimi;
                    if (zarfS is not null && zarfS.Var)
                    {
                        kinematikDagilim = KinematikSiraDagitimi.Kur(proje.HesapProjesi(), zarfS, proje.Kaziklar, kinematikAci, ayar.KinematikBetaGCiftYonZarf);
                        if (kinematikDagilim.Hesaplandi) plan.SonKinematikDagitim = kinematikDagilim;
                    }
                }
                var tz = TasarimZarfi.Kur(cozum, kinematik, ayar.BirlesimKurali, ayar.TYapiS, ayar.TZeminS, proje.Kazik.BoyM, kinematikAci, kinematikDagilim is { Hesaplandi: true } ? kinematikDagilim : null);
                if (tz.Hesaplandi) plan.SonTasarimZarfi = tz;
            }
            // Raft-top level: soil top minus foundation depth, plus raft thickness. With no soil
            // the first term is 0. For example, 2.0 − 1.5 + 0.8 gives 1.3.
            double m = (proje.Zemin.Var ? proje.Zemin.UstKotM - proje.TemelDerinligiM : 0) + proje.RadyeKalinlikM;
            var setKazSecOrnSec = cmbGorunum.SelectedItem?.ToString();
            // In example mode, the chosen list entry is matched to an earthquake combination by
            // its name prefix. The first "all" entry matches nothing.
            BetaGKombinasyonSatiri? setKazSecOrn = sec == SahneKipi.CokluDepOrnek && setKazSecOrnSec is not null && setKazSecOrnSec != MetinSabitleri.vu()
                ? plan.SonBetaGKombinasyon?.Satirlar.FirstOrDefault(k => setKazSecOrnSec.StartsWith(k.Kombinasyon, StringComparison.Ordinal) && k.DepremVar) : null;
            // Saves each overwritten pile's βG and kinematic row, so the shared solution can be
            // restored after the scene is built.
            var onceki = new Dictionary<int, (double Beta, int Sira)>();
            try
            {
                // The chosen combination's per-pile βG, and its row where present, are written
                // into the solution piles so UcBoyutSahne.Kur draws them.
                if (setKazSecOrn is not null)
                    foreach (var cz in cozum.Kaziklar)
                        if (setKazSecOrn.KazikBetaG.TryGetValue(cz.No, out var bgk))
                        { onceki[cz.No] = (cz.BetaG, cz.KinematikSiraNo); cz.BetaG = bgk;
                          if (setKazSecOrn.KazikSira.TryGetValue(cz.No, out var sr)) cz.KinematikSiraNo = sr; }
                double? bgAci = setKazSecOrn?.AciDerece;
                var bgEtiket = setKazSecOrn?.Kombinasyon ?? MetinSabitleri.bf();
                // Without a chosen combination and outside example mode, a common direction label
                // is used only if every loaded pile shares one angle.
                if (bgAci is null && sec != SahneKipi.CokluDepOrnek)
                {
                    var dgAciler = cozum.Kaziklar.Where(c => c.HKn > 1e-9).Select(c => c.AciDerece).Distinct().ToList();
                    if (dgAciler.Count == 1) { bgAci = dgAciler[0]; bgEtiket = MetinSabitleri.vY(); }
                }
                ucBoyut.Sahne = UcBoyutSahne.Kur(cozum.Kaziklar, proje.Alan.Var ? proje.Alan.Koseler : null,
                    m, proje.RadyeKalinlikM, sec, 0, 8, 20, 20, bgAci, bgEtiket);
                if (bgAci is null && sec == SahneKipi.CokluDepOrnek && ucBoyut.Sahne is not null)
                    ucBoyut.Sahne.Notlar.Insert(0, MetinSabitleri.vy());
                if (setKazSecOrn is not null && ucBoyut.Sahne is not null)
                {
                    // This note is inserted at index 0 after the earlier one, so it comes first in
                    // the scene notes.
                    ucBoyut.Sahne.Notlar.Insert(0, MetinSabitleri.vZ() + setKazSecOrn.Kombinasyon + MetinSabitleri.vz() + MetinSabitleri.WA() +
                        setKazSecOrn.AciDerece.ToString(MetinSabitleri.Bq()) + MetinSabitleri.Wa() + MetinSabitleri.WB() +
                        string.Join(MetinSabitleri.l(), setKazSecOrn.SiraOzeti.Select(s => MetinSabitleri.ahb() + s.Item1 + MetinSabitleri.ahC() + s.Item3.ToString(MetinSabitleri.OR()) + MetinSabitleri.vK() + s.Item2 + MetinSabitleri.ahc())) +
                        MetinSabitleri.Wb());
                    lblCozumAlanBilgi.Text = QuadeLin.Ortak.OrtakDil.K(MetinSabitleri.WC(), setKazSecOrn.Kombinasyon, setKazSecOrn.AciDerece, setKazSecOrn.BetaGEnKucuk, setKazSecOrn.BetaGEnBuyuk, setKazSecOrn.SiraOzeti.Count);
                }
            }
            finally
            {
                // Restores both saved values for every overwritten pile, even if building the
                // scene threw, so cozum is unchanged afterwards.
                foreach (var kv in onceki)
                {
                    var cz = cozum.Kaziklar.FirstOrDefault(z => z.No == kv.Key);
                    if (cz is not null) { cz.BetaG = kv.Value.Beta; cz.KinematikSiraNo = kv.Value.Sira; }
                }
            }
        }

        /// <summary>
        /// Passes the raft plate, springs and distortion to the map; when there is no raft result,
        /// each becomes null.
        /// </summary>
        private void HaritaYenile()
        {
            var sonuc = plan?.SonRadye;
            harita.Plak = sonuc?.Plak;
            harita.Yaylar = sonuc?.Yaylar;
            // Combo index to map quantity: 0→0, 1→3, 2→1, anything else →2. The first two entries
            // use the settlement palette.
            harita.Secim = cmbHarita.SelectedIndex switch { 0 => 0, 1 => 3, 2 => 1, _ => 2 };
            harita.OturmaPaleti = cmbHarita.SelectedIndex <= 1;
            harita.Distorsiyon = sonuc?.Distorsiyon;
            var z = plan?.Proje;
            // The boundary is passed only when the project area is defined.
            harita.Sinir = z is not null && z.Alan is { Var: true } ? z.Alan.Koseler.Select(k => (k.X, k.Y)).ToList() : null;
            // The map is repainted after all its inputs are set.
            harita.Invalidate();
        }
    }
}
