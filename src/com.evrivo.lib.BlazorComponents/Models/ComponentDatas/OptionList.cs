/*
 * A list of OptionItem<T> under its own name, adding no members.
 */
using System.Collections.Generic;

namespace com.evrivo.lib.BlazorComponents.Models.ComponentDatas;

public class OptionList<T> : List<OptionItem<T>>
{
}
