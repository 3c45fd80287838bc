/*
 * Holds the shared colours and font factories for the CPT screens. The colours are static readonly
 * fields created once, and HasarRengi reads two of them at call time to map a damage class to a
 * colour. The font methods build a new Font on every call from family names in StringTable, so
 * each caller owns and disposes what it gets.
 */
using System.Drawing;
using App.Text;

namespace QuadeLin.Cpt.Ui
{
    /// <summary>
    /// Arayüzde ortak kullanılan renkler ve yazı tipleri.
    /// </summary>
    public static class Tema
    {
        /// <summary>
        /// Classes 0 to 3 map to Basari and then three fixed colours; any other value, including
        /// negatives, falls back to SolukMetin, so for example 5 or -1 gives the faded text colour.
        /// </summary>
        public static Color HasarRengi(int sinif)
        {
            Color renk;
            switch (sinif)
            {
                case 0:
                    renk = Basari;
                    break;
                case 1:
                    renk = Color.FromArgb(200, 150, 0);
                    break;
                case 2:
                    renk = Color.FromArgb(232, 124, 24);
                    break;
                case 3:
                    renk = Color.FromArgb(200, 40, 40);
                    break;
                default:
                    renk = SolukMetin;
                    break;
            }
            return renk;
        }

        /// <summary>
        /// Each call creates a new Font, so the caller owns it and must dispose it.
        /// </summary>
        /// <summary>Arayüzün yazı tipi ailesi.</summary>
        public static string TemaYazi => QuadeLin.Ortak.OrtakDil.FormFontAdi();

        /// <summary>
        /// Returns a new Font each call; callers must dispose it, or a font handle leaks per call.
        /// </summary>
        public static Font Govde(float boyut = 9f) => new Font(StringTable.bN(), boyut, FontStyle.Regular);

        /// <summary>
        /// Same as Govde, but uses a different StringTable family.
        /// </summary>
        public static Font Baslik(float boyut = 9f) => new Font(StringTable.bv(), boyut, FontStyle.Regular);

        /// <summary>
        /// Defaults to 8.5 points, slightly smaller than the other two.
        /// </summary>
        public static Font Sabit(float boyut = 8.5f) => new Font(StringTable.cN(), boyut, FontStyle.Regular);

        /// <summary>
        /// The selection form sets this background, KabukDugme, Metin and SolukMetin as literal
        /// values of its own, so changing them here does not restyle that form.
        /// </summary>
        public static readonly Color Zemin = Color.FromArgb(247, 248, 250);
        public static readonly Color Surface = Color.White;
        public static readonly Color Cerceve = Color.FromArgb(214, 218, 224);
        public static readonly Color Accent = Color.FromArgb(28, 86, 148);
        public static readonly Color VurguAcik = Color.FromArgb(226, 236, 246);
        public static readonly Color Metin = Color.FromArgb(32, 36, 42);
        public static readonly Color SolukMetin = Color.FromArgb(118, 126, 136);
        public static readonly Color Warning = Color.FromArgb(196, 76, 20);
        public static readonly Color Basari = Color.FromArgb(30, 120, 70);
        public static readonly Color KesitSu = Color.FromArgb(40, 110, 190);
        public static readonly Color KabukDugme = Color.FromArgb(39, 120, 181);
        public static readonly Color UyariZemin = Color.FromArgb(255, 244, 204);
        public static readonly Color UyariMetin = Color.FromArgb(120, 75, 0);
        public static readonly Color TuvalZemin = Color.White;
        public static readonly Color IzgaraCizgi = Color.FromArgb(238, 240, 243);
        /// <summary>
        /// Separate fields that share a value with Accent, just as EsPotansiyel does with KesitSu,
        /// so each can be changed alone.
        /// </summary>
        public static readonly Color BolgeCizgi = Color.FromArgb(28, 86, 148);
        public static readonly Color EsPotansiyel = Color.FromArgb(40, 110, 190);
        public static readonly Color AkimCizgisi = Color.FromArgb(206, 44, 44);
    }
}
