namespace QuadeLin.Araclar;

/// <summary>
/// Text constants of the Word export and the plasticity chart. Their texts are in no file of this
/// repository, so each is an empty string.
/// </summary>
internal static class N
{
    public const string ARAC_WORD_NOTE = "";
    public const string ARAC_WORD_NOTE_EN = "";
    public const string ARAC_WORD_TITLE = "";
    public const string ARAC_WORD_TITLE_EN = "";
    public const string OBJ_ALTTEXT_ARACGRAFIK = "";
    public const string OBJ_ALTTEXT_ARACGRAFIK_EN = "";
    public const string OBJ_ARAC_GIRDILER_FORMAT = "";
    public const string OBJ_ARAC_NUMARA_FORMAT = "";
    public const string OBJ_ARAC_SONUCLAR_FORMAT = "";
    public const string OBJ_BOSGELIR = "";
    public const string OBJ_DOT_PNG = "";
    public const string OBJ_EMDASH_16 = "";
    public const string S_BASLIK_NOTLAR = "";
    public const string S_BASLIK_NOTLAR_EN = "";
    public const string S_BASLIK_UYARI = "";
    public const string S_BASLIK_UYARI_EN = "";
    public const string S_BIRIM = "";
    public const string S_BIRIM_EN = "";
    public const string S_DEGER = "";
    public const string S_DEGER_EN = "";
    public const string S_GIRDILER = "";
    public const string S_GIRDILER_EN = "";
    public const string S_GRAF_ATTERBERG_BASLIK = "";
    public const string S_GRAF_ATTERBERG_BASLIK_EN = "";
    public const string S_GRAF_A_CIZGISI = "";
    public const string S_GRAF_A_CIZGISI_EN = "";
    public const string S_GRAF_LL = "";
    public const string S_GRAF_LL50 = "";
    public const string S_GRAF_MH = "";
    public const string S_GRAF_ML = "";
    public const string S_GRAF_PI = "";
    public const string S_GRAF_PI4 = "";
    public const string S_GRAF_PI7 = "";
    public const string S_GRAF_U_CIZGISI = "";
    public const string S_GRAF_U_CIZGISI_EN = "";
    public const string S_NOT = "";
    public const string S_NOT_EN = "";
    public const string S_PARAMETRE = "";
    public const string S_PARAMETRE_EN = "";
    public const string S_SONUC = "";
    public const string S_SONUCLAR = "";
    public const string S_SONUCLAR_EN = "";
    public const string S_SONUC_EN = "";
}
