namespace QuadeLin.Korelasyon;

/// <summary>
/// Korelasyon kütüphanesinin gömülü ham tabloları (<see cref="KorelasyonKutuphanesi"/> ayrıştırır).
/// Her satır bir kayıttır (<see cref="Ayrac.Kayit"/>), alanlar <see cref="Ayrac.Alan"/> ile ayrılır;
/// sayılar değişmez kültürde (nokta ondalık). Zemin kodları <see cref="ZeminBilgi.Kod"/>'dur,
/// değişken adları <see cref="Kn"/>'deki semboller, sabitler P0 (pa = 100 kPa) ve Gamma_w.
/// </summary>
public static class Ham
{
    /// <summary>
    /// Formüller: 0 id | 1 ana id | 2 grup | 3 zeminler | 4 ifade | 5 çıkış birimi | 6 formül metni |
    /// 7 koşul TR | 8 koşul EN | 9 aralıklar (ad:min:max;…) | 10 not TR | 11 not EN | 12 kaynak TR |
    /// 13 kaynak EN | 14 rozet | 15 şüpheli (1) | 16 Excel ifadesi.
    /// </summary>
    public const string Formuller = """
        phi_wolff|phi|phi|GW SW SM|27.1+0.3*C-0.00054*C^2|°|φ' = 27.1 + 0.3·(N₁)₆₀ − 0.00054·(N₁)₆₀²|Kohezyonsuz zeminler|Cohesionless soils|C:0:60|Peck, Hanson & Thornburn (1974) abağının sayısal ifadesi|Numerical fit of the Peck, Hanson & Thornburn (1974) chart|Wolff, T.F. (1989). Pile capacity prediction using parameter functions. ASCE GSP 23, 96–106.|Wolff, T.F. (1989). Pile capacity prediction using parameter functions. ASCE GSP 23, 96–106.|Teyitli|0
        phi_hu|phi|phi|SW SM|(20*C)^0.5+20|°|φ' = √(20·(N₁)₆₀) + 20|Kumlu zeminler, 3.5 ≤ (N₁)₆₀ ≤ 30|Sandy soils, 3.5 ≤ (N₁)₆₀ ≤ 30|C:3.5:30|||Hatanaka, M., Uchida, A. (1996). Empirical correlation between penetration resistance and internal friction angle of sandy soils. Soils and Foundations 36(4), 1–9.|Hatanaka, M., Uchida, A. (1996). Empirical correlation between penetration resistance and internal friction angle of sandy soils. Soils and Foundations 36(4), 1–9.|Teyitli|0
        phi_sch|phi|phi|GW SW SM|ATAN((N60/(12.2+20.3*SigmaVo/P0))^0.34)*57.2957795|°|φ' = tan⁻¹[N₆₀/(12.2 + 20.3·σ'vo/pa)]^0.34|Kohezyonsuz zeminler|Cohesionless soils|N60:0:100|Schmertmann (1975) verisi|After Schmertmann (1975) data|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        phi_mey|phi|phi|GW SW SM|TABLO(MEYERHOF1956, N60)|°|Meyerhof (1956) N₆₀ – φ' tablosu (doğrusal ara değer)|Kohezyonsuz zeminler|Cohesionless soils|N60:4:50|Sınıf aralıklarının uç değerleri arasında doğrusal|Linear between the class bounds|Meyerhof, G.G. (1956). Penetration tests and bearing capacity of cohesionless soils. J. Soil Mech. Found. Div. ASCE 82(SM1), 1–19.|Meyerhof, G.G. (1956). Penetration tests and bearing capacity of cohesionless soils. J. Soil Mech. Found. Div. ASCE 82(SM1), 1–19.|Teyitsiz|0
        dr_sk|Dr|Dr|GW SW SM|100*(C/60)^0.5|%|Dr = 100·√((N₁)₆₀/60)|Normal konsolide kumlar|Normally consolidated sands|C:0:60|||Skempton, A.W. (1986). Standard penetration test procedures and the effects in sands of overburden pressure, relative density, particle size, ageing and overconsolidation. Géotechnique 36(3), 425–447.|Skempton, A.W. (1986). Standard penetration test procedures and the effects in sands of overburden pressure, relative density, particle size, ageing and overconsolidation. Géotechnique 36(3), 425–447.|Teyitli|0
        e_bowles|E|E|SW SM|500*(N60+15)|kPa|Es = 500·(N₆₀ + 15) kPa|Normal konsolide kumlar|Normally consolidated sands||||Bowles, J.E. (1996). Foundation Analysis and Design, 5th ed. McGraw-Hill, New York.|Bowles, J.E. (1996). Foundation Analysis and Design, 5th ed. McGraw-Hill, New York.|Teyitli|0
        e_bowles_gw|E|E|GW|1200*(N60+6)|kPa|Es = 1200·(N₆₀ + 6) kPa|Çakıllı kum ve çakıl|Gravelly sand and gravel||||Bowles, J.E. (1996). Foundation Analysis and Design, 5th ed. McGraw-Hill, New York.|Bowles, J.E. (1996). Foundation Analysis and Design, 5th ed. McGraw-Hill, New York.|Teyitli|0
        vs_it|Vs|Vs|GW SW SM ML CL CH|97*N60^0.314|m/s|Vs = 97·N^0.314 (m/s)|Tüm zeminler|All soils|N60:1:100|||Imai, T., Tonouchi, K. (1982). Correlation of N value with S-wave velocity and shear modulus. Proc. 2nd ESOPT, Amsterdam, 67–72.|Imai, T., Tonouchi, K. (1982). Correlation of N value with S-wave velocity and shear modulus. Proc. 2nd ESOPT, Amsterdam, 67–72.|Teyitli|0
        g0_it|G0|G0|GW SW SM ML CL CH|14.07*N60^0.68|MPa|G₀ = 14.07·N^0.68 (MPa)|Tüm zeminler|All soils|N60:1:100|||Imai, T., Tonouchi, K. (1982). Correlation of N value with S-wave velocity and shear modulus. Proc. 2nd ESOPT, Amsterdam, 67–72.|Imai, T., Tonouchi, K. (1982). Correlation of N value with S-wave velocity and shear modulus. Proc. 2nd ESOPT, Amsterdam, 67–72.|Teyitli|0
        crr_youd|CRR|CRR|SW SM|1/(34-Naj)+Naj/135+50/(10*Naj+45)^2-1/200|-|CRR₇.₅ = 1/(34 − N) + N/135 + 50/(10·N + 45)² − 1/200, N = (N₁)₆₀cs|M = 7.5, (N₁)₆₀cs < 30|M = 7.5, (N₁)₆₀cs < 30|Naj:0:30|||Youd, T.L. ve diğ. (2001). Liquefaction resistance of soils: summary report from the 1996 NCEER and 1998 NCEER/NSF workshops. J. Geotech. Geoenviron. Eng. 127(10), 817–833.|Youd, T.L. et al. (2001). Liquefaction resistance of soils: summary report from the 1996 NCEER and 1998 NCEER/NSF workshops. J. Geotech. Geoenviron. Eng. 127(10), 817–833.|Teyitli|0
        cu_stroud|cu|cu|CL CH|4.4*N60|kPa|cu = f₁·N₆₀, f₁ = 4.4 kPa|Hassas olmayan killer, PI 15–60|Insensitive clays, PI 15–60|||f₁, PI'ye göre 4–6 kPa arasında değişir|f₁ varies between 4 and 6 kPa with PI|Stroud, M.A. (1974). The standard penetration test in insensitive clays and soft rocks. Proc. ESOPT, Stockholm, 2.2, 367–375.|Stroud, M.A. (1974). The standard penetration test in insensitive clays and soft rocks. Proc. ESOPT, Stockholm, 2.2, 367–375.|Teyitli|0
        cu_hara|cu|cu|ML CL CH|29*N60^0.72|kPa|cu = 29·N₆₀^0.72 kPa|Kohezyonlu zeminler|Cohesive soils||||Hara, A., Ohta, T., Niwa, M., Tanaka, S., Banno, T. (1974). Shear modulus and shear strength of cohesive soils. Soils and Foundations 14(3), 1–12.|Hara, A., Ohta, T., Niwa, M., Tanaka, S., Banno, T. (1974). Shear modulus and shear strength of cohesive soils. Soils and Foundations 14(3), 1–12.|Teyitli|0
        cu_tp|cu|cu|ML CL CH|6.25*N60|kPa|cu = qu/2 = 6.25·N₆₀ kPa|Kohezyonlu zeminler|Cohesive soils||||Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York.|Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York.|Teyitsiz|0
        qu_tp|qu|qu|ML CL CH|12.5*N60|kPa|qu = 12.5·N₆₀ kPa|Kohezyonlu zeminler|Cohesive soils||||Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York.|Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York.|Teyitli|0
        phi_rc|phi|phi|GW SW SM|ATAN(0.1+0.38*LOG10(Qt/SigmaVo))*57.2957795|°|φ' = tan⁻¹[0.1 + 0.38·log(qt/σ'vo)]|Kuvars kumları|Quartz sands|||Robertson & Campanella (1983) verisi|After Robertson & Campanella (1983) data|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        phi_km|phi|phi|GW SW SM|17.6+11*LOG10(Qtn)|°|φ' = 17.6 + 11·log(Qtn)|Temiz kumlar|Clean sands|Qtn:1:|||Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        dr_km|Dr|Dr|SW SM|100*(Qtn/305)^0.5|%|Dr = 100·√(Qtn/305)|Normal konsolide, yaşlanmamış kuvars kumları|Normally consolidated, unaged quartz sands|Qtn:0:305|||Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        cu_nkt|cu|cu|ML CL CH|(Qt-SigmaVoTotal)/Plc|kPa|su = (qt − σvo)/Nkt|Nkt = 10–20 (varsayılan 14)|Nkt = 10–20 (default 14)|Plc:10:20|||Lunne, T., Robertson, P.K., Powell, J.J.M. (1997). Cone Penetration Testing in Geotechnical Practice. Blackie, London.|Lunne, T., Robertson, P.K., Powell, J.J.M. (1997). Cone Penetration Testing in Geotechnical Practice. Blackie, London.|Teyitli|0
        ocr_km|OCR|OCR|ML CL CH|0.33*(Qt-SigmaVoTotal)/SigmaVo|-|OCR = 0.33·(qt − σvo)/σ'vo|Hassas olmayan killer|Insensitive clays||||Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        sp_km|SigmaP|SigmaP|ML CL CH|0.33*(Qt-SigmaVoTotal)|kPa|σ'p = 0.33·(qt − σvo)|Hassas olmayan killer|Insensitive clays||||Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        m_km|M|M|ML CL CH|8.25*(Qt-SigmaVoTotal)|kPa|M = 8.25·(qt − σvo)|Killer|Clays||||Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        vs_rob|Vs|Vs|GW SW SM ML CL CH|(10^(0.55*Ic+1.68)*(Qt-SigmaVoTotal)/P0)^0.5|m/s|Vs = [αvs·(qt − σvo)/pa]^0.5, αvs = 10^(0.55·Ic + 1.68)|Yaşlanmamış, çimentolanmamış zeminler|Young, uncemented soils|Ic:1:4|||Robertson, P.K. (2009). Interpretation of cone penetration tests – a unified approach. Can. Geotech. J. 46(11), 1337–1355.|Robertson, P.K. (2009). Interpretation of cone penetration tests – a unified approach. Can. Geotech. J. 46(11), 1337–1355.|Teyitli|0
        e_rob|E|E|GW SW SM|0.015*10^(0.55*Ic+1.68)*(Qt-SigmaVoTotal)|kPa|E' = αE·(qt − σvo), αE = 0.015·10^(0.55·Ic + 1.68)|Yaşlanmamış kumlar|Unaged sands|Ic:1:2.6|||Robertson, P.K. (2009). Interpretation of cone penetration tests – a unified approach. Can. Geotech. J. 46(11), 1337–1355.|Robertson, P.K. (2009). Interpretation of cone penetration tests – a unified approach. Can. Geotech. J. 46(11), 1337–1355.|Teyitli|0
        fc_rw|FC|FC|SW SM ML|1.75*Ic^3.25-3.7|%|FC = 1.75·Ic^3.25 − 3.7|1.26 < Ic < 3.5|1.26 < Ic < 3.5|Ic:1.26:3.5|||Robertson, P.K., Wride, C.E. (1998). Evaluating cyclic liquefaction potential using the cone penetration test. Can. Geotech. J. 35(3), 442–459.|Robertson, P.K., Wride, C.E. (1998). Evaluating cyclic liquefaction potential using the cone penetration test. Can. Geotech. J. 35(3), 442–459.|Teyitli|0
        n60_rob|N60|N60|GW SW SM ML CL CH|(Qt/P0)/10^(1.1268-0.2817*Ic)|-|N₆₀ = (qt/pa)/10^(1.1268 − 0.2817·Ic)|Tüm zeminler|All soils||||Robertson, P.K. (2012). Interpretation of in-situ tests – some insights. Mitchell Lecture, ISC'4, Recife.|Robertson, P.K. (2012). Interpretation of in-situ tests – some insights. Mitchell Lecture, ISC'4, Recife.|Teyitli|0
        phi_mey_dr|phi|phi|GW SW|30+15*Rd|°|φ' = 30 + 0.15·Dr(%)|İnce dane oranı < %5|Fines content < 5%|Rd:0:1|Dr kesir olarak girilir|Dr is entered as a fraction|Meyerhof, G.G. (1956). Penetration tests and bearing capacity of cohesionless soils. J. Soil Mech. Found. Div. ASCE 82(SM1), 1–19.|Meyerhof, G.G. (1956). Penetration tests and bearing capacity of cohesionless soils. J. Soil Mech. Found. Div. ASCE 82(SM1), 1–19.|Teyitli|0
        phi_mey_dr_sm|phi|phi|SM|25+15*Rd|°|φ' = 25 + 0.15·Dr(%)|İnce dane oranı > %5|Fines content > 5%|Rd:0:1|Dr kesir olarak girilir|Dr is entered as a fraction|Meyerhof, G.G. (1956). Penetration tests and bearing capacity of cohesionless soils. J. Soil Mech. Found. Div. ASCE 82(SM1), 1–19.|Meyerhof, G.G. (1956). Penetration tests and bearing capacity of cohesionless soils. J. Soil Mech. Found. Div. ASCE 82(SM1), 1–19.|Teyitli|0
        k0_jaky|K0|K0|GW SW SM|1-SIN(Thita/57.2957795)|-|K₀ = 1 − sin φ'|Normal konsolide kohezyonsuz zeminler|Normally consolidated cohesionless soils|Thita:20:50|||Jaky, J. (1944). The coefficient of earth pressure at rest. J. Soc. Hungarian Architects and Engineers 78(22), 355–358.|Jaky, J. (1944). The coefficient of earth pressure at rest. J. Soc. Hungarian Architects and Engineers 78(22), 355–358.|Teyitli|0
        cc_sk|Cc|Cc|ML CL CH|0.009*(LL-10)|-|Cc = 0.009·(LL − 10)|Normal konsolide, hassasiyeti düşük killer|Normally consolidated clays of low sensitivity|LL:10:|||Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York (Skempton, 1944).|Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York (Skempton, 1944).|Teyitli|0
        cc_nis|Cc|Cc|ML CL CH|1.15*(E0-0.27)|-|Cc = 1.15·(e₀ − 0.27)|Tüm killer|All clays|E0:0.27:|||Nishida, Y. (1956). A brief note on compression index of soil. J. Soil Mech. Found. Div. ASCE 82(SM3), 1027.|Nishida, Y. (1956). A brief note on compression index of soil. J. Soil Mech. Found. Div. ASCE 82(SM3), 1027.|Teyitli|0
        cr_km|Cr|Cr|ML CL CH|0.0463*LL/100*Gs|-|Cr = 0.0463·(LL/100)·Gs|Killer|Clays||||Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Kulhawy, F.H., Mayne, P.W. (1990). Manual on Estimating Soil Properties for Foundation Design. EPRI EL-6800, Palo Alto.|Teyitli|0
        cu_sk57|cu|cu|ML CL CH|SigmaVo*(0.11+0.0037*PI)|kPa|cu/σ'vo = 0.11 + 0.0037·PI|Normal konsolide killer|Normally consolidated clays|PI:0:|||Skempton, A.W. (1957). Discussion on the planning and design of the new Hong Kong airport. Proc. ICE 7, 305–307.|Skempton, A.W. (1957). Discussion on the planning and design of the new Hong Kong airport. Proc. ICE 7, 305–307.|Teyitli|0
        phi_so|phi|phi|ML CL CH|43-10*LOG10(PI)|°|φ' = 43 − 10·log(PI)|Aşırı konsolide, örselenmemiş killer, 4 ≤ PI ≤ 50|Overconsolidated undisturbed clays, 4 ≤ PI ≤ 50|PI:4:50|Ortalama eğri|Mean curve|Sørensen, K.K., Okkels, N. (2013). Correlation between drained shear strength and plasticity index of undisturbed overconsolidated clays. Proc. 18th ICSMGE, Paris, 423–428.|Sørensen, K.K., Okkels, N. (2013). Correlation between drained shear strength and plasticity index of undisturbed overconsolidated clays. Proc. 18th ICSMGE, Paris, 423–428.|Teyitli|0
        eu_500|Eu|Eu|CL CH|500*Cu500|kPa|Eu = 500·cu|Yumuşak – orta katı killer (alt sınır)|Soft to medium stiff clays (lower bound)|||Eu/cu oranı 500–1500 aralığındadır|Eu/cu ranges from 500 to 1500|Bowles, J.E. (1996). Foundation Analysis and Design, 5th ed. McGraw-Hill, New York.|Bowles, J.E. (1996). Foundation Analysis and Design, 5th ed. McGraw-Hill, New York.|Teyitsiz|1
        """;

