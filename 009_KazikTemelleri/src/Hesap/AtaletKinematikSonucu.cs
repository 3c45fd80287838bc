namespace KazikTemelleri.Hesap;

public sealed class AtaletKinematikSonucu
{
    public bool Hesaplandi { get; set; }
    public List<string> Notlar { get; } = [];
}
