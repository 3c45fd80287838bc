namespace Iksa.Ui;

/// <summary>
/// Page keys of the shoring workspace: each page is told by its key, so every key is its own name.
/// </summary>
internal static class Baslik
{
    /// <summary>
    /// nameof makes every value equal to its own identifier. Renaming a constant therefore also
    /// renames the key, and any string compared against it must change with it. As const values,
    /// they are compiled into each caller.
    /// </summary>
    internal const string AddAnaliz = nameof(AddAnaliz);
    internal const string AddAnkraj = nameof(AddAnkraj);
    internal const string AddBetonarme = nameof(AddBetonarme);
    internal const string AddCiktilar = nameof(AddCiktilar);
    internal const string AddDosya = nameof(AddDosya);
    internal const string AddDuvar = nameof(AddDuvar);
    internal const string AddKazi = nameof(AddKazi);
    internal const string AddKontroller = nameof(AddKontroller);
    internal const string AddMalzemeler = nameof(AddMalzemeler);
    internal const string AddMetraj = nameof(AddMetraj);
    internal const string AddPayanda = nameof(AddPayanda);
    internal const string AddPlan = nameof(AddPlan);
    internal const string AddSistemAsamalari = nameof(AddSistemAsamalari);
    internal const string AddStabilite = nameof(AddStabilite);
    internal const string AddYuk = nameof(AddYuk);
    internal const string AddZemin = nameof(AddZemin);
    /// <summary>
    /// Each Add key has a Dugme key with the same suffix, sixteen of each. Adding a page means
    /// adding both.
    /// </summary>
    internal const string DugmeAnaliz = nameof(DugmeAnaliz);
    internal const string DugmeAnkraj = nameof(DugmeAnkraj);
    internal const string DugmeBetonarme = nameof(DugmeBetonarme);
    internal const string DugmeCiktilar = nameof(DugmeCiktilar);
    internal const string DugmeDosya = nameof(DugmeDosya);
    internal const string DugmeDuvar = nameof(DugmeDuvar);
    internal const string DugmeKazi = nameof(DugmeKazi);
    internal const string DugmeKontroller = nameof(DugmeKontroller);
    internal const string DugmeMalzemeler = nameof(DugmeMalzemeler);
    internal const string DugmeMetraj = nameof(DugmeMetraj);
    internal const string DugmePayanda = nameof(DugmePayanda);
    internal const string DugmePlan = nameof(DugmePlan);
    internal const string DugmeSistemAsamalari = nameof(DugmeSistemAsamalari);
    internal const string DugmeStabilite = nameof(DugmeStabilite);
    internal const string DugmeYuk = nameof(DugmeYuk);
    internal const string DugmeZemin = nameof(DugmeZemin);
}
