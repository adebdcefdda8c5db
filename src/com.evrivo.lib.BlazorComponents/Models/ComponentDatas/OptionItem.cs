/*
 * Pairs an option's value with the text displayed for it.
 */
namespace com.evrivo.lib.BlazorComponents.Models.ComponentDatas;

public class OptionItem<T>
{
    public T Value { get; set; }
    public string Text { get; set; }
}
