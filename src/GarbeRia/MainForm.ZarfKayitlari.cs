/*
 * Two value-equality types nested in the form. CombinationKey pairs a CaseKind with a
 * ColumnSeparator and compares and hashes on both. It renders either a description built from
 * Resources.Messages texts or a record-style dump of both fields. KazikZarfKaydi pairs a name with
 * a read-only list of (X, Derinlik) points. It compares on the name and on the list object itself,
 * and its Clone shares that list rather than copying the points. Both types expose init-only
 * properties, so values are fixed after construction or an object initializer.
 */
using System.Runtime.CompilerServices;
using System.Text;

namespace GarbeRia;

public partial class MainForm
{
    /// <summary>
    /// Usable as a dictionary key: Equals and GetHashCode both depend on exactly Kind and
    /// Component, so keys that are equal always hash alike.
    /// </summary>
    internal readonly struct CombinationKey : IEquatable<CombinationKey>
    {
        private readonly CaseKind kind;
        private readonly ColumnSeparator component;

        public CombinationKey(CaseKind kind, ColumnSeparator component)
        {
            this.kind = kind;
            this.component = component;
        }

        public CaseKind Kind
        {
            get => kind;
            init => kind = value;
        }

        public ColumnSeparator Component
        {
            get => component;
            init => component = value;
        }

        /// <summary>
        /// Default builds a new key on each read, and it equals any other key holding Low and
        /// ClassA.
        /// </summary>
        public static CombinationKey Default => new CombinationKey(CaseKind.Low, ColumnSeparator.ClassA);

        public string Describe()
        {
            // ClassA and any value not listed fall to the last arm; ClassBPlus reuses the same
            // resource text that the High kind uses below.
            var componentText = Component switch
            {
                ColumnSeparator.ClassB => Resources.Messages.aTm(),
                ColumnSeparator.ClassBPlus => Resources.Messages.ath(),
                ColumnSeparator.ClassC => Resources.Messages.bDb(),
                _ => Resources.Messages.asd()
            };
            // Any Kind other than High, including Low, takes the second text.
            return $"{Resources.Messages.bDA()}{(Kind == CaseKind.High ? Resources.Messages.ath() : Resources.Messages.bDa())}{Resources.Messages.Fn()}{Resources.Messages.bDB()}{componentText}";
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(Resources.Messages.bDC());
            builder.Append(Resources.Messages.Bz());
            // AppendFields always returns true, so a space is always written before the closing
            // brace.
            if (AppendFields(builder)) builder.Append(' ');
            builder.Append('}');
            return builder.ToString();
        }

        private bool AppendFields(StringBuilder builder)
        {
            builder.Append(Resources.Messages.bDc());
            // Enum ToString gives the member name, or the number for a value that has no named
            // member.
            builder.Append(this.Kind.ToString());
            builder.Append(Resources.Messages.bDD());
            builder.Append(this.Component.ToString());
            return true;
        }

        public static bool operator !=(CombinationKey left, CombinationKey right)
        {
            return !(left == right);
        }

        public static bool operator ==(CombinationKey left, CombinationKey right)
        {
            return left.Equals(right);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<CaseKind>.Default.GetHashCode(kind) * -1521134295 + EqualityComparer<ColumnSeparator>.Default.GetHashCode(component);
        }

        public override bool Equals(object? obj)
        {
            return obj is CombinationKey other && Equals(other);
        }

        public bool Equals(CombinationKey other)
        {
            return EqualityComparer<CaseKind>.Default.Equals(kind, other.kind) && EqualityComparer<ColumnSeparator>.Default.Equals(component, other.component);
        }

        /// <summary>
        /// Named Deconstruct2, so tuple-deconstruction syntax such as var (k, c) = key does not use
        /// it; it must be called explicitly.
        /// </summary>
        public void Deconstruct2(out CaseKind kind, out ColumnSeparator component)
        {
            kind = Kind;
            component = Component;
        }
    }

    public sealed class KazikZarfKaydi : IEquatable<KazikZarfKaydi>
    {
        private readonly string name;
        private readonly IReadOnlyList<(double X, double Derinlik)> points;

        public KazikZarfKaydi(string Ad, IReadOnlyList<(double X, double Derinlik)> Noktalar)
        {
            name = Ad;
            points = Noktalar;
        }

        /// <summary>
        /// The copy constructor behind Clone copies the list reference, not the points, so the
        /// clone and the original see the same list.
        /// </summary>
        private KazikZarfKaydi(KazikZarfKaydi original)
        {
            name = original.name;
            points = original.points;
        }

        /// <summary>
        /// The class is sealed, so RecordType is always typeof(KazikZarfKaydi) and the type check
        /// in Equals never rejects an instance.
        /// </summary>
        private Type RecordType => typeof(KazikZarfKaydi);

        public string Ad
        {
            get => name;
            init => name = value;
        }

        public IReadOnlyList<(double X, double Derinlik)> Noktalar
        {
            get => points;
            init => points = value;
        }

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append(Resources.Messages.bDd());
            builder.Append(Resources.Messages.Bz());
            if (AppendMembers(builder)) builder.Append(' ');
            builder.Append('}');
            return builder.ToString();
        }

        private bool AppendMembers(StringBuilder builder)
        {
            // Throws InsufficientExecutionStackException when the stack is too deep to continue,
            // before any member text is appended.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append(Resources.Messages.bDE());
            builder.Append((object?)Ad);
            builder.Append(Resources.Messages.bDe());
            // The list goes through StringBuilder.Append(object), which writes the list's own
            // ToString; for List<T> or an array that is a type name, not the points.
            builder.Append((object?)Noktalar);
            return true;
        }

        public static bool operator !=(KazikZarfKaydi? left, KazikZarfKaydi? right)
        {
            return !(left == right);
        }

        public static bool operator ==(KazikZarfKaydi? left, KazikZarfKaydi? right)
        {
            // ReferenceEquals makes two nulls equal; a null left with a non-null right gives
            // false, and a non-null left defers to Equals, which treats a null right as unequal.
            return ReferenceEquals(left, right) || (left is not null && left.Equals(right));
        }

        public override int GetHashCode()
        {
            // Points hash through the list's own GetHashCode, which is identity-based for List<T>
            // and arrays, matching how Equals compares them.
            return (EqualityComparer<Type>.Default.GetHashCode(RecordType) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(name)) * -1521134295 + EqualityComparer<IReadOnlyList<(double X, double Derinlik)>>.Default.GetHashCode(points);
        }

        public override bool Equals(object? obj)
        {
            return this.Equals(obj as KazikZarfKaydi);
        }

        public bool Equals(KazikZarfKaydi? other)
        {
            // Two records both named "A", built from two separate lists with the same points, are
            // unequal unless the list type overrides Equals; sharing one list instance makes them
            // equal.
            return ReferenceEquals(this, other) || (other is not null && RecordType == other.RecordType && EqualityComparer<string>.Default.Equals(name, other.name) && EqualityComparer<IReadOnlyList<(double X, double Derinlik)>>.Default.Equals(points, other.points));
        }

        public KazikZarfKaydi Clone()
        {
            return new KazikZarfKaydi(this);
        }

        /// <summary>
        /// Named Deconstruct, so var (ad, noktalar) = record works, unlike with CombinationKey.
        /// </summary>
        public void Deconstruct(out string Ad, out IReadOnlyList<(double X, double Derinlik)> Noktalar)
        {
            Ad = this.Ad;
            Noktalar = this.Noktalar;
        }
    }
}
