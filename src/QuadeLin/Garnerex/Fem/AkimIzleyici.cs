/*
 * Traces seepage flow lines through a triangular mesh. Izle builds an edge-to-triangle map and a
 * node-to-triangle map, then splits the total positive inflow into equal shares to place seed
 * points on the inlet boundaries. It averages element velocities into node velocities, projects
 * them along impermeable boundary edges, and marks nodes lying on absorbing lines. CizgiIzle
 * advances each seed by midpoint steps, using Yurut to walk between neighbouring triangles and the
 * segment helpers to stop at Dirichlet edges or absorbing lines. The maps and velocity arrays are
 * built once and only read by every trace.
 */
namespace QuadeLin.Garnerex.Fem;

using System;
using System.Collections.Generic;
using System.Linq;
using QuadeLin.Garnerex.Ag;

/// <summary>
/// Sızma akım çizgisi izleme.
/// 
/// Giriş sınırlarındaki düğüm debileri toplanır ve toplam debi çizgi sayısına
/// eşit paylara bölünür; her pay sınırında bir başlangıç noktası seçilir.
/// Her çizgi, düğüm hızlarının eleman içinde doğrusal enterpolasyonu ile
/// orta nokta adımlarıyla ilerler:
/// (a) kuru elemana girince, (b) Dirichlet kenarına ya da yutucu çizgiye
/// çarpınca, (c) ağ dışına çıkınca veya (d) ilerleme durunca biter.
/// Geçirimsiz sınıra çarpan çizgi sınır kenarı boyunca kaydırılır.
/// </summary>
public static class AkimIzleyici
{
    /// <summary>
    /// Giriş sınırlarından başlayan akım çizgilerini izler.
    /// </summary>
    /// <param name="ag">Sızma ağı.</param>
    /// <param name="hiz">Eleman hızları.</param>
    /// <param name="kuru">Kuru (akım taşımayan) elemanlar.</param>
    /// <param name="girisler">Giriş sınırları: sıralı düğümler ve düğüm debileri.</param>
    /// <param name="dirichlet">Dirichlet düğüm kümesi.</param>
    /// <param name="cizgiSayisi">Toplam debinin bölüneceği pay sayısı.</param>
    /// <param name="yutucuCizgiler">Yutucu çizgiler.</param>
    public static List<List<Nk>> Izle(SizmaAgi ag, ValueTuple<double, double>[] hiz, bool[] kuru,
        List<(List<int>, double[])> girisler, HashSet<int> dirichlet, int cizgiSayisi,
        IReadOnlyList<(Nk, Nk)> yutucuCizgiler = null)
    {
		// A null absorbing list becomes empty, so the later Count checks and loops need no null
		// test.
		yutucuCizgiler ??= Array.Empty<(Nk, Nk)>();
		List<List<Nk>> cizgiler = new List<List<Nk>>();
		// A line count below one or an invalid mesh yields an empty result.
		if (cizgiSayisi < 1 || !ag.Gecerli)
		{
			return cizgiler;
		}
		// komsu keys each edge by its node pair, smaller node first. An interior edge collects two
		// triangles and a boundary edge one, which is how boundary edges are recognised later.
		// dugumUcgenleri is used by Yurut when a point lands on a corner.
		Dictionary<(int, int), List<int>> komsu = new Dictionary<(int, int), List<int>>();
		Dictionary<int, List<int>> dugumUcgenleri = new Dictionary<int, List<int>>();
		for (int u = 0; u < ag.Ucgenler.Count; u++)
		{
			var (n1, n2, n3) = ag.Ucgenler[u];
			foreach (int dugum in new[] { n1, n2, n3 })
			{
				if (!dugumUcgenleri.TryGetValue(dugum, out var ucgenListesi))
				{
					dugumUcgenleri[dugum] = ucgenListesi = new List<int>(6);
				}
				ucgenListesi.Add(u);
			}
			foreach (var (x, y) in new[] { (n1, n2), (n2, n3), (n3, n1) })
			{
				// Ordering the pair lets (5,2) and (2,5) reach the same entry.
				var anahtar = x < y ? (x, y) : (y, x);
				if (!komsu.TryGetValue(anahtar, out var kenarUcgenleri))
				{
					komsu[anahtar] = kenarUcgenleri = new List<int>(2);
				}
				kenarUcgenleri.Add(u);
			}
		}

		// Only positive nodal flows count. debiler is indexed by the node's global number, not by
		// its position in the inlet list.
		double toplamDebi = 0.0;
		foreach (var (dugumler, debiler) in girisler)
		{
			foreach (int dugum in dugumler)
			{
				if (debiler[dugum] > 0.0)
				{
					toplamDebi += debiler[dugum];
				}
			}
		}
		// With practically no inflow there is nothing to divide, so no lines are traced.
		if (toplamDebi <= 1E-18)
		{
			return cizgiler;
		}

		List<Nk> baslangiclar = new List<Nk>();
		double birikimli = 0.0;
		// sira is the next share boundary. Targets are total·sira/cizgiSayisi for sira 1 to
		// cizgiSayisi−1, so N lines give N−1 interior boundaries. With total 8 and N 4, the
		// targets are 2, 4 and 6.
		int sira = 1;
		foreach (var (dugumler, debiler) in girisler)
		{
			for (int k = 0; k < dugumler.Count; k++)
			{
				// Negative flows are clamped to zero, so outflow nodes take up no share.
				double pay = Math.Max(0.0, debiler[dugumler[k]]);
				double onceki = birikimli;
				birikimli += pay;
				// The small slack keeps a boundary that the running sum reaches exactly from being
				// lost to rounding.
				while (sira < cizgiSayisi && birikimli >= toplamDebi * sira / cizgiSayisi - 1E-15)
				{
					double hedef = toplamDebi * sira / cizgiSayisi;
					sira++;
					// Each node's share is spread from the midpoint toward the previous node to
					// the midpoint toward the next. oran is where the target falls in that span,
					// from 0 to 1. A node with zero flow uses 0.5, the node itself.
					double oran = pay > 0.0 ? (hedef - onceki) / pay : 0.5;
					Nk p = ag.Dugumler[dugumler[k]];
					Nk nokta;
					// In the first half, the point lies on the previous-node-to-this-node segment
					// at t = 0.5 + oran. oran 0.2 gives t 0.7, which is 30% of the segment short
					// of this node.
					if (oran < 0.5 && k > 0)
					{
						Nk q = ag.Dugumler[dugumler[k - 1]];
						double t = 0.5 + oran;
						nokta = new Nk(q.X + (p.X - q.X) * t, q.Y + (p.Y - q.Y) * t);
					}
					else if (oran >= 0.5 && k + 1 < dugumler.Count)
					{
						// In the second half, the point moves from this node toward the next by
						// oran − 0.5 of the segment. oran 0.5 gives the node itself.
						Nk q = ag.Dugumler[dugumler[k + 1]];
						double t = oran - 0.5;
						nokta = new Nk(p.X + (q.X - p.X) * t, p.Y + (q.Y - p.Y) * t);
					}
					else
					{
						// The first or last inlet node has no neighbour on the needed side, so the
						// seed sits on the node.
						nokta = p;
					}
					baslangiclar.Add(nokta);
				}
			}
		}

		// Node velocity is the area-weighted mean of adjacent wet elements. Areas 1 and 3 with vx
		// 2 and 6 give (2 + 18) / 4 = 5.
		ValueTuple<double, double>[] dugumHizi = new ValueTuple<double, double>[ag.Dugumler.Count];
		double[] agirlik = new double[ag.Dugumler.Count];
		double toplamAlan = 0.0;
		for (int u = 0; u < ag.Ucgenler.Count; u++)
		{
			var (n1, n2, n3) = ag.Ucgenler[u];
			double alan = Math.Abs(Cst.Alan(ag.Dugumler[n1], ag.Dugumler[n2], ag.Dugumler[n3]));
			// The total area includes dry elements; it sets the step size and the absorbing
			// tolerance.
			toplamAlan += alan;
			// Triangles beyond the end of kuru count as wet.
			if (kuru.Length > u && kuru[u])
			{
				continue;
			}
			foreach (int dugum in new[] { n1, n2, n3 })
			{
				dugumHizi[dugum] = (dugumHizi[dugum].Item1 + alan * hiz[u].Item1, dugumHizi[dugum].Item2 + alan * hiz[u].Item2);
				agirlik[dugum] += alan;
			}
		}
		// Nodes touched only by dry elements keep a zero velocity.
		for (int d = 0; d < dugumHizi.Length; d++)
		{
			if (agirlik[d] > 0.0)
			{
				dugumHizi[d] = (dugumHizi[d].Item1 / agirlik[d], dugumHizi[d].Item2 / agirlik[d]);
			}
		}

		// Geçirimsiz sınır düğümlerinde hız sınır teğetine izdüşürülür; köşelerde sıfırlanır.
		Dictionary<int, List<(double, double)>> sinirYonleri = new Dictionary<int, List<(double, double)>>();
		// Only single-triangle edges that are not Dirichlet at both ends count. Each endpoint
		// stores the unit direction pointing away from it along the edge.
		foreach (var (kenar, ucgenler) in komsu)
		{
			if (ucgenler.Count != 1)
			{
				continue;
			}
			var (d1, d2) = kenar;
			if (dirichlet.Contains(d1) && dirichlet.Contains(d2))
			{
				continue;
			}
			double dx = ag.Dugumler[d2].X - ag.Dugumler[d1].X;
			double dy = ag.Dugumler[d2].Y - ag.Dugumler[d1].Y;
			double boy = Math.Sqrt(dx * dx + dy * dy);
			// Zero-length edges are skipped to avoid dividing by zero.
			if (boy < 1E-12)
			{
				continue;
			}
			dx /= boy;
			dy /= boy;
			if (!sinirYonleri.TryGetValue(d1, out var yonler1))
			{
				sinirYonleri[d1] = yonler1 = new List<(double, double)>();
			}
			yonler1.Add((dx, dy));
			if (!sinirYonleri.TryGetValue(d2, out var yonler2))
			{
				sinirYonleri[d2] = yonler2 = new List<(double, double)>();
			}
			yonler2.Add((-dx, -dy));
		}
		foreach (var (dugum, yonler) in sinirYonleri)
		{
			if (dirichlet.Contains(dugum))
			{
				continue;
			}
			// A node whose two stored directions nearly coincide (dot above 0.99) keeps its
			// averaged velocity.
			if (yonler.Count == 2 && yonler[0].Item1 * yonler[1].Item1 + yonler[0].Item2 * yonler[1].Item2 > 0.99)
			{
				continue;
			}
			// The velocity is reduced to its component along the first direction. With t = (1,0)
			// and v = (3,4), the result is (3,0).
			var (tx, ty) = yonler[0];
			double izdusum = dugumHizi[dugum].Item1 * tx + dugumHizi[dugum].Item2 * ty;
			(double, double) yeniHiz = (izdusum * tx, izdusum * ty);
			// A straight boundary gives opposite directions, with a dot near −1, so the projection
			// is kept. A real angle between the first two directions marks a corner, and the
			// velocity is zeroed.
			if (yonler.Count >= 2 && Math.Abs(yonler[0].Item1 * yonler[1].Item1 + yonler[0].Item2 * yonler[1].Item2) < 0.99)
			{
				yeniHiz = (0.0, 0.0);
			}
			dugumHizi[dugum] = yeniHiz;
		}

		// The step is 0.35·√(2·mean triangle area). Total area 50 over 100 triangles gives 0.35·√1
		// = 0.35. Math.Max guards against an empty mesh.
		double adim = 0.35 * Math.Sqrt(2.0 * toplamAlan / Math.Max(1, ag.Ucgenler.Count));
		HashSet<int> yutucuDugumleri = new HashSet<int>();
		if (yutucuCizgiler.Count > 0)
		{
			// The tolerance scales with mesh size and is at least 1e-6. Marked nodes make Hiz use
			// the element velocity instead of the node average.
			double tolerans = 1E-06 * Math.Max(1.0, Math.Sqrt(toplamAlan));
			for (int d = 0; d < ag.Dugumler.Count; d++)
			{
				foreach (var (y1, y2) in yutucuCizgiler)
				{
					if (Geometri.NoktaDogruUzakligi(ag.Dugumler[d], y1, y2) < tolerans)
					{
						yutucuDugumleri.Add(d);
						break;
					}
				}
			}
		}

		foreach (Nk baslangic in baslangiclar)
		{
			// Seeds that no triangle contains, even within tolerance, are skipped.
			int ucgen = UcgenBul(ag, baslangic);
			if (ucgen < 0)
			{
				continue;
			}
			List<Nk> cizgi = CizgiIzle(ag, dugumHizi, hiz, kuru, komsu, dugumUcgenleri, dirichlet, baslangic, ucgen, adim, yutucuCizgiler, yutucuDugumleri);
			// A line that could not take a single step has only its seed and is dropped.
			if (cizgi.Count >= 2)
			{
				cizgiler.Add(cizgi);
			}
		}
		return cizgiler;
	}

