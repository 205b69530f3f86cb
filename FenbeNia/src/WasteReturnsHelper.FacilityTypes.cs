/*
 * Seeds reference rows through the ZalroniaDataContext handed in by the caller: facility types
 * chosen by region, three SIC codes, and a long fixed list of EOW codes. Each of the three public
 * static methods is a flat, ordered run of calls into CreateUpdateFacilityType,
 * CreateUpdateEOWCode or SicCodeHelper.GetOrCreateSicCode, with every value written as a literal.
 * They share no fields; the data context argument is the only thing they have in common, and
 * nothing here makes one method depend on another having run first. No save or commit call appears
 * in any of them, so persisting the work is left to the caller or to the helpers. If a call
 * throws, the calls before it have already been made against the context and the rest of that
 * method is skipped.
 */
#region

using Zalronia.Core;
using Zalronia.DataBase;

#endregion

namespace FenbeNia
{
    public partial class WasteReturnsHelper
    {
        /// <summary>
        /// Imports the default facility types
        /// </summary>
        /// <param name="regionalType"></param>
        public static void ImportDefaultFacilityTypes(EARegionalType regionalType, ZalroniaDataContext dc)
        {
            // The switch has three labels and no default, so an EARegionalType value not listed
            // falls through without a call or an error. The dc argument is passed straight to each
            // helper and is never checked for null here.
            switch (regionalType)
            {
                // The Wales branch makes 93 calls in two runs split by a blank line. Each call
                // passes the literal EARegionalType.Wales rather than the regionalType variable.
                // Inside this case the two are equal, but if the case label is ever changed or the
                // block is copied for another region, every region argument has to be edited too.
                // Otherwise rows would be written under the wrong region.
                case EARegionalType.Wales:

                    // Every call takes the arguments in the same order: code, description, region,
                    // then the fixed "Zalronia StartupChecks" string that also ends every EOW call
                    // further down, and then the context. Calls run top to bottom, so the helper
                    // sees the rows in this order.
                    CreateUpdateFacilityType("A01", "Co-Disposal Landfill Site", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A02", "Other Landfill Site taking Special Waste", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A03", "Borehole", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A04", "Household, Commercial & Industrial Waste Landfill", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A05", "Landfill taking Non-Biodegradeable Wastes", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A06", "Landfill taking other wastes", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A07", "Industrial Waste Landfill (Factory curtilage)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A08", "Lagoon", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A09", "Special Waste Transfer Station", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A10", "In-House Storage Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A11", "Household, Commercial & Industrial  Waste T Stn", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A12", "Clinical Waste Transfer Station", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A13", "Household Waste Amenity Site", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A14", "Transfer Station taking Non-Biodegradable Wastes", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A15", "Material Recycling Treatment Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A16", "Physical Treatment Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A17", "Physico-Chemical Treatment Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A18", "Incinerator", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A19", "Metal Recycling Site (Vehicle Dismantler)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // "A19a" is the one code in the A run with a letter suffix, so code strings
                    // here are not all the same length or shape. In ordinal string order it still
                    // sorts between its neighbours: "A19" is a prefix of "A19a", and '1' is less
                    // than '2', so "A19" < "A19a" < "A20". That is also the order in which the
                    // calls are made.
                    CreateUpdateFacilityType("A19a", "ELV Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A20", "Metal Recycling Site (mixed MRS's)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A21", "Chemical Treatment Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A22", "Composting Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A23", "Biological Treatment Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A24", "Mobile Plant", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A25", "Deposit of waste to land as a recovery operation", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A26", "Pet Cemetery", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A27", "Pet Crematorium", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A28", "WEEE Treatment Site", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A29", "Landfill Gas Engine (<3 mW)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A30", "Mining Waste Operations", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A31", "Mining Waste Ops with a Facility for HazWaste", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("A32", "Mining Waste Ops with a Cat 'A' Mining Waste Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // The B run uses the same three-character shape as the A run: a letter
                    // followed by two digits, with the numbers running from B01 to B06.
                    CreateUpdateFacilityType("B01", "Hazardous Waste Incinerator", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("B02", "Clinical Waste Incinerator", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("B03", "Co-Incineration", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("B04", "Animal Carcass Incinerator", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("B05", "Sewage Sludge", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("B06", "Municipal Waste Incinerator", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // The L-code descriptions are short forms. They are passed exactly as written;
                    // nothing in this method expands or checks them.
                    CreateUpdateFacilityType("L01", "Hazardous Merchant LF", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("L02", "Non Haz (SNRHW) LF", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("L04", "Non Hazardous LF", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("L05", "Inert LF", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("L06", "Hazardous Restricted LF", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("L07", "Restricted LF", EARegionalType.Wales, "Zalronia StartupChecks", dc);

                    // Codes from here on change shape. The S08 codes have five characters and run
                    // without a break from S0801 to S0827, which is 27 calls. Code that compares
                    // these values by length or pattern must allow for a mix of three-, four- and
                    // five-character codes, plus the slash codes further down.
                    CreateUpdateFacilityType("S0801", "HCI Waste Transfer Station", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0802", "HCI Waste TS (no building)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0803", "HCI Waste TS + treatment", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0804", "HCI Waste TS + treatment (no building)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0805", "HCI Waste TS + asbestos", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0806", "HCI Waste TS + asbestos (no building)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0807", "HCI Waste TS + treatment + asbestos", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0808", "HCI Waste TS + treatment + asbestos (no building)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0809", "Asbestos Waste Transfer Station", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0810", "Inert & Excavation Waste TS", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0811", "Inert & excavation Waste TS + treatment", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0812", "Non-hazardous household waste amenity site", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0813", "Non-hazardous & hazardous HWA Site", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0814", "Materials Recycling Facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0815", "Materials Recycling Facility (no building)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0816", "Composting in open windrows", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0817", "Composting in closed vessels", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0818", "Mechanical biological treatment", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0819", "Sewage sludge treatment", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0820", "Vehicle depollution facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0821", "Metal recycling site", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0822", "Storage of furnace-ready scrap for recovery", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0823", "WEEE treatment facility", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // The description here is exactly the same text as the one passed with A12 for
                    // the same region. Within Wales, only the code tells these two calls apart.
                    CreateUpdateFacilityType("S0824", "Clinical Waste Transfer Station", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0825", "Clinical Waste Transfer Station + treatment", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0826", "Animal carcass incinerator (Pet Crematorium)", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0827", "Mobile Plant for remediation of land", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // "Pet Cemetery" was also passed with A26 for Wales, so this is a second
                    // description shared by two different codes in the same region.
                    CreateUpdateFacilityType("S0901", "Pet Cemetery", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0904", "Combustion of Bio Gas", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0905", "Inert & Excavation WTS", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0906", "Inert & Excavation WTS with treatment", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0907", "Storage of furnace ready scrap metal for recovery", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("S0908", "Management of inert or extractive waste at mine", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // The SR codes contain a slash followed by a two-digit number, from SR/04 to
                    // SR/18. The limits that appear in these descriptions are plain text. Nothing
                    // here parses or enforces them.
                    CreateUpdateFacilityType("SR/04", "Mobile plant for land spreading", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/05", "Mobile plant for reclamation, restoration", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/06", "Mobile Plant for landspreading sewage sludge", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/07", "Use of waste in construction <50,000 tps", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/08", "Use of waste in construction <100,000 tps", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/09", "Use of waste for reclamation etc <50,000 tps", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/10", "Use of waste for reclamation etc <100,000 tps", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/11", "Mobile plant treatment for soil <75,000 tpd", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/12", "Treatment of waste to produce soil <75,000 tpy", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/13", "Use of waste to manufacture timber <75,000 tpy", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/14", "Composting biodegradable waste <500 total", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/15", "Anaerobic digestion facility <75,000 tpy", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/16", "On-farm anaerobic digestion <75,000 tpy", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/17", "Storage of anaerobic digestate <75,000 total", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("SR/18", "Dredgings for recovery <125,000 m3 total", EARegionalType.Wales, "Zalronia StartupChecks", dc);
                    // C# does not allow an implicit fall-through from a case with statements, so
                    // this break is needed. It also ends the Wales work before the Northern
                    // Ireland calls.
                    break;

                // All ten Northern Ireland calls pass an empty string as the code. At the call
                // site, only the description separates one row from another. Adding a row here
                // with a description that is already in this list would therefore produce two
                // identical calls.
                case EARegionalType.NorthernIreland:

                    CreateUpdateFacilityType("", "Civic Amenity Site", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Composting Site", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    // "Incinerator" matches the description of Wales code A18 but is sent with a
                    // different region argument and no code. The region value is what keeps these
                    // calls distinct.
                    CreateUpdateFacilityType("", "Incinerator", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Anaerobic Digester", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Pet Cemetery / Crematorium", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Landfill Site", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Materials Reprocessing / Recycling Site", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Metal Recycler", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Transfer Station", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
                    CreateUpdateFacilityType("", "Waste Treatment Site (other than reprocessing or recycling)", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);

                    // The break closes the Northern Ireland branch so that control does not
                    // continue into the EnglandScotland label.
                    break;

                // EnglandScotland is matched on purpose but makes no calls. For that region the
                // method returns having done nothing, which has the same effect as passing a value
                // the switch does not list.
                case EARegionalType.EnglandScotland:

                    break;
            }
        }

        /// <summary>
        /// Imports the ad hoc SIC codes
        /// </summary>
        public static void ImportAdHocSICCodes(ZalroniaDataContext dc)
        {
            // The three SIC calls are made in this order and their return values are ignored.
            // Unlike the other two methods, they take no region and no "Zalronia StartupChecks"
            // string, only a code, a description and the context.
            SicCodeHelper.GetOrCreateSicCode("NC:DC", "Non-Commercial:District Council", dc);
            // The code's "NC:" prefix lines up with the "Non-Commercial:" prefix of its
            // description, in the same way as the row above. Keep each code and its description
            // paired when editing.
            SicCodeHelper.GetOrCreateSicCode("NC:H", "Non-Commercial:Householder", dc);
            // "WFF" has no colon and no prefix, unlike the two codes above it, so code strings in
            // this list do not share one format.
            SicCodeHelper.GetOrCreateSicCode("WFF", "Waste Facility Fraction", dc);
        }

        /// <summary>
        /// Imports the end of waste codes
        /// </summary>
        public static void ImportEndOfWasteCodes(ZalroniaDataContext dc)
        {
            // EOW codes are six-digit strings passed with a description and no region, so this
            // method writes the same set whatever region the facility-type import used. Blank
            // lines split the calls into blocks. Inside each block, the leading four digits and
            // the description prefix stay the same, and the last two digits count up from 01. For
            // example, 990101 to 990107 all begin "Aggregates QP -".
            CreateUpdateEOWCode("990101", "Aggregates QP - Unbound recycled aggregate: Pipe bedding / Drainage", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990102", "Aggregates QP - Unbound recycled aggregate: Granular Fill / General Fill / Capping", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990103", "Aggregates QP - Unbound recycled aggregate: Sub base", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990104", "Aggregates QP - Recycled aggregate for concrete", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990105", "Aggregates QP - Recycled aggregate for asphalt", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990106", "Aggregates QP - Recycled aggregate for hydraulically bound mixtures", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990107", "Aggregates QP - Recycled aggregate for use in bituminous mixtures", "Zalronia StartupChecks", dc);

            // The block covers four codes, from 990201 to 990204, and each description begins with
            // the same prefix.
            CreateUpdateEOWCode("990201", "Anaerobic Digestate QP - whole digestate for agriculture / forestry / soil or field horticulture", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990202", "Anaerobic Digestate QP - separated liquor for agriculture / forestry / soil or field horticulture", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990203", "Anaerobic Digestate QP - separated fibre for agriculture / forestry / soil or field horticulture", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990204", "Anaerobic Digestate QP - separated fibre for land restoration", "Zalronia StartupChecks", dc);

            // A two-row block. The codes 990301 and 990302 differ only in their final digit and
            // share the same description prefix.
            CreateUpdateEOWCode("990301", "Biodiesel QP - heating fuel", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990302", "Biodiesel QP - automotive fuel", "Zalronia StartupChecks", dc);

            // Four codes, from 990401 to 990404, in the same pattern as the blocks above: a shared
            // leading four digits, a shared prefix, and a running two-digit suffix.
            CreateUpdateEOWCode("990401", "Compost QP - land restoration or soft landscape operations", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990402", "Compost QP - horticulture (domestic or professional)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990403", "Compost QP - agriculture or soil grown horticulture", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990404", "Compost QP - forestry", "Zalronia StartupChecks", dc);

            // The block runs from 990501 to 990502. The descriptions are written to the context
            // exactly as given, with no text cleaning.
            CreateUpdateEOWCode("990501", "Gypsum QP - manufacture of gypsum based construction products", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990502", "Gypsum QP - manufacture or cement", "Zalronia StartupChecks", dc);

            // This block has a single row, so its suffix starts at 01 and goes no further.
            CreateUpdateEOWCode("990601", "Poultry Litter Ash QP - Phosphorus Potassium (PK) agricultural fertiliser", "Zalronia StartupChecks", dc);

            CreateUpdateEOWCode("990701", "Processed Fuel Oil QP - distillate oil equivalent", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990702", "Processed Fuel Oil QP - residual oil equivalent", "Zalronia StartupChecks", dc);

            // This block covers codes 990801 to 990809. Some of these descriptions are among the
            // longest strings passed anywhere in this class. Any length limit on the stored
            // description would be enforced outside this method, because nothing here truncates
            // them.
            CreateUpdateEOWCode("990801", "Pulverised Fuel Ash QP - Hydraulic bound mixtures in pavement construction: Capping / Sub - base / Road base (PFA)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990802", "Pulverised Fuel Ash QP - Lightweight filler in bitumen - bound materials: Foamed bitumen / Asphalt (PFA)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990803", "Pulverised Fuel Ash QP - Additions in concrete: Concrete cementitious component / Filler Aggregate (PFA)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990804", "Pulverised Fuel Ash QP - Cementitious component in cement manufacture (PFA)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990805", "Pulverised Fuel Ash QP - Lightweight aggregate in concrete (FBA)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990806", "Pulverised Fuel Ash QP - Aggregate in road construction (FBA)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990807", "Pulverised Fuel Ash QP - Ceramic tiles and brick - making", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990808", "Pulverised Fuel Ash QP - Paints, plastics, rubbers and similar (cenospheres)", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990809", "Pulverised Fuel Ash QP - Grout applications:Cementitious component or a lightweight filler aggregate in grouts", "Zalronia StartupChecks", dc);

            // There are twelve calls in this block, from 990901 to 990912. Some of the
            // descriptions end with a trailing space. Because the strings are passed unchanged,
            // that space travels with the value.
            CreateUpdateEOWCode("990901", "Tyre Derived Rubber Materials QP - Construction: Noise or thermal insulation, rubberised ahesives, composite boards / sheets", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990902", "Tyre Derived Rubber Materials QP - Civil engineering (unbound): Aggregate or soil replacement, surfacing of footpaths etc", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990903", "Tyre Derived Rubber Materials QP - Civil engineering (bound): Aggregate replacement, surfacing of footpaths etc, street furniture", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990904", "Tyre Derived Rubber Materials QP - Landfill Engineering: Drainage layer", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990905", "Tyre Derived Rubber Materials QP - Landscaping: Walkways, turf / ground reinforcement", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990906", "Tyre Derived Rubber Materials QP - Equestrian: Bedding, floors, menages, gallops", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990907", "Tyre Derived Rubber Materials QP - Play surfaces: Unbound material in sports, recreation or safety surfacing ", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990908", "Tyre Derived Rubber Materials QP - Sports surfaces: Unbound material in sports, recreation or safety surfacing ", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990909", "Tyre Derived Rubber Materials QP - Home products: carpet underlay, footwear, mousemats", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990910", "Tyre Derived Rubber Materials QP - Automotive: new raw tyre material, bumpers, floormats, insulation, vehicle components", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990911", "Tyre Derived Rubber Materials QP - Industrial: Safety surfacing, belting, matting, membranes, adhesives, sealants", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("990912", "Tyre Derived Rubber Materials QP - Transport / traffic: boat fenders, road surfacing / matting, traffic barricades, street furniture", "Zalronia StartupChecks", dc);

            // The plastics block begins at 991001, and its descriptions share the "Non-packaging
            // Plastics QP -" prefix.
            CreateUpdateEOWCode("991001", "Non-packaging Plastics QP - Polyethylene terephthalate (PET) materials", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991003", "Non-packaging Plastics QP - Poly vinyl chloride (PVC) materials", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991004", "Non-packaging Plastics QP - Polyethylene (PE) materials", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991005", "Non-packaging Plastics QP - Polypropylene (PP) materials", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991006", "Non-packaging Plastics QP - Polystyrene (PS) materials", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991007", "Non-packaging Plastics QP - Other plastic materials", "Zalronia StartupChecks", dc);

            // The block covers three codes, from 991101 to 991103, and each one uses the shared
            // "Flat Glass QP -" prefix.
            CreateUpdateEOWCode("991101", "Flat Glass QP - material for use as abrasives", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991102", "Flat Glass QP - material for use in brick & ceramic manufacture", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991103", "Flat Glass QP - material for use in flat glass manufacture", "Zalronia StartupChecks", dc);

            // Seven calls, from 991201 to 991207. The descriptions carry the sub-type after a
            // colon in some rows but not in others, and this is passed as plain text.
            CreateUpdateEOWCode("991201", "Waste Steel Slag Aggregate QP - Unbound steel slag aggregate: Pipe bedding", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991202", "Waste Steel Slag Aggregate QP - Unbound steel slag aggregate: Granular fill & general capping", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991203", "Waste Steel Slag Aggregate QP - Unbound steel slag aggregate: Sub base", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991204", "Waste Steel Slag Aggregate QP - Semi-bound steel slag aggregate: Surface dressing", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991205", "Waste Steel Slag Aggregate QP - Steel slag aggregate for concrete", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991206", "Waste Steel Slag Aggregate QP - Steel slag aggregate for asphalt", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991207", "Waste Steel Slag Aggregate QP - Steel slag aggregate for hydraulically bound mixtures", "Zalronia StartupChecks", dc);

            // These two rows, 991301 and 991302, are the last block that follows the shared
            // four-digit pattern.
            CreateUpdateEOWCode("991301", "Biomethane QP - Material supplied for injection into the national gas grid", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("991302", "Biomethane QP - Material for use in a gas appliance", "Zalronia StartupChecks", dc);

            // The final three codes do not follow the block pattern. They are 999981, 999982 and
            // 999999, with no shared description prefix. Because 999999 is the last call, it is
            // the last EOW row made in this method.
            CreateUpdateEOWCode("999981", "EC Regulation 333/2011 - Criteria to determine when certain types of scrap metal cease to be waste: iron, steel & aluminium for foundries", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("999982", "EC Regulation 1179/2012 - Criteria to determine when glass cullet cease to be waste: glass for remelting in glass manufacturing facilities", "Zalronia StartupChecks", dc);
            CreateUpdateEOWCode("999999", "End of Waste regulatory view", "Zalronia StartupChecks", dc);
        }
    }
}
