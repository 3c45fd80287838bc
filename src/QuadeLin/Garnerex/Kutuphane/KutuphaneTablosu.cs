/*
 * Plain data classes describe source records, entry records and check records: KutuphaneKaynagi
 * holds four strings, KutuphaneKaydi holds one entry with the two material name strings MalzemeTr
 * and MalzemeEn, a soil class, a parameter kind and optional Alt, Ust and Tipik numbers, and
 * KutuphaneDogrulamasi holds the four strings KayitKodu, Kim, Tarih and Not. Every setter stores
 * its value unchanged, with no validation or normalization. Enum properties are written as names
 * by System.Text.Json, while Kullanici, Dogrulama and MalzemeAdi are left out of the JSON, so
 * Kullanici and Dogrulama have to be set again after loading.
 */
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;
using QuadeLin.Garnerex.Domain;

namespace QuadeLin.Garnerex.Kutuphane
{
    /// <summary>
    /// The four string fields start from Metin.Bos(), and no link between Kod and the KaynakKodu of
    /// any KutuphaneKaydi is checked here.
    /// </summary>
    public sealed class KutuphaneKaynagi
    {
        private string kod = Metin.Bos();

        private string kunye = Metin.Bos();

        private string ulke = Metin.Bos();

        private string tur = Metin.Bos();

        public string Kod
        {
            get
            {
                return kod;
            }
            set
            {
                kod = value;
            }
        }

        public string Kunye
        {
            get
            {
                return kunye;
            }
            set
            {
                kunye = value;
            }
        }

        public string Ulke
        {
            get
            {
                return ulke;
            }
            set
            {
                ulke = value;
            }
        }

        public string Tur
        {
            get
            {
                return tur;
            }
            set
            {
                tur = value;
            }
        }
    }

    /// <summary>
    /// Alt, Ust and Tipik are nullable, so null carries "no value", and no ordering such as Alt
    /// &lt;= Tipik &lt;= Ust is enforced.
    /// </summary>
    public sealed class KutuphaneKaydi
    {
        private string kod = Metin.Bos();

        private string kaynakKodu = Metin.Bos();

        private string tablo = Metin.Bos();

        private string malzemeTr = Metin.Bos();

        private string malzemeEn = Metin.Bos();

        /// <summary>
        /// Oneri starts as OneriKurali.Orta rather than the enum's zero value, so an entry whose
        /// JSON omits Oneri still reads back as Orta.
        /// </summary>
        private OneriKurali oneri = OneriKurali.Orta;

        private string notMetni = Metin.Bos();

        /// <summary>
        /// sinif and parametre start at their enum's zero value, which is also what a JSON entry
        /// without those properties yields.
        /// </summary>
        private ZeminSinifi sinif;

        private KutuphaneParametresi parametre;

        private double? alt;

        private double? ust;

        private double? tipik;

        private bool kullanici;

        private KutuphaneDogrulamasi dogrulama;

        public string Kod
        {
            get
            {
                return kod;
            }
            set
            {
                kod = value;
            }
        }

        public string KaynakKodu
        {
            get
            {
                return kaynakKodu;
            }
            set
            {
                kaynakKodu = value;
            }
        }

        public string Tablo
        {
            get
            {
                return tablo;
            }
            set
            {
                tablo = value;
            }
        }

        public string MalzemeTr
        {
            get
            {
                return malzemeTr;
            }
            set
            {
                malzemeTr = value;
            }
        }

        public string MalzemeEn
        {
            get
            {
                return malzemeEn;
            }
            set
            {
                malzemeEn = value;
            }
        }

        /// <summary>
        /// JsonStringEnumConverter writes the member name instead of its number, so reordering enum
        /// members keeps stored files readable while renaming a member makes old files fail to
        /// load.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter))]
        public ZeminSinifi Sinif
        {
            get
            {
                return sinif;
            }
            set
            {
                sinif = value;
            }
        }

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public KutuphaneParametresi Parametre
        {
            get
            {
                return parametre;
            }
            set
            {
                parametre = value;
            }
        }

        public double? Alt
        {
            get
            {
                return alt;
            }
            set
            {
                alt = value;
            }
        }

        public double? Ust
        {
            get
            {
                return ust;
            }
            set
            {
                ust = value;
            }
        }

        public double? Tipik
        {
            get
            {
                return tipik;
            }
            set
            {
                tipik = value;
            }
        }

        [JsonConverter(typeof(JsonStringEnumConverter))]
        public OneriKurali Oneri
        {
            get
            {
                return oneri;
            }
            set
            {
                oneri = value;
            }
        }

        public string Not
        {
            get
            {
                return notMetni;
            }
            set
            {
                notMetni = value;
            }
        }

        /// <summary>
        /// Kullanici is excluded from JSON, so after deserialization it is false until the loading
        /// code sets it.
        /// </summary>
        [JsonIgnore]
        public bool Kullanici
        {
            get
            {
                return kullanici;
            }
            set
            {
                kullanici = value;
            }
        }

        /// <summary>
        /// Dogrulama is also excluded from JSON and stays null on a loaded entry until assigned.
        /// </summary>
        [JsonIgnore]
        public KutuphaneDogrulamasi Dogrulama
        {
            get
            {
                return dogrulama;
            }
            set
            {
                dogrulama = value;
            }
        }

        /// <summary>
        /// MalzemeAdi is computed on each read and not stored.
        /// </summary>
        [JsonIgnore]
        public string MalzemeAdi
        {
            get
            {
                // MalzemeEn is used only when OrtakDil.CeviriMi is true and MalzemeEn has at least
                // one character; with CeviriMi true and MalzemeEn of length 0 the result is
                // MalzemeTr, and with CeviriMi false MalzemeTr is returned whatever MalzemeEn
                // holds.
                if (!OrtakDil.CeviriMi || MalzemeEn.Length <= 0)
                {
                    return MalzemeTr;
                }
                return MalzemeEn;
            }
        }
    }

    /// <summary>
    /// Every member is a string, so Tarih is kept exactly as given and is not parsed or compared as
    /// a date here, and an instance attached to KutuphaneKaydi.Dogrulama is not written out with
    /// the entry.
    /// </summary>
    public sealed class KutuphaneDogrulamasi
    {
        private string kayitKodu = Metin.Bos();

        private string kim = Metin.Bos();

        private string tarih = Metin.Bos();

        private string notMetni = Metin.Bos();

        public string KayitKodu
        {
            get
            {
                return kayitKodu;
            }
            set
            {
                kayitKodu = value;
            }
        }

        public string Kim
        {
            get
            {
                return kim;
            }
            set
            {
                kim = value;
            }
        }

        public string Tarih
        {
            get
            {
                return tarih;
            }
            set
            {
                tarih = value;
            }
        }

        public string Not
        {
            get
            {
                return notMetni;
            }
            set
            {
                notMetni = value;
            }
        }
    }
}
