/*
 * GarnerexProjeModeli gathers the data of one project into a single object graph serialized with
 * System.Text.Json: ProjeKimligi, YassBilgisi, the SizmaModeli in Kesit, the optional Temel and
 * Iksa objects, the last GarnerexCikti, lists of KomsuYapi, IzlemeNoktasi and IksaAsamasi, plus
 * HaritaAyari and KuyuGrubuTanimi settings. Members built with new start filled in, while Temel,
 * Iksa, SonCikti, Benchmark, KuyuGrubu and AktarimKaynagi start null and readers must check them.
 * Unset doubles use NaN, and EtkinBaslangicSuKotuM resolves a starting value by falling back from
 * BaslangicSuKotuM to the left and then the right value of Kesit.Tanim.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using QuadeLin.Garnerex.Cizim;
using QuadeLin.Garnerex.Domain;
using QuadeLin.Garnerex.Hesap;
using QuadeLin.Garnerex.Kopru;

namespace QuadeLin.Garnerex.Proje
{
    public sealed class GarnerexProjeModeli
    {
        /// <summary>
        /// SemaSurumu starts at 1 for a new model, and a loaded file overwrites it only when its
        /// JSON carries the property, so a file without it also reads as 1.
        /// </summary>
        private int semaSurumu = 1;

        /// <summary>
        /// kimlik, yass, kesit and harita begin as fresh instances so reading their members on a
        /// new model does not hit null, though an explicit JSON null still replaces the instance
        /// with null.
        /// </summary>
        private ProjeKimligi kimlik = new ProjeKimligi();

        private YassBilgisi yass = new YassBilgisi();

        private SizmaModeli kesit = new SizmaModeli();

        /// <summary>
        /// temel, iksa, sonCikti and benchmark have no initializer and stay null until assigned or
        /// loaded.
        /// </summary>
        private GarnerexDisTemel temel;

        private GarnerexDisIksa iksa;

        private GarnerexCikti sonCikti;

        private BenchmarkBilgisi benchmark;

        /// <summary>
        /// The three lists start empty, and their setters take any list, including null, and keep
        /// the reference passed in.
        /// </summary>
        private List<KomsuYapi> komsuYapilar = new List<KomsuYapi>();

        /// <summary>
        /// NaN marks BaslangicSuKotuM as not set, which EtkinBaslangicSuKotuM checks;
        /// System.Text.Json writes and reads NaN only when its number handling allows named
        /// floating-point literals, and otherwise serializing an unset model throws.
        /// </summary>
        private double baslangicSuKotuM = double.NaN;

        private List<IzlemeNoktasi> izlemeNoktalari = new List<IzlemeNoktasi>();

        /// <summary>
        /// isTipi and iksaZamanli take their type's default, the zero enum value and false, when
        /// absent from JSON.
        /// </summary>
        private IsTipi isTipi;

        private List<IksaAsamasi> iksaAsamalari = new List<IksaAsamasi>();

        private bool iksaZamanli;

        /// <summary>
        /// kaziUzunluguM uses the same NaN convention for an unset value and is not derived from
        /// other members here.
        /// </summary>
        private double kaziUzunluguM = double.NaN;

        private HaritaAyari harita = new HaritaAyari();

        /// <summary>
        /// kuyuGrubu and aktarimKaynagi also start null.
        /// </summary>
        private KuyuGrubuTanimi kuyuGrubu;

        private GarnerexKaynakSecimi aktarimKaynagi;

        public int SemaSurumu
        {
            get
            {
                return semaSurumu;
            }
            set
            {
                semaSurumu = value;
            }
        }

        public ProjeKimligi Kimlik
        {
            get
            {
                return kimlik;
            }
            set
            {
                kimlik = value;
            }
        }

        public YassBilgisi Yass
        {
            get
            {
                return yass;
            }
            set
            {
                yass = value;
            }
        }

        public SizmaModeli Kesit
        {
            get
            {
                return kesit;
            }
            set
            {
                kesit = value;
            }
        }

        public GarnerexDisTemel Temel
        {
            get
            {
                return temel;
            }
            set
            {
                temel = value;
            }
        }

        public GarnerexDisIksa Iksa
        {
            get
            {
                return iksa;
            }
            set
            {
                iksa = value;
            }
        }

        public GarnerexCikti SonCikti
        {
            get
            {
                return sonCikti;
            }
            set
            {
                sonCikti = value;
            }
        }

        public BenchmarkBilgisi Benchmark
        {
            get
            {
                return benchmark;
            }
            set
            {
                benchmark = value;
            }
        }

        public List<KomsuYapi> KomsuYapilar
        {
            get
            {
                return komsuYapilar;
            }
            set
            {
                komsuYapilar = value;
            }
        }

        public double BaslangicSuKotuM
        {
            get
            {
                return baslangicSuKotuM;
            }
            set
            {
                baslangicSuKotuM = value;
            }
        }

        public List<IzlemeNoktasi> IzlemeNoktalari
        {
            get
            {
                return izlemeNoktalari;
            }
            set
            {
                izlemeNoktalari = value;
            }
        }

        public IsTipi IsTipi
        {
            get
            {
                return isTipi;
            }
            set
            {
                isTipi = value;
            }
        }

        public List<IksaAsamasi> IksaAsamalari
        {
            get
            {
                return iksaAsamalari;
            }
            set
            {
                iksaAsamalari = value;
            }
        }

        public double KaziUzunluguM
        {
            get
            {
                return kaziUzunluguM;
            }
            set
            {
                kaziUzunluguM = value;
            }
        }

        public bool IksaZamanli
        {
            get
            {
                return iksaZamanli;
            }
            set
            {
                iksaZamanli = value;
            }
        }

        public HaritaAyari Harita
        {
            get
            {
                return harita;
            }
            set
            {
                harita = value;
            }
        }

        public KuyuGrubuTanimi KuyuGrubu
        {
            get
            {
                return kuyuGrubu;
            }
            set
            {
                kuyuGrubu = value;
            }
        }

        public GarnerexKaynakSecimi AktarimKaynagi
        {
            get
            {
                return aktarimKaynagi;
            }
            set
            {
                aktarimKaynagi = value;
            }
        }

        /// <summary>
        /// Recomputed on every read and excluded from JSON, so it always follows the current
        /// BaslangicSuKotuM and Kesit.Tanim.
        /// </summary>
        [JsonIgnore]
        public double EtkinBaslangicSuKotuM
        {
            get
            {
                // A stored number always wins: BaslangicSuKotuM 8.0 returns 8.0 whatever
                // Kesit.Tanim holds.
                if (double.IsNaN(BaslangicSuKotuM))
                {
                    // Without a Kesit.Tanim there is nothing to fall back to and the result stays
                    // NaN.
                    if (Kesit.Tanim != null)
                    {
                        // The left value is preferred and the right one is used only when the left
                        // is NaN; left NaN and right 12.5 gives 12.5, while both NaN gives NaN.
                        if (double.IsNaN(Kesit.Tanim.EtkinSolSuKotuM))
                        {
                            return Kesit.Tanim.EtkinSagSuKotuM;
                        }
                        return Kesit.Tanim.EtkinSolSuKotuM;
                    }
                    return double.NaN;
                }
                return BaslangicSuKotuM;
            }
        }
    }

    /// <summary>
    /// The name starts from Metin.VarsayilanAd() and both coordinates default to 0, so a point
    /// loaded without XM or YM sits at 0, 0 rather than being flagged as missing.
    /// </summary>
    public sealed class IzlemeNoktasi
    {
        private string ad = Metin.VarsayilanAd();

        private double xM;

        private double yM;

        public string Ad
        {
            get
            {
                return ad;
            }
            set
            {
                ad = value;
            }
        }

        public double XM
        {
            get
            {
                return xM;
            }
            set
            {
                xM = value;
            }
        }

        public double YM
        {
            get
            {
                return yM;
            }
            set
            {
                yM = value;
            }
        }
    }

    /// <summary>
    /// All six strings start as string.Empty and are stored as given, with no trimming or checks.
    /// </summary>
    public sealed class ProjeKimligi
    {
        private string projeAdi = string.Empty;

        private string ilIlce = string.Empty;

        private string adaParsel = string.Empty;

        private string isveren = string.Empty;

        private string muellif = string.Empty;

        private string kaynak = string.Empty;

        public string ProjeAdi
        {
            get
            {
                return projeAdi;
            }
            set
            {
                projeAdi = value;
            }
        }

        public string IlIlce
        {
            get
            {
                return ilIlce;
            }
            set
            {
                ilIlce = value;
            }
        }

        public string AdaParsel
        {
            get
            {
                return adaParsel;
            }
            set
            {
                adaParsel = value;
            }
        }

        public string Isveren
        {
            get
            {
                return isveren;
            }
            set
            {
                isveren = value;
            }
        }

        public string Muellif
        {
            get
            {
                return muellif;
            }
            set
            {
                muellif = value;
            }
        }

        public string Kaynak
        {
            get
            {
                return kaynak;
            }
            set
            {
                kaynak = value;
            }
        }
    }

    /// <summary>
    /// AraziKotuM is a plain double defaulting to 0, so an unset value cannot be told apart from 0,
    /// whereas BaslangicDerinligiM is nullable and can carry no value at all.
    /// </summary>
    public sealed class YassBilgisi
    {
        private string sondajAdi = string.Empty;

        private double araziKotuM;

        private double? baslangicDerinligiM;

        public string SondajAdi
        {
            get
            {
                return sondajAdi;
            }
            set
            {
                sondajAdi = value;
            }
        }

        public double AraziKotuM
        {
            get
            {
                return araziKotuM;
            }
            set
            {
                araziKotuM = value;
            }
        }

        public double? BaslangicDerinligiM
        {
            get
            {
                return baslangicDerinligiM;
            }
            set
            {
                baslangicDerinligiM = value;
            }
        }
    }
}
