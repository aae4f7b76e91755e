/*
 * Declares the claim contract that ProductHttpRepository implements. It covers an image upload
 * that takes multipart content and a program name, a post of an initial log line, and three form
 * submissions that each return the same form type they were given.
 */
using QUAVITORClaimBusinessLibrary;
using QUAVITORClientLoginBusinessLibrary;
using QUAVITORShared.Shared;
using DrariDexIntBusinessLibrary;
using System.Net.Http;

namespace BlazorApp.Client.HttpRepository
{
    public interface IProductHttpRepository
    {
        Task<clsFileUpload> UploadProductImage(MultipartFormDataContent content, string pstrProgram);
        Task<bool> SendQUAVITORClaimInitialLog(string pstrSource);
        Task<clsICF_Form> SubmiteBayIntClaim(clsICF_Form pClaimForm);
        Task<clsQUAVITORClaimForm> SubmitQUAVITORClaim(clsQUAVITORClaimForm pClaimForm);
        Task<clsQUAVITORClaimUSPSForm> SubmitPIPUSPSClaim(clsQUAVITORClaimUSPSForm pClaimForm);
    }
}
