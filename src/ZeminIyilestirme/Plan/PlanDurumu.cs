/*
 * Holds the editing session around one ProjeModeli: the current project, the imported drawing's
 * lines in metres, line and column selections, snapping settings and an undo/redo history made of
 * whole project copies. Most editing methods call AnlikGoruntuAl before they change anything, then
 * rebuild rules with TumKurallariUret and refresh KullanilabilirAlan from the area's offset
 * result. Undo and redo swap Proje with a stored copy, clear the column selection, refresh the
 * usable area and raise ProjeNesnesiDegisti. Snapping and hit tests read Proje.Alan.Koseler,
 * Proje.Kolonlar and CizimDogrulari. The selection sets hold column numbers and line indices, so
 * they depend on those numbers and lists staying stable.
 */
using QuadeLin.Cizim;
using QuadeLin.Ortak;
using ZeminIyilestirme.Domain;
using Nk = KazikTemelleri.Plan.Nk;
using Dogru = KazikTemelleri.Plan.Dogru;
using Geometri = KazikTemelleri.Plan.Geometri;
using SerbestCizim = KazikTemelleri.Plan.SerbestCizim;
using CizimKapatmaSonucu = KazikTemelleri.Plan.CizimKapatmaSonucu;
using KesitSahnesi = KazikTemelleri.Plan.KesitSahnesi;
using KazikTasimaDenetimi = KazikTemelleri.Plan.KazikTasimaDenetimi;

namespace ZeminIyilestirme.Plan;

public sealed class PlanDurumu
{
    /// <summary>
    /// Upper bound on stored undo copies; once it is exceeded, the oldest copy is dropped.
    /// </summary>
    private const int GeriMax = 100;

    public ProjeModeli Proje { get; private set; } = new();

    /// <summary>
    /// Raised only where the Proje reference itself is replaced (GeriAl, Yinele, ProjeyiDegistir),
    /// not on in-place edits of the project.
    /// </summary>
    public event Action? ProjeNesnesiDegisti;

    /// <summary>
    /// Drawing lines already converted to metres; SeciliDogrular and CizgiIsabet work with indices
    /// into this list.
    /// </summary>
    public List<Dogru> CizimDogrulari { get; private set; } = [];

    /// <summary>
    /// Raw drawing as it was read, kept so that a unit change can reconvert from the original
    /// values instead of rescaling lines that were already converted.
    /// </summary>
    public CizimOkumaSonucu? HamCizim { get; private set; }

    public HashSet<int> SeciliDogrular { get; } = [];

    /// <summary>
    /// Holds column numbers (Kolon.No), not list positions.
    /// </summary>
    public HashSet<int> SeciliKolonlar { get; } = [];

    public bool IzgarayaYakala { get; set; } = true;

    public double YakalamaAdimiM { get; set; } = 0.05;

    public bool CizgiUcunaYakala { get; set; } = true;

    /// <summary>
    /// Gap in metres passed to Geometri.ZincirKur when selected lines are chained into an area
    /// outline.
    /// </summary>
    public double ZincirToleransiM { get; set; } = 0.05;

    public List<string> SonNotlar { get; } = [];

    /// <summary>
    /// Corners of the usable area from the latest offset, or an empty list when that offset was not
    /// valid.
    /// </summary>
    public List<Nk> KullanilabilirAlan { get; private set; } = [];

    public SerbestCizim Cizim { get; } = new();

    public bool OrtoKilidi { get; set; } = true;

    /// <summary>
    /// Undo stack of full project copies; the last element is the most recent saved state.
    /// </summary>
    private readonly List<ProjeModeli> _geri = [];
    private readonly List<ProjeModeli> _yinele = [];

    public bool GeriAlinabilir => _geri.Count > 0;

    public bool YinelenebilirMi => _yinele.Count > 0;

