using System;

namespace GeoShared
{
    /// <summary>Text translation for client UI layers.</summary>
    public static class GeoCeviri
    {
        // Splash steps and messages (Turkish source texts, translated through T).
        public const string SurecBaslatiliyor = "Süreç başlatılıyor...";
        public const string CihazKimligiAliniyor = "Cihaz kimliği alınıyor...";
        public const string AnahtarHazirlaniyor = "Anahtar hazırlanıyor...";
        public const string GirisEkraninaYonlendiriliyor = "Giriş ekranına yönlendiriliyor...";
        public const string OturumOkunuyor = "Oturum okunuyor...";
        public const string SunucuyaBaglaniliyor = "Sunucuya bağlanılıyor...";
        public const string HesapKontroluTamamlaniyor = "Hesap kontrolü tamamlanıyor...";
        public const string OturumHazirlaniyor = "Oturum hazırlanıyor...";
        public const string UygulamaAciliyor = "Uygulama açılıyor...";
        public const string AgBaglantisi = "Ağ bağlantısı";
        public const string HataTemasMesaji = "Bir hata oluştu: {0}";

        private static Func<string, string> _metinKancasi;
        private static Func<string, object[], string> _kalipKancasi;

        /// <summary>
        /// Sets the function used to translate any text at runtime.
        /// </summary>
        public static Func<string, string> MetinKancasi
        {
            get { return _metinKancasi; }
            set { _metinKancasi = value; }
        }

        /// <summary>
        /// Sets the function used to translate a format template and fill in its {0} placeholders.
        /// </summary>
        public static Func<string, object[], string> KalipKancasi
        {
            get { return _kalipKancasi; }
            set { _kalipKancasi = value; }
        }

        /// <summary>Translates a single fixed string. Safe to call even if no hook has been set.</summary>
        public static string T(string metin)
        {
            try
            {
                // Copying the hook into a local means a concurrent reset to null between the check
                // and the call cannot cause a null call.
                var hook = MetinKancasi;
                // A null result from the hook falls back to the untranslated text.
                if (hook != null) return hook(metin) ?? metin;
            }
            catch
            {
                // Fall through to the original text - a translation failure must never crash the app.
            }
            return metin;
        }

        /// <summary>
        /// Translates a format template, then fills in its placeholders (for example,
        /// a "could not reach the server: {0}" template with the server's own reason).
        /// </summary>
        public static string K(string kalip, params object[] degerler)
        {
            try
            {
                var hook = KalipKancasi;
                // Unlike T, a null result from this hook is returned as is.
                if (hook != null) return hook(kalip, degerler);
            }
            catch
            {
                // Fall through below.
            }
            // Without a hook, or after it throws, the template's placeholders must match degerler;
            // this formatting sits outside the try.
            return string.Format(kalip, degerler);
        }
    }
}
