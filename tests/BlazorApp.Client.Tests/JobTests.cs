/*
 * Drives each claim page end to end. A test renders the page, fills inputs named moclsForm.{field}
 * through the base helpers and clicks the submit button. It then waits for the success notice and
 * reads the ClaimStore of its own in-process server. xUnit builds a new class instance for each
 * test, and each instance starts its own server, so Assert.Single sees only that test's claims.
 * The filing tests then resubmit the page's reply with one field cleared, to prove that client
 * validation still blocks it.
 */
using BlazorApp.Client.Pages.eBayIntClaim;
using BlazorApp.Client.Pages.PIPClaim;
using BlazorApp.Client.Shared;
using Bunit;
using DrariDexIntBusinessLibrary;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using QUAVITORClaimBusinessLibrary;
using Xunit;

namespace BlazorApp.Client.Tests
{
    /// <summary>
    /// One test a job of shared/JOBS.md, through the real pages and the stand-in server.
    /// </summary>
    public class JobTests : ClaimServerTestContext
    {
        /// <summary>
        /// Fills the fields that both PIP claim forms share with valid values.
        /// </summary>
        internal static void FillSharedPIPFields(IRenderedComponent<IComponent> page)
        {
            // Every value here satisfies a rule of clsQUAVITORClaimFormBase, so a page can fail
            // only on its own fields.
            Enter(page, "InsuredName", "Jane Doe");
            Enter(page, "AddressShippedFrom", "1 Main St, Springfield");
            Enter(page, "PolicyNO", "POL-100");
            Choose(page, "ClaimType", "Damage");
            // Date inputs take the yyyy-MM-dd form of an HTML date value.
            Enter(page, "DateofShipDate", "2026-11-02");
            Enter(page, "NumberofPackages", "2");
            Enter(page, "CosigneeName", "Consignee Inc");
            Enter(page, "DescriptionofItems", "A glass vase");
            // These three amounts give a balance of 500 - 100 - 50 = 350, which the PIP filing
            // test checks.
            Enter(page, "InvoiceCost", "500");
            Enter(page, "LessAmount", "100");
            Enter(page, "LessSalvage", "50");
            Enter(page, "CheckRemitTo", "Accounts Payable");
            // SignCheck passes only when true.
            Enter(page, "SignCheck", true);
            Enter(page, "SignFullName", "Jane Doe");
            Enter(page, "Telephone", "555-0100");
            Enter(page, "Email", "jane@example.com");
        }

        /// <summary>
        /// The confirmation is a parameter so that a caller can break the Compare rule; with the
        /// same address as Email, the form is valid.
        /// </summary>
        internal static IRenderedComponent<CreateeBayClaim> FillEBayClaim(ClaimServerTestContext context, string trackingNumber, string emailConfirm)
        {
            var page = context.Render<CreateeBayClaim>();
            Enter(page, "CustomerID", "seller-1");
            Enter(page, "Email", "pay@example.com");
            Enter(page, "EmailConfirm", emailConfirm);
            Enter(page, "TrackingNumber", trackingNumber);
            Choose(page, "ClaimCode", "Loss");
            Enter(page, "BuyerFirstName", "Bob");
            Enter(page, "BuyerLastName", "Buyer");
            Enter(page, "SellerFullName", "Sam Seller");
            // The first argument selects the UploadFile component by its UploadFor; Single throws
            // if none or several match.
            Upload(page, "ClaimFileUpload", "order.png");
            Upload(page, "VerifiedFileUpload", "dispute.png");
            return page;
        }

        private static void AssertFiled(IRenderedComponent<IComponent> page)
        {
            // Submitting awaits HTTP calls, so the notice appears in a later render and must be
            // waited for.
            page.WaitForAssertion(() => Assert.Contains("Your claim has been filed", page.Find(".success-notification").TextContent));
        }

        /// <summary>
        /// After a filing the page holds the server's reply: clearing a required field of it and
        /// submitting again must show the field's message and send nothing.
        /// </summary>
        private void AssertRefilingChecksTheReply(IRenderedComponent<IComponent> page, string field, string message)
        {
            // Once the submit ends the page renders the reply, whose fields nobody has modified yet.
            page.WaitForAssertion(() => Assert.DoesNotContain("modified", page.Find($"[name='moclsForm.{field}']").ClassName));
            // An empty string fails Required, which treats empty strings as missing by default.
            Enter(page, field, "");
            page.Find("button.button").Click();

            Assert.Contains(message, page.FindAll(".validation-message").Select(m => m.TextContent));
            // Still one claim: the blocked resubmit added nothing to the store.
            Assert.Single(Store.Claims);
        }

