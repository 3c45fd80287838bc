using System.Drawing;
using System.Windows.Forms;
using QuadeLin.Ortak;

namespace BrireVio;

/// <summary>
/// Modül sekmelerinin menü şeridindeki öğelerini ana formun şeridine taşır.
/// <list type="number">
///   <item><description>Rapor / Çizim türündeki öğeler, sekme adını taşıyan bir alt menüde toplanıp ana
///   şeritteki "Rapor / Çizim" menüsüne eklenir; diğer öğeler modülün adını taşıyan menüde kalır.</description></item>
///   <item><description>Modül sekmesi seçildiğinde menü görünür olur, başkasına geçince gizlenir.</description></item>
/// </list>
/// </summary>
internal sealed class ModulMenuBaglayici(
    MenuStrip ana,
    ToolStripMenuItem raporCizim,
    ToolStripMenuItem yardim,
    Action<TabPage>? yeniProje = null)
{
    private readonly List<Kayit> _kayitlar = [];

    private readonly MenuStrip _ana = ana;
    private readonly ToolStripMenuItem _raporCizim = raporCizim;
    private readonly ToolStripMenuItem _yardim = yardim;

    // modüle özel "Yeni Proje"
    private readonly Action<TabPage>? _yeniProje = yeniProje;

    /// <summary>Menü metninin normalize edilmiş karşılığı (MenuSiniflandirici).</summary>
    private static string Norm(string metin) => MenuSiniflandirici.Norm(metin);

    /// <summary>Menü metninin türünü bulur; gerekirse görünen metni önce kanonik anahtara çevirir.</summary>
    private static MenuSiniflandirici.Tur TurBul(string metin)
    {
        MenuSiniflandirici.Tur mevcut = MenuSiniflandirici.UstTur(metin);
        if (mevcut != MenuSiniflandirici.Tur.Diger)
        {
            return mevcut;
        }

        // Eşleşmiyorsa: görünen metin ters sözlükten kanonik anahtara çözülüp yeniden sınıflandırılır.
        string geri;
        try
        {
            // item.Text may be null, so the lookup gets an empty string instead.
            geri = OrtakDil.Geri(metin ?? string.Empty);
        }
        catch
        {
            return mevcut;
        }
        // If the reverse lookup gives back the same text, or throws, the item stays Diger.
        return !string.Equals(geri, metin, StringComparison.Ordinal) ? MenuSiniflandirici.UstTur(geri) : mevcut;
    }

    #region Kayıt

    private sealed class Kayit
    {
        public required TabPage Sekme { get; init; }
        public required ToolStripMenuItem ModulMenusu { get; init; }
        public ToolStripMenuItem? RaporAlt { get; init; }

        public required List<MenuStrip> Seritler { get; init; }
    }

    #endregion

    private static IEnumerable<MenuStrip> SeritleriBul(Control kok)
    {
        if (kok is MenuStrip need)
            yield return need;
        foreach (Control c in kok.Controls)
            foreach (MenuStrip need2 in SeritleriBul(c))
                yield return need2;
    }

    /// <summary>
    /// Modülün menü şeritlerini ana şeride taşır. Rapor / Çizim öğeleri ana şeritteki "Rapor / Çizim"
    /// menüsüne, diğerleri modülün adını taşıyan menüye eklenir; modülün kendi şeritleri gizlenir.
    /// </summary>
    public void Bagla(TabPage sekme, Control modul)
    {
        // Rebinding the same tab with another module first drops its old menu and record, so no
        // tab ever has two records.
        List<MenuStrip> list = SeritleriBul(modul).ToList();
        // The same module's commands already live in its existing menu, so that menu is kept.
        if (_kayitlar.Any(x => x.Sekme == sekme && x.Seritler.SequenceEqual(list)))
            return;
        Kaldir(sekme); // (yeniden bağlamada eskisi temizlensin)
        // A module with no menu strip gets no menu and no record.
        if (list.Count == 0)
            return;

        // The menu starts hidden and disabled. The Guncelle call at the end of Bagla decides
        // whether it shows.
        ToolStripMenuItem modulMenu = new ToolStripMenuItem(sekme.Text)
        {
            Visible = false,
            Enabled = false,
            Name = "mnuModul_" + sekme.Name
        };
        ToolStripMenuItem rapor = new ToolStripMenuItem(sekme.Text);
        if (_yeniProje is not null)
        {
            // modüle özel Yeni Proje (ilk sıra)
            ToolStripMenuItem yp = new ToolStripMenuItem(OrtakDil.Metin("Yeni Proje (yalnız bu modül)"))
            {
                Name = "mnuYeniModulProje_" + sekme.Name
            };
            // The handler captures this sekme, so each module's item opens a project only for its
            // own tab.
            yp.Click += (_, _) => _yeniProje(sekme);
            modulMenu.DropDownItems.Add(yp);
            modulMenu.DropDownItems.Add(new ToolStripSeparator());
        }
        foreach (MenuStrip ms in list)
        {
            // öğeler taşınırken koleksiyon değiştiği için kopya üzerinde dönülür
            foreach (ToolStripMenuItem item in ms.Items.OfType<ToolStripMenuItem>().ToList())
            {
                MenuSiniflandirici.Tur tur = TurBul(item.Text);
                BeyaziDuzelt(item); // beyaz yazı ana şeritte okunmaz

                if (tur == MenuSiniflandirici.Tur.Yardim)
                    continue; // Yardım ortak menüde zaten var; tekrarlanmasın

                if (tur == MenuSiniflandirici.Tur.Dosya)
                {
                    DosyayiTemizle(item); // kayıt komutları ana şeritte zaten var
                    // A Dosya menu left with no commands after cleanup is not moved. It stays in
                    // the module's hidden strip.
                    if (item.DropDownItems.OfType<ToolStripMenuItem>().Any()) // boş Dosya menüsü eklenmesin
                        modulMenu.DropDownItems.Add(item);
                }
                else if (tur == MenuSiniflandirici.Tur.RaporCizimBirlesik)
                {
                    // birleşik Rapor / Çizim başlığının alt öğeleri doğrudan rapor altmenüsüne girer
                    foreach (ToolStripItem alt in item.DropDownItems.Cast<ToolStripItem>().ToList())
                        rapor.DropDownItems.Add(alt);
                }
                else if (tur is MenuSiniflandirici.Tur.Rapor
                        or MenuSiniflandirici.Tur.Cizim
                        or MenuSiniflandirici.Tur.Cikti)
                {
                    rapor.DropDownItems.Add(item);
                }
                else
                {
                    modulMenu.DropDownItems.Add(item); // diğer öğeler doğruca modül menüsüne
                }
            }

            // Strips are hidden rather than removed. Items not moved, such as Help, remain in
            // them.
            ms.Visible = false; // modülün kendi menüsü gövdede görünmesin
        }

        ToolStripMenuItem? raporAlt = null;
        RaporCizimiAyir(rapor);
        // The tab's report submenu is attached only when it has items. Otherwise RaporAlt stays
        // null.
        if (rapor.DropDownItems.Count > 0)
        {
            _raporCizim.DropDownItems.Add(rapor);
            raporAlt = rapor;
        }

        // The module menu goes just before the shared Help menu. If Help is not in the main strip,
        // it goes at the end.
        int yardimAyirt = _ana.Items.IndexOf(_yardim);
        _ana.Items.Insert(yardimAyirt < 0 ? _ana.Items.Count : yardimAyirt, modulMenu);

        _kayitlar.Add(new Kayit { Sekme = sekme, ModulMenusu = modulMenu, RaporAlt = raporAlt, Seritler = list });
        // açılır altmenüler dahil tüm öğelere aktif dil uygulanır
        OrtakDilUygulayici.Uygula(((ToolStripDropDownItem)modulMenu).DropDown);

        // If the tab is not inside a TabControl, this passes null and every module menu is hidden.
        Guncelle((sekme.Parent as TabControl)?.SelectedTab);
    }

    /// <summary>
    /// Yazı rengi beyaz olan öğelerin rengini sıfırlar — açılır altmenüler dahil tüm alt öğelerde.
    /// </summary>
    private static void BeyaziDuzelt(ToolStripItem oge)
    {
        // Only a colour that == reports equal to Color.White is reset. A white built from ARGB
        // values compares unequal and is left as it is.
        if (oge.ForeColor == Color.White)
            oge.ResetForeColor();

        if (oge is ToolStripMenuItem alt)
            foreach (ToolStripItem c in alt.DropDownItems.Cast<ToolStripItem>().ToList())
                BeyaziDuzelt(c);
    }

    /// <summary>Çizim komutu mu (MenuSiniflandirici).</summary>
    private static bool CizimKomutuMu(ToolStripItem oge) => MenuSiniflandirici.CizimKomutuMu(oge.Text);

    /// <summary>
    /// Rapor altmenüsündeki her grubu, hem çizim hem rapor komutu içeriyorsa "Rapor" ve "Çizim"
    /// altmenülerine ayırır. Grupta tek tür varsa ya da ikiden az öğe varsa dokunmaz.
    /// </summary>
    private static void RaporCizimiAyir(ToolStripMenuItem raporAlt)
    {
        foreach (ToolStripMenuItem grup in raporAlt.DropDownItems.OfType<ToolStripMenuItem>().ToList())
        {
            List<ToolStripItem> oge = grup.DropDownItems.Cast<ToolStripItem>().Where(x => x is not ToolStripSeparator).ToList();
            // With fewer than two real items a group can't hold both kinds. Separators are not
            // counted.
            if (oge.Count < 2)
                continue;
            List<ToolStripItem> cizim = oge.Where(CizimKomutuMu).ToList();
            // Everything that is not a drawing command counts as a report command. Except matches
            // by reference here.
            List<ToolStripItem> rapor = oge.Except(cizim).ToList();
            if (cizim.Count == 0 || rapor.Count == 0)
                continue;

            ToolStripMenuItem raporKat = new ToolStripMenuItem(OrtakDil.Metin("Rapor"));
            ToolStripMenuItem cizimKat = new ToolStripMenuItem(OrtakDil.Metin("Çizim"));
            foreach (ToolStripItem x in rapor) raporKat.DropDownItems.Add(x);
            foreach (ToolStripItem x in cizim) cizimKat.DropDownItems.Add(x);

            int idx = raporAlt.DropDownItems.IndexOf(grup);
            raporAlt.DropDownItems.Remove(grup);
            // Both inserts use the same index, so the later one lands in front. If idx is 2, Çizim
            // goes to 2 and Rapor then takes 2, pushing Çizim to 3.
            raporAlt.DropDownItems.Insert(idx, cizimKat);
            raporAlt.DropDownItems.Insert(idx, raporKat);
            // By now every item of grup has been moved into raporKat or cizimKat, so disposing it
            // leaves the moved commands intact.
            grup.Dispose();
        }
    }

    /// <summary>
    /// Modülün "Dosya" menüsündeki kayıt komutlarını, baştaki ve ardışık ayırıcıları ve sondaki ayırıcıyı temizler.
    /// </summary>
    private static void DosyayiTemizle(ToolStripMenuItem dosya)
    {
        foreach (ToolStripMenuItem item in dosya.DropDownItems.OfType<ToolStripMenuItem>().ToList())
            if (MenuSiniflandirici.KayitKomutuMu(item.Text))
                dosya.DropDownItems.Remove(item);
        bool once = true;
        // A separator is dropped when it comes first or right after another separator, because
        // once is true then. Any other item resets the flag. For example, [sep, A, sep, sep, B,
        // sep] becomes [A, sep, B, sep] here, and the check below removes the trailing sep.
        foreach (ToolStripItem item in dosya.DropDownItems.Cast<ToolStripItem>().ToList())
        {
            if (item is ToolStripSeparator)
            {
                if (once)
                    dosya.DropDownItems.Remove(item);
                once = true;
            }
            else
            {
                once = false;
            }
        }

        if (dosya.DropDownItems.Count > 0 && dosya.DropDownItems[^1] is ToolStripSeparator sonCizgi)
            dosya.DropDownItems.Remove(sonCizgi);
    }

    #region Görünürlük

    public void Guncelle(TabPage? secili)
    {
        foreach (Kayit kayit in _kayitlar)
        {
            // Tabs are compared by reference. A null selection hides every module menu.
            bool goster = kayit.Sekme == secili;
            kayit.ModulMenusu.Visible = goster;
            kayit.ModulMenusu.Enabled = goster;
        }
    }

    /// <summary>
    /// Modül menüsündeki "Ayarlar" öğesini döndürür; yoksa <c>null</c>.
    /// </summary>
    public ToolStripMenuItem? AyarMenusu(TabPage sekme)
    {
        Kayit? kayit = _kayitlar.FirstOrDefault(x => x.Sekme == sekme);
        // Only the top-level items of the module menu are searched.
        return kayit?.ModulMenusu.DropDownItems.OfType<ToolStripMenuItem>()
            .FirstOrDefault(o => MenuSiniflandirici.AyarMi(o.Text));
    }

    #endregion

    #region Kaldırma

    /// <summary>Sekmeye bağlı modül menüsünü ve rapor altmenüsünü ana şeritten kaldırır.</summary>
    public void Kaldir(TabPage sekme)
    {
        // Items are removed from _kayitlar inside the loop, so it runs over a copy.
        foreach (Kayit kayit in _kayitlar.Where(x => x.Sekme == sekme).ToList())
        {
            _ana.Items.Remove(kayit.ModulMenusu);
            if (kayit.RaporAlt is not null)
                _raporCizim.DropDownItems.Remove(kayit.RaporAlt);
            kayit.ModulMenusu.Dispose();
            kayit.RaporAlt?.Dispose();
            _kayitlar.Remove(kayit);
        }
    }

    /// <summary>Bağlı tüm modül menülerini kaldırır.</summary>
    public void HepsiniKaldir()
    {
        // Kaldir removes from _kayitlar, so the loop runs over a copy.
        foreach (Kayit kayit in _kayitlar.ToList())
            Kaldir(kayit.Sekme);
    }

    #endregion
}
