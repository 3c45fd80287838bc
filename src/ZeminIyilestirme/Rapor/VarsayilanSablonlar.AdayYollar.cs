using System;
using System.Collections.Generic;
using System.IO;

namespace ZeminIyilestirme.Rapor;

public static class VarsayilanSablonlar
{
    /// <summary>
    /// Şablon dosyası için aday yollar: önce uygulama dizini, sonra oradan
    /// yukarı doğru her üst dizindeki şablon klasörleri.
    /// </summary>
    private static IEnumerable<string> AdayYollar()
    {
        var uygulamaYolu = AppContext.BaseDirectory;
        // The base directory is tried first, without any template subfolder.
        yield return Path.Combine(uygulamaYolu, "SinifiR_Finansal_Rapor_Template.txt");

        var dizin = new DirectoryInfo(uygulamaYolu);
        // Parent is null at the root, which ends the walk upward.
        while (dizin != null)
        {
            // Each level, the base directory included, yields two candidates with different folder
            // spellings.
            yield return Path.Combine(dizin.FullName, "Şablonlar", "SinifiR_Finansal_Rapor_Template.txt");
            yield return Path.Combine(dizin.FullName, "sablonlar", "SinifiR_Finansal_Rapor_Template.txt");
            dizin = dizin.Parent;
        }
    }
}
