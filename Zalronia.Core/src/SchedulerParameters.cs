/*
 * Maps scheduler parameters to lower-case keys held in StringValue; values are set explicitly from
 * one to twenty-six, and None at zero carries no key.
 */
namespace Zalronia.Core
{
    public enum SchedulerParameters
    {
        None = 0,
        /// <summary>
        /// Leading zeros such as 01 and 08 are plain decimal, because C# has no octal literals.
        /// </summary>
        [StringValue("accountid")]
        AccountId = 01,
        [StringValue("addressid")]
        AddressId = 02,
        [StringValue("accountno")]
        AccountNo = 03,
        /// <summary>
        /// Reference1's key is reference with no digit, while Reference2 to Reference7 add their
        /// digit.
        /// </summary>
        [StringValue("reference")]
        Reference1 = 04,
        [StringValue("reference2")]
        Reference2 = 05,
        [StringValue("reference3")]
        Reference3 = 06,
        [StringValue("reference4")]
        Reference4 = 07,
        [StringValue("reference5")]
        Reference5 = 08,
        [StringValue("reference6")]
        Reference6 = 09,
        [StringValue("reference7")]
        Reference7 = 10,
        [StringValue("bool1")]
        Bool1 = 11,
        [StringValue("bool2")]
        Bool2 = 12,
        [StringValue("bool3")]
        Bool3 = 13,
        [StringValue("bool4")]
        Bool4 = 14,
        /// <summary>
        /// The NullBool keys take fifteen to eighteen, four above Bool1 to Bool4 at eleven to
        /// fourteen.
        /// </summary>
        [StringValue("nullbool1")]
        NullBool1 = 15,
        [StringValue("nullbool2")]
        NullBool2 = 16,
        [StringValue("nullbool3")]
        NullBool3 = 17,
        [StringValue("nullbool4")]
        NullBool4 = 18,
        [StringValue("datetime1")]
        DateTime1 = 19,
        [StringValue("datetime2")]
        DateTime2 = 20,
        /// <summary>
        /// Company and outlet keys follow, ending with OutletId at twenty-six.
        /// </summary>
        [StringValue("companyid")]
        CompanyId = 21,
        [StringValue("usercompanyid")]
        UserCompanyId = 22,
        [StringValue("hasuseroutlets")]
        HasUserOutlets = 23,
        [StringValue("useroutletids")]
        UserOutletIds = 24,
        [StringValue("outletcodes")]
        OutletCodes = 25,
        [StringValue("outletid")]
        OutletId = 26
    }
}