    /// <summary>
    /// Tek bir akım çizgisini orta nokta adımlarıyla izler.
    /// </summary>
    /// <param name="ag">Sızma ağı.</param>
    /// <param name="dugumHizi">Düğümlerdeki hız vektörleri.</param>
    /// <param name="elemanHizi">Eleman hızları.</param>
    /// <param name="kuru">Kuru elemanlar.</param>
    /// <param name="komsu">Ağ kenarı → komşu üçgenler.</param>
    /// <param name="dugumUcgenleri">Düğüm → bağlı üçgenleri.</param>
    /// <param name="dirichlet">Dirichlet düğüm kümesi.</param>
    /// <param name="nokta">Başlangıç noktası.</param>
    /// <param name="ucgen">Başlangıç üçgeni.</param>
    /// <param name="adim">Adım uzunluğu.</param>
    /// <param name="yutucuCizgiler">Yutucu çizgiler.</param>
    /// <param name="yutucuDugumleri">Yutucu üzerindeki düğümler.</param>
    private static List<Nk> CizgiIzle(SizmaAgi ag, ValueTuple<double, double>[] dugumHizi, ValueTuple<double, double>[] elemanHizi, bool[] kuru, Dictionary<ValueTuple<int, int>, List<int>> komsu, Dictionary<int, List<int>> dugumUcgenleri, HashSet<int> dirichlet,
        Nk nokta, int ucgen, double adim, IReadOnlyList<(Nk, Nk)> yutucuCizgiler, HashSet<int> yutucuDugumleri
	)
    {
		// kaymaSayaci counts consecutive boundary slides. kontrolNoktasi and adimSayaci check
		// every 400 steps whether the line has actually moved on.
		List<Nk> cizgi = new List<Nk> { nokta };
		int kaymaSayaci = 0;
		Nk kontrolNoktasi = nokta;
		int adimSayaci = 0;
		// The hard cap on iterations bounds the trace even if no stop condition triggers.
		for (int n = 0; n < 20000; n++)
		{
			if (ucgen < 0)
			{
				break;
			}
			if (kuru.Length > ucgen && kuru[ucgen])
			{
				break;
			}
			ValueTuple<double, double> baslangicHizi = Hiz(ucgen, nokta);
			double vx = baslangicHizi.Item1;
			double vy = baslangicHizi.Item2;
			double v = Math.Sqrt(vx * vx + vy * vy);
			if (v < 1E-16)
			{
				break;
			}
			// The midpoint lies half a step along the unit direction. The velocity there sets the
			// final direction, which gives the midpoint scheme. If the midpoint lies outside the
			// mesh, the starting velocity is kept.
			Nk orta = new Nk(nokta.X + 0.5 * adim * vx / v, nokta.Y + 0.5 * adim * vy / v);
			int ortaUcgen = Yurut(ag, komsu, dugumUcgenleri, dirichlet, ucgen, nokta, orta, out Nk ortaDuzeltilmis, out bool _, out bool ortaKaydi, out ValueTuple<int, int> _);
			if (ortaKaydi)
			{
				orta = ortaDuzeltilmis;
			}
			if (ortaUcgen >= 0)
			{
				ValueTuple<double, double> ortaHizi = Hiz(ortaUcgen, orta);
				vx = ortaHizi.Item1;
				vy = ortaHizi.Item2;
				v = Math.Sqrt(vx * vx + vy * vy);
				if (v < 1E-16)
				{
					break;
				}
			}
			// Every step has length adim; speed only sets the direction.
			Nk sonraki = new Nk(nokta.X + adim * vx / v, nokta.Y + adim * vy / v);
			// Absorbing lines are tested before the mesh walk, so the hit point ends the line even
			// inside an element.
			if (YutucuyaCarpar(nokta, sonraki, out Nk yutucuNoktasi))
			{
				cizgi.Add(yutucuNoktasi);
				break;
			}
			int sonrakiUcgen = Yurut(ag, komsu, dugumUcgenleri, dirichlet, ucgen, nokta, sonraki, out Nk bulunan, out bool dirichletteBitti, out bool sinirdaKaydi, out ValueTuple<int, int> sinirKenar);
			// Crossing a Dirichlet edge appends the crossing point and ends the line.
			if (dirichletteBitti)
			{
				cizgi.Add(bulunan);
				break;
			}
			if (sonrakiUcgen < 0)
			{
				break;
			}
			if (sinirdaKaydi)
			{
				// When the boundary pull left the point almost where it was (under 0.001 of a
				// step), the line is stuck. It is pushed one full step along the edge instead.
				// Otherwise the pulled point is accepted.
				if (bulunan.Uzaklik(nokta) < 0.001 * adim)
				{
					// Sınıra yapışıp kalan çizgi, eleman hızının teğet bileşeni yönünde kenar boyunca kaydırılır.
					Nk k1 = ag.Dugumler[sinirKenar.Item1];
					Nk k2 = ag.Dugumler[sinirKenar.Item2];
					double kx = k2.X - k1.X;
					double ky = k2.Y - k1.Y;
					double boy = Math.Sqrt(kx * kx + ky * ky);
					// teget is the element velocity's component along the edge. Its sign picks the
					// slide direction, and a zero component ends the line.
					double teget = boy < 1E-12 ? 0.0 : (elemanHizi[ucgen].Item1 * kx + elemanHizi[ucgen].Item2 * ky) / boy;
					if (Math.Abs(teget) < 1E-18)
					{
						break;
					}
					// More than 50 slides in a row end the line.
					if (++kaymaSayaci > 50)
					{
						break;
					}
					int yon = Math.Sign(teget);
					Nk kaydirilmis = new Nk(nokta.X + yon * adim * kx / boy, nokta.Y + yon * adim * ky / boy);
					if (YutucuyaCarpar(nokta, kaydirilmis, out Nk kayanYutucu))
					{
						cizgi.Add(kayanYutucu);
						break;
					}
					int kayanUcgen = Yurut(ag, komsu, dugumUcgenleri, dirichlet, ucgen, nokta, kaydirilmis, out Nk kayanNokta, out bool kayanDirichlet, out bool kayanKaydi, out ValueTuple<int, int> _);
					if (kayanDirichlet)
					{
						cizgi.Add(kayanNokta);
						break;
					}
					if (kayanUcgen < 0)
					{
						break;
					}
					// A slide that was itself pulled back to a boundary uses the pulled position.
					sonraki = kayanKaydi ? kayanNokta : kaydirilmis;
					sonrakiUcgen = kayanUcgen;
				}
				else
				{
					sonraki = bulunan;
					kaymaSayaci = 0;
				}
			}
			else
			{
				kaymaSayaci = 0;
			}
			nokta = sonraki;
			ucgen = sonrakiUcgen;
			cizgi.Add(nokta);
			adimSayaci++;
			// Every 400 steps, a net travel under four steps is treated as circling, and the trace
			// stops.
			if (adimSayaci >= 400)
			{
				if (nokta.Uzaklik(kontrolNoktasi) < 4.0 * adim)
				{
					break;
				}
				kontrolNoktasi = nokta;
				adimSayaci = 0;
			}
		}
		return cizgi;

		// p0 → p1 adımının kestiği en yakın yutucu çizgi noktası.
		bool YutucuyaCarpar(Nk p0, Nk p1, out Nk kesisim)
		{
			// On no hit, kesisim is left as p1 and false is returned.
			kesisim = p1;
			double enKucuk = double.PositiveInfinity;
			foreach (var (y1, y2) in yutucuCizgiler)
			{
				// Hits at t below 1e-6 are ignored, so a step that starts on an absorbing line is
				// not stopped at its own start. The smallest t wins.
				if (DogruKesisimi(p0, p1, y1, y2, out double kesisimT, out Nk kesisimNoktasi) && !(kesisimT < 1E-06) && kesisimT < enKucuk)
				{
					enKucuk = kesisimT;
					kesisim = kesisimNoktasi;
				}
			}
			return !double.IsPositiveInfinity(enKucuk);
		}

		// Eleman içi düğüm hızlarının doğrusal enterpolasyonu; yutucu düğümlerde eleman hızı kullanılır.
		ValueTuple<double, double> Hiz(int ucgenNo, Nk p)
		{
			// Points outside the triangle get negative weights, so the result there is
			// extrapolated.
			var (d1, d2, d3) = ag.Ucgenler[ucgenNo];
			Barisentrik(ag, ucgenNo, p, out double l1, out double l2, out double l3);
			ValueTuple<double, double> h1 = (yutucuDugumleri.Contains(d1) ? elemanHizi[ucgenNo] : dugumHizi[d1]);
			ValueTuple<double, double> h2 = (yutucuDugumleri.Contains(d2) ? elemanHizi[ucgenNo] : dugumHizi[d2]);
			ValueTuple<double, double> h3 = (yutucuDugumleri.Contains(d3) ? elemanHizi[ucgenNo] : dugumHizi[d3]);
			return new ValueTuple<double, double>(l1 * h1.Item1 + l2 * h2.Item1 + l3 * h3.Item1, l1 * h1.Item2 + l2 * h2.Item2 + l3 * h3.Item2);
		}
	}

