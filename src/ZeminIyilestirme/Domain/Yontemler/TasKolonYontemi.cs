namespace ZeminIyilestirme.Domain.Yontemler;

/// <summary>Taş kolon imalat yöntemi.</summary>
public enum TasKolonYontemi
{
    /// <summary>Kuru yer değiştirme.</summary>
    KuruYerDegistirme,
    /// <summary>Islak yer değiştirme.</summary>
    IslakYerDegistirme,
    /// <summary>Alttan besleme.</summary>
    AlttanBesleme
}
