/*
 * Renders and submits a USPS claim form for the PIP program as a Blazor component whose tree is
 * built with RenderTreeBuilder calls. An EditContext wraps the clsQUAVITORClaimUSPSForm model.
 * Each input is bound through Value, ValueChanged and ValueExpression, so edits write straight
 * into the model and raise field-change events. OnFieldChanged listens to those events and
 * recomputes the balance whenever one of the three amount fields changes, while UploadFile stores
 * each finished upload on the matching model property. On submit, InsertClaim validates, gathers
 * the uploaded file names and sends the model through ProductRepo. It then swaps in the returned
 * model and a new EditContext, and shows the success notification only when no errors came back.
 */
using BlazorBootstrap;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using QUAVITORClaimBusinessLibrary;
using QUAVITORShared.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using BlazorApp.Client.HttpRepository;
using Microsoft.JSInterop;
using BlazorApp.Client.Shared;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorApp.Client.Pages.PIPClaim
{
    [Layout(typeof(BlazorApp.Client.Shared.PIPLayout))]
    [Route("/PIPClaim/claim/createclaimUSPSform")]
    public class PIPClaimFormUSPS : ComponentBase, IDisposable
    {
        /// <summary>
        /// Copied into ClaimSourceName just before each submission in InsertClaim.
        /// </summary>
        readonly string lstrSourceName = "ClaimFormUSPS";
        /// <summary>
        /// The model that every input binds to. InsertClaim replaces it with the server's reply,
        /// and the binding lambdas read this field each time they run, so they follow the new
        /// instance.
        /// </summary>
        clsQUAVITORClaimUSPSForm moclsForm = new clsQUAVITORClaimUSPSForm();
        /// <summary>
        /// Created in OnInitialized and rebuilt in InsertClaim. BuildRenderTree hands whichever
        /// instance is current to EditForm, and the field names raised through it drive
        /// OnFieldChanged.
        /// </summary>
        EditContext EC { get; set; }
        [Inject] public IProductHttpRepository ProductRepo { get; set; }
        [Inject] public IJSRuntime jsRuntime { get; set; }

        /// <summary>
        /// The context must exist before the first render, because BuildRenderTree passes EC to
        /// EditForm instead of a Model.
        /// </summary>
        protected override void OnInitialized()
        {
            EC = new EditContext(moclsForm);
            EC.OnFieldChanged += OnFieldChanged;
            base.OnInitialized();
        }
        /// <summary>
        /// Unhooks the handler from whichever EditContext is current. InsertClaim moves the
        /// subscription to each new context it builds, so this is the context that still holds it.
        /// </summary>
        public void Dispose()
        {
            EC.OnFieldChanged -= OnFieldChanged;
        }

        private void OnFieldChanged(object sender, FieldChangedEventArgs e)
        {
            var loFieldIdentifier = e.FieldIdentifier;
            try
            {
                if (moclsForm != null)
                {
                    // FieldName comes from the ValueExpression given to each input, so these cases
                    // match the model property names. Example: InvoiceCost 500, LessAmount 100 and
                    // LessSalvage 50 give AmounttobePaid 500 - 100 - 50 = 350.
                    switch (loFieldIdentifier.FieldName)
                    {
                        case "InvoiceCost":
                        case "LessAmount":
                        case "LessSalvage":
                            moclsForm.AmounttobePaid = moclsForm.InvoiceCost - moclsForm.LessAmount - moclsForm.LessSalvage;
                            var amountToBePaid = EC.Field("AmounttobePaid");
                            // This notification lets the read-only balance field revalidate. It
                            // re-enters this handler with FieldName AmounttobePaid, which matches
                            // no case, so the handler does not loop.
                            EC.NotifyFieldChanged(amountToBePaid);
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        /// <summary>
        /// Runs validation over the whole form. If any field fails, it returns the name of the
        /// field that raised the event; if the whole form is valid, it returns null.
        /// </summary>
        private string FindInvalid(FieldChangedEventArgs e)
        {
            string lstrInvalidField = null;
            try
            {
                if (!EC.Validate())
                {
                    lstrInvalidField = e.FieldIdentifier.FieldName;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
            return lstrInvalidField;
        }

        clsFileUpload moCarrierClaimForm;
        clsFileUpload moCarrierClaimCheck;
        clsFileUpload moAssignClaimInvoice;
        clsFileUpload moRepairReceiptFile;
        clsFileUpload moShippingRerportFile;
        /// <summary>
        /// Receives each finished upload from the UploadFile components built in AddUploadRow and
        /// stores it on the model property named by its UploadFor. A null upload or an unrecognized
        /// name changes nothing. Notifying the field afterwards lets a required-upload validation
        /// message update right away instead of waiting for submit.
        /// </summary>
        private void UploadFile(clsFileUpload pclsFileUpload)
        {
            if (pclsFileUpload != null)
            {
                var lstrUploadFor = pclsFileUpload.UploadFor;
                switch (lstrUploadFor)
                {
                    case "USPSTracerForm":
                        moclsForm.USPSTracerForm = pclsFileUpload;
                        var tracerFormField = EC.Field("USPSTracerForm");
                        EC.NotifyFieldChanged(tracerFormField);
                        break;
                    case "CorrespondencefromConsignee":
                        moclsForm.CorrespondencefromConsignee = pclsFileUpload;
                        var correspondenceField = EC.Field("CorrespondencefromConsignee");
                        EC.NotifyFieldChanged(correspondenceField);
                        break;
                    case "OriginalInvoicetoCosignee":
                        moclsForm.OriginalInvoicetoCosignee = pclsFileUpload;
                        var invoiceField = EC.Field("OriginalInvoicetoCosignee");
                        EC.NotifyFieldChanged(invoiceField);
                        break;
                    case "PostalServiceDeliveryConfirmationReceipt":
                        moclsForm.PostalServiceDeliveryConfirmationReceipt = pclsFileUpload;
                        var deliveryReceiptField = EC.Field("PostalServiceDeliveryConfirmationReceipt");
                        EC.NotifyFieldChanged(deliveryReceiptField);
                        break;
                    case "CheckfromUSPS":
                        moclsForm.CheckfromUSPS = pclsFileUpload;
                        var uspsCheckField = EC.Field("CheckfromUSPS");
                        EC.NotifyFieldChanged(uspsCheckField);
                        break;
                    case "ShippingSystemDailyReport":
                        moclsForm.ShippingSystemDailyReport = pclsFileUpload;
                        var dailyReportField = EC.Field("ShippingSystemDailyReport");
                        EC.NotifyFieldChanged(dailyReportField);
                        break;

                }
            }
        }
        /// <summary>
        /// Collects the FullFileName of every upload that is set, in a fixed order, into
        /// ListofFullFileName. For example, with only the invoice and the correspondence uploaded,
        /// the list holds those two names with the correspondence first. Uploads that are missing
        /// add nothing, so the list can be empty.
        /// </summary>
        private void GetListofFileName()
        {
            List<string> lstlstrFullFileName = null;
            try
            {
                lstlstrFullFileName = new List<string>();
                if (moclsForm != null)
                {
                    lstlstrFullFileName = new List<string>();
                    if (moclsForm.CheckfromUSPS != null)
                    {
                        lstlstrFullFileName.Add(moclsForm.CheckfromUSPS.FullFileName);
                    }
                    if (moclsForm.CorrespondencefromConsignee != null)

                    {
                        lstlstrFullFileName.Add(moclsForm.CorrespondencefromConsignee.FullFileName);
                    }
                    if (moclsForm.OriginalInvoicetoCosignee != null)

                    {
                        lstlstrFullFileName.Add(moclsForm.OriginalInvoicetoCosignee.FullFileName);
                    }
                    if (moclsForm.USPSTracerForm != null)

                    {
                        lstlstrFullFileName.Add(moclsForm.USPSTracerForm.FullFileName);
                    }

                    if (moclsForm.PostalServiceDeliveryConfirmationReceipt != null)

                    {
                        lstlstrFullFileName.Add(moclsForm.PostalServiceDeliveryConfirmationReceipt.FullFileName);
                    }
                    if (moclsForm.ShippingSystemDailyReport != null)

                    {
                        lstlstrFullFileName.Add(moclsForm.ShippingSystemDailyReport.FullFileName);
                    }
                    moclsForm.ListofFullFileName = lstlstrFullFileName;
                }
            }
            catch (Exception ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Bound to the SUBMIT button. Clearing ListofError first means errors from an earlier
        /// server reply are gone after this render, even if validation now fails and nothing is
        /// sent.
        /// </summary>
        private async Task InsertClaim()
        {
            try
            {
                moclsForm.ListofError = null;
                // Validate runs the DataAnnotationsValidator rules for every field. If any rule
                // fails, the messages appear beside the inputs and no request is made.
                if (EC.Validate())
                {

                    moclsForm.ClaimSourceName = lstrSourceName;
                    // Fills ListofFullFileName right before sending, so it reflects every upload
                    // made up to this click.
                    GetListofFileName();
                    // The server's reply replaces the form model, and EC is rebuilt around it. Any
                    // errors it reports arrive in ListofError and are rendered under the signature
                    // block.
                    moclsForm = await ProductRepo.SubmitPIPUSPSClaim(moclsForm);
                    // The old context still points at the replaced model, so a new one is built.
                    // Moving the handler across keeps the balance updating on later edits and lets
                    // Dispose unhook the right context.
                    EC.OnFieldChanged -= OnFieldChanged;
                    EC = new EditContext(moclsForm);
                    EC.OnFieldChanged += OnFieldChanged;
                    // A reply whose ListofError is null is treated as success. _notification is
                    // set by the reference capture in BuildRenderTree on the first render, before
                    // any click can happen.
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

        /// <summary>
        /// Style block emitted as raw markup ahead of the form. It covers the ex2 panel, the maroon
        /// submit button, the placeholder colour, and the outlines that follow the valid, modified
        /// and invalid classes Blazor input components apply after validation.
        /// </summary>
        private const string FormStyle = """
            <style>
                .ex2 {
                    padding-top: 25px;
                    padding-right: 25px;
                    padding-bottom: 25px;
                    padding-left: 25px;
                    background-color: whitesmoke;
                    margin-bottom: 10px;
                    margin-top: 10px;
                    display: block;
                    font-size: 11px;
                    font-family: Verdana;
                    font-weight: 600;
                    color: black;
                }

                    .ex2 .lab {
                        margin-bottom: 10px;
                        margin-top: 10px;
                        display: block;
                        font-size: 11px;
                        font-family: Verdana;
                        font-weight: 600;
                        color: black;
                        width: 100%;
                    }

                .button {
                    background-color: maroon;
                    border: none;
                    color: white;
                    padding: 5px 40px;
                    text-align: center;
                    text-decoration: none;
                    display: inline-block;
                    font-size: 16px;
                    font-weight: bold;
                    margin: 4px 2px;
                    cursor: pointer;
                    border-radius: 12px;
                }

                .widthText {
                    width: 100%;
                }

                .widthSmallText {
                    width: 90%;
                }

                .smallerfont {
                    font-size: 9px;
                }

                ::-webkit-input-placeholder { /* WebKit, Blink, Edge */
                    color: gray;
                }

                :-moz-placeholder { /* Mozilla Firefox 4 to 18 */
                    color: gray;
                    opacity: 1;
                }

                ::-moz-placeholder { /* Mozilla Firefox 19+ */
                    color: gray;
                    opacity: 1;
                }

                :-ms-input-placeholder { /* Internet Explorer 10-11 */
                    color: gray;
                }

                input {
                    -webkit-border-radius: 4px;
                    -moz-border-radius: 4px;
                    border-radius: 4px;
                    width: auto;
                }

                textarea {
                    -webkit-border-radius: 4px;
                    -moz-border-radius: 4px;
                    border-radius: 4px;
                    width: 100%;
                }

                .valid.modified:not([type=checkbox]) {
                    outline: 1px solid #26b050;
                }

                .invalid {
                    outline: 1px solid red;
                }

                .validation-message {
                    color: red;
                }
            </style>
            """;

        /// <summary>
        /// Static heading and filing instructions placed at the top of the fieldset.
        /// </summary>
        private const string FormIntroduction = """
            <div><p style="text-indent: 0pt;text-align: left;"><br></p>
                <p class="s2" style="padding-top: 1pt;padding-left: 7pt;text-indent: 0pt;text-align: left;">FOR <i>PARCEL INSURANCE PLAN </i><u>POLICYHOLDERS </u>USE ONLY</p>
                <h2 style="padding-top: 7pt;padding-left: 46pt;text-indent: 0pt;text-align: left;">US POSTAL SERVICE (USPS) CLAIM FORM  </h2>
                <h3 style="padding-left: 46pt;text-indent: 0pt;text-align: left;">For Lost or Damaged Packages</h3>
                <br>
                <p class="s1" style="padding-left: 7pt;text-indent: 0pt;text-align: left;"><b>INSTRUCTIONS</b></p>
                <ol id="l1"><p class="s7" style="display: inline;">Complete and submit this claim form no earlier than <u><b>30 DAYS</b></u> and no later than <u><b>180 DAYS</b></u> from shipment date for <u><b>LOST</b></u> packages.</p>
                    <br>
                    <p class="s7" style="display: inline;">There is no waiting period for <u><b>DAMAGED</b></u> packages, but all claims must be filed no later than  <u><b>180 DAYS</b></u> from shipment date.</p></ol></div>
            """;

        /// <summary>
        /// Read-only text shown in the signature column above the certification checkbox.
        /// &amp;#13;&amp;#10; are HTML character references that put a line break inside the
        /// textarea.
        /// </summary>
        private const string SignatureNotice = """<textarea rows="6" readonly="readonly">Prompt settlement of your claim will be subject to providing all required information requested  on this claim form and any other documentation that is requested to substantiate loss.  Failure to comply will delay settlement.&#13;&#10;Warning:  Any fraudulent claims will make the shipper and/or consignee liable for prosecution for mail fraud under the Federal Criminal Code.</textarea>""";

        /// <summary>
        /// Status notice added under the Email field in BuildSignature.
        /// </summary>
        private const string ClaimStatusNotice = """
            <div class="row"><div class="col-sm-12"><br>
                <br>
                <p><span style="font-size: 12pt; font-family: Tahoma, sans-serif; color: #4372b4; letter-spacing: 0.3pt;">
                    If we have not responded to your claim within 3 weeks of filing, you may check the status of
                    your claim at <a href="https://www.parcelcover.example/claim-status/" target="_blank">www.parcelcover.example</a>.
                </span></p></div></div>
            """;

        /// <summary>
        /// Builds the top-level tree: the style block, the EditForm and the success notification.
        /// EditForm receives EC rather than a model, so when InsertClaim replaces EC, the next
        /// render rebinds the form to the new context.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, FormStyle);
            builder.OpenComponent<EditForm>(1);
            builder.AddComponentParameter(2, "EditContext", EC);
            // ChildContent has to be a RenderFragment<EditContext>. The context argument is
            // ignored because BuildFormContent reads EC and moclsForm from the component itself.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment<EditContext>)(context => BuildFormContent));
            builder.CloseComponent();
            builder.OpenComponent<SuccessNotification>(4);
            // Keeps the rendered notification instance in _notification so InsertClaim can call
            // Show on it.
            builder.AddComponentReferenceCapture(5, value => _notification = (SuccessNotification)value);
            builder.CloseComponent();
        }

        private void BuildFormContent(RenderTreeBuilder builder)
        {
            // The validator sits first inside the form so the data-annotation rules attach to the
            // EditContext that EditForm cascades.
            builder.OpenComponent<DataAnnotationsValidator>(0);
            builder.CloseComponent();
            builder.OpenElement(1, "fieldset");
            builder.AddMarkupContent(2, FormIntroduction);
            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "ex2");
            // First row: the claim details fill the left half and the signature block fills the
            // right half.
            AddColumns(builder, 5, "col-sm-6", b => AddRow(b, 0, "col-sm-12", BuildClaimDetails), "col-sm-6", BuildSignature);
            // Second row: the left half is empty and the right half is split again, so the button
            // sits in the rightmost quarter.
            AddColumns(builder, 6, "col-sm-6", null, "col-sm-6",
                b => AddColumns(b, 0, "col-sm-6", null, "col-sm-6", BuildSubmitButton));
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Each field follows the same pattern of label, input, validation message and break, with
        /// fixed sequence numbers from 0 to 73. Fields with no AddValidation call, such as Invoice
        /// Number and the last four uploads, get no message slot.
        /// </summary>
        private void BuildClaimDetails(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<br>");
            builder.AddMarkupContent(1, "<p><span style=\"font-size: 14pt; font-family: Tahoma, sans-serif; color: #4372b4; letter-spacing: 0.3pt;\">Claim Form Information</span></p><br>");

            AddLabel(builder, 2, "Insured's Name* ");
            AddTextRow(builder, 3, moclsForm.InsuredName, value => moclsForm.InsuredName = value, () => moclsForm.InsuredName);
            AddValidation(builder, 4, () => moclsForm.InsuredName);
            builder.AddMarkupContent(5, "<br>");

            AddLabel(builder, 6, "Address Shipped From* ");
            AddTextRow(builder, 7, moclsForm.AddressShippedFrom, value => moclsForm.AddressShippedFrom = value, () => moclsForm.AddressShippedFrom);
            AddValidation(builder, 8, () => moclsForm.AddressShippedFrom);
            builder.AddMarkupContent(9, "<br>");

            // Policy number is wrapped in an 8-of-12 column, which makes it narrower than the
            // other text rows.
            AddRow(builder, 10, "col-sm-8", b =>
            {
                AddLabel(b, 0, "Policy Number* ");
                AddTextRow(b, 1, moclsForm.PolicyNO, value => moclsForm.PolicyNO = value, () => moclsForm.PolicyNO);
                AddValidation(b, 2, () => moclsForm.PolicyNO);
            });
            builder.AddMarkupContent(11, "<br>");

            // The claim type radio group goes on the left and the date mailed goes on the right.
            AddColumns(builder, 12, "col-sm-8", BuildClaimType, "col-sm-4", b =>
            {
                AddLabel(b, 0, "Date Mailed* ");
                // DateInput is the BlazorBootstrap date component. The DateTime? type means an
                // untouched date holds null.
                AddRow(b, 1, "col-sm-12", c => AddInput<DateInput<DateTime?>, DateTime?>(c, 0, moclsForm.DateofShipDate, value => moclsForm.DateofShipDate = value, () => moclsForm.DateofShipDate));
                AddValidation(b, 2, () => moclsForm.DateofShipDate);
            });
            builder.AddMarkupContent(13, "<br>");

            AddLabel(builder, 14, "Number of Packages* ");
            // The number input and its message each take half the width, so the message column
            // class is passed explicitly.
            AddRow(builder, 15, "col-sm-6", b => AddInput<InputNumber<int>, int>(b, 0, moclsForm.NumberofPackages, value => moclsForm.NumberofPackages = value, () => moclsForm.NumberofPackages));
            AddValidation(builder, 16, () => moclsForm.NumberofPackages, "col-sm-6");
            builder.AddMarkupContent(17, "<br>");

            AddLabel(builder, 18, "You or Consignee should hold damaged items in the event they are requested during claim processing.");
            AddLabel(builder, 19, "FAILURE TO RETAIN DAMAGED PROPERTY COULD AFFECT FINAL SETTLEMENT OF THE CLAIM.");
            builder.AddMarkupContent(20, "<br>");

            AddLabel(builder, 21, "Consignee* ");
            AddTextRow(builder, 22, moclsForm.CosigneeName, value => moclsForm.CosigneeName = value, () => moclsForm.CosigneeName);
            AddValidation(builder, 23, () => moclsForm.CosigneeName);
            builder.AddMarkupContent(24, "<br>");

            AddLabel(builder, 25, " Invoice Number");
            AddTextRow(builder, 26, moclsForm.InvoiceNO, value => moclsForm.InvoiceNO = value, () => moclsForm.InvoiceNO);
            builder.AddMarkupContent(27, "<br>");

            AddLabel(builder, 28, " Tracking  Number* ");
            AddTextRow(builder, 29, moclsForm.TrackingNumber, value => moclsForm.TrackingNumber = value, () => moclsForm.TrackingNumber);
            AddValidation(builder, 30, () => moclsForm.TrackingNumber);
            builder.AddMarkupContent(31, "<br>");

            AddLabel(builder, 32, "Description of Items*");
            // A textarea with a null CSS class, so no class parameter is added, and with rows set
            // to 6 through the optional attribute pair.
            AddRow(builder, 33, "col-sm-12", b => AddInput<InputTextArea, string>(b, 0, moclsForm.DescriptionofItems, value => moclsForm.DescriptionofItems = value, () => moclsForm.DescriptionofItems, null, "rows", "6"));
            AddValidation(builder, 34, () => moclsForm.DescriptionofItems);
            builder.AddMarkupContent(35, "<br>");

            // The three amounts below are the fields OnFieldChanged watches; it writes their
            // difference into the balance.
            AddAmountRow(builder, 36, "Amount of Claim: Invoice or Repair cost of contents lost or damaged, excluding shipping fees*: (Amount cannot exceed value declared upon shipment)",
                moclsForm.InvoiceCost, value => moclsForm.InvoiceCost = value, () => moclsForm.InvoiceCost);
            AddValidation(builder, 37, () => moclsForm.InvoiceCost);
            builder.AddMarkupContent(38, "<br>");

            AddAmountRow(builder, 39, "Less amount paid by carrier, excluding shipping fees*: (Shipping fees should be recovered from the carrier)",
                moclsForm.LessAmount, value => moclsForm.LessAmount = value, () => moclsForm.LessAmount);
            AddValidation(builder, 40, () => moclsForm.LessAmount);
            builder.AddMarkupContent(41, "<br>");

            AddAmountRow(builder, 42, "Less salvage value of damaged goods*:",
                moclsForm.LessSalvage, value => moclsForm.LessSalvage = value, () => moclsForm.LessSalvage);
            AddValidation(builder, 43, () => moclsForm.LessSalvage);
            builder.AddMarkupContent(44, "<br>");

            // The balance is rendered read-only and is filled by OnFieldChanged from the three
            // amounts above, or by the server's reply.
            AddAmountRow(builder, 45, "Balance to be paid by PIP*:",
                moclsForm.AmounttobePaid, value => moclsForm.AmounttobePaid = value, () => moclsForm.AmounttobePaid, true);
            AddValidation(builder, 46, () => moclsForm.AmounttobePaid);
            builder.AddMarkupContent(47, "<br>");

            AddLabel(builder, 48, "Send claim check to the attention of*:");
            AddTextRow(builder, 49, moclsForm.CheckRemitTo, value => moclsForm.CheckRemitTo = value, () => moclsForm.CheckRemitTo);
            AddValidation(builder, 50, () => moclsForm.CheckRemitTo);
            builder.AddMarkupContent(51, "<br><br>");

            AddLabel(builder, 52, "Upload a copy of your original invoice to the consignee.*");
            // Each upload row passes a different one of the six names that UploadFile's switch
            // handles.
            AddUploadRow(builder, 53, "OriginalInvoicetoCosignee");
            AddValidation(builder, 54, () => moclsForm.OriginalInvoicetoCosignee);
            builder.AddMarkupContent(55, "<br>");

            AddLabel(builder, 56, "Upload a copy of the correspondence from the consignee advising you of the loss.*");
            AddUploadRow(builder, 57, "CorrespondencefromConsignee");
            AddValidation(builder, 58, () => moclsForm.CorrespondencefromConsignee);
            builder.AddMarkupContent(59, "<br>");

            AddLabel(builder, 60, "Upload a copy of USPS tracer form. The USPS reply is not needed.");
            AddUploadRow(builder, 61, "USPSTracerForm");
            builder.AddMarkupContent(62, "<br>");

            AddLabel(builder, 63, "Upload a copy of the check from USPS, if you insured part of the value with USPS.");
            AddUploadRow(builder, 64, "CheckfromUSPS");
            builder.AddMarkupContent(65, "<br>");

            AddLabel(builder, 66, "Upload a copy of the U.S. Postal Service Delivery confirmation Receipt, if appliable.");
            AddUploadRow(builder, 67, "PostalServiceDeliveryConfirmationReceipt");
            builder.AddMarkupContent(68, "<br>");

            AddLabel(builder, 69, "Upload a copy of shipping system daily report detailing value of package insured with PIP.");
            AddUploadRow(builder, 70, "ShippingSystemDailyReport");
            builder.AddMarkupContent(71, "<br>");

            // AddLabel writes raw markup, so the embedded <br> renders as a line break.
            AddLabel(builder, 72, "Attachment format can be .jpg, .gif, .png, or .pdf files.<br>");
            builder.AddMarkupContent(73, "<br>");
        }

        private void BuildClaimType(RenderTreeBuilder builder)
        {
            AddLabel(builder, 0, "Claim Type* ");
            AddRow(builder, 1, "col-sm-12", b =>
            {
                b.OpenComponent<InputRadioGroup<string>>(0);
                b.AddComponentParameter(1, "Value", moclsForm.ClaimType);
                b.AddComponentParameter(2, "ValueChanged", EventCallback.Factory.Create<string>(this, value => moclsForm.ClaimType = value));
                b.AddComponentParameter(3, "ValueExpression", (Expression<Func<string>>)(() => moclsForm.ClaimType));
                b.AddComponentParameter(4, "ChildContent", (RenderFragment)(options =>
                {
                    // Every iteration reuses sequence numbers 0 to 3, which is how Blazor expects
                    // loop content to be numbered. Each option renders a radio, its caption and a
                    // non-breaking space.
                    foreach (var lstrOption in rdOptions)
                    {
                        options.OpenComponent<InputRadio<string>>(0);
                        options.AddComponentParameter(1, "Value", lstrOption);
                        options.CloseComponent();
                        options.AddContent(2, lstrOption);
                        options.AddContent(3, "\u00A0");
                    }
                }));
                b.CloseComponent();
            });
            AddValidation(builder, 2, () => moclsForm.ClaimType);
        }

        private void BuildSignature(RenderTreeBuilder builder)
        {
            builder.AddMarkupContent(0, "<br>");
            AddLabel(builder, 1, "<br> Signature");
            AddRow(builder, 2, "col-sm-12", b => b.AddMarkupContent(0, SignatureNotice));
            AddRow(builder, 3, "col-sm-12", b =>
            {
                // Passing null for the CSS class leaves the checkbox without the form-control
                // class.
                AddInput<InputCheckbox, bool>(b, 0, moclsForm.SignCheck, value => moclsForm.SignCheck = value, () => moclsForm.SignCheck, null);
                b.AddContent(1, " By selecting this checkbox and entering my name, I certify that the above statements are correct.*");
            });
            AddValidation(builder, 4, () => moclsForm.SignCheck);
            builder.AddMarkupContent(5, "<br><br>");

            AddLabel(builder, 6, " Type your full name here *");
            AddTextRow(builder, 7, moclsForm.SignFullName, value => moclsForm.SignFullName = value, () => moclsForm.SignFullName);
            AddValidation(builder, 8, () => moclsForm.SignFullName);
            builder.AddMarkupContent(9, "<br>");

            // Telephone takes eight columns and the optional extension takes four.
            AddColumns(builder, 10, "col-sm-8", b =>
            {
                AddLabel(b, 0, " Telephone* ");
                AddTextRow(b, 1, moclsForm.Telephone, value => moclsForm.Telephone = value, () => moclsForm.Telephone);
                AddValidation(b, 2, () => moclsForm.Telephone);
            }, "col-sm-4", b =>
            {
                AddLabel(b, 0, " Telephone Ext ");
                AddTextRow(b, 1, moclsForm.TelephoneExt, value => moclsForm.TelephoneExt = value, () => moclsForm.TelephoneExt);
            });
            builder.AddMarkupContent(11, "<br>");

            AddLabel(builder, 12, "Fax Number ");
            AddTextRow(builder, 13, moclsForm.FaxNO, value => moclsForm.FaxNO = value, () => moclsForm.FaxNO);
            builder.AddMarkupContent(14, "<br>");

            AddLabel(builder, 15, "Email* ");
            AddTextRow(builder, 16, moclsForm.Email, value => moclsForm.Email = value, () => moclsForm.Email);
            AddValidation(builder, 17, () => moclsForm.Email);
            builder.AddMarkupContent(18, ClaimStatusNotice);

            // The error row is always emitted and stays empty unless the last server reply filled
            // ListofError.
            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "row");
            if (moclsForm != null && moclsForm.ListofError != null)
            {
                // Each server error gets its own red full-width line, reusing sequence numbers 21
                // to 24 on every iteration.
                foreach (var lstrError in moclsForm.ListofError)
                {
                    builder.OpenElement(21, "div");
                    builder.AddAttribute(22, "class", "col-sm-12");
                    builder.AddAttribute(23, "style", "color:red");
                    builder.AddContent(24, lstrError);
                    builder.CloseElement();
                }
            }
            builder.CloseElement();
        }

        private void BuildSubmitButton(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "class", "button");
            // onclick is wired as an EventCallback, so the component re-renders once InsertClaim's
            // task completes and shows the new model, errors or validation messages.
            builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InsertClaim));
            builder.AddContent(3, "SUBMIT");
            builder.CloseElement();
            builder.AddMarkupContent(4, "<br><span class=\"smallerfont\">* required field</span>");
        }

        /// <summary>
        /// The text is inserted as markup without escaping, so captions may contain HTML such as
        /// &lt;br&gt;.
        /// </summary>
        private static void AddLabel(RenderTreeBuilder builder, int sequence, string lstrText)
        {
            builder.AddMarkupContent(sequence, $"<div class=\"row\"><div class=\"col-sm-12\">{lstrText}</div></div>");
        }

        /// <summary>
        /// OpenRegion gives the nested content its own sequence-number space. Callers pass a single
        /// sequence number, and the fragments inside can start their numbering again at 0.
        /// </summary>
        private static void AddRow(RenderTreeBuilder builder, int sequence, string lstrColumnClass, RenderFragment content)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", lstrColumnClass);
            builder.AddContent(4, content);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// Same region scheme as AddRow but with two columns. A null fragment leaves its column as
        /// an empty div, which BuildFormContent relies on for spacing.
        /// </summary>
        private static void AddColumns(RenderTreeBuilder builder, int sequence, string lstrLeftClass, RenderFragment left, string lstrRightClass, RenderFragment right)
        {
            builder.OpenRegion(sequence);
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "row");
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", lstrLeftClass);
            builder.AddContent(4, left);
            builder.CloseElement();
            builder.OpenElement(5, "div");
            builder.AddAttribute(6, "class", lstrRightClass);
            builder.AddContent(7, right);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseRegion();
        }

        /// <summary>
        /// pField must be the same expression that was given as ValueExpression to the input, so
        /// that both resolve to one FieldIdentifier and the message shows that field's errors.
        /// </summary>
        private static void AddValidation<TValue>(RenderTreeBuilder builder, int sequence, Expression<Func<TValue>> pField, string lstrColumnClass = "col-sm-12")
        {
            AddRow(builder, sequence, lstrColumnClass, b =>
            {
                b.OpenComponent<ValidationMessage<TValue>>(0);
                b.AddComponentParameter(1, "For", pField);
                b.CloseComponent();
            });
        }

        /// <summary>
        /// Shared binding helper for every input component. Parameters 1 and 2 are skipped when
        /// their arguments are null, and the fixed numbers keep the diff stable either way.
        /// </summary>
        private void AddInput<TComponent, TValue>(RenderTreeBuilder builder, int sequence, TValue value, Action<TValue> setValue,
            Expression<Func<TValue>> valueExpression, string lstrCssClass = "form-control col-6", string lstrAttributeName = null, object attributeValue = null)
            where TComponent : notnull, IComponent
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<TComponent>(0);
            // Optional extra parameter, for example readonly set to true for the balance or rows
            // set to 6 for the description.
            if (lstrAttributeName != null)
            {
                builder.AddComponentParameter(1, lstrAttributeName, attributeValue);
            }
            if (lstrCssClass != null)
            {
                builder.AddComponentParameter(2, "class", lstrCssClass);
            }
            // Value, ValueChanged and ValueExpression together form two-way binding. Blazor input
            // components need ValueExpression to build the FieldIdentifier used for validation and
            // change events.
            builder.AddComponentParameter(3, "Value", value);
            builder.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<TValue>(this, setValue));
            builder.AddComponentParameter(5, "ValueExpression", valueExpression);
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void AddTextRow(RenderTreeBuilder builder, int sequence, string value, Action<string> setValue, Expression<Func<string>> valueExpression)
        {
            // Plain InputText in a full-width row with the default form-control class.
            AddRow(builder, sequence, "col-sm-12", b => AddInput<InputText, string>(b, 0, value, setValue, valueExpression));
        }

        private void AddAmountRow(RenderTreeBuilder builder, int sequence, string lstrCaption, decimal value, Action<decimal> setValue,
            Expression<Func<decimal>> valueExpression, bool pblnReadOnly = false)
        {
            // The caption is markup in eight columns and the number input sits in four. When
            // pblnReadOnly is false the attribute name is null, so AddInput never adds the "true"
            // value.
            AddColumns(builder, sequence, "col-sm-8", b => b.AddMarkupContent(0, lstrCaption), "col-sm-4",
                b => AddInput<InputNumber<decimal>, decimal>(b, 0, value, setValue, valueExpression, "form-control col-6",
                    pblnReadOnly ? "readonly" : null, "true"));
        }

        private void AddUploadRow(RenderTreeBuilder builder, int sequence, string lstrUploadFor)
        {
            // Each upload control reports back through UploadFile, and ProgramName is the same
            // fixed value for every row on this page.
            AddRow(builder, sequence, "col-sm-12", b =>
            {
                b.OpenComponent<BlazorApp.Client.Shared.UploadFile>(0);
                b.AddComponentParameter(1, "OnChange", EventCallback.Factory.Create<clsFileUpload>(this, UploadFile));
                b.AddComponentParameter(2, "UploadFor", lstrUploadFor);
                b.AddComponentParameter(3, "ProgramName", "PIPClaim");
                b.CloseComponent();
            });
        }

        /// <summary>
        /// Set by the component reference capture in BuildRenderTree and null until the first
        /// render.
        /// </summary>
        private SuccessNotification _notification;


        /// <summary>
        /// Claim type choices. Each string is both the ClaimType value stored on the model and the
        /// caption shown beside its radio button.
        /// </summary>
        private List<string> rdOptions = new List<string>(){"Loss",
            "Damage",
            "Shortage"};
    }
}
