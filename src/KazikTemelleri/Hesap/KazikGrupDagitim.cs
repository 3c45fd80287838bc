/*
 * Distributes a load on a rigid cap over a pile group and returns each pile's axial and horizontal
 * share along with notes. Dagit first finds the geometric centroid and a centre weighted by
 * lateral stiffness, then turns any eccentric vertical load into extra moments. It solves two
 * independent 3×3 systems with Solve3: one for vertical force and both moments using axial
 * stiffnesses, and one for both horizontal forces and torsion using lateral stiffnesses. Each
 * solved displacement is multiplied back by the pile's stiffness to give its share. Notes about
 * missing rotational or torsional resistance are always recorded, and the others only when notYaz
 * is true.
 */
using KazikTemelleri.Domain;
using QuadeLin.Ortak;

namespace KazikTemelleri.Hesap;

/// <summary>
/// Rijit başlık altındaki kazık grubunda düşey yük, momentler, yatay yükler ve burulmanın
/// kazıklara dağıtımı. Her kazık için eksenel (Kv) ve yanal (Kh) rijitlik kullanılır;
/// rijitlik verilmezse tüm kazıklar için 1 alınır.
/// </summary>
public static class KazikGrupDagitim
{
    public static GrupDagitimSonucu Dagit(IReadOnlyList<KazikYeri> kaziklar, YapiYuku yuk, bool notYaz = true,
        IReadOnlyList<KazikRijitligi>? rijitlik = null)
    {
        var bt = new GrupDagitimSonucu();
        int n = kaziklar.Count;
        // With no piles the result comes back holding a single note and with Hesaplandi still
        // false, so callers must check that flag before reading shares.
        if (n == 0) { bt.Notlar.Add(baa.bdw.agL()); return bt; }

        // katsayılar: her kazık için Kv ve Kh — KazikRijitligi verilmişse bireysel, yoksa 1
        double[] kv = new double[n];
        double[] kh = new double[n];
        bool birlasik = false;
        for (int i = 0; i < n; i++) {
            // Stiffness is matched by pile number, and if several entries share a number the first
            // one wins. A missing entry, or a value at or below 1e-9, falls back to 1, which makes
            // the distribution purely geometric.
            var r = rijitlik?.FirstOrDefault(q => q.No == kaziklar[i].No);
            kv[i] = r is { KvKnM: > 1e-9 } ? r.KvKnM : 1.0;
            kh[i] = r is { KhKnM: > 1e-9 } ? r.KhKnM : 1.0;
        }
        // birlasik becomes true only when stiffnesses were supplied and at least two piles differ
        // in Kv or Kh; it later selects the more detailed horizontal-load note.
        if (rijitlik is not null)
            birlasik = kv.Distinct().Count() > 1
                    || kh.Distinct().Count() > 1;

        bt.MerkezX = kaziklar.Average(k => k.X);
        bt.MerkezY = kaziklar.Average(k => k.Y);
        // These inertias are unweighted sums of squared distances about the geometric centroid and
        // only feed the summary note; the solution itself uses the kv-weighted sums in J.
        bt.Ixx = kaziklar.Sum(k => Math.Pow(k.Y - bt.MerkezY, 2));
        bt.Iyy = kaziklar.Sum(k => Math.Pow(k.X - bt.MerkezX, 2));
        double sumKh = kh.Sum();
        // The stiffness centre is only reported; dx and dy below are still measured from the
        // geometric centroid, so torsion is taken about that point.
        bt.RijitlikMerkeziX = sumKh > 1e-12 ? kaziklar.Select((k, i) => kh[i] * k.X).Sum() / sumKh : bt.MerkezX;
        bt.RijitlikMerkeziY = sumKh > 1e-12 ? kaziklar.Select((k, i) => kh[i] * k.Y).Sum() / sumKh : bt.MerkezY;
        // A NaN application point places the load at the centroid, giving zero eccentricity.
        double uX = double.IsNaN(yuk.UygulamaX) ? bt.MerkezX : yuk.UygulamaX;
        double uY = double.IsNaN(yuk.UygulamaY) ? bt.MerkezY : yuk.UygulamaY;
        double oX = uX - bt.MerkezX, oY = uY - bt.MerkezY;
        // An offset vertical load adds moment: V = 1000 kN with oY = 0.2 m adds 200 kNm to Mx, and
        // oX feeds My the same way.
        double Mx = yuk.MxKnM + yuk.VKn * oY;
        double My = yuk.MyKnM + yuk.VKn * oX;
        // Horizontal loads acting away from the centroid cause torsion. For example, Hy =
        // 100 kN with uX 0.5 m past MerkezX gives Tg = 50 kNm.
        double Tg = yuk.HyKn * oX - yuk.HxKn * oY;
        double Tk = yuk.TKnM + Tg;
        if (notYaz && (Math.Abs(oX) > 1e-6 || Math.Abs(oY) > 1e-6))
            bt.Notlar.Add(OrtakDil.K(baa.bdw.agl(), oX, oY, yuk.VKn * oX, yuk.VKn * oY));

        double[] dx = new double[n], dy = new double[n];
        for (int i = 0; i < n; i++) { dx[i] = kaziklar[i].X - bt.MerkezX; dy[i] = kaziklar[i].Y - bt.MerkezY; }

        // düşey sistem: (V, Mx, My)
        var J = new double[3, 3];
        double[] F = { yuk.VKn, Mx, My };
        // Unknowns are settlement G[0] and rotations G[1], G[2], so pile i carries kv·(G0 + dy·G1
        // + dx·G2), and the rows enforce ΣN = V, ΣN·dy = Mx and ΣN·dx = My. With all kv = 1 and a
        // symmetric layout this gives V/n, Mx/Ixx and My/Iyy.
        for (int i = 0; i < n; i++) {
            J[0, 0] += kv[i]; J[0, 1] += kv[i] * dy[i];  J[0, 2] += kv[i] * dx[i];
            J[1, 0] += kv[i] * dy[i]; J[1, 1] += kv[i] * dy[i] * dy[i]; J[1, 2] += kv[i] * dx[i] * dy[i];
            J[2, 0] += kv[i] * dx[i]; J[2, 1] += kv[i] * dx[i] * dy[i]; J[2, 2] += kv[i] * dx[i] * dx[i];
        }
        bool dYonVarMi = J[1, 1] > 1e-9;
        bool dXonVarMi = J[2, 2] > 1e-9;
        // When both rotational terms exist but their 2×2 determinant is negligible, as with every
        // pile on one inclined line, the two rotations are not independent and the dy rotation is
        // dropped.
        if (dYonVarMi && dXonVarMi && J[1, 1] * J[2, 2] - J[1, 2] * J[2, 1] <= 1e-9 * J[1, 1] * J[2, 2])
            dYonVarMi = false;
        // A moment the layout has no lever arm for, such as Mx when all piles lie on one row
        // parallel to X, is noted and then discarded.
        if (!dXonVarMi && Math.Abs(My) > 1e-6)
            bt.Notlar.Add(OrtakDil.K(baa.bdw.agM()));
        if (!dYonVarMi && Math.Abs(Mx) > 1e-6)
            bt.Notlar.Add(OrtakDil.K(baa.bdw.agm()));

        // dönme rijitliği olmayan eksenleri sabitle
        if (!dYonVarMi) { J[1, 1] = 1; J[1, 0] = J[0, 1] = J[1, 2] = J[2, 1] = 0; F[1] = 0; }
        // Replacing a row with identity and zero load pins that rotation at zero while keeping the
        // matrix solvable.
        if (!dXonVarMi) { J[2, 2] = 1; J[2, 0] = J[0, 2] = J[2, 1] = J[1, 2] = 0; F[2] = 0; }
        var G = Solve3(J, F);

        // yatay sistem: (Hx, Hy, T)
        var H = new double[3, 3];
        double[] D = { yuk.HxKn, yuk.HyKn, Tk };
        // Pile i moves by W0 − W2·dy in x and by W1 + W2·dx in y, where W2 is the cap twist; the
        // rows balance Hx, Hy and the torque Tk about the centroid.
        for (int i = 0; i < n; i++) {
            H[0, 0] += kh[i]; H[0, 2] += -kh[i] * dy[i];
            H[1, 1] += kh[i]; H[1, 2] += kh[i] * dx[i];
            H[2, 0] += -kh[i] * dy[i]; H[2, 1] += kh[i] * dx[i];
            H[2, 2] += kh[i] * (dx[i] * dx[i] + dy[i] * dy[i]);
        }
        // H[2,2] is ΣKh·r², which vanishes only when every pile sits at the centroid, as with a
        // single pile; torsion is then noted and suppressed.
        if (H[2, 2] <= 1e-9) {
            if (Math.Abs(Tk) > 1e-6) bt.Notlar.Add(OrtakDil.K(baa.bdw.agN()));
            H[2, 2] = 1; H[2, 0] = H[0, 2] = H[2, 1] = H[1, 2] = 0; D[2] = 0;
        }
        var W = Solve3(H, D);

        for (int i = 0; i < n; i++) {
            double Nduseyli = kv[i] * G[0];
            double Nm = kv[i] * (dy[i] * G[1] + dx[i] * G[2]);
            bt.Paylar.Add(new KazikPayi {
                No = kaziklar[i].No, X = kaziklar[i].X, Y = kaziklar[i].Y,
                NDuseyKn = Nduseyli, NMomentKn = Nm, NKn = Nduseyli + Nm,
                KvKnM = kv[i], KhKnM = kh[i],
                HxKn = kh[i] * (W[0] - W[2] * dy[i]),
                HyKn = kh[i] * (W[1] + W[2] * dx[i])
            });
        }
        if (notYaz) {
            bt.Notlar.Add(OrtakDil.K(baa.bdw.agn(), n, bt.MerkezX, bt.MerkezY, bt.Ixx, bt.Iyy, bt.Ip));
            bt.Notlar.Add(OrtakDil.K(baa.bdw.agO(), bt.EnBuyukNKn, bt.EnKucukNKn, yuk.VKn / n));
            if (bt.CekmeVar)
                bt.Notlar.Add(OrtakDil.K(baa.bdw.ago(), bt.EnKucukNKn));
            if (Math.Abs(yuk.HxKn) + Math.Abs(yuk.HyKn) > 1e-9 || Math.Abs(Tk) > 1e-9)
            {
                // With uniform lateral stiffness one maximum is reported; with differing
                // stiffnesses the note also gives the Kh range and the smallest share, plus the
                // stiffness-centre offset when it is nonzero.
                if (!birlasik)
                    bt.Notlar.Add(OrtakDil.K(baa.bdw.agP(), bt.EnBuyukHKn));
                else
                {
                    bt.Notlar.Add(OrtakDil.K(baa.bdw.agp(),
                        bt.Paylar.Min(p => p.KhKnM), bt.Paylar.Max(p => p.KhKnM),
                        bt.EnBuyukHKn, bt.Paylar.Min(p => p.HKn)));
                    double sapX = bt.RijitlikMerkeziX - bt.MerkezX, sapY = bt.RijitlikMerkeziY - bt.MerkezY;
                    if (Math.Abs(sapX) > 1e-6 || Math.Abs(sapY) > 1e-6)
                        bt.Notlar.Add(OrtakDil.K(baa.bdw.agQ(), bt.RijitlikMerkeziX, bt.RijitlikMerkeziY, sapX, sapY, Tg));
                }
            }
            // This note shows the applied torque, then the eccentric part Tg only when it is
            // nonzero, then the total Tk.
            if (Math.Abs(yuk.TKnM) > 1e-9)
                bt.Notlar.Add(baa.bdw.agq() + $"{yuk.TKnM:F2}" + baa.bdw.dK()
                    + (Math.Abs(Tg) > 1e-9 ? baa.bdw.agR() + $"{Tg:F2}" + baa.bdw.dK() : baa.bdw.A())
                    + baa.bdw.sD() + $"{Tk:F2}" + baa.bdw.agr() + baa.bdw.agS());
            bt.Notlar.Add(OrtakDil.K(baa.bdw.ags()));
        }
        // Hesaplandi is set only on this full path and never on the empty-group return.
        bt.Hesaplandi = true;
        return bt;
    }

