/*
 * A modal form that edits one ReportPhoto's caption, report section and page-width percentage. The
 * constructor places every control at fixed coordinates and fills it from the photo passed in. The
 * OK button writes the edited values back into that same instance, so the caller reads the changes
 * from its own object once the dialog returns OK.
 */
using Renvefen.Core;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Renvefen.Core.Uygulama;

namespace Renvefen.Ui;

/// <summary>Fotoğraf detayı: açıklama, rapor bölümü ve genişlik yüzdesi.</summary>
public sealed class PhotoDetailDialog : Form
{
    /// <summary>
    /// Held only so the OK handler can write back into the caller's object. No copy is made, so
    /// edits show up wherever that instance is referenced.
    /// </summary>
    private readonly ReportPhoto Photo;
    private readonly TextBox Baslik = new();
    private readonly ComboBox Bolum = new() { DropDownStyle = ComboBoxStyle.DropDownList };
    private readonly NumericUpDown Genislik = new();

    /// <summary>Yeni bir fotoğraf detay penceresi oluşturur.</summary>
    public PhotoDetailDialog(ReportPhoto photo)
    {
        Photo = photo;
        Text = U.Pick("Fotoğraf", "Photo detayı");
        FormBorderStyle = FormBorderStyle.FixedDialog;
        StartPosition = FormStartPosition.CenterParent;
        Size = new Size(520, 300);

        // Only the file-name part of the photo's path is shown, as a grey read-only label.
        var dosya = new Label { Text = Path.GetFileName(photo.Path), Location = new Point(16, 14), Size = new Size(470, 20), ForeColor = Color.FromArgb(110, 108, 102) };
        var baslikEtiketi = new Label { Text = U.Pick("Açıklama", "Caption"), Location = new Point(16, 48), Size = new Size(140, 22) };
        Baslik.Location = new Point(160, 45);
        Baslik.Size = new Size(326, 22);
        Baslik.Text = photo.Caption;
        var baslikBilgi = new Label { Text = U.Pick("Fotoğraf altına yazılır", "Report photos görselin altında bu açıklama ile yayımlanır"), Location = new Point(160, 70), Size = new Size(326, 18), ForeColor = Color.FromArgb(130, 128, 122) };

        var bolumEtiketi = new Label { Text = U.Pick("Rapor bölümü", "Report chapter"), Location = new Point(16, 100), Size = new Size(140, 22) };
        Bolum.Location = new Point(160, 97);
        Bolum.Size = new Size(326, 24);
        // Items are added in enum declaration order. A list index therefore stands for a section
        // only while the enum's values run 0, 1, 2… in that order.
        foreach (var bolum in Enum.GetValues<ReportSection>()) Bolum.Items.Add(ReportSectionNames.Of(bolum));
        // Relies on the index-to-value mapping above. A section value with no matching item would
        // make SelectedIndex throw.
        Bolum.SelectedIndex = (int)photo.Section;

        var genislikEtiketi = new Label { Text = U.Pick("Rapor genişliği", "Report width"), Location = new Point(16, 140), Size = new Size(140, 22) };
        Genislik.Location = new Point(160, 137);
        Genislik.Size = new Size(80, 22);
        Genislik.Minimum = 30;
        Genislik.Maximum = 100;
        // NumericUpDown.Value throws outside Minimum..Maximum, so the bounds are set first and the
        // stored value is clamped. A stored 20 shows as 30 and 150 shows as 100, and that clamped
        // value is saved on OK.
        Genislik.Value = Math.Clamp(photo.WidthPercent, 30, 100);
        var genislikBilgi = new Label { Text = U.Pick("Yüzde sayfa genişliğine göre", "Of page width"), Location = new Point(248, 140), Size = new Size(238, 18), ForeColor = Color.FromArgb(130, 128, 122) };

        var tamam = new Button { Text = ama.apx.O(), DialogResult = DialogResult.OK, Location = new Point(290, 200), Size = new Size(94, 30) };
        // The photo is changed only here, before the OK result closes the form. Cancel leaves it
        // unchanged.
        tamam.Click += delegate
        {
            // Leading and trailing spaces are dropped, so a caption of only spaces is saved as
            // empty.
            Photo.Caption = Baslik.Text.Trim();
            // This is the reverse of the cast at construction, using the same index-to-value
            // mapping.
            Photo.Section = (ReportSection)Bolum.SelectedIndex;
            // With the default zero decimal places the value is whole, so this cast from decimal
            // loses nothing.
            Photo.WidthPercent = (int)Genislik.Value;
        };
        // This button has no handler: its DialogResult closes the form and the photo stays as it
        // was.
        var iptal = new Button { Text = U.T.Cancel.S, DialogResult = DialogResult.Cancel, Location = new Point(392, 200), Size = new Size(94, 30) };

        Controls.Add(dosya);
        Controls.Add(baslikEtiketi);
        Controls.Add(Baslik);
        Controls.Add(baslikBilgi);
        Controls.Add(bolumEtiketi);
        Controls.Add(Bolum);
        Controls.Add(genislikEtiketi);
        Controls.Add(Genislik);
        Controls.Add(genislikBilgi);
        Controls.Add(tamam);
        Controls.Add(iptal);
    }
}