    /// <summary>
    /// Pushes a copy of the current project before a change; with GeriMax at 100, the 101st push
    /// removes the oldest copy. Every new snapshot empties the redo stack, because redo states no
    /// longer follow from the edited project.
    /// </summary>
    public void AnlikGoruntuAl()
    {
        _geri.Add(Proje.Kopyala());
        if (_geri.Count > GeriMax)
        {
            _geri.RemoveAt(0);
        }
        _yinele.Clear();
    }

    public bool GeriAl()
    {
        if (_geri.Count == 0)
        {
            return false;
        }
        // The current state goes onto the redo stack before Proje is replaced by the top undo
        // copy, so Yinele can return to it.
        _yinele.Add(Proje.Kopyala());
        Proje = _geri[^1];
        _geri.RemoveAt(_geri.Count - 1);
        // Selected column numbers may not exist in the restored project, so the column selection
        // is cleared.
        SecimiTemizle();
        KullanilabilirAlaniTazele();
        ProjeNesnesiDegisti?.Invoke();
        return true;
    }

    public bool Yinele()
    {
        if (_yinele.Count == 0)
        {
            return false;
        }
        _geri.Add(Proje.Kopyala());
        Proje = _yinele[^1];
        _yinele.RemoveAt(_yinele.Count - 1);
        SecimiTemizle();
        KullanilabilirAlaniTazele();
        ProjeNesnesiDegisti?.Invoke();
        return true;
    }

    public void GecmisiTemizle()
    {
        _geri.Clear();
        _yinele.Clear();
    }

    /// <summary>
    /// Replaces the whole project: both selections are reset and the history is cleared, because
    /// the stored copies belong to the previous project.
    /// </summary>
    public void ProjeyiDegistir(ProjeModeli yeni)
    {
        Proje = yeni;
        SecimiTemizle();
        SeciliDogrular.Clear();
        GecmisiTemizle();
        KullanilabilirAlaniTazele();
        ProjeNesnesiDegisti?.Invoke();
    }

    public void SecimiTemizle()
    {
        SeciliKolonlar.Clear();
    }

    public void KullanilabilirAlaniTazele()
    {
        // The usable area comes from the site area's own offset; an invalid result gives an empty
        // list rather than partial corners.
        OfsetSonucu sonuc = Proje.Alan.KullanilabilirAlan();
        KullanilabilirAlan = sonuc.Gecerli ? sonuc.Koseler : [];
    }

    /// <summary>
    /// Converts the drawing to metres with the chosen unit and resets the line selection, because
    /// old indices do not match the new list. It then records the file name and unit in the project
    /// and replaces SonNotlar with the drawing's notes.
    /// </summary>
    public void CizimiBagla(CizimOkumaSonucu cizim, CizimBirimi birim)
    {
        AnlikGoruntuAl();
        HamCizim = cizim;
        CizimDogrulari = cizim.Metreye(birim);
        SeciliDogrular.Clear();
        Proje.CizimDosyasi = cizim.DosyaAdi;
        Proje.CizimBirimi = birim;
        SonNotlar.Clear();
        SonNotlar.AddRange(cizim.Notlar);
    }

    public void BirimiDegistir(CizimBirimi yeni)
    {
        if (HamCizim == null)
        {
            return;
        }
        CizimBirimi onceki = Proje.CizimBirimi;
        if (onceki == yeni)
        {
            return;
        }
        AnlikGoruntuAl();
        // Ratio of the new metre factor to the old one. For example, an old factor of 0.001 and a
        // new factor of 0.01 give carpim = 10, so every coordinate taken from the drawing grows
        // tenfold.
        double carpim = CizimBirimiUzantilari.MetreCarpani(yeni) / CizimBirimiUzantilari.MetreCarpani(onceki);
        // Lines are reconverted from the raw drawing rather than multiplied, so repeated unit
        // changes do not build up rounding error.
        CizimDogrulari = HamCizim.Metreye(yeni);
        Proje.CizimBirimi = yeni;

        // The area and the columns are rescaled only when the area came from the drawing; geometry
        // entered another way keeps its metre values.
        if (!Proje.Alan.CizimdenGeldi)
        {
            return;
        }
        Proje.Alan.Olcekle(carpim);
        foreach (Kolon kolon in Proje.Kolonlar)
        {
            kolon.X *= carpim;
            kolon.Y *= carpim;
        }
        // Column positions and the area changed, so rules and the usable area are rebuilt.
        Proje.TumKurallariUret();
        KullanilabilirAlaniTazele();
    }

