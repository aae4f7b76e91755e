/*
 * Sends claim data to the server through the HttpClient passed to the constructor and turns the
 * replies into business objects. Each public method builds a request body, posts it to a relative
 * path and reads the reply as text. A non-success status raises an ApplicationException that
 * carries that text; otherwise the text is deserialized with the shared case-insensitive options.
 * Outgoing forms are serialized with per-call options that include public fields. The only state
 * is the two readonly fields set in the constructor.
 */
using DrariDexIntBusinessLibrary;
using System.Net.Http;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text;
using System.Net.Http.Headers;
using QUAVITORClaimBusinessLibrary;
using QUAVITORShared.Shared;
namespace BlazorApp.Client.HttpRepository
{
    public class ProductHttpRepository : IProductHttpRepository
    {
        private readonly HttpClient _client;

        /// <summary>
        /// Used to read every reply this class deserializes, so JSON property names match
        /// regardless of case.
        /// </summary>
        private readonly JsonSerializerOptions _options;

        public ProductHttpRepository(HttpClient client)
        {
            _client = client;
            _options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        }

        /// <summary>
        /// Posts only when the upper-cased program name is EBAYINTCLAIM or PIPCLAIM, and both cases
        /// send the same request. Any other name, for example "other", sends nothing, and null
        /// comes back through the null-forgiving return. A null program name throws at ToUpper.
        /// </summary>
        public async Task<clsFileUpload> UploadProductImage(MultipartFormDataContent content, string pstrProgram)
        {
            clsFileUpload? loclsFileUpload = null;
            HttpResponseMessage? lpostResult = null;
            try
            {
                switch (pstrProgram.ToUpper())
                {
                    case "EBAYINTCLAIM":
                        // The query carries the name with its original casing, so "eBayIntClaim"
                        // is sent as typed, not upper-cased.
                        lpostResult = await _client.PostAsync($"upload/ProgramName?Program={pstrProgram}", content);
                        break;
                    case "PIPCLAIM":
                        lpostResult = await _client.PostAsync($"upload/ProgramName?Program={pstrProgram}", content);
                        break;
                   
                }
                if (lpostResult != null)
                {
                    var lstrResult = await lpostResult.Content.ReadAsStringAsync();
                    if (!lpostResult.IsSuccessStatusCode)
                    {
                        throw new ApplicationException(lstrResult);
                    }

                    // Unlike the submit methods, a JSON null body is not checked here and comes
                    // back as null.
                    loclsFileUpload = JsonSerializer.Deserialize<clsFileUpload>(lstrResult, _options);
                }
                
            }
            catch (Exception)
            {
                // A bare throw rethrows with the original stack trace; the catch blocks in this
                // class add no handling.
                throw;
            }
            return loclsFileUpload!;
        }

        /// <summary>
        /// Returns true after any success status. A non-success status raises an
        /// ApplicationException with the reply text instead of returning false.
        /// </summary>
        public async Task<bool> SendQUAVITORClaimInitialLog(string pstrSource)
        {
            bool lboolReturn = false;

            var lstrLogText = "QUAVITORClaimInitialLog";
            try
            {
                // For source "web" the body is the text QUAVITORClaimInitialLog-web, sent with a
                // JSON content type even though it is not quoted JSON.
                lstrLogText = $"{lstrLogText}-{pstrSource}";
                var content = new StringContent(lstrLogText, Encoding.UTF8, "application/json");

                HttpResponseMessage? lpostResult = await _client.PostAsync("QUAVITORClaimInitialLog/", content);
                if (lpostResult != null)
                {
                    var lstrResult = await lpostResult.Content.ReadAsStringAsync();
                    if (!lpostResult.IsSuccessStatusCode)
                    {
                        throw new ApplicationException(lstrResult);
                    }

                    lboolReturn = true;
                }
            }
            catch (Exception)
            {
                throw;
            }

            return lboolReturn;
        }

        public async Task<clsICF_Form> SubmiteBayIntClaim(clsICF_Form pClaimForm)
        {
            clsICF_Form? lClaimForm = null;

            try
            {
                // IncludeFields writes public fields as well as properties.
                // PropertyNameCaseInsensitive affects only reading, so setting it here does not
                // change the body written.
                var lclsOption = new JsonSerializerOptions
                {
                    IncludeFields = true,
                    PropertyNameCaseInsensitive = false
                };

                var content = new StringContent(JsonSerializer.Serialize(pClaimForm, lclsOption), Encoding.UTF8, "application/json");

                var response = await _client.PostAsync("eBayInt", content);
                // A failing status raises the server's text, as the upload does, so an error body
                // never reaches the caller as a form.
                var lstrResult = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new ApplicationException(lstrResult);
                }
                // A JSON null response raises its text too, so no null form is returned.
                lClaimForm = JsonSerializer.Deserialize<clsICF_Form>(lstrResult, _options) ?? throw new ApplicationException(lstrResult);
            }
            catch (Exception)
            {
                throw;
            }
            return lClaimForm!;
        }

        /// <summary>
        /// Same flow as SubmiteBayIntClaim, posting the serialized form to the QUAVITORClaim path.
        /// </summary>
        public async Task<clsQUAVITORClaimForm> SubmitQUAVITORClaim(clsQUAVITORClaimForm pClaimForm)
        {
            clsQUAVITORClaimForm? lClaimForm = null;

            try
            {
                var lclsOption = new JsonSerializerOptions
                {
                    IncludeFields = true,
                    PropertyNameCaseInsensitive = false
                };

                var content = new StringContent(JsonSerializer.Serialize(pClaimForm, lclsOption), Encoding.UTF8, "application/json");

                var response = await _client.PostAsync("QUAVITORClaim", content);
                // As with the other submit methods, a non-success status or a JSON null raises the
                // server's text.
                var lstrResult = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new ApplicationException(lstrResult);
                }
                lClaimForm = JsonSerializer.Deserialize<clsQUAVITORClaimForm>(lstrResult, _options) ?? throw new ApplicationException(lstrResult);
            }
            catch (Exception)
            {
                throw;
            }
            return lClaimForm!;
        }

        /// <summary>
        /// Same flow as the other submit methods, posting to the QUAVITORClaimUSPS path.
        /// </summary>
        public async Task<clsQUAVITORClaimUSPSForm> SubmitPIPUSPSClaim(clsQUAVITORClaimUSPSForm pClaimForm)
        {
            clsQUAVITORClaimUSPSForm? lClaimForm = null;

            try
            {
                var lclsOption = new JsonSerializerOptions
                {
                    IncludeFields = true,
                    PropertyNameCaseInsensitive = false
                };

                var content = new StringContent(JsonSerializer.Serialize(pClaimForm, lclsOption), Encoding.UTF8, "application/json");

                var response = await _client.PostAsync("QUAVITORClaimUSPS", content);
                // A non-success status or a JSON null raises the server's text instead of a form.
                var lstrResult = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    throw new ApplicationException(lstrResult);
                }
                lClaimForm = JsonSerializer.Deserialize<clsQUAVITORClaimUSPSForm>(lstrResult, _options) ?? throw new ApplicationException(lstrResult);
            }
            catch (Exception)
            {
                throw;
            }
            return lClaimForm!;
        }

        /// <summary>
        /// Posts a clsTest with default serializer options and discards the response without
        /// checking its status.
        /// </summary>
        private async Task Test()
        {
            try
            {
                var lclsTest = new clsTest
                {
                    Test = "tEST"
                };
                var content = new StringContent(JsonSerializer.Serialize(lclsTest), Encoding.UTF8, "application/json");

                await _client.PostAsync("Test", content);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
