/*
 * Blazor page that collects a freight claim, keeps a computed amount-to-pay in sync with the money
 * fields, attaches uploaded files to the model and submits it through the injected repository.
 * OnInitialized wraps the model in an EditContext and subscribes OnFieldChanged, and Dispose
 * removes that subscription. Edits to the cost fields recompute AmounttobePaid, and UploadFile
 * places each upload on the model property its UploadFor tag names. InsertClaim validates the
 * model, gathers the file names, submits it and rebuilds the context around the returned model,
 * moving the handler each time the context is replaced.
 */
using BlazorApp.Client.Shared;
using BlazorBootstrap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using QUAVITORClaimBusinessLibrary;
using QUAVITORShared.Shared;

namespace BlazorApp.Client.Pages.PIPClaim
{
    [Route("/PIPClaim/claim/createclaimform")]
    [Layout(typeof(Shared.PIPLayout))]
    public partial class PIPClaimForm : IDisposable
    {
        #region Variables
        /// <summary>
        /// Written into ClaimSourceName on every submission.
        /// </summary>
        readonly string lstrSourceName = "ClaimForm";
        /// <summary>
        /// Only Show() is called on it, after a submission returns no errors, so it must refer to a
        /// component by then or that call throws.
        /// </summary>
        SuccessNotification? _notification;

        /// <summary>
        /// The model the EditContext wraps; InsertClaim replaces it with the object the repository
        /// returns.
        /// </summary>
        QUAVITORClaimBusinessLibrary.clsQUAVITORClaimForm moclsForm = new();
        /// <summary>
        /// Replaced on each submission, so anything subscribed to its events must be moved to the
        /// new instance.
        /// </summary>
        private EditContext EC { get; set; }

        clsFileUpload moCarrierClaimForm;
        clsFileUpload moCarrierClaimCheck;
        clsFileUpload moAssignClaimInvoice;
        clsFileUpload moRepairReceiptFile;
        clsFileUpload moShippingRerportFile;
        List<string> rdOptions = new() { "Loss", "Damage", "Shortage" };
        #endregion

        #region OnInitialized
        /// <summary>
        /// The subscription made here is undone in Dispose; InsertClaim keeps it on whichever
        /// context is current.
        /// </summary>
        protected override void OnInitialized()
        {
            EC = new(moclsForm);
            EC.OnFieldChanged += OnFieldChanged;
            base.OnInitialized();
        }
        #endregion

        #region Repository
        [Inject]
        public BlazorApp.Client.HttpRepository.IProductHttpRepository ProductRepo { get; set; }
        #endregion
        #region Nameoptions
        /// <summary>
        /// The argument is ignored; the call only re-notifies AmounttobePaid so that field's state
        /// is re-evaluated.
        /// </summary>
        void NameChanged(int value)
        {
            var fieldIdentifier = EC.Field("AmounttobePaid");
            EC.NotifyFieldChanged(fieldIdentifier);
        }
        #endregion

        #region CreateClaimProperty
        /// <summary>
        /// If validation fails, nothing is sent and the model keeps its current values.
        /// </summary>
        private async Task InsertClaim()
        {
            try
            {

                // Clears errors from an earlier attempt, since a null list is read as success
                // after the call returns.
                moclsForm.ListofError = null;
                if (EC.Validate() == true)
                {

                    moclsForm.ClaimSourceName = lstrSourceName;
                    // Must run before the submit call so the file name list travels with the
                    // model.
                    GetListofFileName();
                    // The returned object replaces the form model, and EC is rebuilt around it, so
                    // validation and field notifications run against the model the inputs bind to.
                    moclsForm = await ProductRepo.SubmitQUAVITORClaim(moclsForm);
                    EC.OnFieldChanged -= OnFieldChanged;
                    EC = new(moclsForm);
                    EC.OnFieldChanged += OnFieldChanged;
                    // A null error list on the returned model means the server accepted the claim.
                    if (moclsForm.ListofError == null)
                    {
                        _notification.Show();
                    }
                }


            }
            catch (Exception)
            {
                throw;
            }


        }

