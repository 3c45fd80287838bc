/*
 * Provides one field-photo slot that stores its image as a Base64 JPEG string inside a SitePhoto
 * model. Load points the slot at a caller's SitePhoto and shows it. After that, the add and clear
 * buttons and caption edits change that same object in place and raise Changed, while Save copies
 * the image, caption and file name into another target. RefreshImage is the single path that
 * rebuilds the preview, the size label and the clear-button state from the model after each
 * change. Added pictures are shrunk so their longer side is at most MaxDim before JPEG encoding.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuadeLin.Ortak;
using Iksa.Core.Domain;

namespace Iksa.Ui.DesignerPilot;

/// <summary>
/// Saha fotoğrafı slotu. Seçilen görüntü küçültülüp (en fazla
/// 1600 px) sıkıştırılır ve Base64 JPEG olarak projeye gömülür.
/// </summary>
public sealed class PhotoPanel : Panel
{
    /// <summary>Fotoğraf kullanıcı tarafından değişince tetiklenir.</summary>
    public event Action? Changed;
    private SitePhoto _photo = new();
    /// <summary>
    /// True only while Load runs, so the caption TextChanged handler ignores the text Load sets and
    /// does not raise Changed.
    /// </summary>
    private bool _uiLoading;

    public PhotoPanel()
    {
        Build();
    }

    /// <summary>Fotoğrafı slota yükler.</summary>
    public void Load(SitePhoto photo)
    {
        _uiLoading = true;
        // Keeps the caller's instance rather than a copy, so later add, clear and caption edits
        // write straight into it.
        _photo = photo;
        txtCaption.Text = photo.Caption;
        RefreshImage();
        _uiLoading = false;
    }

    /// <summary>Slotun durumunu veri modeline geri yazar.</summary>
    public void Save(SitePhoto target)
    {
        target.Base64Jpeg = _photo.Base64Jpeg;
        target.Caption = txtCaption.Text;
        target.SourceFileName = _photo.SourceFileName;
    }

    private void RefreshImage()
    {
        // The previous preview is disposed before it is replaced, on the empty and failure paths
        // as well.
        picPhoto.Image?.Dispose();
        picPhoto.Image = null;
        if (!_photo.HasImage)
        {
            lblInfo.Text = MetinKatalogu.YoketmeNotrEkleKaldir();
            btnClear.Enabled = false;
            return;
        }
        try
        {
            var bytes = Convert.FromBase64String(_photo.Base64Jpeg);
            using var ms = new MemoryStream(bytes);
            // Copying into a new Bitmap frees the preview from the MemoryStream, which GDI+ would
            // otherwise need open for the image's lifetime and which is disposed when the method
            // ends.
            picPhoto.Image = new Bitmap(Image.FromStream(ms));
            // Integer division gives whole kilobytes: 153600 bytes shows as 150.
            lblInfo.Text = $"{bytes.Length / 1024}{MetinKatalogu.SitePhotoBoyut()}";
            btnClear.Enabled = true;
        }
        catch
        {
            // Undecodable Base64 or image data leaves the preview empty but keeps clear enabled,
            // so the stored data can still be removed.
            lblInfo.Text = MetinKatalogu.GoruntuKaldirilamadiYeniyiKaldirIe();
            btnClear.Enabled = true;
        }
    }

    private const int MaxDim = 1600;
    /// <summary>
    /// Declared as long because the quality EncoderParameter constructor used below takes a long
    /// value.
    /// </summary>
    private const long JpegQuality = 80;

    private void Ekle()
    {
        using var dlg = new OpenFileDialog
        {
            Title = OrtakDil.Metin(MetinKatalogu.FotoSec()),
            Filter = OrtakDil.Metin(MetinKatalogu.GoruntuDosyalari())
        };
        // Cancelling the dialog leaves the photo unchanged and raises nothing.
        if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;
        try
        {
            using var originalImage = Image.FromFile(dlg.FileName);
            using var scaled = Scale(originalImage);
            // First throws if no encoder matches the MIME type; that exception reaches the catch
            // below and is shown as a warning.
            var enc = ImageCodecInfo.GetImageEncoders()
                .First(e => e.MimeType == MetinKatalogu.ImageJpeg());
            using var ep = new EncoderParameters(1);
            ep.Param[0] = new EncoderParameter(Encoder.Quality, JpegQuality);
            using var ms = new MemoryStream();
            scaled.Save(ms, enc, ep);
            // The model is written only after encoding succeeds, so any failure above keeps the
            // earlier photo.
            _photo.Base64Jpeg = Convert.ToBase64String(ms.ToArray());
            _photo.SourceFileName = Path.GetFileName(dlg.FileName);
            RefreshImage();
            Changed?.Invoke();
        }
        catch (Exception ex)
        {
            OrtakMesaj.Goster(MetinKatalogu.FotoOkunamadi() + ex.Message, MetinKatalogu.UyariBaslik(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }

    private static Bitmap Scale(Image original)
    {
        var max = Math.Max(original.Width, original.Height);
        // Images within the limit are still copied, so the caller can dispose the original and the
        // result independently.
        if (max <= MaxDim) return new Bitmap(original);
        var ratio = (double)MaxDim / max;
        // Example: 4000x3000 gives ratio 0.4 and a 1600x1200 result; a 5000x2 strip gives height
        // 0.64, which truncates to 0 and is raised to 1 by Math.Max.
        var w = Math.Max(1, (int)(original.Width * ratio));
        var h = Math.Max(1, (int)(original.Height * ratio));
        var bmp = new Bitmap(w, h);
        using var g = Graphics.FromImage(bmp);
        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
        g.DrawImage(original, 0, 0, w, h);
        return bmp;
    }

    private void Clear()
    {
        // Clears the image data and file name but keeps the caption.
        _photo.Base64Jpeg = string.Empty;
        _photo.SourceFileName = string.Empty;
        RefreshImage();
        Changed?.Invoke();
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the designer container; base.Dispose disposes the child controls.
        if (disposing) components?.Dispose();
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null!;
    private Label lblHeader = null!;
    private PictureBox picPhoto = null!;
    private Button btnAdd = null!;
    private Button btnClear = null!;
    private Label lblInfo = null!;
    private Label lblCapLabel = null!;
    private TextBox txtCaption = null!;

    private void Build()
    {
        lblHeader = new Label();
        picPhoto = new PictureBox();
        btnAdd = new Button();
        btnClear = new Button();
        lblInfo = new Label();
        lblCapLabel = new Label();
        txtCaption = new TextBox();
        ((System.ComponentModel.ISupportInitialize)picPhoto).BeginInit();
        SuspendLayout();
        //
        // lblHeader
        //
        lblHeader.Text = "";
        lblHeader.Font = new Font(MetinKatalogu.FontName(), 8.5F, FontStyle.Bold);
        lblHeader.ForeColor = Color.FromArgb(28, 86, 148);
        lblHeader.Location = new Point(8, 6);
        lblHeader.AutoSize = true;
        lblHeader.Name = "lblHeader";
        //
        // picPhoto
        //
        picPhoto.Location = new Point(8, 26);
        picPhoto.Size = new Size(314, 110);
        picPhoto.SizeMode = PictureBoxSizeMode.Zoom;
        picPhoto.BorderStyle = BorderStyle.FixedSingle;
        picPhoto.BackColor = Color.White;
        picPhoto.Name = "picPhoto";
        //
        // btnAdd
        //
        btnAdd.Text = "";
        btnAdd.Location = new Point(8, 142);
        btnAdd.Size = new Size(120, 26);
        btnAdd.Name = "btnAdd";
        btnAdd.Click += (_, _) => Ekle();
        //
        // btnClear
        //
        btnClear.Text = "";
        btnClear.Location = new Point(134, 142);
        btnClear.Size = new Size(80, 26);
        btnClear.Name = "btnClear";
        btnClear.Click += (_, _) => Clear();
        //
        // lblInfo
        //
        lblInfo.Location = new Point(220, 147);
        lblInfo.Size = new Size(100, 18);
        lblInfo.Font = new Font(MetinKatalogu.FontName(), 8F);
        lblInfo.ForeColor = Color.FromArgb(110, 120, 130);
        lblInfo.AutoSize = false;
        lblInfo.Name = "lblInfo";
        //
        // lblCapLabel
        //
        lblCapLabel.Text = "";
        lblCapLabel.Location = new Point(8, 174);
        lblCapLabel.Size = new Size(220, 18);
        lblCapLabel.Font = new Font(MetinKatalogu.FontName(), 8F);
        lblCapLabel.AutoSize = false;
        lblCapLabel.Name = "lblCapLabel";
        //
        // txtCaption
        //
        txtCaption.Location = new Point(8, 194);
        txtCaption.Size = new Size(314, 22);
        txtCaption.Name = "txtCaption";
        // Caption edits go straight into the model and raise Changed, except while Load is setting
        // the text.
        txtCaption.TextChanged += (_, _) =>
        {
            if (_uiLoading) return;
            _photo.Caption = txtCaption.Text;
            Changed?.Invoke();
        };
        //
        // PhotoPanel
        //
        BorderStyle = BorderStyle.FixedSingle;
        BackColor = Color.FromArgb(250, 251, 252);
        Controls.Add(lblHeader);
        Controls.Add(picPhoto);
        Controls.Add(btnAdd);
        Controls.Add(btnClear);
        Controls.Add(lblInfo);
        Controls.Add(lblCapLabel);
        Controls.Add(txtCaption);
        ((System.ComponentModel.ISupportInitialize)picPhoto).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion
}
