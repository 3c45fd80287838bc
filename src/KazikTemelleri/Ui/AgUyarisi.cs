using KazikTemelleri.Hesap;
using QuadeLin.Ortak;

namespace KazikTemelleri.Ui;

/// <summary>Sık radye ağı için onay: uyarı metni gösterilir, kullanıcı sürdürmeyi seçerse true.</summary>
internal static class AgUyarisi
{
    public static bool Goster(IWin32Window? sahip, double agM)
        => Mesaj.Goster(sahip, RadyeAgSinirlari.UyariMetni + Environment.NewLine + OrtakDil.K("Ağ aralığı {0:0.00} m. Sürdürülsün mü?", agM),
            OrtakDil.Sec("Radye ağı", "Raft mesh"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
}
