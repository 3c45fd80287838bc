namespace BrireVio;

/// <summary>Esnek radye çözümünün hücre dizisi: hücreler satır satır (önce x, sonra y) sıralıdır.</summary>
internal static class FlexibleSettlementResult
{
    /// <summary>(ix, iy) hücresinin dizideki yeri; satır başına cellsX hücre.</summary>
    internal static int CellIndex(int ix, int iy, int cellsX) => iy * cellsX + ix;
}
