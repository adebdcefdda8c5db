/*
 * Autocomplete for the town, searched by name or postcode. It searches Municipality-type results
 * with no filter and passes a chosen location to the container, which fills the address fields
 * from it. The field shows an option's Ville. Typed text is written into the container's Ville,
 * and when the container's value changes the field reloads Ville and re-renders.
 */
using System;
using System.Threading.Tasks;
using com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse.internallib;
using com.evrivo.lib.BlazorComponents.Models.ComponentDatas;
using Microsoft.AspNetCore.Components;
using Microsoft.FluentUI.AspNetCore.Components;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// Saisie de la ville (nom ou code postal), sans filtre
/// </summary>
public class VilleInput : ABaseAdresseInput
{
    internal override string OptionText(OptionItem<LocalisationData> arg) => arg.Value.Ville;

    internal override RenderFragment OptionTemplate(OptionItem<LocalisationData> arg) => GetTemplate(arg.Text);

    internal override void SelectedOptionChanged(OptionItem<LocalisationData> option)
    {
        if (option != null)
            this.AdresseInputContainer?.SelectLocalisation(option.Value);
    }

    internal override async Task OnSearchTaskAsync(OptionsSearchEventArgs<OptionItem<LocalisationData>> e)
    {
        // No container value is passed, unlike AdresseInput, so towns are never narrowed; in the
        // tests "lyon" yields both Lyon and Lyons-la-Forêt.
        e.Items = await this.Search(e.Text, ETypeRequete.Municipality, null);
    }

    protected override void OnBoundValueChanged(string value)
    {
        if (this.AdresseInputContainer != null)
            this.AdresseInputContainer.Value.Ville = value;
    }

    protected override void OnContainerValueChanged(object sender, EventArgs e)
    {
        this.Value = this.AdresseInputContainer.Value.Ville;
        this.StateHasChanged();
    }
}
