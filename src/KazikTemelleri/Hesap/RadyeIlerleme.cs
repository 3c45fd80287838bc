namespace KazikTemelleri.Hesap;

/// <summary>Radye kurulumu / zarfı sırasında bildirilen ilerleme: yüzde ve aşama metni.</summary>
public sealed record RadyeIlerleme(int Yuzde, string Asama);
