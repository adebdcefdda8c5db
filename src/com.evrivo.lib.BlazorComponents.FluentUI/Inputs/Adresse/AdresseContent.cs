/*
 * Holds the container's address; coordinates and precision are nullable, unlike LocalisationData,
 * so a value can lack a location.
 */
namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// Adresse saisie dans un <see cref="AdresseInputContainer"/>
/// </summary>
public class AdresseContent
{
    public string Libelle { get; set; }
    public string CodePostal { get; set; }
    public string Ville { get; set; }
    public double? Latitude { get; set; }
    public double? Longitude { get; set; }
    public ELocalisationPrecision? Precision { get; set; }
}
