namespace QuadeLin.Garnerex.Hesap
{
	// Rapor özetindeki bir satır: başlık, değer metni, durum ve açıklama.
	public sealed record OzetKalemi(string Baslik, string Deger, OzetDurumu Durum,
		string Aciklama = "");
}
