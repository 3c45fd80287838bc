// Stand-in for the .NET 6+ framework type System.Runtime.CompilerServices.DefaultInterpolatedStringHandler,
// which net48 lacks. Code of the suite (e.g. ContourParser, GarbeRia Report, KazikTemelleriUi) builds
// interpolated text through it directly; the C# compiler also lowers "$..." strings through it.
// It appends to a StringBuilder, formatting IFormattable values with the given provider.
using System.Text;

namespace System.Runtime.CompilerServices;

public struct DefaultInterpolatedStringHandler
{
    private StringBuilder? _sb;
    private readonly IFormatProvider? _provider;

    public DefaultInterpolatedStringHandler(int literalLength, int formattedCount)
    {
        _sb = new StringBuilder(literalLength + formattedCount * 11);
        _provider = null;
    }

    public DefaultInterpolatedStringHandler(int literalLength, int formattedCount, IFormatProvider? provider)
    {
        _sb = new StringBuilder(literalLength + formattedCount * 11);
        _provider = provider;
    }

    public DefaultInterpolatedStringHandler(int literalLength, int formattedCount, IFormatProvider? provider, Span<char> initialBuffer)
        : this(literalLength, formattedCount, provider)
    {
    }

    private StringBuilder Sb => _sb ??= new StringBuilder();

    public void AppendLiteral(string value) => Sb.Append(value);

    public void AppendFormatted<T>(T value) => AppendFormatted(value, 0, null);

    public void AppendFormatted<T>(T value, string? format) => AppendFormatted(value, 0, format);

    public void AppendFormatted<T>(T value, int alignment) => AppendFormatted(value, alignment, null);

    public void AppendFormatted<T>(T value, int alignment, string? format)
    {
        string text = value is IFormattable f ? f.ToString(format, _provider) : value?.ToString() ?? string.Empty;
        Pad(text, alignment);
    }

    public void AppendFormatted(ReadOnlySpan<char> value) => Sb.Append(value.ToString());

    public void AppendFormatted(ReadOnlySpan<char> value, int alignment = 0, string? format = null) => Pad(value.ToString(), alignment);

    public void AppendFormatted(string? value) => Sb.Append(value);

    public void AppendFormatted(string? value, int alignment = 0, string? format = null) => Pad(value ?? string.Empty, alignment);

    public void AppendFormatted(object? value, int alignment = 0, string? format = null) => AppendFormatted<object?>(value, alignment, format);

    private void Pad(string text, int alignment)
    {
        if (alignment > 0 && text.Length < alignment) Sb.Append(' ', alignment - text.Length);
        Sb.Append(text);
        if (alignment < 0 && text.Length < -alignment) Sb.Append(' ', -alignment - text.Length);
    }

    public override string ToString() => _sb?.ToString() ?? string.Empty;

    public string ToStringAndClear()
    {
        string s = ToString();
        _sb = null;
        return s;
    }
}