    public void CizimiKaldir()
    {
        AnlikGoruntuAl();
        HamCizim = null;
        CizimDogrulari.Clear();
        SeciliDogrular.Clear();
        Proje.CizimDosyasi = string.Empty;
    }

    public Geometri.ZincirSonucu AlaniSecimdenKur()
    {
        // Out-of-range indices are filtered out before CizimDogrulari is indexed; the remaining
        // lines go to the chainer in the set's enumeration order.
        List<Dogru> secili = SeciliDogrular.Where(Gecerli).Select(i => CizimDogrulari[i]).ToList();
        Geometri.ZincirSonucu sonuc = Geometri.ZincirKur(secili, ZincirToleransiM);
        // When the chain fails, nothing is changed and no snapshot is taken.
        if (!sonuc.Gecerli)
        {
            return sonuc;
        }
        AnlikGoruntuAl();
        // Kenarlar is read before Koseler and Kaynak are assigned and written back afterwards, so
        // the area keeps the edge list it had before.
        List<TemelKenari>? kenarlar = Proje.Alan.Kenarlar;
        Proje.Alan.Koseler = sonuc.Noktalar;
        Proje.Alan.Kaynak = AlanKaynagi.Cizimden;
        Proje.Alan.Kenarlar = kenarlar;
        Proje.Alan.Duzelt(1e-6);
        Proje.TumKurallariUret();
        KullanilabilirAlaniTazele();
        return sonuc;
    }

    /// <summary>
    /// Fewer than three corners return false with no snapshot. Otherwise the result is
    /// Proje.Alan.Var after Duzelt, so the call can return false after history was already
    /// recorded.
    /// </summary>
    public bool AlaniKoselerdenKur(IReadOnlyList<Nk> koseler, AlanKaynagi kaynak = AlanKaynagi.ElleKoordinat)
    {
        if (koseler.Count < 3)
        {
            return false;
        }
        AnlikGoruntuAl();
        Proje.Alan.Koseler = [.. koseler];
        Proje.Alan.Kaynak = kaynak;
        Proje.Alan.Duzelt(1e-6);
        Proje.TumKurallariUret();
        KullanilabilirAlaniTazele();
        return Proje.Alan.Var;
    }

    /// <summary>
    /// When ortho is requested, the lock is on and a previous point exists, the point is first
    /// locked relative to the last drawn point (with 45 as the angle argument) and then snapped. In
    /// that case a grid snap is dropped so rounding does not pull the point off the ortho
    /// direction, but corner and line-end snaps still replace it.
    /// </summary>
    public Nk CizimNoktasiHazirla(Nk ham, double toleransM, bool ortoIstendi)
    {
        Nk nokta = ham;
        Nk? son = Cizim.Son;
        if (ortoIstendi && OrtoKilidi && son.HasValue)
        {
            nokta = Geometri.OrtoyaKilitle(son.Value, nokta, 45d);
        }
        (Nk yakalanan, YakalamaTuru tur) = Yakala(nokta, toleransM);
        if (ortoIstendi && OrtoKilidi && son.HasValue && tur == YakalamaTuru.Izgara)
        {
            return nokta;
        }
        return yakalanan;
    }

