namespace Renvefen.Core.Uygulama
{
    /// <summary>
    /// Kademeli raporun hazirlanmasi: her kaydedilmis analiz asamasini (<see cref="RenvefenAsama"/>) bir
    /// <see cref="ReportContent"/>'e cevirip <see cref="ReportBuilder.KademeSonucu"/> olarak
    /// toplar.
    ///
    /// Ilerleme: verilirse her asamanin ilerlemesi %0–100 araligindaki kendi dilimine
    /// "Kademe k/N — " basligiyla yazilir.
    /// </summary>
    public static class KademeliRaporHazirla
    {
        /// <summary>Hatalar listeye eklenir — okunamayan kademeler atlanir, gerisi toplanir.</summary>
        public static List<ReportBuilder.KademeSonucu> Coz(
            ReportProjectInfo info,
            IEnumerable<ReportPhoto> fotograflar,
            IReadOnlyList<RenvefenAsama> asamalar,
            string sekilKlasoru,
            Action<double, string>? ilerleme = null,
            List<string>? hatalar = null)
        {
            // Dongu degiskenleri closure ile paylasiliyor: her asama icin kendi toplam
            // dilimi (p0 + pw·k/N) ve baslik onekiyle raporlar.
            var listeDoluAsama = asamalar;
            var kademeler = new List<ReportBuilder.KademeSonucu>();
            for (int i = 0; i < listeDoluAsama.Count; i++)
            {
                var asama = listeDoluAsama[i];
                // Stage i owns the progress slice [i/N, (i+1)/N): N=4, i=2 gives p0=0.5 and
                // pw=0.25, so a stage-local 0.4 reports 0.6.
                var p0 = (double)i / listeDoluAsama.Count;
                var pw = 1.0 / listeDoluAsama.Count;

                // Declared per iteration, so each callback captures its own asama, p0 and pw; the
                // header shows asama.No, not the loop position.
                void H(double c, string d)
                    => ilerleme?.Invoke(p0 + c * pw,
                        R.Pick($"Stage {asama.No}/{listeDoluAsama.Count} — ", $"Kademe {asama.No}/{listeDoluAsama.Count} — ") + d);

                try
                {
                    var calisma = new WorkspaceState();
                    ProjectStore.LoadFromString(asama.ProjeJson, calisma);
                    var model = calisma.BuildModel(out var hata);
                    if (model == null)
                    {
                        hatalar?.Add(R.Pick(
                            $"Stage {asama.No}: could not compute ({hata}).",
                            $"Kademe {asama.No}: sonuc alinamadi ({hata})."));
                        continue;
                    }
                    // A per-stage subfolder keeps stages from overwriting each other's figures.
                    var icerik = ReportAssembler.Build(model, calisma.Search,
                        Path.Combine(sekilKlasoru, $"kademe{asama.No}"),
                        H, null, false);
                    // Kademeli yolda surum/analiz tarih/kurulus ORTAK metinde olmali (kapak/
                    // imza bloklari tasarimi buna gore dogruluyor); rev/tarih/firma aktarilir.
                    icerik.Info.CopyFrom(info);
                    // Photos go only to the first stage actually added, which is not stage 0 if
                    // that one failed.
                    if (kademeler.Count == 0)
                        icerik.Photos.AddRange(fotograflar);
                    kademeler.Add(new ReportBuilder.KademeSonucu { Asama = asama, Icerik = icerik });
                }
                catch (Exception ex)
                {
                    // Any exception while loading, building or assembling skips just this stage;
                    // without an error list it is dropped.
                    hatalar?.Add(R.Pick(
                        $"Stage {asama.No}: could not read ({ex.Message}).",
                        $"Kademe {asama.No}: okunamadi ({ex.Message})."));
                }
            }
            // May be shorter than asamalar; surviving stages keep their input order.
            return kademeler;
        }
    }
}
