/*
 * Maps dotted field keys to Turkish help texts for project, material, unit, system, solver-run and
 * report fields, and falls back to one default sentence for any key without an entry. Callers read
 * a text through Get or can enumerate the read-only Entries map directly.
 */
namespace Iksa.Ui.DesignerPilot;

public static class FieldDocumentation
{
    /// <summary>
    /// Text that Get returns for every key missing from Entries; it says that no detailed
    /// description has been added for the field yet.
    /// </summary>
    public const string Default = "Bu alan için henüz ayrıntılı açıklama eklenmedi.";

    /// <summary>
    /// Keys use a prefix before the dot to group fields, and the unit keys (kN, kNm2, m, mm) sit
    /// under the project prefix. The dictionary uses the default string comparer, so lookups are
    /// ordinal and case-sensitive: "Materials.gamma" finds nothing and falls back to Default. In an
    /// indexer initializer a repeated key overwrites the earlier text instead of throwing, so each
    /// key should appear only once.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> Entries = new Dictionary<string, string>
    {
        ["project.code"] = "Proje için kısa ve benzersiz bir tanımlayıcı. Rapor başlıkları, dosya adı önerileri ve proje kartı bu kodu koda dayalı olarak gösterir.",
        ["project.name"] = "Rapor kapaklarında ve ekip ekranlarında kullanılacak proje adı. Örneğin istinat duvarı, gabion veya itme temeli proje adları burada saklanır.",
        ["project.client"] = "Raporun sunulacağı işveren, belediye, şantiye veya müşteri adı. Kapak ve özet bölümlerinde bu bilgi görünür.",
        ["project.engineer"] = "Raporu hazırlayan mühendisin adı. Rapor imza alanlarında ve üretim kayıtlarında ana sorumlu bilgisi olarak gösterilir.",
        ["project.lastModified"] = "Projenin en son kaydedildiği zaman bilgisidir. Sürüm karşılaştırması ve dosya takibinde kullanılır.",
        ["materials.gamma"] = "Zemin birim hacim ağırlığı. Duvara binen toprak yükü ve üstyük dengesi bu değere göre hesaplanır.",
        ["materials.groundwater"] = "Zemindeki su basamağı derinliği. Su yüksekse iksa yükleri ve duvar arkası ödünç dengesi buna göre değerlendirilir.",
        ["materials.allowableBearing"] = "İzin verilen taban gerilmesi. Taban basınçları bu sınırı aşmamalıdır.",
        ["materials.frictionAngle"] = "Zemin kama sürtünme açısı. Devrilme ve kayma güvenliklerinde duvar arkası toprak direncine girer.",
        ["materials.soilType"] = "Zemin tipi seçimi. İksa riskleri ve inceleme dili bu seçime göre uyarlanır.",
        ["materials.activeAdd"] = "Aktif toprak basıncı artışı. Kolon, kazık ve palplanş ara donatıları dahil yatay yük artışını etkiler.",
        ["materials.overloadTerrace"] = "Çalışma terası veya temel üstü üstyük yükü. Yan duvarın güvenliği sınırlıysa buradaki yük ana gelen nedenlerden biri olur.",
        ["materials.supportPreload"] = "Geri alma ankraj yüklemesi. Ankrajlı iksa ve tokmak hesaplarında sağlam ankraj teması için etkin değer kullanılır.",
        ["project.kN"] = "Tüm yük ve reaksiyon birimi: kN. Ağırlıklar, itmeler ve mesnet tepkileri kilonewton cinsinden görünür.",
        ["project.kNm2"] = "Yayılı yüklerde birim alan dayanımı: kN/m2. Taban basıncı, üstyük ve zemin taşıma oranları bu birimde raporlanır.",
        ["project.m"] = "Mesnet derinliği, açıklık ve kabarma/diyagram konumlarında birim. Koordinatlar metre cinsinden görülür.",
        ["project.mm"] = "Donatı aralığı, lokma kabı çapı ve detay ölçüleri millimetre cinsindendir.",
        ["system.type"] = "Proje ile birlikte oluşturulan ana mühendislik sistemi. İksa, istinat, sonlu eleman, jeofizik, gömülü zemin betonu ve kazı/tehir analizleri aynı belgede ortak zemin ve yükleri okur.",
        ["solverRun.status"] = "Çalıştırma durumu toplu raporun ekibe verilebilirlik sınırını okunur biçimde gösterir.",
        ["report.bundleGate"] = "Dağıtım kapısı Tam rapor paketinde Tam durumuysa rapor toplu olarak ekibe verilebilir. Yalnız sınırlı veride Kısmi, yalnız analiz yerinde okunan sinyalde İnceleme gerekli döner.",
        ["report.bundleReady"] = "İçindekiler tablosu analiz, jeofizik, gömülü zemin betonu, kazı ve çeper Tam rapor paketine dahil edilen sonuçlarla üretilir. Diğer eklentiler görünür Kısmi/İnceleme geçidiyle korunur.",
        ["report.distribution"] = "Ekip dağıtımı yerel çıktı paketi üzerinden ilerler. Ekibe verilebilirlik Tam rapor paketindeki Tam geçidine ve bu toplu geçidin Tam olmasına bağlıdır.",
    };

    /// <summary>
    /// Returns the entry text when the key exists and Default otherwise. For example,
    /// Get("materials.gamma") returns the soil unit weight text, while Get("materials.cohesion")
    /// returns Default. A null key makes TryGetValue throw ArgumentNullException instead of
    /// returning Default.
    /// </summary>
    public static string Get(string key)
    {
        return Entries.TryGetValue(key, out var value) ? value : Default;
    }

}