    public CizimKapatmaSonucu AlaniSerbestCizimdenKur()
    {
        // Closing the freehand drawing validates it; an invalid result returns with no change to
        // the project.
        CizimKapatmaSonucu sonuc = Cizim.Kapat();
        if (!sonuc.Gecerli)
        {
            return sonuc;
        }
        AnlikGoruntuAl();
        Proje.Alan.Koseler = sonuc.Koseler;
        Proje.Alan.Kaynak = AlanKaynagi.ElleCizim;
        Proje.Alan.Duzelt(1e-6);
        Proje.TumKurallariUret();
        KullanilabilirAlaniTazele();
        return sonuc;
    }

    /// <summary>
    /// Replaces the whole area object with the template instead of copying its corners into the
    /// existing area.
    /// </summary>
    public void AlaniSablondanKur(TemelAlani sablon)
    {
        AnlikGoruntuAl();
        Proje.Alan = sablon;
        Proje.Alan.Duzelt(1e-6);
        Proje.TumKurallariUret();
        KullanilabilirAlaniTazele();
    }

    /// <summary>
    /// Rebuilds rules and the usable area without taking a snapshot.
    /// </summary>
    public void CekmeDegisti()
    {
        Proje.TumKurallariUret();
        KullanilabilirAlaniTazele();
    }

    /// <summary>
    /// Snaps in priority order: the nearest area corner within toleransM, then the nearest drawing
    /// line end, then the grid, otherwise the raw point. Distances must be strictly below the
    /// tolerance. Grid snapping rounds each coordinate to the step: with 0.05 m, x = 1.237 gives
    /// round(24.74) = 25, so 1.25.
    /// </summary>
    public (Nk Nokta, YakalamaTuru Tur) Yakala(Nk ham, double toleransM)
    {
        if (CizgiUcunaYakala)
        {
            Nk? aday = null;
            double en = toleransM;
            foreach (Nk kose in Proje.Alan.Koseler)
            {
                double d = ham.Uzaklik(kose);
                if (d < en)
                {
                    en = d;
                    aday = kose;
                }
            }
            if (aday.HasValue)
            {
                return (aday.Value, YakalamaTuru.AlanKosesi);
            }
            // Line ends are searched only when no corner was found, so en still holds the original
            // tolerance here.
            foreach (Dogru dogru in CizimDogrulari)
            {
                foreach (Nk uc in new[] { dogru.A, dogru.B })
                {
                    double d = ham.Uzaklik(uc);
                    if (d < en)
                    {
                        en = d;
                        aday = uc;
                    }
                }
            }
            if (aday.HasValue)
            {
                return (aday.Value, YakalamaTuru.CizgiUcu);
            }
        }
        // A step at or below 1e-9 turns grid snapping off, which avoids dividing by zero.
        if (IzgarayaYakala && YakalamaAdimiM > 1e-9)
        {
            double a = YakalamaAdimiM;
            return (new Nk(Math.Round(ham.X / a) * a, Math.Round(ham.Y / a) * a), YakalamaTuru.Izgara);
        }
        return (ham, YakalamaTuru.Yok);
    }

    /// <summary>
    /// Returns the number of the nearest column whose hit radius contains the point, or 0 if there
    /// is none. The radius is the larger of toleransM and half the diameter, so a 0.6 m column is
    /// hit within 0.3 m even with a 0.1 m tolerance.
    /// </summary>
    public int KolonIsabet(Nk n, double toleransM)
    {
        int en = 0;
        double enYakin = double.MaxValue;
        foreach (Kolon k in Proje.Kolonlar)
        {
            double d = n.Uzaklik(k.Nokta);
            double yaricap = Math.Max(toleransM, k.CapM / 2d);
            if (d <= yaricap && d < enYakin)
            {
                enYakin = d;
                en = k.No;
            }
        }
        return en;
    }