    /// <summary>P noktasının üçgene göre alan (barisentrik) koordinatları; dejenere üçgende hepsi −1.</summary>
    private static void Barisentrik(SizmaAgi ag, int ucgen, Nk p, out double l1, out double l2, out double l3)
    {
		var (i1, i2, i3) = ag.Ucgenler[ucgen];
		Nk a = ag.Dugumler[i1];
		Nk b = ag.Dugumler[i2];
		Nk c = ag.Dugumler[i3];
		// payda is twice the signed area. Example: with (0,0), (1,0), (0,1) and p (0.25,0.25),
		// payda is 1, l2 = l3 = 0.25 and l1 = 0.5.
		double payda = (b.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (b.Y - a.Y);
		if (Math.Abs(payda) < 1E-18)
		{
			// All −1 makes every inside test fail for a degenerate triangle.
			l1 = (l2 = (l3 = -1.0));
			return;
		}
		l2 = ((p.X - a.X) * (c.Y - a.Y) - (c.X - a.X) * (p.Y - a.Y)) / payda;
		l3 = ((b.X - a.X) * (p.Y - a.Y) - (p.X - a.X) * (b.Y - a.Y)) / payda;
		l1 = 1.0 - l2 - l3;
	}

    /// <summary>
    /// Eleman komşulukları üzerinden hedef noktayı içeren üçgene yürür.
    /// Dirichlet kenarına çarpılırsa kesişim noktası verilir ve −1 döner;
    /// komşusu olmayan sınır kenarına çarpılırsa nokta kenar üzerine
    /// (eleman içine hafifçe) çekilir ve o kenar bildirilir.
    /// </summary>
    private static int Yurut(SizmaAgi ag, Dictionary<(int, int), List<int>> komsu, Dictionary<int, List<int>> dugumUcgenleri,
		HashSet<int> dirichlet, int ucgen, Nk onceki, Nk hedef, out Nk nokta, out bool dirichletteBitti, out bool sinirdaKaydi, out (int, int) sinirKenar
	)
    {
		nokta = hedef;
		dirichletteBitti = false;
		sinirdaKaydi = false;
		sinirKenar = (-1, -1);
		// sonKose stops the walk from hopping back through the same corner again and again.
		int sonKose = -1;
		for (int n = 0; n < 400 && ucgen >= 0; n++)
		{
			Barisentrik(ag, ucgen, hedef, out double l1, out double l2, out double l3);
			// The small negative tolerance accepts points on edges and vertices.
			if (l1 >= -1E-09 && l2 >= -1E-09 && l3 >= -1E-09)
			{
				return ucgen;
			}
			var (i1, i2, i3) = ag.Ucgenler[ucgen];
			// The weight for a vertex is paired with the edge opposite it. Sorting puts the edge
			// the target lies furthest beyond first.
			var kenarlar = new[] { (l1, i2, i3), (l2, i3, i1), (l3, i1, i2) }.OrderBy(k => k.Item1).ToArray();
			int kenarA = -1;
			int kenarB = -1;
			int gecis = -1;
			// The first outward edge is the fallback. A later outward edge wins if it has a
			// neighbour and is not fully Dirichlet, or if it is fully Dirichlet. The loop stops at
			// the first edge the target is not beyond.
			foreach (var (kesir, u1, u2) in kenarlar)
			{
				if (kesir >= -1E-09)
				{
					break;
				}
				var anahtar = u1 < u2 ? (u1, u2) : (u2, u1);
				int karsi = -1;
				if (komsu.TryGetValue(anahtar, out var ucgenler))
				{
					foreach (int u in ucgenler)
					{
						if (u != ucgen)
						{
							karsi = u;
							break;
						}
					}
				}
				if (kenarA < 0)
				{
					kenarA = u1;
					kenarB = u2;
					gecis = karsi;
				}
				if (karsi >= 0 && (!dirichlet.Contains(u1) || !dirichlet.Contains(u2)))
				{
					kenarA = u1;
					kenarB = u2;
					gecis = karsi;
					break;
				}
				if (dirichlet.Contains(u1) && dirichlet.Contains(u2))
				{
					kenarA = u1;
					kenarB = u2;
					gecis = karsi;
					break;
				}
			}
			if (dirichlet.Contains(kenarA) && dirichlet.Contains(kenarB))
			{
				// The returned point is where the step crosses the Dirichlet edge, or the target's
				// projection onto it if there is no crossing.
				nokta = KesisimYaDaIzdusum(onceki, hedef, ag.Dugumler[kenarA], ag.Dugumler[kenarB]);
				dirichletteBitti = true;
				return -1;
			}
			if (gecis < 0)
			{
				Nk a = ag.Dugumler[kenarA];
				Nk b = ag.Dugumler[kenarB];
				Nk izdusum = DogruyaIzdusum(hedef, a, b);
				double dx = b.X - a.X;
				double dy = b.Y - a.Y;
				double boy2 = dx * dx + dy * dy;
				double t = boy2 < 1E-18 ? 0.5 : ((hedef.X - a.X) * dx + (hedef.Y - a.Y) * dy) / boy2;
				// t is the unclamped position of the target along the edge. Within 0.1% of an end,
				// the point is treated as being at that corner node.
				int kose = t <= 0.001 ? kenarA : (t >= 0.999 ? kenarB : -1);
				if (kose >= 0 && kose != sonKose && dugumUcgenleri.TryGetValue(kose, out var koseUcgenleri))
				{
					// Köşeye düşen nokta, köşe çevresindeki uygun üçgene aktarılır.
					sonKose = kose;
					Nk kp = ag.Dugumler[kose];
					double ex = hedef.X - kp.X;
					double ey = hedef.Y - kp.Y;
					double uzaklik = Math.Sqrt(ex * ex + ey * ey);
					if (uzaklik > 1E-12)
					{
						// A probe 1e-6 from the corner toward the target picks which triangle
						// around the corner the walk continues in, restarting from the corner.
						Nk deneme = new Nk(kp.X + 1E-06 * ex / uzaklik, kp.Y + 1E-06 * ey / uzaklik);
						int bulunan = -1;
						foreach (int u in koseUcgenleri)
						{
							Barisentrik(ag, u, deneme, out double m1, out double m2, out double m3);
							if (m1 >= -1E-07 && m2 >= -1E-07 && m3 >= -1E-07)
							{
								bulunan = u;
								break;
							}
						}
						if (bulunan >= 0 && bulunan != ucgen)
						{
							ucgen = bulunan;
							onceki = kp;
							continue;
						}
					}
				}
				Nk pa = ag.Dugumler[i1];
				Nk pb = ag.Dugumler[i2];
				Nk pc = ag.Dugumler[i3];
				double mx = (pa.X + pb.X + pc.X) / 3.0;
				double my = (pa.Y + pb.Y + pc.Y) / 3.0;
				// The projected point is pulled 0.01% toward the centroid so it lies just inside
				// the current triangle.
				nokta = new Nk(izdusum.X + (mx - izdusum.X) * 0.0001, izdusum.Y + (my - izdusum.Y) * 0.0001);
				sinirdaKaydi = true;
				sinirKenar = (kenarA, kenarB);
				return ucgen;
			}
			ucgen = gecis;
		}
		// Reaching the hop limit returns −1 with no flags set.
		return -1;
	}

    /// <summary>C noktasının n1–n2 doğru parçası üzerindeki en yakın noktası.</summary>
    private static Nk DogruyaIzdusum(Nk c, Nk n1, Nk n2)
    {
		double dx = n2.X - n1.X;
		double dy = n2.Y - n1.Y;
		double boy2 = dx * dx + dy * dy;
		// t is clamped so the result stays on the segment; a zero-length segment returns n1.
		double t = ((boy2 < 1E-18) ? 0.0 : Math.Clamp(((c.X - n1.X) * dx + (c.Y - n1.Y) * dy) / boy2, 0.0, 1.0));
		return new Nk(n1.X + dx * t, n1.Y + dy * t);
	}

    /// <summary>
    /// İki doğru parçasının kesişimi; t, 'a-b' üzerindeki konumdur. Paralelse veya kesişmiyorsa false.
    /// </summary>
    private static bool DogruKesisimi(Nk a, Nk b, Nk c, Nk d, out double t, out Nk kesisim)
    {
		t = double.NaN;
		kesisim = b;
		double xA = b.X - a.X;
		double yA = b.Y - a.Y;
		double xB = d.X - c.X;
		double yB = d.Y - c.Y;
		// den is the cross product of the two directions; near zero means parallel. Example: for a
		// (0,0), b (2,0), c (1,−1) and d (1,1), den is −4, t = u = 0.5, and the hit is (1,0).
		double den = xA * -yB - yA * -xB;
		if (Math.Abs(den) < 1E-22)
		{
			return false;
		}
		double farkX = c.X - a.X;
		double farkY = c.Y - a.Y;
		t = (farkX * -yB - farkY * -xB) / den;
		double u = (xA * farkY - yA * farkX) / den;
		// Both parameters must fall within the segments, with 1e-9 slack at each end.
		if (t < -1E-09 || t > 1.000000001 || u < -1E-09 || u > 1.000000001)
		{
			return false;
		}
		kesisim = new Nk(a.X + xA * t, a.Y + yA * t);
		return true;
	}

    /// <summary>
    /// İki doğru parçasını kesiştirir; kesişim yoksa 'b' noktasının c–d parçası üzerine izdüşümüne düşer.
    /// </summary>
    private static Nk KesisimYaDaIzdusum(Nk a, Nk b, Nk c, Nk d)
    {
		double xA = b.X - a.X;
		double yA = b.Y - a.Y;
		double xB = d.X - c.X;
		double yB = d.Y - c.Y;
		double den = xA * -yB - yA * -xB;
		if (Math.Abs(den) > 1E-22)
		{
			double farkX = c.X - a.X;
			double farkY = c.Y - a.Y;
			double t = (farkX * -yB - farkY * -xB) / den;
			double u = (xA * farkY - yA * farkX) / den;
			if (t >= -1E-09 && t <= 1.000000001 && u >= -1E-09 && u <= 1.000000001)
			{
				return new Nk(a.X + xA * t, a.Y + yA * t);
			}
		}
		// With no crossing, b's projection onto c–d is clamped to the segment; a zero-length c–d
		// returns c.
		double boy2 = xB * xB + yB * yB;
		double s = ((boy2 < 1E-18) ? 0.0 : Math.Clamp(((b.X - c.X) * xB + (b.Y - c.Y) * yB) / boy2, 0.0, 1.0));
		return new Nk(c.X + xB * s, c.Y + yB * s);
	}

    /// <summary>Noktayı içeren üçgeni bulur; yoksa küçük toleransla en yakın üçgeni, o da yoksa −1 döner.</summary>
    private static int UcgenBul(SizmaAgi b, Nk c)
    {
		// This is a linear scan that skips degenerate triangles. Each score is the smallest
		// barycentric weight, and the first triangle with a score of zero or more is returned at
		// once.
		int result = -1;
		double enIyi = double.NegativeInfinity;
		for (int i = 0; i < b.Ucgenler.Count; i++)
		{
			var (i1, i2, i3) = b.Ucgenler[i];
			Nk p1 = b.Dugumler[i1];
			Nk p2 = b.Dugumler[i2];
			Nk p3 = b.Dugumler[i3];
			double payda = (p2.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (p2.Y - p1.Y);
			if (Math.Abs(payda) < 1E-18)
			{
				continue;
			}
			double l2 = ((c.X - p1.X) * (p3.Y - p1.Y) - (p3.X - p1.X) * (c.Y - p1.Y)) / payda;
			double l3 = ((p2.X - p1.X) * (c.Y - p1.Y) - (c.X - p1.X) * (p2.Y - p1.Y)) / payda;
			double enKucuk = Math.Min(1.0 - l2 - l3, Math.Min(l2, l3));
			if (enKucuk > enIyi)
			{
				enIyi = enKucuk;
				result = i;
			}
			if (enKucuk >= 0.0)
			{
				return i;
			}
		}
		// Otherwise the best-scoring triangle is used only if the point is within 1e-6 in weight
		// of it.
		if (!(enIyi > -1E-06))
		{
			return -1;
		}
		return result;
	}
}
