namespace Garnerex.Ui.Strings;

internal partial class StringPool
{
    /// <summary>
    /// The packed text is in no file of this repository: the data stays empty and every slot of the whole table
    /// (this half, 0–385, and la.mz's half, 386–1174) starts as an empty string, so no accessor
    /// decodes.
    /// </summary>
    static StringPool()
    {
        Data = System.Array.Empty<byte>();
        Cache = new string[1175];
        for (int i = 0; i < Cache.Length; i++)
            Cache[i] = string.Empty;
    }
}
