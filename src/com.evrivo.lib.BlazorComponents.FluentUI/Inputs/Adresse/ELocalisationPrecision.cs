/*
 * Tells whether a found location is only a town or a street address.
 */
namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

public enum ELocalisationPrecision
{
    Ville,
    Adresse,
}
