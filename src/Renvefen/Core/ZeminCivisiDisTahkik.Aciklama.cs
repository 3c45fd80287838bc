/*
 * Yields a header line, then one formatted line per kademe from Devir, No, YukKn and Oran. Each
 * line ends with a picked text when Bosaltma is set, and with formatted BeklemeDk otherwise.
 */
namespace Renvefen.Core;

public static partial class ZeminCivisiDisTahkik
{
    /// <summary>Yükleme kademeleri için rapor satırları.</summary>
    public static IEnumerable<string> Aciklama(IEnumerable<YuklemeKademesi> kademeler)
    {
        yield return Diagnostics.Pick(baa.bdm.aue(), baa.bdm.auF());
        foreach (var kademe in kademeler)
            yield return string.Format(baa.bdm.auf(), kademe.Devir, kademe.No, kademe.YukKn, kademe.Oran,
                kademe.Bosaltma ? Diagnostics.Pick(baa.bdm.ng(), baa.bdm.nH()) : kademe.BeklemeDk.ToString(baa.bdm.BA()));
    }
}
