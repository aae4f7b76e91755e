/*
 * Checks the rules that the filing jobs depend on, in two ways. The page tests render a claim page
 * against the in-process server, then inspect its validation messages and the ClaimStore. The
 * repository tests give ProductHttpRepository an HttpClient over ReplyHandler, which answers every
 * request with one fixed status and body and counts the requests.
 */
using System.Net;
using BlazorApp.Client.HttpRepository;
using BlazorApp.Client.Pages.PIPClaim;
using Bunit;
using Xunit;

namespace BlazorApp.Client.Tests
{
    /// <summary>
    /// The rules that the jobs rest on: required fields, the balance, the e-mail confirmation and
    /// the repository's upload switch and submit errors.
    /// </summary>
    public class RuleTests : ClaimServerTestContext
    {
        [Fact]
        public void PIPClaimForm_EmptySubmitShowsRequiredMessagesAndSendsNothing()
        {
            var page = Render<PIPClaimForm>();

            // Nothing is filled in, so every rule of the form can report.
            page.Find("button.button").Click();

            var lstMessages = page.FindAll(".validation-message").Select(m => m.TextContent).ToList();
            Assert.Contains("Insured's name is required.", lstMessages);
            Assert.Contains("A copy of the carrier's claim check and stub is required.", lstMessages);
            Assert.Contains("Select the checkbox to certify the statements.", lstMessages);
            // RepairReceiptFile has no Required, so no repair receipt message may appear.
            Assert.DoesNotContain(lstMessages, m => m.Contains("repair receipt"));
            Assert.Empty(Store.Claims);
        }

        [Fact]
        public void PIPClaimForm_BalanceFollowsTheAmountsAndMayNotBeNegative()
        {
            var page = Render<PIPClaimForm>();
            var loBalance = page.Find("[name='moclsForm.AmounttobePaid']");

            Enter(page, "InvoiceCost", "500");
            // 500 - 300 - 50 = 150, which is above 0, so the balance message stays hidden.
            Enter(page, "LessAmount", "300");
            Enter(page, "LessSalvage", "50");
            Assert.Equal("150", loBalance.GetAttribute("value"));
            Assert.DoesNotContain("Balance to be paid must be above 0.", page.Markup);

            // 500 - 600 - 50 = -150 breaks the balance range, and its message shows right after
            // the change.
            Enter(page, "LessAmount", "600");
            Assert.Equal("-150", loBalance.GetAttribute("value"));
            Assert.Contains("Balance to be paid must be above 0.", page.Markup);
        }

        [Fact]
        public void CreateeBayClaim_MismatchedPayPalConfirmationShowsItsMessageAndSendsNothing()
        {
            var page = JobTests.FillEBayClaim(this, "EB-3", "other@example.com");

            page.Find("button.button").Click();

            // Every other field holds a valid value, so the Compare failure is the only message.
            Assert.Equal("The PayPal email addresses do not match.", Assert.Single(page.FindAll(".validation-message")).TextContent);
            Assert.Empty(Store.Claims);
        }

        [Fact]
        public async Task UploadProductImage_SendsOnlyForTheTwoProgramsAndRaisesTheServerText()
        {
            var loHandler = new ReplyHandler(HttpStatusCode.InternalServerError, "Upload folder is full");
            var loRepository = new ProductHttpRepository(new HttpClient(loHandler) { BaseAddress = new Uri("http://localhost/") });

            // A program other than the two known ones returns null without sending a request.
            Assert.Null(await loRepository.UploadProductImage(new MultipartFormDataContent(), "OtherProgram"));
            Assert.Equal(0, loHandler.Requests);

            // For a known program, a failing status turns the body text into the exception
            // message.
            var loError = await Assert.ThrowsAsync<ApplicationException>(() => loRepository.UploadProductImage(new MultipartFormDataContent(), "pipclaim"));
            Assert.Equal("Upload folder is full", loError.Message);
            Assert.Equal(1, loHandler.Requests);
        }

        [Theory]
        [InlineData(HttpStatusCode.BadRequest, "{\"title\":\"One or more validation errors occurred.\"}")]
        [InlineData(HttpStatusCode.OK, "null")]
        public async Task SubmitClaims_RaiseTheServerTextOnAFailingStatusOrANullReply(HttpStatusCode status, string reply)
        {
            // Both a 400 reply and a 200 reply whose body is null count as failures, and each
            // submit method raises the body text.
            var loRepository = new ProductHttpRepository(new HttpClient(new ReplyHandler(status, reply)) { BaseAddress = new Uri("http://localhost/") });

            Assert.Equal(reply, (await Assert.ThrowsAsync<ApplicationException>(() => loRepository.SubmitQUAVITORClaim(new()))).Message);
            Assert.Equal(reply, (await Assert.ThrowsAsync<ApplicationException>(() => loRepository.SubmitPIPUSPSClaim(new()))).Message);
            Assert.Equal(reply, (await Assert.ThrowsAsync<ApplicationException>(() => loRepository.SubmiteBayIntClaim(new()))).Message);
        }

        private class ReplyHandler(HttpStatusCode status, string reply) : HttpMessageHandler
        {
            /// <summary>
            /// Counted on each SendAsync call, so a test can prove whether the repository sent
            /// anything.
            /// </summary>
            public int Requests;

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests++;
                return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(reply) });
            }
        }
    }
}
