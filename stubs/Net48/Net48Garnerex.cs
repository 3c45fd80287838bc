// Stand-in: .NET 8 framework members that the seepage module calls and net48 lacks (called members only).
// C# 14 extension members on the framework types; the comparer is a small class of the same name.
using System.Runtime.CompilerServices;

namespace System
{
    public static class Net48GarnerexUzantilari
    {
        extension(Array)
        {
            /// <summary>Dizinin her öğesine aynı değeri yazar.</summary>
            public static void Fill<T>(T[] dizi, T deger)
            {
                if (dizi is null) throw new ArgumentNullException(nameof(dizi));
                for (int i = 0; i < dizi.Length; i++) dizi[i] = deger;
            }
        }
    }
}

namespace System.Collections.Generic
{
    /// <summary>Nesneleri başvuru eşitliğiyle karşılaştırır.</summary>
    public sealed class ReferenceEqualityComparer : IEqualityComparer<object?>, System.Collections.IEqualityComparer
    {
        private ReferenceEqualityComparer() { }
        public static ReferenceEqualityComparer Instance { get; } = new();
        public new bool Equals(object? x, object? y) => ReferenceEquals(x, y);
        public int GetHashCode(object? o) => RuntimeHelpers.GetHashCode(o!);
    }
}
