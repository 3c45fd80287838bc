/*
 * Converts external soil-layer records into the engine's SoilLayer list and collects blocking
 * problems and warnings in a ZeminAktarimSonucu. Uygula then installs that list in a project.
 * Cevir sorts the layers by top depth, numbers them in that order, skips layers without thickness,
 * fills defaults and checks strength and stiffness inputs. Apart from the thickness check, a
 * blocking message does not drop the layer; it only makes Basarili false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iksa.Core.Domain;

namespace Iksa.Core.Services;

public sealed class DisZeminTabakasi
{
    
    public string Ad { get; set; } = string.Empty;

    public string ZeminSinifi { get; set; } = string.Empty;

    public double UstDerinlikM { get; set; }

    public double AltDerinlikM { get; set; }

    public double DogalBirimAgirlikKNm3 { get; set; }

    public double DoygunBirimAgirlikKNm3 { get; set; }

    public double IcselSurtunmeAcisiDerece { get; set; }

    public double EfektifKohezyonKPa { get; set; }

    public double DrenajsizKaymaDayanimiKPa { get; set; }

    
    public double ElastisiteModuluKPa { get; set; }

    
    /// <summary>
    /// Default Poisson ratio used when the source gives none.
    /// </summary>
    public double PoissonOrani { get; set; } = 0.3;

    public bool Drenajsiz { get; set; }
}

public sealed class ZeminAktarimSonucu
{
    public int TabakaSayisi { get; set; }

    
    public List<string> Engeller { get; } = new();

    
    public List<string> Uyarilar { get; } = new();

    
    /// <summary>
    /// False as soon as any blocking message is recorded, even though the layers are still
    /// returned.
    /// </summary>
    public bool Basarili => Engeller.Count == 0;
}

public static class ZeminAktarimi
{
    public static (List<SoilLayer> Tabakalar, ZeminAktarimSonucu Sonuc) Cevir(IReadOnlyList<DisZeminTabakasi> disTabakalar)
    {
        var sonuc = new ZeminAktarimSonucu();
        var hedef = new List<SoilLayer>();

        // A null or empty input yields an empty list with a single blocking message.
        if (disTabakalar == null || disTabakalar.Count == 0)
        {
            sonuc.Engeller.Add("Aktarilacak harici zemin tabakasi yok.");
            return (hedef, sonuc);
        }

        int sira = 0;
        // sira is incremented before the thickness check, so a skipped layer still uses up a
        // number. If the second layer is skipped, the third gets Number 3.
        foreach (var disTabaka in disTabakalar.OrderBy(d => d.UstDerinlikM))
        {
            sira++;
            double kalinlik = disTabaka.AltDerinlikM - disTabaka.UstDerinlikM;

            // A blank name falls back to a name built from the sort position.
            string ad = string.IsNullOrWhiteSpace(disTabaka.Ad) ? $"Zemin Tabakasi {sira}" : disTabaka.Ad;
            // An inverted layer (top 5 m, bottom 3 m, thickness -2) also falls into this skip
            // branch.
            if (kalinlik <= 1e-6)
            {
                sonuc.Engeller.Add(
                    $"{ad}: alt ve ust derinlikler birbiriyle ayni (kalinlik {kalinlik:0.##} m) - tabaka atlandi.");
                continue;
            }

            var tabaka = new SoilLayer
            {
                Number = sira,
                Name = ad,
                Thickness = kalinlik,
                StressState = disTabaka.Drenajsiz ? StressState.Undrained : StressState.Drained,
                NaturalUnitWeight = disTabaka.DogalBirimAgirlikKNm3,
                SaturatedUnitWeight = disTabaka.DoygunBirimAgirlikKNm3,
                FrictionAngle = disTabaka.IcselSurtunmeAcisiDerece,
                EffectiveCohesion = disTabaka.EfektifKohezyonKPa,
                UndrainedShearStrength = disTabaka.DrenajsizKaymaDayanimiKPa,
                PoissonRatio = disTabaka.PoissonOrani,
                YoungModulus = disTabaka.ElastisiteModuluKPa,
            };

            
            // A missing natural unit weight is blocking, but the layer is still added.
            if (disTabaka.DogalBirimAgirlikKNm3 <= 1e-6)
            {
                sonuc.Engeller.Add(ad + ": dogal birim agirlik girilmedi - motorun kalan agirligi 0 olarak hesaplanir.");
            }
            if (disTabaka.DoygunBirimAgirlikKNm3 <= 1e-6)
            {
                // The saturated weight defaults to natural + 1, so 18 kN/m3 becomes 19.
                tabaka.SaturatedUnitWeight = disTabaka.DogalBirimAgirlikKNm3 + 1.0;
                sonuc.Uyarilar.Add(ad + ": doygun birim agirlik girilmedi - varsayilan deger (dogal + 1 kN/m3) kullanilacak.");
            }

            
            // An undrained layer is checked only for undrained strength. A drained layer needs at
            // least one of friction angle or cohesion.
            if (disTabaka.Drenajsiz)
            {
                if (disTabaka.DrenajsizKaymaDayanimiKPa <= 1e-6)
                {
                    sonuc.Engeller.Add(ad + ": drenajsiz kayma dayanimi 0 olarak girilmis.");
                }
            }
            else if (disTabaka.IcselSurtunmeAcisiDerece <= 1e-6 && disTabaka.EfektifKohezyonKPa <= 1e-6)
            {
                
                sonuc.Engeller.Add(ad +
                    ": icsel surtunme acisi ve efektif kohezyon ikisi de 0 - drenajli zemin direnci sifir, tasarim sonucu gecersiz. Zemini 'drenajsiz' olarak isaretleyin ya da degerleri girin.");
            }

            
            // The oedometric modulus is set only when E is positive. The out flag from
            // OedometrikModul chooses which of the two warnings is written, so one of them is
            // always added.
            if (disTabaka.ElastisiteModuluKPa > 1e-6)
            {
                double oedometrik = SoilLayer.OedometrikModul(
                    disTabaka.ElastisiteModuluKPa, disTabaka.PoissonOrani, out var dninVarsayildi);
                tabaka.OedometricModulus = oedometrik;

                if (dninVarsayildi)
                {
                    sonuc.Uyarilar.Add(
                        $"{ad}: poisson orani gecersiz ({disTabaka.PoissonOrani:0.##}) - yan zemin oturmasi hesabi icin Eoed o.daal = E yaklasik kabulu kullanildi.");
                }
                else
                {
                    sonuc.Uyarilar.Add(
                        $"{ad}: E = {disTabaka.ElastisiteModuluKPa / 1000.0:0.#} MPa ve nu = {disTabaka.PoissonOrani:0.##} verildi - yan zemin oturmasi hesabinda Eoed o.daal = E(1 - v)/((1+v)(1-2v)) = {oedometrik / 1000.0:0.#} MPa yaklasik kabulu kullanilacak.");
                }
            }
            else
            {
                sonuc.Engeller.Add(ad +
                    ": elastisite modulu E0 girilmemis - yan zemin birincil oturma degeri PribeDex Iksa'ya hazir gelmez. Oturma hesabi icin E0 gereklidir.");
            }

            
            // Every imported layer gets OCR 1.0 and a wall friction ratio of 0.5. Adhesion is
            // derived from the stress state and strengths already set.
            tabaka.Ocr = 1.0;
            tabaka.WallFrictionRatio = 0.5;
            tabaka.WallAdhesion = SoilLayer.VarsayilanAdezyon(tabaka.StressState, tabaka.EffectiveCohesion, tabaka.UndrainedShearStrength);

            hedef.Add(tabaka);
        }

        // Counts only the layers actually added, not the skipped ones.
        sonuc.TabakaSayisi = hedef.Count;
        return (hedef, sonuc);
    }

    public static void Uygula(ProjectModel project, IReadOnlyList<ShoringSection> hedefler, IReadOnlyList<SoilLayer> tabakalar)
    {
        // Only project is null-checked; the two lists are used directly.
        ArgumentNullException.ThrowIfNull(project);

        // Existing project layers are replaced, not merged. The project and each section receive
        // the results of separate Clone calls instead of the passed-in instances.
        project.SoilLayers.Clear();
        foreach (var tabaka in tabakalar)
        {
            project.SoilLayers.Add(tabaka.Clone());
        }

        foreach (var kesit in hedefler)
        {
            kesit.SoilLayers = tabakalar.Select(t => t.Clone()).ToList();
            // Marks each target section as having its soil set, regardless of its earlier state.
            kesit.SoilInitialised = true;
        }
    }
}
