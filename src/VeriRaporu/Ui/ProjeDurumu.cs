using System;
using System.Collections.Generic;
using System.Linq;
using VeriRaporu.Kopru;
using VeriRaporu.Model;

namespace VeriRaporu.Ui;

/// <summary>
/// Uygulamanın bulunduğu veri raporu projesi: model, dosya durumu ve seçili sondaj.
/// </summary>
public sealed class ProjeDurumu
{
    /// <summary>
    /// Upper bound on undo snapshots; the oldest ones are dropped when it is exceeded.
    /// </summary>
    private const int EnFazlaAnlikGoruntu = 40;

    private readonly Stack<string> geriAlmaYigini = new();
    private readonly Stack<string> yinelemeYigini = new();

    private VeriRaporuProjesi proje = new VeriRaporuProjesi();

    private bool kirli;

    private string seciliSondajAdi = Localization.UiText.be();

    private readonly List<string> sonNotlar = new();

    /// <summary>
    /// Proje nesnesi yer degistirdiginde (acma, geri alma, ornek veri) baglilara yeniden baglanmalarini
    /// soyler.
    /// </summary>
    public event Action? ProjeNesnesiDegisti;

    /// <summary>Proje veya dosya durumu degistiginde tetiklenir.</summary>
    public event Action? ProjeDegisti;

    /// <summary>Acik proje; baslangicta bos bir projedir.</summary>
    public VeriRaporuProjesi Proje
    {
        get => proje;
        private set => proje = value;
    }

    /// <summary>Proje son yuklemeden sonra degismis mi?</summary>
    public bool Kirli => kirli;

    /// <summary>Son yuklemede okunan notlar.</summary>
    public List<string> SonNotlar => sonNotlar;

    /// <summary>Secili sondajin adi.</summary>
    public string SeciliSondajAdi
    {
        get => seciliSondajAdi;
        set => seciliSondajAdi = value;
    }

    /// <summary>
    /// Falls back to the first borehole when the stored name matches none; null only when the
    /// project has no boreholes.
    /// </summary>
    public Sondaj? SeciliSondaj => Proje.SondajBul(SeciliSondajAdi) ?? Proje.Sondajlar.FirstOrDefault();

    /// <summary>
    /// Projenin guncel halini geri alma yiginina yazar ve yineleme yiginini bosaltir.
    /// </summary>
    public void AnlikGoruntuAl()
    {
        // A snapshot is the whole project as text, so undo re-reads it instead of reversing single
        // edits.
        geriAlmaYigini.Push(VeriRaporuProjeDosyasi.MetneYaz(Proje, null));
        while (geriAlmaYigini.Count > EnFazlaAnlikGoruntu)
        {
            // Stack.ToArray lists the top first, so Reverse-Skip(1)-Reverse drops the bottom
            // (oldest) entry, and pushing the rest back in reverse restores the order. With 41
            // entries, 40 remain and the newest stays on top.
            var dokum = geriAlmaYigini.ToArray().Reverse().Skip(1).Reverse().ToList();
            geriAlmaYigini.Clear();
            foreach (var maddi in dokum.AsEnumerable().Reverse())
                geriAlmaYigini.Push(maddi);
        }
        // A new snapshot starts a new branch, so earlier redo states no longer apply.
        yinelemeYigini.Clear();
    }

    /// <summary>
    /// For edits inside the same project object: only ProjeDegisti is raised, so bound views are
    /// not rebound.
    /// </summary>
    public void DegisikligiYayinla()
    {
        kirli = true;
        ProjeDegisti?.Invoke();
    }

    /// <summary>
    /// Tum modeli yerinden degistiren islemler bunu kullanir; baglilar yeniden baglanir ve
    /// proje degisikligi yayinlanir.
    /// </summary>
    public void ModelDegisikliginiYayinla()
    {
        kirli = true;
        ProjeNesnesiDegisti?.Invoke();
        ProjeDegisti?.Invoke();
    }

    // -------------------------------------------------------------- geri alma / yineleme

    public bool GeriAlinabilir => geriAlmaYigini.Count > 0;

    public bool YinelenebilirMi => yinelemeYigini.Count > 0;

    /// <summary>Son anlik goruntuye doner; o ana kadar yapilan degisiklik yinelenmek uzere saklanir.</summary>
    public void GeriAl()
    {
        if (geriAlmaYigini.Count == 0)
            return;
        // The current state is kept for redo before it is replaced; text that reads back as null
        // yields an empty project.
        yinelemeYigini.Push(VeriRaporuProjeDosyasi.MetneYaz(Proje, null));
        Proje = VeriRaporuProjeDosyasi.MetindenOku(geriAlmaYigini.Pop(), null) ?? new VeriRaporuProjesi();
        ModelDegisikliginiYayinla();
    }

    /// <summary>Geri alinmis son degisikligi bir kez daha uygular.</summary>
    public void Yinele()
    {
        if (yinelemeYigini.Count == 0)
            return;
        geriAlmaYigini.Push(VeriRaporuProjeDosyasi.MetneYaz(Proje, null));
        Proje = VeriRaporuProjeDosyasi.MetindenOku(yinelemeYigini.Pop(), null) ?? new VeriRaporuProjesi();
        ModelDegisikliginiYayinla();
    }

    /// <summary>Ornek proje yukler.</summary>
    public void OrnekAc()
    {
        // The sample is not on disk, so it counts as unsaved; history is cleared and only
        // ProjeNesnesiDegisti is raised.
        Proje = OrnekProje.Kur();
        kirli = true;
        SeciliSondajAdi = Localization.UiText.fw();
        geriAlmaYigini.Clear();
        yinelemeYigini.Clear();
        ProjeNesnesiDegisti?.Invoke();
    }

    /// <summary>Verilen projeyi acik proje yapar ve ilk sondaji secer.</summary>
    public void ProjeyiAl(VeriRaporuProjesi p)
    {
        Proje = p;
        kirli = true;
        SeciliSondajAdi = p.Sondajlar.FirstOrDefault()?.Ad ?? Localization.UiText.be();
        geriAlmaYigini.Clear();
        yinelemeYigini.Clear();
        ProjeNesnesiDegisti?.Invoke();
    }

    /// <summary>Projeyi dosya metnine yazar.</summary>
    public string MetneYaz() => VeriRaporuProjeDosyasi.MetneYaz(Proje, null);

    // ------------------------------------------------------------------- dosya eslemesi

    public void MetindenYukle(string metin)
    {
        // Notes are copied into the same SonNotlar list, so callers holding that list see the new
        // notes.
        List<string> notlar = new();
        var okunan = VeriRaporuProjeDosyasi.MetindenOku(metin, notlar);
        Proje = okunan ?? new VeriRaporuProjesi();
        // Nothing is unsaved right after reading; unreadable text still leaves an empty project
        // open.
        kirli = false;
        SeciliSondajAdi = Proje.Sondajlar.FirstOrDefault()?.Ad ?? Localization.UiText.be();
        SonNotlar.Clear();
        SonNotlar.AddRange(notlar);
        geriAlmaYigini.Clear();
        yinelemeYigini.Clear();
        ProjeNesnesiDegisti?.Invoke();
    }
}
