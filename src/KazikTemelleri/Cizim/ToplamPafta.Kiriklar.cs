namespace KazikTemelleri.Cizim;

public static partial class ToplamPafta
{
    private sealed partial class KesitPencereleri
    {
        /// <summary>
        /// Pencereler arasındaki her boşluk için kırık çizgisi konumları: önceki pencerenin alt
        /// ucunun ve sonraki pencerenin üst ucunun kâğıt Y'si.
        /// </summary>
        public IEnumerable<(double, double)> Kiriklar()
        {
            for (int i = 0; i + 1 < Liste.Count; i++)
                yield return (Y(Liste[i].Item2), Y(Liste[i + 1].Item1));
        }
    }
}
