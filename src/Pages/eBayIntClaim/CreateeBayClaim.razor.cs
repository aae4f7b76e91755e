/*
 * Blazor page for filling in and submitting a claim form. An EditContext (EC) wraps the form model
 * moclsForm. UploadFile stores the uploaded claim and verified files on that model. InsertClaim
 * validates the form, sends it through ProductRepo, and takes the reply as the new model. EC must
 * be built in OnInitialized before either method runs. The OnFieldChanged handler follows EC
 * whenever EC is rebuilt and is removed again in Dispose.
 */
using BlazorApp.Client.HttpRepository;
using DrariDexIntBusinessLibrary;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using QUAVITORShared.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using BlazorApp.Client.Shared;
using QUAVITORClaimBusinessLibrary;
using QUAVITORClientLoginBusinessLibrary;
using BlazorBootstrap;


namespace BlazorApp.Client.Pages.eBayIntClaim
{
    [Layout(typeof(Shared.EBayLayout))]
    [Route("/PIPClaim/eBayIntClaim/CreateeBayClaim")]
    public partial class CreateeBayClaim : IDisposable
    {
        /// <summary>
        /// Shown only after a submit whose reply has no error list.
        /// </summary>
        private SuccessNotification _notification;
        /// <summary>
        /// The object EC validates; InsertClaim swaps it for the server's reply, so references to
        /// the old instance go stale.
        /// </summary>
        private DrariDexIntBusinessLibrary.clsICF_Form moclsForm = new DrariDexIntBusinessLibrary.clsICF_Form();

        private QUAVITORShared.Shared.clsFileUpload moClaimFile;
        private QUAVITORShared.Shared.clsFileUpload moVerifiedFile;
        private EditContext editContext;
        private bool isLoading;
        EditContext EC { get; set; }
        protected override void OnInitialized()
        {
            // Built here, before the first render, so the form, UploadFile and InsertClaim always
            // find a context.
            EC = new EditContext(moclsForm);
            EC.OnFieldChanged += OnFieldChanged;
            base.OnInitialized();

        }
        [Inject]
        public IProductHttpRepository ProductRepo { get; set; }
        /// <summary>
        /// EC raises this for every field edit, including the ones UploadFile signals by hand.
        /// </summary>
        private void OnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            var field = e.FieldIdentifier;

            try
            {
                if (this.moclsForm != null)
                {
                    var name = field.FieldName;

                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Routes the upload by UploadFor: "ClaimFileUpload" or "VerifiedFileUpload" sets the
        /// matching property. A null argument or any other value changes nothing.
        /// NotifyFieldChanged marks that field as modified and raises EC's OnFieldChanged.
        /// </summary>
        private void UploadFile(clsFileUpload pclsFileUpload)
        {
            if (pclsFileUpload != null)
            {
                switch (pclsFileUpload.UploadFor)
                {
                    case "ClaimFileUpload":
                        moclsForm.ClaimFileUpload = pclsFileUpload;
                        FieldIdentifier claimFileField = EC.Field("ClaimFileUpload");
                        EC.NotifyFieldChanged(claimFileField);
                        break;
                    case "VerifiedFileUpload":
                        moclsForm.VerifiedFileUpload = pclsFileUpload;
                        FieldIdentifier verifiedFileField = EC.Field("VerifiedFileUpload");
                        EC.NotifyFieldChanged(verifiedFileField);
                        break;
                    default:
                        break;
                }
               
            }
        }


        /// <summary>
        /// Get List of File name
        /// </summary>
        private void GetListofFileName()
        {
            List<string> sFile = null;
            try
            {
                sFile = new List<string>();
                if (moclsForm != null)
                {
                    // Gathers FullFileName of each upload present, claim file first; with neither
                    // set the list stays empty.
                    List<string> lstfile = new List<string>();
                    if (moclsForm.ClaimFileUpload != null)
                    {
                        lstfile.Add(moclsForm.ClaimFileUpload.FullFileName);
                    }
                    if (moclsForm.VerifiedFileUpload != null)
                    {
                        lstfile.Add(moclsForm.VerifiedFileUpload.FullFileName);
                    }

                }
            }
            catch (Exception ex)
            {
                throw;
            }



        }
        public void Dispose()
        {
            // Reaches the current EC, since InsertClaim moves the handler onto each rebuilt
            // context.
            EC.OnFieldChanged -= OnFieldChanged;
        }
        /// <summary>
        /// The two claim kinds offered as choices, in display order.
        /// </summary>
        List<string> rdOptions = new List<string>()
        {
            "Loss",
            "Damage",
        };

        private async Task InsertClaim()
        {
          
            try
            {
                // Clears errors left by an earlier reply, so after the call a null list can only
                // come from the new reply.
                moclsForm.ListofError = null;
                // False when any validator reports a message; nothing is sent then.
                if (EC.Validate())
                {
                    GetListofFileName();
                    // The server's reply replaces the model, and EC is rebuilt around it, so later
                    // edits and validation go to the reply.
                    moclsForm = await ProductRepo.SubmiteBayIntClaim(moclsForm);
                    // Detached first so the discarded context no longer calls into this page.
                    EC.OnFieldChanged -= OnFieldChanged;
                    EC = new EditContext(moclsForm);
                    EC.OnFieldChanged += OnFieldChanged;
                    // The reply reports failure through ListofError, so a non-null list shows no
                    // notification.
                    if (moclsForm.ListofError == null)
                    {
                        _notification.Show();
                    }
                   
                }
                  
                
               
               
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        List<IBrowserFile> loadedFiles = new();
        long maxFileSize = 1024 * 5 * 3;
        int maxAllowedFiles = 3;
    }
}