    /// <summary>
    /// Solves a 3×3 system by Gaussian elimination with partial pivoting on a copy, leaving a and f
    /// unchanged. If a pivot falls below 1e-12 it returns all zeros, so a singular system yields
    /// zero shares instead of an exception.
    /// </summary>
    private static double[] Solve3(double[,] a, double[] f)
    {
        // 3×3 Gauss eleminasyonu
        var m = new double[3, 4];
        for (int r = 0; r < 3; r++) { for (int c = 0; c < 3; c++) m[r, c] = a[r, c]; m[r, 3] = f[r]; }
        for (int col = 0; col < 3; col++) {
            int piv = col; for (int r = col + 1; r < 3; r++) if (Math.Abs(m[r, col]) > Math.Abs(m[piv, col])) piv = r;
            if (Math.Abs(m[piv, col]) < 1e-12) return new double[3];
            if (piv != col) for (int c = 0; c < 4; c++) (m[col, c], m[piv, c]) = (m[piv, c], m[col, c]);
            for (int r = col + 1; r < 3; r++) { double q = m[r, col] / m[col, col]; for (int c = col; c < 4; c++) m[r, c] -= q * m[col, c]; }
        }
        var x = new double[3];
        // Back substitution runs from the last row up, because each row needs the unknowns already
        // found below it.
        for (int r = 2; r >= 0; r--) { double s = m[r, 3]; for (int c = r + 1; c < 3; c++) s -= m[r, c] * x[c]; x[r] = s / m[r, r]; }
        return x;
    }
}
