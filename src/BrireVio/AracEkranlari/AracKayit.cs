using System;
using System.Windows.Forms;

namespace BrireVio.AracEkranlari;

/// <summary>Ana menü Araçlar bölümünde bir öğenin kaydı.</summary>
internal sealed record AracKayit(
    string Anahtar,
    Func<string> Ad,
    int Sira,
    Func<Form> Olustur,
    string Grup = "hesap");