    /// <summary>Doğrusal tablolar: 0 tablo adı | 1 x | 2 y.</summary>
    public const string Dogrusal = """
        MEYERHOF1956|4|30
        MEYERHOF1956|10|35
        MEYERHOF1956|30|40
        MEYERHOF1956|50|45
        """;

    /// <summary>
    /// Sınıflandırmalar: 0 id | 1 girdi | 2 eşikler | 3 etiketler TR | 4 etiketler EN | 5 ek TR |
    /// 6 ek EN | 7 ek adı TR | 8 ek adı EN | 9 zeminler | 10 kaynak TR | 11 kaynak EN | 12 koşul TR |
    /// 13 koşul EN | 14 rozet | 15 şüpheli.
    /// </summary>
    public const string Siniflar = """
        spt_siki|N60|4;10;30;50|Çok gevşek;Gevşek;Orta sıkı;Sıkı;Çok sıkı|Very loose;Loose;Medium dense;Dense;Very dense|0–15;15–35;35–65;65–85;85–100|0–15;15–35;35–65;65–85;85–100|Dr (%)|Dr (%)|GW SW SM|Terzaghi, K., Peck, R.B. (1948). Soil Mechanics in Engineering Practice. Wiley, New York.|Terzaghi, K., Peck, R.B. (1948). Soil Mechanics in Engineering Practice. Wiley, New York.|Kohezyonsuz zeminler|Cohesionless soils|Teyitli|0
        spt_kivam|N60|2;4;8;15;30|Çok yumuşak;Yumuşak;Orta katı;Katı;Çok katı;Sert|Very soft;Soft;Medium stiff;Stiff;Very stiff;Hard|< 25;25–50;50–100;100–200;200–400;> 400|< 25;25–50;50–100;100–200;200–400;> 400|qu (kPa)|qu (kPa)|ML CL CH|Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York.|Terzaghi, K., Peck, R.B. (1967). Soil Mechanics in Engineering Practice, 2nd ed. Wiley, New York.|Kohezyonlu zeminler|Cohesive soils|Teyitli|0
        plastisite|PI|0;5;10;20;40|Plastik değil;Az plastik;Düşük plastisite;Orta plastisite;Yüksek plastisite;Çok yüksek plastisite|Non-plastic;Slightly plastic;Low plasticity;Medium plasticity;High plasticity;Very high plasticity|||||ML CL CH|Burmister, D.M. (1949). Principles and techniques of soil identification. Proc. Highway Research Board 29, 402–434.|Burmister, D.M. (1949). Principles and techniques of soil identification. Proc. Highway Research Board 29, 402–434.|İnce daneli zeminler|Fine-grained soils|Teyitli|0
        """;

