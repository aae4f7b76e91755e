/*
 * Shows the status history of one claim, looked up by the tracking number in the page's query
 * string. On initialization it reads TrackingNumber from the current URI, fetches a clsCSFResult
 * from the ClaimStatus endpoint and keeps it in a field. The hand-written render tree then shows
 * either a no-record heading or the tracking number, the amount and a table with one row per
 * status entry. The framework also fills the TrackingNumber parameter from the same query key, but
 * the lookup reads the URI directly.
 */
using DrariDexIntBusinessLibrary;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Text.Json;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.WebUtilities;
using BlazorApp.Client.Shared;

namespace BlazorApp.Client.Pages.eBayIntClaim;

[Layout(typeof(EBayLayout))]
[Route("/QUAVITORClaim/SPPStatus/Details")]

public class EBaySendClaimRequest : ComponentBase
{
    /// <summary>
    /// Stays null until a lookup returns a record; BuildRenderTree branches on it.
    /// </summary>
    private clsCSFResult? loCSFResult;

    [Inject]
    private HttpClient Http { get; set; } = default!;

    [Inject]
    private NavigationManager navManager { get; set; } = default!;

    [Parameter]
    [SupplyParameterFromQuery(Name = "TrackingNumber")]
    public string? TrackingNumber { get; set; }
    /// <summary>
    /// Runs once per component instance, so a query change that reuses the same instance does not
    /// fetch again. GetFromJsonAsync throws on a non-success status.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        string? lstrTrackingNumber = null;
        // Assigning the StringValues to a string joins repeated keys with commas, so
        // ?TrackingNumber=A&TrackingNumber=B gives "A,B". An empty value gives "", which is still
        // fetched.
        if (QueryHelpers.ParseQuery(navManager.ToAbsoluteUri(navManager.Uri).Query).TryGetValue("TrackingNumber", out var lstrObj))
        {
            lstrTrackingNumber = lstrObj;
        }
        if (lstrTrackingNumber != null)
        {
            // The tracking number goes into the URL unencoded; a value containing '&' or '#' would
            // change the query sent to the server.
            // A JSON null body leaves this field null, which renders the same as having no query
            // parameter.
            loCSFResult = await Http.GetFromJsonAsync<clsCSFResult>($"ClaimStatus?TrackingNumber={lstrTrackingNumber}");
        }
    }
    /// <summary>
    /// AddQueryString URL-encodes the value, so "A B" becomes A%20B, and then navigates to the
    /// result.
    /// </summary>
    private async Task tryQueryString()
    {
        var methodToNavigate = "/SPPStatus/Details";
        var queryStrings = new Dictionary<string, string?>
        {
            ["TrackingNumber"] = TrackingNumber
        };
        navManager.NavigateTo(QueryHelpers.AddQueryString(methodToNavigate, queryStrings));
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so the renderer can match frames between
    /// renders. The loop reuses 14 to 19 for every row.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (loCSFResult == null)
        {
            builder.AddMarkupContent(0, "<h3>There is no claim record.</h3>");
            return;
        }

        builder.AddMarkupContent(1, "<h3>Your  claim status</h3>\r\n    ");

        builder.OpenElement(2, "h4");
        builder.AddContent(3, "Tracking number:");
        builder.AddContent(4, loCSFResult.TrackingNumber);
        builder.CloseElement();
        builder.AddMarkupContent(5, "\r\n    ");

        builder.OpenElement(6, "h4");
        builder.AddContent(7, "Amount:$");
        builder.AddContent(8, loCSFResult.ClaimAmount);
        builder.CloseElement();
        builder.AddMarkupContent(9, "\r\n    <br>\r\n    ");

        builder.OpenElement(10, "table");
        builder.AddAttribute(11, "class", "table");
        builder.AddMarkupContent(12, "<thead><tr><th><b>Date</b></th>\r\n            <th><b>Status</b></th></tr></thead>\r\n\r\n           ");
        builder.OpenElement(13, "tbody");
        // Each status entry becomes one row of date and description. A null CSFs collection would
        // throw here.
        foreach (clsCSF loCSF in loCSFResult.CSFs)
        {
            builder.OpenElement(14, "tr");
            builder.OpenElement(15, "td");
            builder.AddContent(16, loCSF.StatusChangeDate);
            builder.CloseElement();
            builder.AddMarkupContent(17, "\r\n                ");
            builder.OpenElement(18, "td");
            builder.AddContent(19, loCSF.StatusDescription);
            builder.CloseElement();
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
    }
}
