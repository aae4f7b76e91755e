// Stand-in for the Blazor.Bootstrap package, which the package registry does not serve.
// The pages use only its DateInput<TValue>; this one hands on to Blazor's own InputDate<TValue>.
using Microsoft.AspNetCore.Components.Forms;

namespace BlazorBootstrap
{
    public class DateInput<TValue> : InputDate<TValue>
    {
    }
}
