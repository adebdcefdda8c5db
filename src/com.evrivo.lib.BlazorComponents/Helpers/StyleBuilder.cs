using System.Collections.Generic;

namespace com.evrivo.lib.BlazorComponents.Helpers;

/// <summary>
/// Construit un style inline : le style donné, suivi des propriétés ajoutées sous condition
/// </summary>
public class StyleBuilder
{
    private readonly List<string> _styles = new List<string>();

    public StyleBuilder(string style)
    {
        // A trailing ';' is dropped so joining does not double it.
        if (!string.IsNullOrWhiteSpace(style))
            this._styles.Add(style.Trim().TrimEnd(';'));
    }

    public StyleBuilder AddStyle(string property, string value, bool when)
    {
        if (when)
            this._styles.Add($"{property}: {value}");
        return this;
    }

    /// <summary>
    /// E.g. "color: red;" plus border "1px" gives "color: red; border: 1px".
    /// </summary>
    public string Build() => string.Join("; ", this._styles);
}
