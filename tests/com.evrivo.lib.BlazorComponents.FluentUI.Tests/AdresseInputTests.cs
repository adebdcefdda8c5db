/*
 * Renders an AdresseInputContainer holding a VilleInput and then an AdresseInput, as a host would.
 * The tests drive both Fluent autocompletes directly by raising OnOptionsSearch and
 * SelectedOptionChanged. Searches go over HTTP to the GeoPf stub program, started once in this
 * process on a free loopback port whose address replaces AdresseInputConfig.GeopfUrl. Each test
 * awaits that startup before rendering and records the container's ValueChanged argument to check
 * that a choice publishes the container's own AdresseContent instance.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Bunit;
using com.evrivo.lib.BlazorComponents.FluentUI.Extensions;
using com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;
using com.evrivo.lib.BlazorComponents.Models.ComponentDatas;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.FluentUI.AspNetCore.Components;
using Xunit;
using Autocomplete = Microsoft.FluentUI.AspNetCore.Components.FluentAutocomplete<com.evrivo.lib.BlazorComponents.Models.ComponentDatas.OptionItem<com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse.LocalisationData>>;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Tests;

/// <summary>
/// Conteneur, VilleInput et AdresseInput comme un hôte les assemble, contre le stand-in stubs/GeoPf démarré ici
/// </summary>
public class AdresseInputTests : BunitContext
{
    /// <summary>
    /// Static, so the stub server starts once for all tests and every test awaits the same task.
    /// </summary>
    private static readonly Task GeoPf = StartGeoPf();
    private AdresseContent _changed;

    private static async Task StartGeoPf()
    {
        // Binding port 0 lets the OS pick a free port, which is read back and released so the stub
        // can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}";
        listener.Stop();
        // The stub's entry point runs on its own thread because app.Run blocks; making it a
        // background thread keeps it from holding the test process open.
        new Thread(() => typeof(Program).Assembly.EntryPoint.Invoke(null, [new[] { "--urls", url }])) { IsBackground = true }.Start();
        using var http = new HttpClient();
        // Polls up to 100 times, 100 ms apart (about ten seconds). Any HTTP response, even a 404
        // on the root, counts as started; only connection failures retry.
        for (var i = 0; i < 100; i++)
        {
            try { await http.GetAsync(url); break; }
            catch (HttpRequestException) { await Task.Delay(100); }
        }
        // Set after the polling loop, so components rendered after awaiting GeoPf query the stub
        // rather than the default address.
        AdresseInputConfig.GeopfUrl = url;
    }

    private async Task<(IRenderedComponent<AdresseInputContainer>, IRenderedComponent<Autocomplete>, IRenderedComponent<Autocomplete>)> RenderAdresse(AdresseContent value)
    {
        await GeoPf;
        // Loose mode answers the Fluent components' unplanned JS interop calls with default values
        // instead of failing the render.
        this.JSInterop.Mode = JSRuntimeMode.Loose;
        this.Services.AddFluentUIComponents();
        this.Services.RegisterBlazorComponentsFluentUiService();
        var cut = this.Render<AdresseInputContainer>(p => p
            .Add(c => c.Value, value)
            .Add(c => c.ValueChanged, v => this._changed = v)
            .AddChildContent<VilleInput>()
            .AddChildContent<AdresseInput>());
        // Components are found in render order, so the first autocomplete is VilleInput's and the
        // second is AdresseInput's, following the child content order.
        var inputs = cut.FindComponents<Autocomplete>();
        return (cut, inputs[0], inputs[1]);
    }

    private static async Task<OptionItem<LocalisationData>[]> Search(IRenderedComponent<Autocomplete> input, string text)
    {
        var args = new OptionsSearchEventArgs<OptionItem<LocalisationData>> { Text = text };
        // Runs the search callback on the renderer's dispatcher, as the autocomplete would, then
        // reads back the Items the component assigned.
        await input.InvokeAsync(() => input.Instance.OnOptionsSearch.InvokeAsync(args));
        return args.Items.ToArray();
    }

    private static Task Choose(IRenderedComponent<Autocomplete> input, OptionItem<LocalisationData> option)
    {
        return input.InvokeAsync(() => input.Instance.SelectedOptionChanged.InvokeAsync(option));
    }

    [Fact]
    public async Task Ville_search_offers_towns_and_choice_fills_the_container()
    {
        var (cut, ville, _) = await this.RenderAdresse(new AdresseContent());

        var options = await Search(ville, "lyon");
        // "lyon" matches both towns because the stub only requires each word to be contained in
        // the folded name, postcode and town.
        Assert.Equal(["Lyon", "Lyons-la-Forêt"], options.Select(o => o.Value.Ville));

        await Choose(ville, options[0]);
        var value = cut.Instance.Value;
        Assert.Same(value, this._changed);
        // The chosen town's postcode, coordinates and Ville precision reach the container;
        // invariant formatting keeps the decimal point whatever the culture.
        Assert.Equal("69001 Lyon 45.7676 4.8351 Ville", FormattableString.Invariant($"{value.CodePostal} {value.Ville} {value.Latitude} {value.Longitude} {value.Precision}"));
        // Libelle stays null after a town choice.
        Assert.Null(value.Libelle);
        Assert.Equal("Lyon", ville.Instance.ValueText);
    }

    [Fact]
    public async Task Adresse_search_is_narrowed_to_the_chosen_town_and_choice_fills_both_inputs()
    {
        // Starting with a chosen town gives the container value postcode 69001 and town Lyon,
        // which AdresseInput passes to its search.
        var (cut, ville, adresse) = await this.RenderAdresse(new AdresseContent { CodePostal = "69001", Ville = "Lyon" });

        var options = await Search(adresse, "rue de la republique");
        // The option's Text joins street, postcode and town, while Libelle holds only the street,
        // as the checks after the choice show.
        Assert.Equal(["12 Rue de la République 69001 Lyon"], options.Select(o => o.Text));

        await Choose(adresse, options[0]);
        var value = cut.Instance.Value;
        Assert.Same(value, this._changed);
        Assert.Equal("12 Rue de la République 69001 Lyon 45.765 4.8357 Adresse", FormattableString.Invariant($"{value.Libelle} {value.CodePostal} {value.Ville} {value.Latitude} {value.Longitude} {value.Precision}"));
        Assert.Equal("12 Rue de la République", adresse.Instance.ValueText);
        // Choosing an address also refreshes the Ville field, since both inputs follow the
        // container's value.
        Assert.Equal("Lyon", ville.Instance.ValueText);
    }

    [Fact]
    public async Task Short_query_or_API_error_offers_nothing_and_a_bad_request_reddens_the_field()
    {
        var (_, ville, _) = await this.RenderAdresse(new AdresseContent());

        // A two-character query yields no options without reddening the field, although the stub
        // would answer it with 400.
        Assert.Empty(await Search(ville, "ly"));
        Assert.DoesNotContain("#ff8888", ville.Instance.Style);

        // "-lyon" starts with neither a letter nor a digit, so the stub returns 400: no options
        // come back and the field's style gains the red border.
        Assert.Empty(await Search(ville, "-lyon"));
        Assert.Contains("border: 1px solid #ff8888", ville.Instance.Style);
    }
}
