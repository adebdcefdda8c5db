/*
 * Queries a geocoding search endpoint over HTTP and turns its JSON features into option items for
 * an autocomplete. Search starts from a fixed request base with a result limit, the address index
 * and autocomplete on. It adds the query text, a result type chosen from the request kind, and
 * optional postcode and city filters, then sends the request. The HTTP status is returned with the
 * options. Short queries skip the call and return a null status, and failed calls return their
 * status with an empty list.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using com.evrivo.lib.BlazorComponents.Models.ComponentDatas;
using Hydra.Http;
using Hydra.Http.Extents;

namespace com.evrivo.lib.BlazorComponents.FluentUI.Inputs.Adresse;

/// <summary>
/// Service basé sur l'API "Géoplateforme API-Adresse" https://adresse.data.gouv.fr/api/
/// </summary>
internal class GeoPfApiService
{
    /// <summary>
    /// One client per service instance; with scoped registration, each scope creates its own.
    /// </summary>
    private readonly HttpClient _httpClient = new HttpClient();

    private class GeoPfResponse
    {
        public List<GeoPfFeature> Features { get; set; }
    }

    private class GeoPfFeature
    {
        public GeoPfGeometry Geometry { get; set; }
        public GeoPfProperties Properties { get; set; }
    }

    private class GeoPfGeometry
    {
        public List<double> Coordinates { get; set; }
        /// <summary>
        /// Coordinates arrive as [longitude, latitude], so index 1 is latitude and index 0 is
        /// longitude; a list with fewer than two values throws.
        /// </summary>
        public double Latitude => Coordinates[1];
        public double Longitude => Coordinates[0];
    }

    private class GeoPfProperties
    {
        public string Name { get; set; }
        public string Postcode { get; set; }
        public string City { get; set; }
    }

    internal async Task<Tuple<HttpStatusCode?, OptionList<LocalisationData>>> Search(string query, ETypeRequete requeteType, AdresseContent filter, CancellationToken token = default)
    {
        // A query with fewer than three non-blank characters, e.g. "  ab ", returns a null status
        // and no options without sending any request.
        if (string.IsNullOrEmpty(query) || query.Trim().Length < 3)
            return new Tuple<HttpStatusCode?, OptionList<LocalisationData>>(null, new OptionList<LocalisationData>());

        var request = GetGeopfApiRequestBuilder()
            .AddUrlParameters("q", query);
        switch (requeteType)
        {
            case ETypeRequete.Municipality:
                request.AddUrlParameters("type", "municipality");
                break;
            case ETypeRequete.Adresse:
                request.AddUrlParameters("type", "housenumber");
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(requeteType), requeteType, null);
        }
        if (filter != null)
        {
            if (!string.IsNullOrEmpty(filter.CodePostal))
            {
                request.AddUrlParameters("postcode", filter.CodePostal);
            }
            if (!string.IsNullOrEmpty(filter.Ville))
            {
                request.AddUrlParameters("city", filter.Ville);
            }
        }
        var response = await _httpClient.SendAsync(request.Build(), token);
        
        if (!response.IsSuccessStatusCode)
            return new Tuple<HttpStatusCode?, OptionList<LocalisationData>>(response.StatusCode, new OptionList<LocalisationData>());

        // A null body becomes an empty response and missing Features an empty loop, so both yield
        // an empty list with the success status.
        var responseObj = await response.ReadJsonContent<GeoPfResponse>(token) ?? new GeoPfResponse();
        var items = new OptionList<LocalisationData>();
        var localisationPrecision = requeteType switch
        {
            ETypeRequete.Municipality => ELocalisationPrecision.Ville,
            ETypeRequete.Adresse => ELocalisationPrecision.Adresse,
            _ => throw new ArgumentOutOfRangeException(nameof(requeteType), requeteType, null),
        };

        foreach (var item in responseObj.Features ?? new List<GeoPfFeature>())
        {
            var localisation = new LocalisationData
            {
                Libelle = localisationPrecision == ELocalisationPrecision.Adresse ? item.Properties.Name : null,
                CodePostal = item.Properties.Postcode,
                Ville = item.Properties.City,
                Latitude = item.Geometry.Latitude,
                Longitude = item.Geometry.Longitude,
                Precision = localisationPrecision,
            };
            // Text joins the parts with spaces: "Rue X", "75001" and "Paris" give "Rue X 75001
            // Paris". For a town, string.Join treats the null Libelle as empty, which leaves a
            // leading space that Trim removes.
            items.Add(new OptionItem<LocalisationData>
            {
                Value = localisation,
                Text = string.Join(' ',[localisation.Libelle, localisation.CodePostal, localisation.Ville]).Trim()
            });
        }

        return new Tuple<HttpStatusCode?, OptionList<LocalisationData>>(response.StatusCode, items);
    }

    private static RequestBuilder GetGeopfApiRequestBuilder()
    {
        return RequestBuilder.Create(AdresseInputConfig.GeopfUrl, HttpMethod.Get)
            .AddPath("geocodage", "search")
            .AddUrlParameters("limit", AdresseInputConfig.MaxApiElements.ToString())
            .AddUrlParameters("index", "address")
            .AddUrlParameters("returntruegeometry", "false")
            .AddUrlParameters("autocomplete", "1"); //Pour les autocomplétions
    }
}
