namespace QuadeLin.Garnerex.Hesap
{
    public static class Sabitler
    {
        public const double G = 9.807;
        /// <summary>
        /// Both constants hold 9.807, e.g. 2 × TonMetredenSI = 19.614.
        /// </summary>
        public const double GamaSuKnM3 = 9.807;
        public const double TonMetredenSI = 9.807;
        public const string ModulAdi = "YeraltiSuyu";
        public const string Surum = "0.2.9";
        // Texts of the well-group tab that the code names here; their
        // text is in no file of this repository, so they are empty.
        public const string YerTutucu = "";
        public const string TA8F990A007 = "";
        public const string T61B7183E = "";
    }
}
