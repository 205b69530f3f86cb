/*
 * Regulatory regions, each carrying a StringValue country label. The country-named members at the
 * end are aliases of the agency codes, so England equals EA (0); EnglandScotland (4) has no alias.
 */
namespace Zalronia.Core
{
    public enum EARegionalType
    {
        [StringValue("England")]
        EA = 0,

        [StringValue("Scotland")]
        SEPA = 1,

        [StringValue("Northern Ireland")]
        NIEA = 2,

        [StringValue("Wales")]
        NRW = 3,

        [StringValue("England and Scotland")]
        EnglandScotland = 4,

        England = EA,
        Scotland = SEPA,
        NorthernIreland = NIEA,
        Wales = NRW,
    }
}
