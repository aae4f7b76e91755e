// Stand-in claims server: a small working replacement for the claims server that the client calls,
// which is not in this repository. It serves the Blazor client, saves uploaded files, checks and
// keeps filed claims and claim-start log lines in memory, and answers claim status requests.
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations;
using DrariDexIntBusinessLibrary;
using QUAVITORClaimBusinessLibrary;
using QUAVITORShared.Shared;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
builder.Services.AddSingleton<ClaimStore>();
var app = builder.Build();

// Uploads go to the UploadsFolder setting, by default a folder in the system's temp directory.
var lstrUploadsFolder = app.Configuration["UploadsFolder"] ?? Path.Combine(Path.GetTempPath(), "ClaimServerUploads");

app.UseBlazorFrameworkFiles();
app.UseStaticFiles();

app.MapPost("upload/ProgramName", async (string program, HttpRequest request) =>
{
    var loFile = (await request.ReadFormAsync()).Files[0];
    var lstrFolder = Path.Combine(lstrUploadsFolder, program);
    Directory.CreateDirectory(lstrFolder);
    var lstrFullFileName = Path.Combine(lstrFolder, $"{Guid.NewGuid():N}{Path.GetExtension(loFile.FileName)}");
    await using (var loStream = File.Create(lstrFullFileName))
    {
        await loFile.CopyToAsync(loStream);
    }
    return new clsFileUpload { FileName = loFile.FileName, FullFileName = lstrFullFileName };
});

// The client sends plain text with a JSON content type, so the body is read as text.
app.MapPost("QUAVITORClaimInitialLog/", async (HttpRequest request, ClaimStore store, ILogger<ClaimStore> logger) =>
{
    var lstrLine = await new StreamReader(request.Body).ReadToEndAsync();
    store.InitialLogs.Enqueue(lstrLine);
    logger.LogInformation("Claim start: {Line}", lstrLine);
    return Results.Ok();
});

app.MapPost("QUAVITORClaim", (clsQUAVITORClaimForm form, ClaimStore store) => store.FileClaim(form, errors => form.ListofError = errors));
app.MapPost("QUAVITORClaimUSPS", (clsQUAVITORClaimUSPSForm form, ClaimStore store) => store.FileClaim(form, errors => form.ListofError = errors));
app.MapPost("eBayInt", (clsICF_Form form, ClaimStore store) => store.FileClaim(form, errors => form.ListofError = errors));

app.MapGet("ClaimStatus", (string? trackingNumber, ClaimStore store) =>
{
    var loClaim = store.Claims.LastOrDefault(c => c.Form switch
    {
        clsICF_Form loEBay => loEBay.TrackingNumber == trackingNumber,
        clsQUAVITORClaimUSPSForm loUSPS => loUSPS.TrackingNumber == trackingNumber,
        _ => false
    });
    if (loClaim == null)
    {
        return Results.Content("null", "application/json");
    }
    return Results.Json(new clsCSFResult
    {
        TrackingNumber = trackingNumber,
        ClaimAmount = (loClaim.Form as clsQUAVITORClaimUSPSForm)?.AmounttobePaid ?? 0,
        CSFs = { new clsCSF { StatusChangeDate = loClaim.FiledAt, StatusDescription = "Claim received" } }
    });
});

app.MapFallbackToFile("index.html");

app.Run();

/// <summary>
/// What the server has received: the filed claims with their filing time, and the claim-start log.
/// </summary>
public class ClaimStore
{
    public ConcurrentQueue<StoredClaim> Claims { get; } = new();
    public ConcurrentQueue<string> InitialLogs { get; } = new();

    /// <summary>
    /// Checks the form against its own DataAnnotations; a valid form is kept and answered with no
    /// errors, an invalid one is answered with its messages and not kept.
    /// </summary>
    public IResult FileClaim(object form, Action<List<string>?> setErrors)
    {
        var lstResults = new List<ValidationResult>();
        if (Validator.TryValidateObject(form, new ValidationContext(form), lstResults, validateAllProperties: true))
        {
            setErrors(null);
            Claims.Enqueue(new StoredClaim(form, DateTime.Now));
        }
        else
        {
            setErrors(lstResults.Select(r => r.ErrorMessage ?? "").ToList());
        }
        return Results.Json(form);
    }
}

public record StoredClaim(object Form, DateTime FiledAt);
