using System;
using System.Collections.Generic;
using QuadeLin.Korelasyon;

namespace Renvefen.Core.Uygulama
{
    /// <summary>Geri analiz bandı hesabının girdisi: zemin, deney, Cn yöntemi ve girilen değerler.</summary>
    public sealed class GeriAnalizBantGirdisi
    {
        /// <summary>
        /// A Kil default means a fresh input always has a valid soil type.
        /// </summary>
        public ZeminTipi Zemin { get; set; } = ZeminTipi.Kil;

        public Deney Deney { get; set; }

        public bool TeyitsizDahil { get; set; }

        public CnYontemi Cn { get; set; }

        /// <summary>
        /// The ordinal comparer makes symbol keys case-sensitive; Hesapla treats a null dictionary
        /// as empty.
        /// </summary>
        public Dictionary<string, double> Degerler { get; set; } =
            new Dictionary<string, double>(StringComparer.Ordinal);
    }
}