    /// <summary>
    /// Returns the index of the nearest drawing line strictly within the tolerance, or -1 if none
    /// qualifies.
    /// </summary>
    public int CizgiIsabet(Nk n, double toleransM)
    {
        int en = -1;
        double enYakin = toleransM;
        for (int i = 0; i < CizimDogrulari.Count; i++)
        {
            double d = Geometri.NoktaDogruUzakligi(n, CizimDogrulari[i]);
            if (d < enYakin)
            {
                enYakin = d;
                en = i;
            }
        }
        return en;
    }

    /// <summary>
    /// Returns i for the nearest edge from corner i to corner i+1, where the last edge wraps back
    /// to corner 0. Returns -1 when there is no closed area or no edge within the tolerance.
    /// </summary>
    public int KenarIsabet(Nk n, double toleransM)
    {
        List<Nk> koseler = Proje.Alan.Koseler;
        if (koseler.Count < 3)
        {
            return -1;
        }
        int en = -1;
        double enYakin = toleransM;
        for (int i = 0; i < koseler.Count; i++)
        {
            Nk a = koseler[i], b = koseler[(i + 1) % koseler.Count];
            double d = Geometri.NoktaDogruUzakligi(n, a, b);
            if (d < enYakin)
            {
                enYakin = d;
                en = i;
            }
        }
        return en;
    }

    /// <summary>
    /// The box is inclusive on all sides and works in whichever order the two corners are given;
    /// without ekle the previous selection is replaced.
    /// </summary>
    public void KutuylaSec(Nk k1, Nk k2, bool ekle)
    {
        if (!ekle)
        {
            SeciliKolonlar.Clear();
        }
        double minX = Math.Min(k1.X, k2.X), maxX = Math.Max(k1.X, k2.X);
        double minY = Math.Min(k1.Y, k2.Y), maxY = Math.Max(k1.Y, k2.Y);
        foreach (Kolon k in Proje.Kolonlar)
        {
            if (k.X >= minX && k.X <= maxX && k.Y >= minY && k.Y <= maxY)
            {
                SeciliKolonlar.Add(k.No);
            }
        }
    }

    /// <summary>
    /// Selects every column whose KuralNo matches; without ekle the earlier selection is dropped
    /// first.
    /// </summary>
    public void KuraliSec(int kuralNo, bool ekle)
    {
        if (!ekle)
        {
            SeciliKolonlar.Clear();
        }
        foreach (Kolon k in Proje.Kolonlar.Where(c => c.KuralNo == kuralNo))
        {
            SeciliKolonlar.Add(k.No);
        }
    }

    /// <summary>
    /// Index check used before CizimDogrulari is read.
    /// </summary>
    private bool Gecerli(int i) => i >= 0 && i < CizimDogrulari.Count;

    /// <summary>
    /// This overload tests whether a column's number is in SeciliKolonlar.
    /// </summary>
    private bool Gecerli(Kolon k) => SeciliKolonlar.Contains(k.No);

    /// <summary>
    /// Minimum clear spacing taken from the first rule only and clamped at zero; it is 0 when there
    /// are no rules.
    /// </summary>
    public double EnAzNetAciklikM => Proje.Kurallar.Count <= 0 ? 0d : Math.Max(0d, Proje.Kurallar[0].EnAzNetAciklikM);

