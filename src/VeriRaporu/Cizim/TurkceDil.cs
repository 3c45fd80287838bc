namespace VeriRaporu.Cizim;

/// <summary>DXF metin yazımının karakter akışı: satır sonu ve 1254'te karşılığı olmayan karakterlerin kaçışı.</summary>
public static class TurkceDil
{
    /// <summary>DXF biçiminin kaçış dizileri (AutoCAD: \P satır sonu, \U+XXXX Unicode karakter).</summary>
    public static class DxfHarfAkışi
    {
        /// <summary>Metindeki satır sonu.</summary>
        public const string SatirDegisimi = "\n";
        /// <summary>DXF metninde satır sonu.</summary>
        public const string SatirAralika = "\\P";
        /// <summary>DXF metninden atılan satırbaşı karakteri.</summary>
        public const string KomutCagrmaUyarinca = "\r";
        /// <summary>Unicode kaçışının başı.</summary>
        public const string KaçisBaslik = "\\U+";
        /// <summary>Kaçıştaki karakter kodunun biçimi: dört onaltılık hane.</summary>
        public const string KaçisKodOkunuslamaHicbelmesi = "X4";
    }
}