    /// <summary>
    /// Tipik değerler: 0 zeminler | 1 alt başlık TR | 2 alt başlık EN | 3 parametre | 4 birim TR |
    /// 5 birim EN | 6 min | 7 maks (boş: üst sınır yok) | 8 kaynak TR | 9 kaynak EN | 10 not TR |
    /// 11 not EN | 12 şartname (1).
    /// </summary>
    public const string Tipik = """
        GW|Çakıl ve kumlu çakıl, sıkı|Gravel and sandy gravel, dense|E|MPa|MPa|100|200|Bowles (1996)|Bowles (1996)|||0
        GW|Çakıl ve kumlu çakıl, gevşek|Gravel and sandy gravel, loose|E|MPa|MPa|50|150|Bowles (1996)|Bowles (1996)|||0
        GW|Çakıl|Gravel|φ'|°|°|33|45|Meyerhof (1956)|Meyerhof (1956)|||0
        GW|Çakıl|Gravel|γ|kN/m³|kN/m³|19|22|Bowles (1996)|Bowles (1996)|||0
        SW|Kum, gevşek|Sand, loose|E|MPa|MPa|10|25|Bowles (1996)|Bowles (1996)|||0
        SW|Kum, sıkı|Sand, dense|E|MPa|MPa|50|81|Bowles (1996)|Bowles (1996)|||0
        SW|Kum|Sand|φ'|°|°|30|40|Meyerhof (1956)|Meyerhof (1956)|||0
        SW|Kum|Sand|γ|kN/m³|kN/m³|17|21|Bowles (1996)|Bowles (1996)|||0
        SM|Siltli kum|Silty sand|E|MPa|MPa|5|20|Bowles (1996)|Bowles (1996)|||0
        SM|Siltli kum|Silty sand|φ'|°|°|27|35|Meyerhof (1956)|Meyerhof (1956)|Dr ve ince dane oranına bağlı|Depends on Dr and fines content||0
        ML|Silt|Silt|E|MPa|MPa|2|20|Bowles (1996)|Bowles (1996)|||0
        ML|Silt|Silt|Cc|-|-|0.05|0.3|Kulhawy & Mayne (1990)|Kulhawy & Mayne (1990)|||0
        CL CH|Kil, çok yumuşak|Clay, very soft|E|MPa|MPa|2|15|Bowles (1996)|Bowles (1996)|||0
        CL CH|Kil, yumuşak|Clay, soft|E|MPa|MPa|5|25|Bowles (1996)|Bowles (1996)|||0
        CL CH|Kil, orta katı|Clay, medium|E|MPa|MPa|15|50|Bowles (1996)|Bowles (1996)|||0
        CL CH|Kil, sert|Clay, hard|E|MPa|MPa|50|100|Bowles (1996)|Bowles (1996)|||0
        CL CH|Kil, sert|Clay, hard|cu|kPa|kPa|200||Terzaghi & Peck (1967)|Terzaghi & Peck (1967)|Üst sınır yok|No upper bound|0
        CL|Düşük plastisiteli kil|Low-plasticity clay|Cc|-|-|0.1|0.3|Kulhawy & Mayne (1990)|Kulhawy & Mayne (1990)|||0
        CH|Yüksek plastisiteli kil|High-plasticity clay|Cc|-|-|0.3|0.9|Kulhawy & Mayne (1990)|Kulhawy & Mayne (1990)|||0
        GW SW SM ML CL CH|Dane birim hacim ağırlığı|Specific gravity|Gs|-|-|2.6|2.8|TS 1900-1 / ASTM D854|TS 1900-1 / ASTM D854|Deneyle belirlenmelidir|Must be determined by testing|1
        ML CL CH|Kıvam limitleri|Atterberg limits|LL, PL|%|%|0||TS 1900-1 / ASTM D4318|TS 1900-1 / ASTM D4318|Deneyle belirlenmelidir|Must be determined by testing|1
        """;