    /// <summary>
    /// Checks every selected column's target position against every unselected column before moving
    /// any, so the move is all or nothing. The required centre distance is the two radii plus the
    /// spacing: diameters 0.6 and 0.8 with 0.5 spacing need 1.2 m, and at dz = 1.0 the clear gap
    /// fark is 0.3, which counts as too small rather than as an overlap. Selected columns are not
    /// checked against each other, because they move together.
    /// </summary>
    public KazikTasimaDenetimi SecilenleriTasi(double dx, double dy)
    {
        if (SeciliKolonlar.Count == 0)
        {
            return new KazikTasimaDenetimi(true, string.Empty, 0);
        }
        List<Kolon> secili = Proje.Kolonlar.Where(Gecerli).ToList();
        List<Kolon> kalanlar = Proje.Kolonlar.Where(k => !SeciliKolonlar.Contains(k.No)).ToList();
        double sao = EnAzNetAciklikM;
        foreach (Kolon k in secili)
        {
            Nk hedef = new(k.X + dx, k.Y + dy);
            foreach (Kolon diger in kalanlar)
            {
                double erisim = (k.CapM + diger.CapM) / 2d + sao;
                double dz = diger.Nokta.Uzaklik(hedef);
                if (dz + 1e-9 < erisim)
                {
                    double fark = dz - (k.CapM + diger.CapM) / 2d;
                    string neden = fark < 0
                         ? $"Kolon {k.No} hileyleyerek kolon {diger.No} ile ٹارrtiَر (örtüşme {-fark:F3} m)."
                         : $"Kolon {k.No} kolon {diger.No} ile {fark:F3} m; minimum {sao:F3} m sao kurrtػr; المڑsem hesh fisedece.";
                    return new KazikTasimaDenetimi(false, neden, diger.No);
                }
            }
        }
        foreach (Kolon k in secili)
        {
            k.Tasi(dx, dy);
        }
        // Renumbering can change column numbers, so the selection is rebuilt from the moved Kolon
        // objects' new numbers.
        Proje.NumaralariTazele();
        SeciliKolonlar.Clear();
        foreach (Kolon k in secili)
        {
            SeciliKolonlar.Add(k.No);
        }
        return new KazikTasimaDenetimi(true, string.Empty, 0);
    }

    /// <summary>
    /// The spacing check is delegated to Yerlesim.TasimaUygunMu, and a failing result returns
    /// before any snapshot. The column is marked ElleTasindi and selected again under its number
    /// after renumbering.
    /// </summary>
    public KazikTasimaDenetimi KolonuKoordinataTasi(int no, Nk hedef)
    {
        Kolon? kolon = Proje.Kolonlar.FirstOrDefault(k => k.No == no);
        if (kolon == null)
        {
            return new KazikTasimaDenetimi(false, "Kolon bulunamadi.", 0);
        }
        KazikTasimaDenetimi denetim = Yerlesim.TasimaUygunMu(Proje.Kolonlar, no, hedef, EnAzNetAciklikM);
        if (!denetim.Uygun)
        {
            return denetim;
        }
        AnlikGoruntuAl();
        kolon.X = hedef.X;
        kolon.Y = hedef.Y;
        kolon.ElleTasindi = true;
        Proje.NumaralariTazele();
        SeciliKolonlar.Clear();
        SeciliKolonlar.Add(kolon.No);
        return denetim;
    }

    public int SecilenleriSil()
    {
        if (SeciliKolonlar.Count == 0)
        {
            return 0;
        }
        AnlikGoruntuAl();
        // Each selected column is passed to SilinceYasagaEkle while it is still in the list,
        // before RemoveAll deletes it.
        foreach (Kolon k in Proje.Kolonlar.Where(k => SeciliKolonlar.Contains(k.No)))
        {
            Proje.SilinceYasagaEkle(k);
        }
        int sayi = Proje.Kolonlar.RemoveAll(k => SeciliKolonlar.Contains(k.No));
        // The selection is cleared before renumbering, so old numbers cannot end up pointing at
        // other columns.
        SeciliKolonlar.Clear();
        Proje.NumaralariTazele();
        return sayi;
    }

    /// <summary>
    /// Takes a snapshot even when no column has that number; the return value says whether the
    /// project removed one.
    /// </summary>
    public bool KolonSil(int no)
    {
        AnlikGoruntuAl();
        bool silindi = Proje.KolonSil(no);
        SeciliKolonlar.Remove(no);
        return silindi;
    }

    /// <summary>
    /// Builds a new section scene from the current project on every call.
    /// </summary>
    public KesitSahnesi Kesit() => KesitKurucu.Kur(Proje);
}
