/*
 * Parses an arithmetic text once into a tree of closures, then evaluates that tree against a
 * name-to-value map as often as needed. Ayristir creates an Ayristirici over the text. Its
 * recursive-descent methods each consume characters at the shared konum cursor and return a Dugum
 * delegate, one level per grammar rule from Karsilastirma down to Birincil. While parsing, every
 * bare identifier goes into a set that becomes Degiskenler, and table names are resolved through
 * the supplied callback before any evaluation. Hesapla runs the root delegate and turns a missing
 * variable into NaN.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using QuadeLin.Cizim;

namespace QuadeLin.Korelasyon
{
    /// <summary>
    /// Bir denklem ifadesinin güvenli ayrıştırıcısı ve hesaplayıcısı.
    /// Gramer (artan bağlanma gücü):
    /// <code>
    /// ifade    := toplama (karsilastirma toplama)?
    /// toplama  := carpma (('+' | '-') carpma)*
    /// carpma   := us (('*' | '/') us)*
    /// us       := tekli ('^' tekli)*
    /// tekli    := ('+' | '-') tekli | birincil
    /// birincil := sayi | '(' ifade ')' | tanimlayici | tanimlayici '(' arglist ')'
    /// </code>
    /// </summary>
    public sealed class Ifade
    {
        /// <summary>
        /// Each node is a closure over its children, so evaluating the root walks the whole tree on
        /// every call while the text is parsed only once.
        /// </summary>
        private delegate double Dugum(IReadOnlyDictionary<string, double> degerler);

        private readonly Dugum kok;
        private readonly string metin;
        /// <summary>
        /// This is the same set the parser filled, exposed read-only; it lists names found anywhere
        /// in the text, including inside a conditional branch that evaluation may skip.
        /// </summary>
        private readonly IReadOnlyCollection<string> degiskenler;

        /// <summary>Ayrıştırılan metin.</summary>
        public string Metin => metin;

        /// <summary>Metinde geçen değişken adları (<c>TABLO(...)</c> tablo kimlikleri hariç).</summary>
        public IReadOnlyCollection<string> Degiskenler => degiskenler;

        private Ifade(string m, Dugum ast, HashSet<string> dv)
        {
            metin = m;
            kok = ast;
            degiskenler = dv;
        }

        /// <summary>Metni ayrıştırır. <paramref name="tablolar"/>, <c>TABLO(tabloId, x)</c>
        /// çağrılarındaki tablo kimliklerini çözer.
        /// </summary>
        /// <exception cref="IfadeHatasi">
        /// Sözdizimi hatası: açılmayan/kapanmayan parantez, fazla öğe, boş
        /// ifade, tanımlanmamış tablo kimliği veya bilinmeyen işaret.
        /// </exception>
        public static Ifade Ayristir(string metin, Func<string, DogrusalTablo?>? tablolar = null)
        {
            // Parse errors surface here as IfadeHatasi, so a returned Ifade has consumed the whole
            // text and holds a resolved table for every table call.
            Ayristirici bu = new(metin, tablolar);
            Dugum ast = bu.Tamami();
            return new Ifade(metin, ast, bu.Degiskenler);
        }

        /// <summary>İfadeyi değişken değerleriyle hesaplar; eksik değişkende <c>NaN</c> döner.</summary>
        public double Hesapla(IReadOnlyDictionary<string, double> degerler)
        {
            // Only ArgumentException is caught, and the variable node throws it for a missing
            // name, so one missing name makes the whole result NaN, not just its term; double
            // arithmetic itself does not throw, so division by zero gives an infinity and
            // Math.Sqrt of a negative gives NaN.
            try
            {
                return kok.Invoke(degerler);
            }
            catch (ArgumentException)
            {
                return double.NaN;
            }
        }

        /// <summary>Tek geçişli ayrıştırıcı.</summary>
        private sealed class Ayristirici
        {
            private readonly string girdi;
            private readonly Func<string, DogrusalTablo?>? tablolar;

            /// <summary>
            /// Index of the next unread character; every parsing method advances it past what it
            /// consumes, so the methods only work when called in grammar order.
            /// </summary>
            private int konum;
            /// <summary>
            /// Ordinal comparison makes variable names case-sensitive, so "x" and "X" are two
            /// variables, while function names are upper-cased before matching.
            /// </summary>
            private readonly HashSet<string> degiskenler =
                new(StringComparer.Ordinal);

            public HashSet<string> Degiskenler => degiskenler;

            public Ayristirici(string i, Func<string, DogrusalTablo?>? tablolar)
            {
                girdi = i ?? throw new IfadeHatasi(fm.ga.FR());
                this.tablolar = tablolar;
            }

            /// <summary>
            /// Parses one comparison-level expression and then requires that only whitespace
            /// remains; for "1 2" the number 1 is parsed and the error reports offset 2.
            /// </summary>
            public Dugum Tamami()
            {
                Dugum sonuc = Karsilastirma();
                BoslukAtla();
                if (konum != girdi.Length)
                    throw Hata(fm.ga.Fr());

                return sonuc;
            }

            /// <summary>
            /// Joins the given message, the cursor offset rendered with invariant culture and the
            /// whole input, so each parse error shows where reading stopped.
            /// </summary>
            private IfadeHatasi Hata(string mesaj)
            {
                return new(mesaj + fm.ga.FS() + konum.ToString(CultureInfo.InvariantCulture) + fm.ga.Fs() + girdi);
            }

            /// <summary>
            /// Called before looking at a character, so whitespace may sit between any two tokens
            /// but never inside a number or identifier.
            /// </summary>
            private void BoslukAtla()
            {
                while (konum < girdi.Length && char.IsWhiteSpace(girdi[konum]))
                    konum++;
            }

            /// <summary>
            /// Skips whitespace, then tests whether the text at the cursor begins with i without
            /// consuming it; near the end of input the compared substring is shorter than i, so the
            /// test is false.
            /// </summary>
            private bool Baslar(string i)
            {
                BoslukAtla();
                return string.CompareOrdinal(girdi, konum, i, 0, i.Length) == 0;
            }

            /// <summary>
            /// Parses at most one comparison: an additive expression, optionally one operator and a
            /// second additive expression. Comparisons do not chain here, so a further operator is
            /// left unconsumed and its caller rejects it.
            /// </summary>
            private Dugum Karsilastirma()
            {
                Dugum sol = Toplama();
                BoslukAtla();
                string? islec = null;
                // Candidates are tried in this order and the first that prefixes the remaining
                // text wins, so an operator string that begins with another candidate must come
                // before it.
                foreach (string m in new[] { fm.ga.FT(), fm.ga.Ft(), fm.ga.FU(), fm.ga.Fu(), fm.ga.FV(), fm.ga.Fv() })
                {
                    if (Baslar(m))
                    {
                        islec = m;
                        break;
                    }
                }

                if (islec == null)
                    return sol;

                // The cursor moves past the operator only once one has been chosen, because Baslar
                // skips whitespace but never consumes the token.
                konum += islec.Length;
                Dugum sag = Toplama();
                // Each comparison node yields 1 when the relation holds and 0 otherwise, so it can
                // feed arithmetic or a conditional; the branches give <=, >=, !=, <, > and, as the
                // fallback, ==, and any comparison with NaN is 0 except != which is 1.
                if (islec == fm.ga.FT())
                    return delegate (IReadOnlyDictionary<string, double> i2)
                    {
                        double result;
                        result = sol(i2) <= sag(i2) ? 1 : 0;
                        return result;
                    };

                if (islec == fm.ga.Ft())
                    return delegate (IReadOnlyDictionary<string, double> i2)
                    {
                        double result;
                        result = sol(i2) >= sag(i2) ? 1 : 0;
                        return result;
                    };

                if (islec == fm.ga.FU())
                    return delegate (IReadOnlyDictionary<string, double> i2)
                    {
                        double result;
                        result = sol(i2) != sag(i2) ? 1 : 0;
                        return result;
                    };

                if (islec == fm.ga.Fu())
                    return delegate (IReadOnlyDictionary<string, double> i2)
                    {
                        double result;
                        result = sol(i2) < sag(i2) ? 1 : 0;
                        return result;
                    };

                if (islec == fm.ga.FV())
                    return delegate (IReadOnlyDictionary<string, double> i2)
                    {
                        double result;
                        result = sol(i2) > sag(i2) ? 1 : 0;
                        return result;
                    };

                // The last candidate falls through to exact double equality, so 0.1 + 0.2 compared
                // with 0.3 gives 0.
                return delegate (IReadOnlyDictionary<string, double> i2)
                {
                    double result;
                    result = sol(i2) == sag(i2) ? 1 : 0;
                    return result;
                };
            }

            /// <summary>
            /// The loop makes + and - left-associative: "10 - 3 - 2" builds ((10 - 3) - 2) and
            /// gives 5.
            /// </summary>
            private Dugum Toplama()
            {
                Dugum sonuc = Carpma();
                while (true)
                {
                    BoslukAtla();
                    if (konum < girdi.Length && girdi[konum] == '+')
                    {
                        konum++;
                        // A fresh local per iteration is required: a lambda capturing sonuc itself
                        // would see its own reassignment and call itself without end.
                        Dugum sol = sonuc;
                        Dugum sag = Carpma();
                        sonuc = (IReadOnlyDictionary<string, double> i2) => sol(i2) + sag(i2);
                        continue;
                    }

                    if (konum < girdi.Length && girdi[konum] == '-')
                    {
                        konum++;
                        Dugum sol = sonuc;
                        Dugum sag = Carpma();
                        sonuc = (IReadOnlyDictionary<string, double> i2) => sol(i2) - sag(i2);
                        continue;
                    }

                    break;
                }

                return sonuc;
            }

            /// <summary>
            /// Same loop one level down, so "8 / 4 / 2" is (8 / 4) / 2 = 1 and "*" binds tighter
            /// than "+".
            /// </summary>
            private Dugum Carpma()
            {
                Dugum sonuc = Us();
                while (true)
                {
                    BoslukAtla();
                    if (konum < girdi.Length && girdi[konum] == '*')
                    {
                        konum++;
                        Dugum sol = sonuc;
                        Dugum sag = Us();
                        sonuc = (IReadOnlyDictionary<string, double> i2) => sol(i2) * sag(i2);
                        continue;
                    }

                    if (konum < girdi.Length && girdi[konum] == '/')
                    {
                        konum++;
                        Dugum sol = sonuc;
                        Dugum sag = Us();
                        sonuc = (IReadOnlyDictionary<string, double> i2) => sol(i2) / sag(i2);
                        continue;
                    }

                    break;
                }

                return sonuc;
            }

            /// <summary>
            /// The loop makes '^' left-associative, so "2^3^2" is (2^3)^2 = 64; operands come from
            /// Tekli, so a sign binds tighter than the power and "-2^2" is (-2)^2 = 4.
            /// </summary>
            private Dugum Us()
            {
                Dugum sonuc = Tekli();
                while (true)
                {
                    BoslukAtla();
                    if (konum >= girdi.Length || girdi[konum] != '^')
                        break;

                    konum++;
                    Dugum taban = sonuc;
                    Dugum us = Tekli();
                    sonuc = (IReadOnlyDictionary<string, double> i2) => Math.Pow(taban(i2), us(i2));
                }

                return sonuc;
            }

            /// <summary>
            /// Signs may repeat: "--3" gives 3 through two negation nodes, while a leading '+' adds
            /// no node at all.
            /// </summary>
            private Dugum Tekli()
            {
                BoslukAtla();
                if (konum < girdi.Length && girdi[konum] == '-')
                {
                    konum++;
                    Dugum j = Tekli();
                    return (IReadOnlyDictionary<string, double> i) => -j(i);
                }

                if (konum < girdi.Length && girdi[konum] == '+')
                {
                    konum++;
                    return Tekli();
                }

                return Birincil();
            }

            /// <summary>
            /// Chooses by the first non-space character: parenthesis, digit or dot, letter or
            /// underscore; anything else, including end of input, is an error.
            /// </summary>
            private Dugum Birincil()
            {
                BoslukAtla();
                if (konum >= girdi.Length)
                    throw Hata(fm.ga.FW());

                char i = girdi[konum];
                if (i == '(')
                {
                    konum++;
                    // Parentheses restart at the comparison level, so a comparison can be used as
                    // an operand and combined like any other 1-or-0 value.
                    Dugum j = Karsilastirma();
                    BoslukAtla();
                    if (konum >= girdi.Length || girdi[konum] != ')')
                        throw Hata(fm.ga.Fw());

                    konum++;
                    return j;
                }

                if (char.IsDigit(i) || i == '.')
                    return Sayi();

                if (char.IsLetter(i) || i == '_')
                    return TanimlayiciVeyaCagri();

                throw Hata(fm.ga.FX() + i + '\'');
            }

            /// <summary>
            /// Collects digits and dots greedily, then takes an exponent only if a digit follows
            /// the optional sign: "1.5e-3" reads as 0.0015, while in "2e" the 'e' is not consumed
            /// as part of the number.
            /// </summary>
            private Dugum Sayi()
            {
                int j = konum;
                while (konum < girdi.Length && (char.IsDigit(girdi[konum]) || girdi[konum] == '.'))
                    konum++;

                if (konum < girdi.Length && (girdi[konum] == 'e' || girdi[konum] == 'E'))
                {
                    int i = konum + 1;
                    if (i < girdi.Length && (girdi[i] == '+' || girdi[i] == '-'))
                    {
                        i++;
                    }

                    if (i < girdi.Length && char.IsDigit(girdi[i]))
                    {
                        konum = i;
                        while (konum < girdi.Length && char.IsDigit(girdi[konum]))
                            konum++;
                    }
                }

                string text = girdi.Substring(j, konum - j);
                // Dots are not counted while scanning, so "1.2.3" or a lone "." fails here, while
                // ".5" is accepted as 0.5; invariant culture fixes '.' as the decimal separator on
                // every locale.
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture,
                        out var result))
                    throw Hata(fm.ga.Fx() + text + fm.ga.FY());

                return (IReadOnlyDictionary<string, double> i) => result;
            }

            /// <summary>
            /// Reads a run of letters, digits and underscores and may return an empty string; only
            /// the table branch checks for that.
            /// </summary>
            private string Tanimlayici()
            {
                int i = konum;
                while (konum < girdi.Length && (char.IsLetterOrDigit(girdi[konum]) || girdi[konum] == '_'))
                    konum++;

                return girdi.Substring(i, konum - i);
            }

            /// <summary>
            /// An identifier followed by '(' is a call, otherwise a variable, so a zero-argument
            /// function still needs "()" or its name becomes a variable.
            /// </summary>
            private Dugum TanimlayiciVeyaCagri()
            {
                string text = Tanimlayici();
                BoslukAtla();
                if (konum < girdi.Length && girdi[konum] == '(')
                {
                    konum++;
                    return Fonksiyon(text);
                }

                // Only variables are recorded; function names and table names never enter
                // Degiskenler.
                degiskenler.Add(text);
                return (IReadOnlyDictionary<string, double> i) => i.TryGetValue(text, out var value)
                        ? value
                        : throw new ArgumentException(fm.ga.fM() + text);
            }

            /// <summary>
            /// Runs after the opening parenthesis. "()" gives an empty list; otherwise each
            /// comma-separated argument is a full comparison-level expression, and a trailing comma
            /// as in "f(1,)" fails in Birincil on the ')'.
            /// </summary>
            private List<Dugum> ArgumanListesi()
            {
                List<Dugum> list = [];
                BoslukAtla();
                if (konum < girdi.Length && girdi[konum] == ')')
                {
                    konum++;
                    return list;
                }

                while (true)
                {
                    list.Add(Karsilastirma());
                    BoslukAtla();
                    if (konum >= girdi.Length || girdi[konum] != ',')
                        break;

                    konum++;
                }

                if (konum < girdi.Length && girdi[konum] == ')')
                {
                    konum++;
                    return list;
                }

                throw Hata(fm.ga.Fy());
            }

            /// <summary>
            /// Names are matched upper-cased, so calls are case-insensitive; the table branch runs
            /// before any argument list because its first argument is a bare table name, not an
            /// expression.
            /// </summary>
            private Dugum Fonksiyon(string name)
            {
                string buyukAd = name.ToUpperInvariant();
                if (buyukAd == fm.ga.FZ())
                {
                    BoslukAtla();
                    string tabloAdi = Tanimlayici();
                    if (tabloAdi.Length == 0)
                        throw Hata(fm.ga.Fz());

                    BoslukAtla();
                    if (konum >= girdi.Length || girdi[konum] != ',')
                        throw Hata(fm.ga.fA());

                    konum++;
                    Dugum arguman = Karsilastirma();
                    BoslukAtla();
                    if (konum >= girdi.Length || girdi[konum] != ')')
                        throw Hata(fm.ga.Fw());

                    konum++;
                    // The table is resolved at parse time and captured, so an unknown name or a
                    // null resolver fails in Ayristir, not during Hesapla.
                    DogrusalTablo? dogrusalTablo = tablolar?.Invoke(tabloAdi);
                    if (dogrusalTablo == null)
                        throw Hata(fm.ga.fa() + tabloAdi);

                    return (IReadOnlyDictionary<string, double> i2) => dogrusalTablo.Deger(arguman(i2));
                }

                // All arguments are parsed before the name is checked, so a syntax error inside
                // them is reported ahead of an unknown function name.
                List<Dugum> argumanlar = ArgumanListesi();
                if (buyukAd == fm.ga.fB())
                    return TekArgumanli(new Func<double, double>(Math.Sqrt), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fc())
                    return TekArgumanli(new Func<double, double>(Math.Log), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fd())
                    return TekArgumanli(new Func<double, double>(Math.Log10), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fE())
                    return TekArgumanli(new Func<double, double>(Math.Exp), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fb())
                    return TekArgumanli(new Func<double, double>(Math.Atan), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fC())
                    return TekArgumanli(new Func<double, double>(Math.Asin), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fe())
                    return TekArgumanli(new Func<double, double>(Math.Sin), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fF())
                    return TekArgumanli(new Func<double, double>(Math.Cos), argumanlar, buyukAd);

                if (buyukAd == fm.ga.ff())
                    return TekArgumanli(new Func<double, double>(Math.Tan), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fG())
                    return TekArgumanli(new Func<double, double>(Math.Abs), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fh())
                    return TekArgumanli(new Func<double, double>(Radyana), argumanlar, buyukAd);

                if (buyukAd == fm.ga.fI())
                    return TekArgumanli(new Func<double, double>(Dereceye), argumanlar, buyukAd);

                // Constant node returning Math.PI; it accepts only an empty argument list.
                if (buyukAd == fm.ga.e())
                {
                    if (argumanlar.Count != 0)
                        throw Hata(fm.ga.fi());

                    return (IReadOnlyDictionary<string, double> i) => Math.PI;
                }

                // Folds left to right from the first argument, which is returned as is when alone;
                // Math.Min and Math.Max return NaN if any value is NaN.
                if (buyukAd == fm.ga.fg() || buyukAd == fm.ga.fH())
                {
                    if (argumanlar.Count < 1)
                        throw Hata(buyukAd + fm.ga.fJ());

                    bool min = buyukAd == fm.ga.fg();
                    Dugum[] args = argumanlar.ToArray();
                    return delegate (IReadOnlyDictionary<string, double> i)
                    {
                        double sonuc = args[0](i);
                        for (int j = 1; j < args.Length; j++)
                        {
                            double deger = args[j](i);
                            sonuc = min ? Math.Min(sonuc, deger) : Math.Max(sonuc, deger);
                        }

                        return sonuc;
                    };
                }

                // Only the chosen branch is evaluated, so a missing variable in the other one does
                // not produce NaN; any nonzero condition picks the second argument, and NaN counts
                // as nonzero.
                if (buyukAd == fm.ga.fD())
                {
                    if (argumanlar.Count != 3)
                        throw Hata(fm.ga.fj());

                    Dugum kosul = argumanlar[0];
                    Dugum dogruysa = argumanlar[1];
                    Dugum yanlissa = argumanlar[2];
                    return delegate (IReadOnlyDictionary<string, double> i)
                    {
                        return (!(kosul(i) != 0.0)) ? yanlissa(i) : dogruysa(i);
                    };
                }

                throw Hata(fm.ga.fK() + name);
            }

            /// <summary>
            /// Shared arity check for all one-argument functions; ad is used only in the error
            /// message.
            /// </summary>
            private Dugum TekArgumanli(Func<double, double> islev, List<Dugum> argumanlar, string ad)
            {
                if (argumanlar.Count != 1)
                    throw Hata(ad + fm.ga.fk());

                Dugum arguman = argumanlar[0];
                return (IReadOnlyDictionary<string, double> degerler) => islev(arguman(degerler));
            }

            /// <summary>
            /// 180 degrees gives π; Dereceye is the inverse, turning π back into 180.
            /// </summary>
            private static double Radyana(double derece)
            {
                return derece * Math.PI / 180d;
            }

            private static double Dereceye(double radyan)
            {
                return radyan * 180d / Math.PI;
            }
        }
    }
}
