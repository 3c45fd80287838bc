/*
 * Draws a WinForms strip of tabs, one per wall alternative, plus a trailing "+" button. Each tab
 * shows a status dot taken from a per-id state dictionary. Clicks and context-menu choices only
 * raise events carrying the alternative's id, so the owner changes the list and calls Kur again.
 * Kur rebuilds the controls only when a signature of ids, names, states and active id changes, so
 * state set by DurumYaz shows up on the next Kur call.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures;

/// <summary>Alternatifleri yatay sekme olarak listeleyen üst şerit. Sekme tıklanınca seçim olayı tetiklenir.</summary>
internal sealed class RetainingCepheSeridi : Panel
{
    private static readonly Color AktifZemin = Color.White, PasifZemin = Color.FromArgb(226, 232, 238);
    private static readonly Color AktifYazi = Color.FromArgb(25, 43, 64), PasifYazi = Color.FromArgb(88, 102, 116);
    private readonly FlowLayoutPanel _akis;
    /// <summary>
    /// Keyed by alternative id; ids never written show as Bilinmiyor, and entries are not removed
    /// when an alternative leaves the list.
    /// </summary>
    private readonly Dictionary<Guid, RetainingCepheDurum> _durumlar = new();
    /// <summary>
    /// This initial value guarantees that the first Kur call builds the tabs, even for an empty
    /// list, whose signature is "".
    /// </summary>
    private string _sonImza = "\0";
    public event Action<Guid>? Secildi;
    public event Action? YeniIstendi;
    public event Action<Guid>? KopyalaIstendi;
    public event Action<Guid>? SilIstendi;
    public event Action<Guid>? AdDegistirIstendi;

    public RetainingCepheSeridi()
    {
        _akis = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true, Padding = new Padding(2, 0, 2, 0) };
        Dock = DockStyle.Top;
        BackColor = Color.FromArgb(240, 244, 248);
        Controls.Add(_akis);
    }

    public void DurumYaz(Guid id, RetainingCepheDurum durum) => _durumlar[id] = durum;
    public void DurumSifirla(Guid id) => _durumlar[id] = RetainingCepheDurum.Bilinmiyor;

    /// <summary>Liste, durum veya aktif değiştiyse yeniden çizer.</summary>
    public void Kur(IReadOnlyList<RetainingWallAlternative> liste, Guid aktif)
    {
        // The signature records each alternative's id, name, status number and active marker; any
        // change in these, or in their order, forces a full rebuild.
        var imza = new System.Text.StringBuilder();
        foreach (var w in liste)
            imza.Append(w.Id.ToString("N")).Append('|').Append(w.Name).Append('|')
                .Append(_durumlar.TryGetValue(w.Id, out var dr) ? (int)dr : 0)
                .Append(w.Id == aktif ? "*" : "-").Append(';');
        var s = imza.ToString();
        if (s == _sonImza) return;
        _sonImza = s;

        // All old tab controls are dropped and rebuilt, and the "+" button is always added last.
        _akis.Controls.Clear();
        foreach (var w in liste)
            _akis.Controls.Add(Sekme(w, w.Id == aktif));
        _akis.Controls.Add(ArtiDugmesi());
    }

    private Control Sekme(RetainingWallAlternative w, bool aktif)
    {
        var durum = _durumlar.TryGetValue(w.Id, out var dr) ? dr : RetainingCepheDurum.Bilinmiyor;
        var zemin = aktif ? AktifZemin : PasifZemin;
        var paket = new Panel
        {
            Height = 30, AutoSize = true, Width = 0,
            Margin = new Padding(1, 4, 1, 0), Padding = new Padding(10, 6, 10, 6),
            BackColor = zemin, Cursor = Cursors.Hand,
        };
        var satir = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
        var nokta = new Panel
        {
            Width = 9, Height = 9, Margin = new Padding(0, 5, 6, 0),
            BackColor = durum switch
            {
                RetainingCepheDurum.Saglandi => Color.FromArgb(28, 152, 88),
                RetainingCepheDurum.Kaldi => Color.FromArgb(198, 62, 52),
                _ => Color.FromArgb(168, 178, 188)
            },
        };
        var etiket = new Label
        {
            Text = w.Name, AutoSize = true, Margin = new Padding(0, 2, 0, 0),
            ForeColor = aktif ? AktifYazi : PasifYazi,
            Font = new Font("Segoe UI", 9f, aktif ? FontStyle.Bold : FontStyle.Regular),
            Cursor = Cursors.Hand,
        };
        satir.Controls.Add(nokta);
        satir.Controls.Add(etiket);
        paket.Controls.Add(satir);

        // The same handler is attached to the panel, row, dot and label, because a click on a
        // child control is not passed to its parent.
        void Tikla(object? _, EventArgs _2) => Secildi?.Invoke(w.Id);
        paket.Click += Tikla;
        satir.Click += Tikla;
        etiket.Click += Tikla;
        nokta.Click += Tikla;

        // One menu is shared by the panel, row and label of this tab, and each item raises its
        // event with this alternative's id.
        var mn = new ContextMenuStrip();
        mn.Items.Add("Adını değiştir…", null, (_, _) => AdDegistirIstendi?.Invoke(w.Id));
        mn.Items.Add("Kopyala", null, (_, _) => KopyalaIstendi?.Invoke(w.Id));
        mn.Items.Add("Sil", null, (_, _) => SilIstendi?.Invoke(w.Id));
        paket.ContextMenuStrip = mn; satir.ContextMenuStrip = mn; etiket.ContextMenuStrip = mn;
        return paket;
    }

    private Control ArtiDugmesi()
    {
        var b = new Button
        {
            Text = "+", Width = 34, Height = 26, Margin = new Padding(6, 6, 2, 0),
            FlatStyle = FlatStyle.Flat, BackColor = PasifZemin, ForeColor = AktifYazi,
            Font = new Font("Segoe UI", 10f, FontStyle.Bold),
        };
        // Only raises the event; the owner adds the alternative and calls Kur again.
        b.Click += (_, _) => YeniIstendi?.Invoke();
        return b;
    }
}
