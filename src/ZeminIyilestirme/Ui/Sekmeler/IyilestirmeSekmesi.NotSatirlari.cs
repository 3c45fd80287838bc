/*
 * Fills rows of several grids and the list ustListe with text; each helper takes a row from A for
 * one fixed grid and writes strings into cells whose keys come from ua.vw calls.
 */
using System.Windows.Forms;
using ZeminIyilestirme.Ui;

namespace ZeminIyilestirme.Ui.Sekmeler;

/// <summary>İyileştirme ve sıvılaşma sekmesi.</summary>
public sealed partial class IyilestirmeSekmesi : UserControl
{
    /// <summary>
    /// Writes a note into a row of oturmaTablosu and colors that row with Tema.SolukMetin; B does
    /// the same for vsHedefiTablosu using the same cell key.
    /// </summary>
    private void A(string not)
    {
        DataGridViewRow satir = A(oturmaTablosu);
        satir.Cells[ua.vw.bA()].Value = not;
        satir.DefaultCellStyle.ForeColor = Tema.SolukMetin;
    }

    private void a(string not)
    {
        DataGridViewRow satir = A(tasKolonTablosu);
        satir.Cells[ua.vw.cq()].Value = not;
        satir.DefaultCellStyle.ForeColor = Tema.SolukMetin;
    }

    private void B(string not)
    {
        DataGridViewRow satir = A(vsHedefiTablosu);
        satir.Cells[ua.vw.bA()].Value = not;
        satir.DefaultCellStyle.ForeColor = Tema.SolukMetin;
    }

    /// <summary>
    /// The third text defaults to an empty string, so calls passing only two texts still write the
    /// third cell.
    /// </summary>
    private void A(string birinci, string ikinci, string ucuncu = "")
    {
        DataGridViewRow satir = A(alt1Tablo1);
        satir.Cells[ua.vw.HP()].Value = birinci;
        satir.Cells[ua.vw.HQ()].Value = ikinci;
        satir.Cells[ua.vw.HR()].Value = ucuncu;
    }

    private void a(string birinci, string ikinci, string ucuncu = "")
    {
        DataGridViewRow satir = A(alt1Tablo2);
        satir.Cells[ua.vw.HP()].Value = birinci;
        satir.Cells[ua.vw.HQ()].Value = ikinci;
        satir.Cells[ua.vw.HR()].Value = ucuncu;
    }

    /// <summary>
    /// Adds one ustListe line prefixed by ua.vw.eP() on pass or ua.vw.eQ() on failure; hataSayisi
    /// grows by one per failure only, so three checks with one failure add one.
    /// </summary>
    private void KontrolSatiri(bool gecti, string metin, ref int hataSayisi)
    {
        ustListe.Items.Add((gecti ? ua.vw.eP() : ua.vw.eQ()) + metin);
        if (!gecti)
        {
            hataSayisi++;
        }
    }

    /// <summary>
    /// Four-cell variant for alt2Tablo4, adding the cell keyed by ua.vw.ho().
    /// </summary>
    private void A(string birinci, string ikinci, string ucuncu, string dorduncu)
    {
        DataGridViewRow satir = A(alt2Tablo4);
        satir.Cells[ua.vw.HP()].Value = birinci;
        satir.Cells[ua.vw.HQ()].Value = ikinci;
        satir.Cells[ua.vw.HR()].Value = ucuncu;
        satir.Cells[ua.vw.ho()].Value = dorduncu;
    }
}
