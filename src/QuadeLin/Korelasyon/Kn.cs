namespace QuadeLin.Korelasyon;

/// <summary>
/// Değişken sembolleri: hesap sözlüğünün anahtarları. <see cref="OnIslem.Turet"/> bu adlarla
/// okur ve yazar, <see cref="Degiskenler"/> aynı adlarla girdi tanımlarını ve türetme
/// kaynaklarını tutar, <see cref="Ham"/> formülleri de bu adları kullanır.
/// </summary>
public static class Kn
{
    // Derinlik, birim hacim ağırlıklar, yeraltı suyu ve düşey gerilmeler.
    public const string Z = "Z";
    public const string GammaN = "Gamma";
    public const string Gamma = "GammaDoygun";
    public const string Zw = "Zsu";
    public const string Svk = "SigmaVo";
    public const string Sv = "SigmaVoTotal";

    // SPT: ham vuruş sayısı, enerji oranı, tij boyu, tokmak ve numune tüpü katsayıları.
    public const string KO = "N_Ham";
    public const string Fc = "EnerjiOrani";
    public const string Cu = "SpTijBoyu";
    public const string Es = "HamaracKatsayisi";
    public const string Ea = "SpReBoyu";
    public const string Ce = "N60";
    public const string Cc = "C";
    public const string Ru = "InceDane";
    public const string Qt1 = "Naj";

    // İndeks özellikleri.
    public const string Sf = "LL";
    public const string Lateritlik = "PL";
    public const string H = "PI";
    public const string W = "W";
    public const string Kappa = "Gs";
    public const string Dayaniklilik = "GammaKuru";
    public const string Alpha = "E0";
    public const string Ft = "EL";
    public const string LL = "KilOrani";

    // CPT: qt, fs, Fr, Qtn, Ic, Qt1, qc1N, Kc, qc1Ncs.
    public const string Kf = "Qt";
    public const string Kfnc = "Fs";
    public const string Ic = "Fr";
    public const string Dr = "Qtn";
    public const string CycleNo = "Ic";
    public const string Qe = "Qt1";
    public const string Mo = "Qc1N";
    public const string Kght = "Kc";
    public const string Klim = "Qc1Ncs";

    // Sabitler: OnIslem.Turet her çağrıda yazar (referans gerilme, suyun birim hacim ağırlığı).
    public const string Pa = "P0";
    public const string n17 = Pa;
    public const string g17 = "Gamma_w";

    // Diğer girdiler kendi adlarıyla.
    public const string D50 = "D50";
    public const string D10 = "D10";
    public const string Garnerex = "Garnerex";
    public const string Ip = "Ip";
    public const string Pl = "Pl";
    public const string CaCO3 = "CaCO3";
    public const string Sr = "Sr";
    public const string S = "S";
    public const string Cu500 = "Cu500";
    public const string Su = "Su";
    public const string Plc = "Plc";
    public const string Tutarlilik = "Tutarlilik";
    public const string Rd = "Rd";
    public const string Thita = "Thita";
    public const string ThitaNorm = "ThitaNorm";
    public const string K0d = "K0d";
    public const string Kd = "Kd";
    public const string Ks = "Ks";
    public const string Ir = "Ir";
    public const string Kvs = "Kvs";
}
