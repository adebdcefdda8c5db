// Stand-in for the Hydra.Http package, which NuGet does not serve: only what GeoPfApiService calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Hydra.Http;

/// <summary>
/// Construit une requête : adresse de base, segments de chemin et paramètres d'URL échappés
/// </summary>
public class RequestBuilder
{
    private readonly string _url;
    private readonly HttpMethod _method;
    private readonly List<string> _segments = new List<string>();
    private readonly List<string> _parameters = new List<string>();

    private RequestBuilder(string url, HttpMethod method)
    {
        this._url = url.TrimEnd('/');
        this._method = method;
    }

    public static RequestBuilder Create(string url, HttpMethod method) => new RequestBuilder(url, method);

    public RequestBuilder AddPath(params string[] segments)
    {
        this._segments.AddRange(segments.Select(Uri.EscapeDataString));
        return this;
    }

    public RequestBuilder AddUrlParameters(string name, string value)
    {
        this._parameters.Add($"{Uri.EscapeDataString(name)}={Uri.EscapeDataString(value)}");
        return this;
    }

    public HttpRequestMessage Build()
    {
        var url = string.Join('/', [this._url, .. this._segments]);
        if (this._parameters.Count > 0)
            url += "?" + string.Join('&', this._parameters);
        return new HttpRequestMessage(this._method, url);
    }
}