    /// <summary>
    /// Otomatik uyarılar: 0 id | 1 zeminler (— : tümü) | 2 deney (— : genel) | 3 metin TR | 4 metin EN.
    /// </summary>
    public const string Uyarilar = """
        genel|—|—|Korelasyonlar ön tasarım içindir; tasarım parametreleri deney sonuçlarıyla seçilmelidir.|Correlations are for preliminary design; design parameters must be chosen from test results.
        kil_cu|CL CH|—|Killerde SPT ile drenajsız dayanım korelasyonları geniş saçılım gösterir; UU veya serbest basınç deneyi ile doğrulayın.|SPT-based undrained strength correlations scatter widely in clays; confirm with UU or unconfined compression tests.
        cakil_spt|GW|SPT|Çakıllı zeminlerde iri daneler SPT vuruş sayısını yapay olarak artırabilir.|In gravelly soils coarse particles may inflate the SPT blow count.
        kum_cpt|SW SM|CPT|CPT korelasyonları kuvars kumları için türetilmiştir; karbonatlı veya mikalı kumlarda dikkatli kullanın.|CPT correlations were derived for quartz sands; use with care in carbonate or micaceous sands.
        karisik|GM|—|Karışık zeminde PI formül sütununu seçer (PI < 35: kum-silt-kil, PI ≥ 35: kil); PI girilmezse iki sütun da listelenir.|In mixed soil PI selects the formula column (PI < 35: sand-silt-clay, PI ≥ 35: clay); without PI both columns are listed.
        """;

    /// <summary>
    /// Sağlama vektörleri: 0 formül id | 1 ifade | 2 girdiler (ad=değer;…) | 3 beklenen | 4 tolerans | 5 kaynak.
    /// </summary>
    public const string Sagalama = """
        phi_hu|(20*C)^0.5+20|C=20|40|0.001|Hatanaka & Uchida (1996)
        dr_sk|100*(C/60)^0.5|C=15|50|0.001|Skempton (1986)
        cc_sk|0.009*(LL-10)|LL=50|0.36|0.000001|Terzaghi & Peck (1967)
        cu_nkt|(Qt-SigmaVoTotal)/Plc|Qt=1500;SigmaVoTotal=100;Plc=14|100|0.000001|Lunne, Robertson & Powell (1997)
        fc_rw|1.75*Ic^3.25-3.7|Ic=2|12.949|0.01|Robertson & Wride (1998)
        """;
}
