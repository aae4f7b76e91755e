/*
 * Adds the fields of a non-USPS carrier claim to the shared PIP fields. Validating a posted form
 * checks these attributes together with those of the base class.
 */
using System.ComponentModel.DataAnnotations;
using QUAVITORShared.Shared;

namespace QUAVITORClaimBusinessLibrary
{
    /// <summary>
    /// The PIP claim form for package carriers other than USPS.
    /// </summary>
    public class clsQUAVITORClaimForm : clsQUAVITORClaimFormBase
    {
        [Required(ErrorMessage = "Carrier is required.")]
        public string? Carrier { get; set; }

        /// <summary>
        /// Fields without an attribute, such as this one and the repair and shipping files below,
        /// pass when null.
        /// </summary>
        public string? CarrierClaimNO { get; set; }

        public clsFileUpload? CarrierClaimFormFile { get; set; }

        [Required(ErrorMessage = "A copy of the carrier's claim check and stub is required.")]
        public clsFileUpload? CarrierClaimCheckFile { get; set; }

        [Required(ErrorMessage = "A copy of the original invoice is required.")]
        public clsFileUpload? InvoiceFile { get; set; }

        public clsFileUpload? RepairReceiptFile { get; set; }

        public clsFileUpload? ShippingRerportFile { get; set; }
    }
}
