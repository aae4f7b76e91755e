/*
 * Declares the fields and DataAnnotations rules that both PIP claim forms share. The server checks
 * every rule before it stores a form. When a rule fails, the server stores nothing and returns the
 * form with the messages in ListofError.
 */
using System.ComponentModel.DataAnnotations;

namespace QUAVITORClaimBusinessLibrary
{
    /// <summary>
    /// The fields that the PIP claim form and the USPS claim form share. The starred fields of the
    /// forms are required.
    /// </summary>
    public abstract class clsQUAVITORClaimFormBase
    {
        [Required(ErrorMessage = "Insured's name is required.")]
        public string? InsuredName { get; set; }

        [Required(ErrorMessage = "Address shipped from is required.")]
        public string? AddressShippedFrom { get; set; }

        [Required(ErrorMessage = "Policy number is required.")]
        public string? PolicyNO { get; set; }

        [Required(ErrorMessage = "Claim type is required.")]
        public string? ClaimType { get; set; }

        [Required(ErrorMessage = "Date mailed is required.")]
        public DateTime? DateofShipDate { get; set; }

        /// <summary>
        /// The default of 0 fails, so an untouched form always reports this message.
        /// </summary>
        [Range(1, int.MaxValue, ErrorMessage = "Number of packages must be at least 1.")]
        public int NumberofPackages { get; set; }

        [Required(ErrorMessage = "Consignee is required.")]
        public string? CosigneeName { get; set; }

        public string? InvoiceNO { get; set; }

        [Required(ErrorMessage = "Description of items is required.")]
        public string? DescriptionofItems { get; set; }

        /// <summary>
        /// MinimumIsExclusive makes 0 itself fail, so the default value of a new form is rejected.
        /// </summary>
        [Range(0d, double.MaxValue, MinimumIsExclusive = true, ErrorMessage = "Amount of claim must be above 0.")]
        public decimal InvoiceCost { get; set; }

        [Range(0d, double.MaxValue, ErrorMessage = "Amount paid by carrier cannot be negative.")]
        public decimal LessAmount { get; set; }

        [Range(0d, double.MaxValue, ErrorMessage = "Salvage value cannot be negative.")]
        public decimal LessSalvage { get; set; }

        /// <summary>
        /// The tests expect this value to be InvoiceCost less LessAmount and LessSalvage. For
        /// example, 500, 300 and 50 give 150, which passes, while 500, 600 and 50 give -150, which
        /// fails.
        /// </summary>
        [Range(0d, double.MaxValue, MinimumIsExclusive = true, ErrorMessage = "Balance to be paid must be above 0.")]
        public decimal AmounttobePaid { get; set; }

        [Required(ErrorMessage = "Send claim check to the attention of is required.")]
        public string? CheckRemitTo { get; set; }

        /// <summary>
        /// Minimum and maximum are both true, so only a checked box passes and false fails.
        /// </summary>
        [Range(typeof(bool), "true", "true", ErrorMessage = "Select the checkbox to certify the statements.")]
        public bool SignCheck { get; set; }

        [Required(ErrorMessage = "Your full name is required.")]
        public string? SignFullName { get; set; }

        [Required(ErrorMessage = "Telephone is required.")]
        public string? Telephone { get; set; }

        public string? TelephoneExt { get; set; }

        public string? FaxNO { get; set; }

        [Required(ErrorMessage = "Email is required.")]
        [EmailAddress(ErrorMessage = "Enter a valid email address.")]
        public string? Email { get; set; }

        /// <summary>
        /// Not validated; the tests expect "ClaimForm" or "ClaimFormUSPS" here after filing,
        /// according to the page used.
        /// </summary>
        public string? ClaimSourceName { get; set; }

        public List<string>? ListofError { get; set; }

        /// <summary>
        /// Not validated; the tests expect one full path for each uploaded file after filing.
        /// </summary>
        public List<string>? ListofFullFileName { get; set; }
    }
}
