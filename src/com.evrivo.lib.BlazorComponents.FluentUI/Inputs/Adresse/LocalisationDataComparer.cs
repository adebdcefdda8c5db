/*
 * Compares autocomplete options by their LocalisationData alone, ignoring Text, so two option
 * objects carrying equal locations count as the same. A null value equals only another null value
 * and hashes to 0.
 */
using System.Collections.Generic;
using com.evrivo.lib.BlazorComponents.Models.ComponentDatas;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// Deux options sont égales quand leurs localisations le sont
/// </summary>
public class LocalisationDataComparer : IEqualityComparer<OptionItem<LocalisationData>>
{
    public static readonly LocalisationDataComparer Instance = new LocalisationDataComparer();

    public bool Equals(OptionItem<LocalisationData> x, OptionItem<LocalisationData> y) => Equals(x?.Value, y?.Value);

    public int GetHashCode(OptionItem<LocalisationData> obj) => obj?.Value?.GetHashCode() ?? 0;
}
