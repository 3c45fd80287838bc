/*
 * Computes a hex SHA-256 fingerprint of everything a liquefaction section result depends on, and
 * checks a cached fingerprint against it. Compute resolves borehole names to project boreholes,
 * puts them in a fixed order, and builds an anonymous payload of soil, settings and borehole data.
 * It then serializes that payload to JSON and hashes the UTF-8 bytes. IsCurrent cheaply rejects a
 * missing fingerprint or a different algorithm tag before recomputing and comparing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using BrireVio.Models;

namespace BrireVio
{
    // Likefaksiyon kesit parmak izi.
    internal static class LiquefactionSectionFingerprint
    {
        /// <summary>
        /// The tag is both hashed into the payload and compared in IsCurrent, so changing it makes
        /// every cached fingerprint stale.
        /// </summary>
        private const string Algorithm = "SHA256/LQSEC-v1";

        internal static string Algoritma => Algorithm;

        internal static string Compute(ProjectData project, string sectionName, IEnumerable<string> boreholeNames)
        {
            ArgumentNullException.ThrowIfNull(project);
            ArgumentNullException.ThrowIfNull(boreholeNames);

            // Names match the first project borehole case-insensitively, and unknown names are
            // dropped. Sorting by SectionDistance, then by name, makes the hash independent of
            // input order: names ["B2","B1"] at distances 10 and 0 both give B1, B2. A name listed
            // twice appears twice in the payload.
            var orderedBoreholes = boreholeNames
                .ToList()
                .Select(name => project.Boreholes.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase)))
                .Where(b => b != null)
                .Select(b => b!)
                .OrderBy(b => b.SectionDistance)
                .ThenBy(b => b.Name, StringComparer.OrdinalIgnoreCase)
                .ToList();

            // Only the properties listed here feed the hash, so edits to any other project data
            // leave the fingerprint unchanged. Layers and SPT records are sorted by elevation, so
            // their stored order does not matter.
            var payload = new
            {
                Algorithm = Algorithm,
                SectionName = sectionName,
                Soil = new
                {
                    project.Soil.Sds,
                    project.Soil.Mw,
                    project.Soil.NoGroundWater,
                    project.Soil.GroundWaterLevel
                },
                EffectiveLiquefactionSettings = new
                {
                    project.Settings.CsValue,
                    project.Settings.CbValue,
                    project.Settings.CeValue,
                    project.Settings.RefusalValue,
                    project.Settings.UseFullN60Correction,
                    project.Settings.LiquefactionMethod
                },
                Boreholes = orderedBoreholes
                    .Select(b => new
                    {
                        b.Name,
                        b.TopElevation,
                        b.SectionDistance,
                        b.Depth,
                        b.SptNotPerformed,
                        b.UseProjectGroundWater,
                        b.NoGroundWater,
                        b.GroundWaterLevel,
                        Layers = b.Layers.OrderBy(l => l.TopElevation)
                            .Select(l => new
                            {
                                l.SoilCode,
                                l.TopElevation,
                                l.BottomElevation,
                                l.NaturalUnitWeight,
                                l.SaturatedUnitWeight,
                                l.FineContent,
                                l.PlasticityIndex,
                                l.UseEscs
                            })
                            .ToList(),
                        Spt = b.SptRecords.OrderBy(r => r.Elevation)
                            .Select(r => new
                            {
                                r.Elevation,
                                r.N0_15,
                                r.N15_30,
                                r.N30_45,
                                r.Refusal
                            })
                            .ToList()
                    })
                    .ToList()
            };

            // The 32-byte digest becomes 64 uppercase hex characters.
            string json = JsonSerializer.Serialize(payload);
            byte[] bytes = SHA256.HashData(Encoding.UTF8.GetBytes(json));
            return Convert.ToHexString(bytes);
        }

        internal static bool IsCurrent(
            ProjectData project,
            string sectionName,
            IEnumerable<string> boreholeNames,
            string? cachedAlgorithm,
            string? cachedFingerprint)
        {
            // An empty or whitespace cache entry counts as stale without hashing anything.
            if (string.IsNullOrWhiteSpace(cachedFingerprint))
            {
                return false;
            }

            // A null or differently tagged cache entry comes from another scheme and cannot be
            // compared.
            if (!string.Equals(cachedAlgorithm, Algorithm, StringComparison.Ordinal))
            {
                return false;
            }

            string current = Compute(project, sectionName, boreholeNames);
            // The ordinal comparison means a lowercase copy of the same hex digest would not
            // match.
            return string.Equals(cachedFingerprint, current, StringComparison.Ordinal);
        }
    }
}
