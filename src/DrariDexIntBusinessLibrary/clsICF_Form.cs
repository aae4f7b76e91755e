/*
 * Holds the eBay shipping-protection claim that the client posts to eBayInt. The server runs
 * Validator.TryValidateObject over all properties. It keeps the form only when every attribute
 * passes, and sends it back with ListofError null on success or filled with the failure messages.
 */
using System.ComponentModel.DataAnnotations;
using QUAVITORShared.Shared;

namespace DrariDexIntBusinessLibrary
{
    /// <summary>
    /// The eBay shipping-protection claim form.
    /// </summary>
    public class clsICF_Form
    {
        [Required(ErrorMessage = "Your eBay ID is required.")]
        public string? CustomerID { get; set; }

        [Required(ErrorMessage = "Your PayPal email address is required.")]
        [EmailAddress(ErrorMessage = "Enter a valid email address.")]
        public string? Email { get; set; }

        /// <summary>
        /// Compare tests exact equality, so a confirmation that differs from Email in any
        /// character, letter case included, fails with this message.
        /// </summary>
        [Required(ErrorMessage = "Enter your PayPal email address again.")]
        [Compare(nameof(Email), ErrorMessage = "The PayPal email addresses do not match.")]
        public string? EmailConfirm { get; set; }

        [Required(ErrorMessage = "Tracking number is required.")]
        public string? TrackingNumber { get; set; }

        [Required(ErrorMessage = "Claim type is required.")]
        public string? ClaimCode { get; set; }

        [Required(ErrorMessage = "Recipient first name is required.")]
        public string? BuyerFirstName { get; set; }

        [Required(ErrorMessage = "Recipient last name is required.")]
        public string? BuyerLastName { get; set; }

        /// <summary>
        /// Required on a non-string object fails only on null, so any clsFileUpload instance passes
        /// whatever its file names hold.
        /// </summary>
        [Required(ErrorMessage = "A screenshot of the eBay order details is required.")]
        public clsFileUpload? ClaimFileUpload { get; set; }

        [Required(ErrorMessage = "A copy of the buyer's dispute messages is required.")]
        public clsFileUpload? VerifiedFileUpload { get; set; }

        [Required(ErrorMessage = "Your name is required.")]
        public string? SellerFullName { get; set; }

        /// <summary>
        /// Has no attribute, so validation ignores it; the server writes its messages here.
        /// </summary>
        public List<string>? ListofError { get; set; }
    }
}
