/*
 * Holds the pile design wizard's output. Each SihirbazAdayi stores one candidate's type, diameter,
 * length, layout counts, spacing and load and capacity figures, and derives its total length,
 * concrete volume and a one-line summary from them. TasarimSihirbaziSonucu collects candidates and
 * suggestions in separate lists, along with notes and the counts of load combinations.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using QuadeLin.Ortak;
using KazikTemelleri.Domain;
using KazikTemelleri.Plan;

namespace KazikTemelleri.Hesap
{
    /// <summary>Tasarım sihirbazının tek kazık adayı.</summary>
    public sealed class SihirbazAdayi
    {
        public KazikTipi Tip { get; set; }
        public double CapM { get; set; }
        public double BoyM { get; set; }
        public bool Gecer { get; set; }
        public int Adet { get; set; }
        public int NX { get; set; }
        public int NY { get; set; }
        public double AralikXM { get; set; }
        public double AralikYM { get; set; }
        public double QtvKn { get; set; }
        public double QtvDepremKn { get; set; }
        public double CekmeKn { get; set; }
        public double NMaksKn { get; set; }
        public string NMaksKombinasyon { get; set; } = "";
        public double NMinKn { get; set; }
        public double HMaksKn { get; set; }
        public double Kullanim { get; set; }
        /// <summary>
        /// NaN until a value is assigned, so an unset settlement can be told apart from a real
        /// zero; the two lateral results below work the same way.
        /// </summary>
        public double OturmaMm { get; set; } = double.NaN;
        public double GrupKapasiteKn { get; set; }
        public double ToplamTalepKn { get; set; }
        public double YatayYMm { get; set; } = double.NaN;
        public double YatayMomentKnM { get; set; } = double.NaN;
        public int PerdeKazigi { get; set; }
        public int BosluktanElenen { get; set; }
        public string Not { get; set; } = "";
        /// <summary>
        /// Total pile length; for example, 6 piles of 15 m give 90 m.
        /// </summary>
        public double MetrajM => Adet * BoyM;
        /// <summary>
        /// Volume of solid circular piles, count × length × πd²/4; for example, 4 piles 20 m long
        /// with a 0.8 m diameter give about 40.2 m³.
        /// </summary>
        public double BetonM3 => Adet * BoyM * Math.PI * CapM * CapM / 4;
        /// <summary>
        /// Left out of JSON output, as is Secenek, so serialized candidates carry no pile positions
        /// or option object.
        /// </summary>
        [JsonIgnore] public System.Collections.Generic.List<KazikYeri> Kaziklar { get; set; } = new();
        [JsonIgnore] public SihirbazSecenegi? Secenek { get; set; }
        /// <summary>
        /// Diameter is turned from metres into centimetres and the usage ratio into a percent
        /// before formatting, so 0.8 and 0.92 appear as Ø80 cm and %92.
        /// </summary>
        public string Ozet => OrtakDil.K("{0} Ø{1} cm / {2:0.0} m · {3} adet ({4}x{5}) · metraj {6:0.0} m · kullanım %{7:0}",
            KazikTasarimSihirbazi.TipAdi(Tip), CapM * 100, BoyM, Adet, NX, NY, MetrajM, Kullanim * 100);
    }
    public sealed class TasarimSihirbaziSonucu
    {
        public bool Hesaplandi { get; set; }
        public System.Collections.Generic.List<SihirbazAdayi> Adaylar { get; } = new();
        public System.Collections.Generic.List<SihirbazAdayi> Oneriler { get; } = new();
        public System.Collections.Generic.List<string> Notlar { get; } = new();
        public int KombinasyonAdedi { get; set; }
        public int DepremKombinasyonAdedi { get; set; }
    }
}