        [Fact]
        public void PIPClaimForm_FiledWithItsFiles()
        {
            var page = Render<PIPClaimForm>();
            FillSharedPIPFields(page);
            Enter(page, "Carrier", "UPS");
            Upload(page, "ClaimCheckFile", "check.pdf");
            Upload(page, "InvoiceFile", "invoice.pdf");

            page.Find("button.button").Click();

            AssertFiled(page);
            var loClaim = Assert.IsType<clsQUAVITORClaimForm>(Assert.Single(Store.Claims).Form);
            Assert.Equal("ClaimForm", loClaim.ClaimSourceName);
            // 350 is 500 less 100 less 50, the amounts from FillSharedPIPFields.
            Assert.Equal(350, loClaim.AmounttobePaid);
            Assert.Equal(2, loClaim.ListofFullFileName!.Count);
            // The server wrote each upload to its uploads folder under a new GUID name.
            Assert.All(loClaim.ListofFullFileName, f => Assert.True(File.Exists(f)));
            AssertRefilingChecksTheReply(page, "InsuredName", "Insured's name is required.");
        }

        [Fact]
        public void PIPClaimFormUSPS_FiledWithItsTrackingNumber()
        {
            var page = Render<PIPClaimFormUSPS>();
            FillSharedPIPFields(page);
            Enter(page, "TrackingNumber", "9400-USPS-1");
            Upload(page, "OriginalInvoicetoCosignee", "invoice.pdf");
            Upload(page, "CorrespondencefromConsignee", "letter.pdf");

            page.Find("button.button").Click();

            AssertFiled(page);
            var loClaim = Assert.IsType<clsQUAVITORClaimUSPSForm>(Assert.Single(Store.Claims).Form);
            Assert.Equal("ClaimFormUSPS", loClaim.ClaimSourceName);
            Assert.Equal("9400-USPS-1", loClaim.TrackingNumber);
            Assert.Equal(2, loClaim.ListofFullFileName!.Count);
            AssertRefilingChecksTheReply(page, "TrackingNumber", "Tracking number is required.");
        }

        [Fact]
        public void CreateeBayClaim_Filed()
        {
            var page = FillEBayClaim(this, "EB-1", "pay@example.com");

            page.Find("button.button").Click();

            AssertFiled(page);
            var loClaim = Assert.IsType<clsICF_Form>(Assert.Single(Store.Claims).Form);
            Assert.Equal("EB-1", loClaim.TrackingNumber);
            Assert.Equal("order.png", loClaim.ClaimFileUpload!.FileName);
            AssertRefilingChecksTheReply(page, "TrackingNumber", "Tracking number is required.");
        }

        [Fact]
        public void ClaimStatus_ShowsAFiledClaimAndNoRecordForAnUnknownNumber()
        {
            var loEBay = FillEBayClaim(this, "EB-2", "pay@example.com");
            loEBay.Find("button.button").Click();
            AssertFiled(loEBay);
            var loNavigation = Services.GetRequiredService<NavigationManager>();

            // The test navigates before rendering, so the page sees this tracking number in the
            // current address when it loads.
            loNavigation.NavigateTo("QUAVITORClaim/SPPStatus/Details?TrackingNumber=EB-2");
            var page = Render<EBaySendClaimRequest>();
            page.WaitForAssertion(() => Assert.Contains("Tracking number:EB-2", page.Markup));
            // The server answers with one status row, dated at filing, that carries this
            // description.
            Assert.Contains("Claim received", page.Markup);

            // No stored claim carries NOPE, so the server answers with a JSON null.
            loNavigation.NavigateTo("QUAVITORClaim/SPPStatus/Details?TrackingNumber=NOPE");
            var loUnknown = Render<EBaySendClaimRequest>();
            loUnknown.WaitForAssertion(() => Assert.Contains("There is no claim record.", loUnknown.Markup));
        }

        [Fact]
        public void PIPLayout_LogsTheClaimStart()
        {
            var layout = Render<PIPLayout>(p => p.Add(l => l.Body, "<p>claim page</p>"));

            // Rendering the layout alone posts exactly one log line.
            layout.WaitForAssertion(() => Assert.Equal("QUAVITORClaimInitialLog-web", Assert.Single(Store.InitialLogs)));
        }
    }
}