        /// <summary>
        /// Collects FullFileName from the five file properties in a fixed order, skipping unset
        /// ones. For example, with only the invoice and repair receipt uploaded the list is
        /// [invoice, receipt]. With none uploaded it is an empty list, not null.
        /// </summary>
        private void GetListofFileName()
        {
            List<string> llstFileName = null;

            try
            {

                llstFileName = new();
                if (moclsForm != null)
                {

                    llstFileName = new();
                    if (moclsForm.CarrierClaimFormFile != null)
                    {

                        llstFileName.Add(moclsForm.CarrierClaimFormFile.FullFileName);
                    }
                    if (moclsForm.CarrierClaimCheckFile != null)
                    {

                        llstFileName.Add(moclsForm.CarrierClaimCheckFile.FullFileName);
                    }
                    if (moclsForm.InvoiceFile != null)
                    {

                        llstFileName.Add(moclsForm.InvoiceFile.FullFileName);
                    }
                    if (moclsForm.RepairReceiptFile != null)
                    {

                        llstFileName.Add(moclsForm.RepairReceiptFile.FullFileName);
                    }

                    if (moclsForm.ShippingRerportFile != null)
                    {

                        llstFileName.Add(moclsForm.ShippingRerportFile.FullFileName);
                    }


                    moclsForm.ListofFullFileName = llstFileName;
                }
            }
            catch (Exception)
            {

                throw;
            }
        }

        #endregion

        #region Disposable
        /// <summary>
        /// Detaches from the current context, which is the latest one because InsertClaim moves the
        /// handler whenever it rebuilds EC.
        /// </summary>
        public void Dispose()
        {
            EC.OnFieldChanged -= OnFieldChanged;
        }
        #endregion

        #region OnFiledChange

        /// <summary>
        /// Only InvoiceCost, LessAmount and LessSalvage trigger a recompute. Notifying
        /// AmounttobePaid raises this event again, but that field name matches none of the three,
        /// so it does not recurse.
        /// </summary>
        private void OnFieldChanged(object? sender, FieldChangedEventArgs e)
        {
            FieldIdentifier loNewIdentifier;
            try
            {
                loNewIdentifier = e.FieldIdentifier;
                if (moclsForm != null)
                {
                    string? lstrFieldName = loNewIdentifier.FieldName;
                    var fieldIdentifier = EC.Field("AmounttobePaid");
                    if (lstrFieldName == "InvoiceCost" || lstrFieldName == "LessAmount" || lstrFieldName == "LessSalvage")
                    {

                        // Derived balance: invoice cost minus what the carrier paid minus salvage,
                        // e.g. 500 - 300 - 50 = 150. It is not clamped, so it goes negative when
                        // the deductions exceed the invoice cost.
                        moclsForm.AmounttobePaid = moclsForm.InvoiceCost - moclsForm.LessAmount - moclsForm.LessSalvage;
                        EC.NotifyFieldChanged(fieldIdentifier);
                    }

                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region Uploadfiles

        /// <summary>
        /// The UploadFor tag selects the target property. A null argument or an unrecognised tag
        /// changes nothing.
        /// </summary>
        private void UploadFile(clsFileUpload pclsFileUpload)
        {
            if (pclsFileUpload != null)
            {
                switch (pclsFileUpload.UploadFor)
                {
                    // Each case notifies its field so that field's validation and modified state
                    // are refreshed after the file is attached.
                    case "ClaimFormFile":
                        moclsForm.CarrierClaimFormFile = pclsFileUpload;
                        var fieldIdentifier = EC.Field("CarrierClaimFormFile");
                        EC.NotifyFieldChanged(fieldIdentifier);
                        break;
                    case "ClaimCheckFile":
                        moclsForm.CarrierClaimCheckFile = pclsFileUpload;
                        var fieldIdentifier1 = EC.Field("CarrierClaimCheckFile");
                        EC.NotifyFieldChanged(fieldIdentifier1);
                        break;
                    case "InvoiceFile":
                        moclsForm.InvoiceFile = pclsFileUpload;
                        var fieldIdentifier2 = EC.Field("InvoiceFile");
                        EC.NotifyFieldChanged(fieldIdentifier2);
                        break;
                    case "RepairReceiptFile":
                        moclsForm.RepairReceiptFile = pclsFileUpload;
                        var fieldIdentifier3 = EC.Field("RepairReceiptFile");
                        EC.NotifyFieldChanged(fieldIdentifier3);
                        break;
                    // This tag matches the property's spelling exactly, so a corrected spelling
                    // would stop matching.
                    case "ShippingRerportFile":
                        moclsForm.ShippingRerportFile = pclsFileUpload;
                        var fieldIdentifier4 = EC.Field("ShippingRerportFile");
                        EC.NotifyFieldChanged(fieldIdentifier4);
                        break;
                }

            }




        }
        #endregion

    }


}
