/*
 * Adds a tracking number and USPS document uploads to the shared PIP fields. This tracking number
 * is also what the server's ClaimStatus lookup matches for this form type.
 */
using System.ComponentModel.DataAnnotations;
using QUAVITORShared.Shared;

namespace QUAVITORClaimBusinessLibrary
{
    /// <summary>
    /// The PIP claim form for US Postal Service parcels.
    /// </summary>
    public class clsQUAVITORClaimUSPSForm : clsQUAVITORClaimFormBase
    {
        [Required(ErrorMessage = "Tracking number is required.")]
        public string? TrackingNumber { get; set; }

        [Required(ErrorMessage = "A copy of the original invoice to the consignee is required.")]
        public clsFileUpload? OriginalInvoicetoCosignee { get; set; }

        [Required(ErrorMessage = "A copy of the correspondence from the consignee is required.")]
        public clsFileUpload? CorrespondencefromConsignee { get; set; }

        /// <summary>
        /// The uploads without Required, from here down, may stay null.
        /// </summary>
        public clsFileUpload? USPSTracerForm { get; set; }

        public clsFileUpload? CheckfromUSPS { get; set; }

        public clsFileUpload? PostalServiceDeliveryConfirmationReceipt { get; set; }

        public clsFileUpload? ShippingSystemDailyReport { get; set; }
    }
}
