/*
 * Connects the retaining workspace's buttons, menu items and grid events to the control's own
 * operations. Most handlers pass straight to one method with no arguments. The four load buttons
 * share AddLoad and differ only in the RetainingLoadType they pass. The bulk global stability item
 * runs two steps in a fixed order. The handlers with bodies of their own resize the analysis cards
 * and select the text in grid editors.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireVio.RetainingStructures
{
    public sealed partial class RetainingWorkspaceControl : UserControl
    {
        /// <summary>
        /// The soil layer buttons have no logic of their own, so any checks on the selected layer
        /// happen in the called methods.
        /// </summary>
        private void btnTabakaEkle_Click(object sender, EventArgs e) => AddSoilLayer();
        private void btnTabakaBol_Click(object sender, EventArgs e) => SplitSoilLayer();
        private void btnTabakaSil_Click(object sender, EventArgs e) => DeleteSoilLayer();
        private void btnGrZeminAl_Click(object sender, EventArgs e) => ImportGeotechnicalSoils();
        /// <summary>
        /// Each load button passes its own RetainingLoadType, so a new load kind needs only another
        /// one-line handler that calls AddLoad.
        /// </summary>
        private void btnYukSonsuz_Click(object sender, EventArgs e) => AddLoad(RetainingLoadType.Infinite);
        private void btnYukSerit_Click(object sender, EventArgs e) => AddLoad(RetainingLoadType.Strip);
        private void btnYukCizgi_Click(object sender, EventArgs e) => AddLoad(RetainingLoadType.Line);
        private void btnYukNokta_Click(object sender, EventArgs e) => AddLoad(RetainingLoadType.Point);
        private void btnYukSil_Click(object sender, EventArgs e) => DeleteLoad();
        private void btnAyarlariAc_Click(object sender, EventArgs e) => OpenSettings();

        // Ekran genisligi icin kartlari genislet: yatay bosluk kalmasin.
        private void flpAnaliz_Resize(object sender, EventArgs e)
        {
            // The 22 pixel margin leaves room for the vertical scrollbar, and 6 is used when none
            // shows. For example, a client width of 800 with the scrollbar visible gives 778, and
            // one of 230 gives 208, which is raised to the 220 minimum.
            int targetWidth = Math.Max(220, flpAnaliz.ClientSize.Width
                - (flpAnaliz.VerticalScroll.Visible ? 22 : 6));
            // Every child control gets the same width, whatever its type.
            foreach (Control c in flpAnaliz.Controls)
            {
                if (c.Width != targetWidth) c.Width = targetWidth;
            }
        }

        private void mnuYeniAlternatif_Click(object sender, EventArgs e) => AddAlternative();
        private void mnuKopyala_Click(object sender, EventArgs e) => CopyAlternative();
        private void mnuSil_Click(object sender, EventArgs e) => DeleteAlternative();
        private void mnuSihirbaz_Click(object sender, EventArgs e) => RunWizard();
        private void mnuTopluToptan_Click(object sender, EventArgs e)
        {
            // The pending-edit step must stay before the all-walls global stability run, or that
            // run would start before this step has finished.
            BekleyenTabloDuzenlemeleriniIsle();
            TumDuvarlardaToptanGocme();
        }

        private void mnuDxfKesitOku_Click(object sender, EventArgs e) => DxfKesitOku();
        private void mnuKesitTablosu_Click(object sender, EventArgs e) => KesitTablosu();
        /// <summary>
        /// Several menu items repeat toolbar actions: this one and the geotechnical button both
        /// call ImportGeotechnicalSoils.
        /// </summary>
        private void mnuZeminAktar_Click(object sender, EventArgs e) => ImportGeotechnicalSoils();
        private void mnuAktifCoz_Click(object sender, EventArgs e) => Analyze();
        private void mnuTumunuCoz_Click(object sender, EventArgs e) => ShowAllResults();
        private void mnuToptan_Click(object sender, EventArgs e) => RunGlobalStability();
        private void mnuBilanco_Click(object sender, EventArgs e) => ShowBilanco();
        private void mnuOturma_Click(object sender, EventArgs e) => ShowOturma();
        private void mnuAltTabaka_Click(object sender, EventArgs e) => ShowAltTabaka();
        private void mnuNewmark_Click(object sender, EventArgs e) => ShowNewmark();
        private void mnuMseIc_Click(object sender, EventArgs e) => ShowMseIc();
        private void mnuDenetim_Click(object sender, EventArgs e) => ShowDenetim();
        private void mnuGrafikler_Click(object sender, EventArgs e) => ShowGrafikler();
        private void mnuBetonarme_Click(object sender, EventArgs e) => ShowBetonarme();
        private void mnuBetonarmeDetay_Click(object sender, EventArgs e) => ShowBetonarmeDetay();
        /// <summary>
        /// Two menu entries show the same summary: this one and the solve-all item both call
        /// ShowAllResults.
        /// </summary>
        private void mnuTopluOzet_Click(object sender, EventArgs e) => ShowAllResults();
        private void mnuMetraj_Click(object sender, EventArgs e) => MetrajMaliyetGoster();
        private void mnuPlaxis_Click(object sender, EventArgs e) => ShowPlaxisExport();
        private void mnuWordAktif_Click(object sender, EventArgs e) => WordRaporu();
        private void mnuWordToplu_Click(object sender, EventArgs e) => TopluWordRaporu();
        private void mnuDxfAktar_Click(object sender, EventArgs e) => DxfAktar();
        private void mnuDxfToplu_Click(object sender, EventArgs e) => DxfAktarToplu();
        private void mnuPafta_Click(object sender, EventArgs e) => PaftalariKaydet();
        private void mnuAyarlar_Click(object sender, EventArgs e) => OpenSettings();

        /// <summary>
        /// Shares RunWizard with the wizard menu item.
        /// </summary>
        private void btnSihirbaz_Click(object sender, EventArgs e) => RunWizard();

        // Sayi kutularina tiklayinca ici komple secilsin. Tek tiklama -> hizli giris.
        private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only text box editors are handled, and other editor types are left as they are.
            // Selecting all the text means the first key typed replaces the old value.
            if (e.Control is TextBox tb) tb.SelectAll();
        }
    }
}
