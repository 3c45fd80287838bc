/*
 * Holds one correlation definition as a fixed set of values: each property has an init accessor
 * over a readonly field, so values are given only in an object initializer and never change
 * afterwards. Text fields start from shared defaults and lists from empty arrays, while Ifade,
 * Rozet, Supheli and Deney have no initializer. Nothing here links Formul, Ifade, Girdiler and
 * ExcelIfade, so whoever builds an instance must keep them consistent. Kosul, Not and Kaynak are
 * computed on each read from their Turkish and English pairs through Dil.Sec.
 */
using System;
using System.Collections.Generic;

namespace QuadeLin.Korelasyon
{
    public sealed class KorelasyonTanim
    {
        /// <summary>
        /// Default kept when Id is not set in the initializer; most text fields share this default,
        /// while cikis uses a different one.
        /// </summary>
        private readonly string id = fm.ga.A();

        private readonly string anaId = fm.ga.A();

        private readonly string grup = fm.ga.A();

        /// <summary>
        /// Empty arrays as defaults let callers enumerate Zeminler, Araliklar and Girdiler without
        /// a null check, unless an initializer passes null explicitly.
        /// </summary>
        private readonly IReadOnlyList<ZeminTipi> zeminler = Array.Empty<ZeminTipi>();

        private readonly string cikis = fm.ga.CA();

        private readonly string formul = fm.ga.A();

        private readonly string kosulTr = fm.ga.A();

        private readonly string kosulEn = fm.ga.A();

        /// <summary>
        /// Each entry names a quantity in Et with a lower and an upper bound, either of which may
        /// be null.
        /// </summary>
        private readonly IReadOnlyList<(string Et, double? Min, double? Max)> araliklar = Array.Empty<(string, double?, double?)>();

        private readonly string notTr = fm.ga.A();

        private readonly string notEn = fm.ga.A();

        private readonly string kaynakTr = fm.ga.A();

        private readonly string kaynakEn = fm.ga.A();

        private readonly string excelIfade = fm.ga.A();

        /// <summary>
        /// Set independently of Ifade.Degiskenler; nothing checks that both name the same
        /// variables.
        /// </summary>
        private readonly IReadOnlyList<string> girdiler = Array.Empty<string>();

        /// <summary>
        /// No default: an instance built without setting Ifade holds null here, and Formul is never
        /// parsed to fill it.
        /// </summary>
        private readonly Ifade ifade;

        private readonly Rozet rozet;

        private readonly bool supheli;

        private readonly Deney deney;

        /// <summary>Kimlik.</summary>
        public string Id
        {
            get
            {
                return id;
            }
            // An init accessor may assign the readonly field only during object initialization,
            // which is what keeps every instance unchangeable.
            init
            {
                id = value;
            }
        }

        /// <summary>Ana tanımın kimliği.</summary>
        public string AnaId
        {
            get
            {
                return anaId;
            }
            init
            {
                anaId = value;
            }
        }

        /// <summary>Grup etiketi.</summary>
        public string Grup
        {
            get
            {
                return grup;
            }
            init
            {
                grup = value;
            }
        }

        /// <summary>Geçerli zemin tipleri.</summary>
        public IReadOnlyList<ZeminTipi> Zeminler
        {
            get
            {
                return zeminler;
            }
            init
            {
                zeminler = value;
            }
        }

        /// <summary>Ayrıştırılmış denklem.</summary>
        public Ifade Ifade
        {
            get
            {
                return ifade;
            }
            init
            {
                ifade = value;
            }
        }

        /// <summary>Çıkış büyüklüğü.</summary>
        public string Cikis
        {
            get
            {
                return cikis;
            }
            init
            {
                cikis = value;
            }
        }

        /// <summary>Denklem metni.</summary>
        public string Formul
        {
            get
            {
                return formul;
            }
            init
            {
                formul = value;
            }
        }

        /// <summary>Kullanım koşulu (Türkçe).</summary>
        public string KosulTr
        {
            get
            {
                return kosulTr;
            }
            init
            {
                kosulTr = value;
            }
        }

        /// <summary>Kullanım koşulu (İngilizce).</summary>
        public string KosulEn
        {
            get
            {
                return kosulEn;
            }
            init
            {
                kosulEn = value;
            }
        }

        /// <summary>Geçerlilik aralıkları.</summary>
        public IReadOnlyList<(string Et, double? Min, double? Max)> Araliklar
        {
            get
            {
                return araliklar;
            }
            init
            {
                araliklar = value;
            }
        }

        /// <summary>Not (Türkçe).</summary>
        public string NotTr
        {
            get
            {
                return notTr;
            }
            init
            {
                notTr = value;
            }
        }

        /// <summary>Not (İngilizce).</summary>
        public string NotEn
        {
            get
            {
                return notEn;
            }
            init
            {
                notEn = value;
            }
        }

        /// <summary>Kaynakça (Türkçe).</summary>
        public string KaynakTr
        {
            get
            {
                return kaynakTr;
            }
            init
            {
                kaynakTr = value;
            }
        }

        /// <summary>Kaynakça (İngilizce).</summary>
        public string KaynakEn
        {
            get
            {
                return kaynakEn;
            }
            init
            {
                kaynakEn = value;
            }
        }

        public Rozet Rozet
        {
            get
            {
                return rozet;
            }
            init
            {
                rozet = value;
            }
        }

        /// <summary>
        /// Stored exactly as given, false when not set; no member of this class reads it.
        /// </summary>
        public bool Supheli
        {
            get
            {
                return supheli;
            }
            init
            {
                supheli = value;
            }
        }

        /// <summary>
        /// Kept apart from Formul and Ifade; this class never derives one of them from another.
        /// </summary>
        public string ExcelIfade
        {
            get
            {
                return excelIfade;
            }
            init
            {
                excelIfade = value;
            }
        }

        /// <summary>Denklemin girdi değişkenleri.</summary>
        public IReadOnlyList<string> Girdiler
        {
            get
            {
                return girdiler;
            }
            init
            {
                girdiler = value;
            }
        }

        public Deney Deney
        {
            get
            {
                return deney;
            }
            init
            {
                deney = value;
            }
        }

        /// <summary><c>KosulTr</c>/<c>KosulEn</c> arasından seçilen koşul.</summary>
        public string Kosul => Dil.Sec(KosulTr, KosulEn);

        /// <summary><c>NotTr</c>/<c>NotEn</c> arasından seçilen not.</summary>
        public string Not => Dil.Sec(NotTr, NotEn);

        /// <summary><c>KaynakTr</c>/<c>KaynakEn</c> arasından seçilen kaynak.</summary>
        public string Kaynak => Dil.Sec(KaynakTr, KaynakEn);
    }
}
