using BlazorApp.Client.HttpRepository;
using BlazorApp.Client.Shared;
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.DependencyInjection;

namespace BlazorApp.Client.Tests
{
    /// <summary>
    /// Renders the client's pages with the services that the client's Program.cs registers, over an
    /// HttpClient that the stand-in claims server answers in process.
    /// </summary>
    public abstract class ClaimServerTestContext : BunitContext
    {
        protected readonly WebApplicationFactory<ClaimStore> Server = new();

        protected ClaimServerTestContext()
        {
            JSInterop.Mode = JSRuntimeMode.Loose;
            var loClient = Server.CreateClient();
            Services.AddScoped(sp => loClient);
            Services.AddScoped<IProductHttpRepository, ProductHttpRepository>();
        }

        protected ClaimStore Store => Server.Services.GetRequiredService<ClaimStore>();

        /// <summary>
        /// Types into the input bound to moclsForm.{field}, as a user's change event does.
        /// </summary>
        protected static void Enter(IRenderedComponent<IComponent> page, string field, object value)
        {
            page.Find($"[name='moclsForm.{field}']").Change(value);
        }

        protected static void Choose(IRenderedComponent<IComponent> page, string field, string option)
        {
            page.Find($"input[name='moclsForm.{field}'][value='{option}']").Change(option);
        }

        /// <summary>
        /// Chooses a file in the InputFile of the UploadFile component for the given field.
        /// </summary>
        protected static void Upload(IRenderedComponent<IComponent> page, string uploadFor, string fileName)
        {
            page.FindComponents<UploadFile>().Single(u => u.Instance.UploadFor == uploadFor)
                .FindComponent<InputFile>().UploadFiles(InputFileContent.CreateFromText($"scan of {fileName}", fileName));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                Server.Dispose();
            }
        }
    }
}
