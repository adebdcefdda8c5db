/*
 * Base for address text inputs that render a single-select Fluent autocomplete fed by the
 * geocoding service. Typed text flows through BoundValue, which calls the subclass hook and then
 * raises ValueChanged. Each search cancels the previous one before calling the service and keeps
 * the returned status, which colours the border. Subclasses supply option text, templates, search
 * handling and selection, and react when a surrounding AdresseInputContainer raises Events. The
 * subscription made in OnInitialized is removed in Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using com.evrivo.lib.BlazorComponents.Helpers;
using com.evrivo.lib.BlazorComponents.Models;
using com.evrivo.lib.BlazorComponents.Models.ComponentDatas;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.FluentUI.AspNetCore.Components;
using System.Net;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse.internallib;

public abstract class ABaseAdresseInput : ComponentBase, IDisposable
{
    /// <summary>
    /// Replaced on every search, so cancelling it only affects the request started by the previous
    /// search.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
    /// <summary>
    /// Null until a search completes; a cancelled search leaves the previous status in place.
    /// </summary>
    private HttpStatusCode? _lastStatusCode;

    [Parameter]
    public string Label { get; set; }

    [Parameter]
    public bool ReadOnly { get; set; }

    [Parameter]
    public bool Autofocus { get; set; }

    /// <summary>
    /// Value is set before the hook runs, so OnBoundValueChanged sees the new text; ValueChanged is
    /// raised afterwards and not awaited.
    /// </summary>
    protected string BoundValue
    {
        get => Value;
        set
        {
            Value = value;
            OnBoundValueChanged(value);
            ValueChanged.InvokeAsync(value);
        }
    }

    [Parameter]
    public string Value { get; set; }
    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }

    [Parameter]
    public bool Required { get; set; }
    [Parameter]
    public string Style { get; set; } = "";
    [Parameter]
    public string Class { get; set; } = "";
    [Parameter]
    public string Placeholder { get; set; } = "";
    [Inject]
    private GeoPfApiService GeoPfApiService { get; set; }
    [CascadingParameter(Name = AdresseInputContainer.CascadingValueAdresseInputContainer)]
    protected AdresseInputContainer AdresseInputContainer { get; set; }

    protected override void OnInitialized()
    {
        // An input used outside a container gets no cascade and skips the subscription.
        if (this.AdresseInputContainer != null)
        {
            this.AdresseInputContainer.Events += this.OnContainerValueChanged;
        }
        base.OnInitialized();
    }

    /// <summary>
    /// Style inline du composant Autocomplete
    /// </summary>
    private string _style => new StyleBuilder(Style)
        .AddStyle("border", "1px solid #ffab70", this._lastStatusCode == HttpStatusCode.TooManyRequests)
        .AddStyle("border", "1px solid #ff8888", this._lastStatusCode == HttpStatusCode.BadRequest)
        .AddStyle("border-radius", "5px", this._lastStatusCode is HttpStatusCode.BadRequest or HttpStatusCode.TooManyRequests)
        .Build();

    /// <summary>
    /// classe du composant autocomplete
    /// </summary>
    private string _class => new CssBuilder(Class).Build();

    internal async Task<OptionList<LocalisationData>> Search(string query, ETypeRequete requeteType, AdresseContent filter)
    {
        // Cancelling the old source makes that earlier in-flight call throw TaskCanceledException,
        // which is swallowed below, so the stale call returns an empty list.
        await this._cancellationTokenSource.CancelAsync();
        this._cancellationTokenSource = new CancellationTokenSource();
        var items = new OptionList<LocalisationData>();
        try
        {
            (this._lastStatusCode, items) = await this.GeoPfApiService.Search(query, requeteType, filter, this._cancellationTokenSource.Token);
        }
        catch (TaskCanceledException){}
        return items;
    }

    /// <summary>
    /// Option values are the comparer's hash code as text, so two options the comparer treats as
    /// equal share a value.
    /// </summary>
    private string OptionValue(OptionItem<LocalisationData> arg) => LocalisationDataComparer.Instance.GetHashCode(arg).ToString();

    internal abstract string OptionText(OptionItem<LocalisationData> arg);
    internal abstract RenderFragment OptionTemplate(OptionItem<LocalisationData> arg);
    internal abstract void SelectedOptionChanged(OptionItem<LocalisationData> option);
    internal abstract Task OnSearchTaskAsync(OptionsSearchEventArgs<OptionItem<LocalisationData>> e);
    protected abstract void OnBoundValueChanged(string value);
    protected abstract void OnContainerValueChanged(object sender, EventArgs e);

    /// <summary>
    /// Unsubscribing stops the container from calling back into a disposed input.
    /// </summary>
    public void Dispose()
    {
        AdresseInputContainer?.Events -= this.OnContainerValueChanged;
    }

    protected static RenderFragment GetTemplate(string content)
    {
        return builder =>
        {
            //les saut de ligne dans le content ne passe pas!
            builder.OpenElement(23, "span");
            builder.AddContent(24, content);
            builder.CloseElement();
        };
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<FluentAutocomplete<OptionItem<LocalisationData>>>(0);
        __builder.AddComponentParameter(1, "Label", Label);
        __builder.AddComponentParameter(2, "Multiple", false);
        // Uses the same limit that GeoPfApiService sends to the API, so all returned items can be
        // listed.
        __builder.AddComponentParameter(3, "MaximumOptionsSearch", AdresseInputConfig.MaxApiElements);
        __builder.AddComponentParameter(4, "Placeholder", Placeholder);
        __builder.AddComponentParameter(5, "OptionText", new Func<OptionItem<LocalisationData>, string>(OptionText));
        __builder.AddComponentParameter(6, "OptionValue", new Func<OptionItem<LocalisationData>, string>(OptionValue));
        __builder.AddComponentParameter(7, "OptionTemplate", new RenderFragment<OptionItem<LocalisationData>>(OptionTemplate));
        __builder.AddComponentParameter(8, "ShowOverlayOnEmptyResults", false);
        // The same comparer that produces OptionValue, which keeps equality and option values
        // consistent.
        __builder.AddComponentParameter(9, "OptionComparer", LocalisationDataComparer.Instance);
        __builder.AddComponentParameter(10, "OnOptionsSearch", EventCallback.Factory.Create<OptionsSearchEventArgs<OptionItem<LocalisationData>>>(this, (OptionsSearchEventArgs<OptionItem<LocalisationData>> args) => this.OnSearchTaskAsync(args)));
        __builder.AddComponentParameter(11, "ReadOnly", ReadOnly);
        __builder.AddComponentParameter(12, "ImmediateDelay", AdresseInputConfig.Delay);
        __builder.AddComponentParameter(13, "SelectedOptionChanged", EventCallback.Factory.Create<OptionItem<LocalisationData>>(this, (OptionItem<LocalisationData> option) => this.SelectedOptionChanged(option)));
        // No selection is held by the autocomplete; the displayed text comes from ValueText, which
        // is bound two-way to BoundValue.
        __builder.AddComponentParameter(14, "Value", "null");
        __builder.AddComponentParameter(15, "SelectedOption", null);
        __builder.AddComponentParameter(16, "ChangeOnEnterOnly", false);
        __builder.AddComponentParameter(17, "Autofocus", Autofocus);
        __builder.AddComponentParameter(18, "AutoComplete", "off");
        __builder.AddComponentParameter(19, "Style", this._style);
        __builder.AddComponentParameter(20, "Class", this._class);
        __builder.AddComponentParameter(21, "ValueText", BoundValue);
        __builder.AddComponentParameter(22, "ValueTextChanged", EventCallback.Factory.Create<string>(this, __value => BoundValue = __value));
        __builder.CloseComponent();
    }

}
