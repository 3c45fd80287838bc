/*
 * Computes the drag load Qn on a pile from negative skin friction by finding the neutral plane. It
 * returns an empty result when no soil layer is flagged for negative friction. It then picks a
 * settlement profile, falling back to the derived one, and stops with a note if no usable profile
 * exists, if the head load exceeds the vertical capacity, or if the load is zero. Otherwise
 * EksenelYukOturma.TarafsizDuzlem supplies the maximum axial force and the neutral depth, and Qn
 * is the excess over the head load.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

    public static class SuruklemeKoprusu
    {
        /// <summary>Negatif sürtünme (sürükleme) yükü: tarafsız düzlem yöntemiyle Qn.</summary>
        /// <param name="turetilenProfil"><paramref name="zeminOturma"/> boşsa ya da 2 noktadan azsa onun yerine kullanılan türetilmiş profil.</param>
        public static SuruklemeSonucu GercekQn(
            KazikProjesi p,
            double basYukuKn,
            IReadOnlyList<(double z, double t)> zeminOturma,
            double kilKalici = 0.8,
            double kayaZKritM = 0.0005,
            IReadOnlyList<(double z, double t)>? turetilenProfil = null)
        {
            SuruklemeSonucu s = new();
            if (!p.Zemin.Tabakalar.Any(k => k.NegatifSurtunme))
            {
                return s; // negatif sürtünmeli tabaka yok — boş sonuç
            }

            bool mgeProfilKullanildi = false;
            // The derived profile replaces the given one only when the given one is null or has
            // fewer than two points and the derived one has at least two. The flag makes sure the
            // substitution is noted below.
            if ((zeminOturma == null || zeminOturma.Count < 2) && turetilenProfil is { Count: >= 2 })
            {
                zeminOturma = turetilenProfil;
                mgeProfilKullanildi = true;
            }

            if (zeminOturma == null || zeminOturma.Count < 2)
            {
                s.Notlar.Add(OrtakDil.K(baa.bdw.aQu()));
                return s;
            }
            if (mgeProfilKullanildi)
            {
                s.Notlar.Add(OrtakDil.K(baa.bdw.aQV()));
            }

            // Baş yükü taşıma gücünü aşıyorsa tarafsız düzlem aranmaz
            try
            {
                DuseyKapasiteSonucu q = DuseyKapasite.Hesapla(p, 0, null);
                // The capacity without drag is used when it is positive; otherwise the total
                // capacity is used for the comparison.
                double kqt = q.QtvSuruklemesizKn > 1e-9 ? q.QtvSuruklemesizKn : q.QtvKn;
                if (q.Hesaplandi && kqt > 1e-9 && basYukuKn > kqt)
                {
                    s.Notlar.Add(OrtakDil.K(baa.bdw.aQv(), basYukuKn, kqt, basYukuKn / kqt));
                    return s;
                }
            }
            catch { /* kapasite hesaplanamayan profil — denetim atlanır */ }

            // Hızlı dönüş
            if (basYukuKn <= 1e-9)
            {
                s.Notlar.Add(baa.bdw.aQW());
                return s;
            }

            var tar = EksenelYukOturma.TarafsizDuzlem(p, basYukuKn, zeminOturma, kilKalici, 0, kayaZKritM);
            if (!tar.Hesaplandi)
            {
                s.Notlar.Add(OrtakDil.K(baa.bdw.aQw()));
                s.Notlar.AddRange(tar.Notlar);
                return s;
            }

            s.Var = true;
            s.MaksNKn = tar.MaksNKn;
            s.TarafsizDerinlikM = tar.TarafsizDerinlikM;
            // Qn is the part of the maximum axial force above the head load, clamped at zero. A
            // maximum of 900 kN with a 700 kN head load gives 200 kN, while a maximum of 650 kN
            // gives 0.
            s.QnKn = Math.Max(0, tar.MaksNKn - basYukuKn);
            s.Notlar.Add(OrtakDil.K(baa.bdw.aQX(), basYukuKn, s.QnKn, s.TarafsizDerinlikM, s.MaksNKn));
            return s;
        }
    }
