/*
 * Seeds a fixed catalogue of D-prefixed and R-prefixed waste operation codes by calling
 * CreateUpdateWasteOperationCodes once per code, in ascending code order, handing the same data
 * context to every call. The region value picks the list. One branch passes 112 rows: the 28
 * top-level codes D01–D15 and R01–R13 plus 84 dotted subcodes. Another branch passes only those 28
 * top-level rows, with the same arguments. Every other value passes none. Each row carries a code,
 * a short name, a longer description, two flags and one shared source label, and nothing here
 * reads back what the callee does with them.
 */
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WasteReturnsHelper
    {
        /// <summary>
        /// Static, so it relies on no instance state. The method does not check dc for null and
        /// makes no call on it itself; it only hands it to each CreateUpdateWasteOperationCodes
        /// call, so any saving or tracking is up to that method or to the caller. It returns
        /// nothing, so a caller cannot learn from it how many rows were sent or changed.
        /// </summary>
        public static void ImportDefaultWasteOperationCodes(EARegionalType regionalType, ZalroniaDataContext dc)
        {
            // Only two enum values lead to any call; the rest reach the shared break at the
            // bottom. regionalType itself is never passed to the callee, so a code such as D01 is
            // sent with identical arguments whichever branch runs; the branches differ only in
            // which codes they send.
            switch (regionalType)
            {
                // EA branch, 112 calls. Codes form a dotted hierarchy of up to three levels, for
                // example R03 → R03.01 → R03.01.05. Each parent is passed before its own children,
                // and the whole list runs in ascending string order of the code.
                case EARegionalType.EA:
                    {
                        // Every call has the shape (code, short name, description, flag, flag,
                        // source label, dc). In this list the second flag is true for every
                        // undotted top-level code such as D01 and false for every dotted subcode
                        // such as D01.01. A new row matches its neighbours only if it keeps that
                        // split.
                        CreateUpdateWasteOperationCodes("D01", "Deposit into or onto land", "Deposit into or onto land (eg landfill) (surface rather than underground landfills)", true, true, "Zalronia StartupChecks", dc);
                        // D01.01 to D01.04 are the four subcodes of D01. For these four rows the
                        // short name and the description are the same text, while the parent D01
                        // carries a longer description.
                        CreateUpdateWasteOperationCodes("D01.01", "Inert waste landfill", "Inert waste landfill", true, false, "Zalronia StartupChecks", dc);
                        // The sixth argument is the same literal in all 140 calls across both
                        // branches, so changing the source label means editing every one of them.
                        CreateUpdateWasteOperationCodes("D01.02", "Non-hazardous waste landfill", "Non-hazardous waste landfill", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D01.03", "Hazardous waste landfill", "Hazardous waste landfill", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D01.04", "Spoil heaps of mining, quarrying waste etc.", "Spoil heaps of mining, quarrying waste etc.", true, false, "Zalronia StartupChecks", dc);
                        // D02 to D07 have no subcodes in either branch, so after D01.04 the list
                        // returns to the top level and stays there until D08.
                        CreateUpdateWasteOperationCodes("D02", "Land treatment", "Land treatment (eg biodegradation of liquid or sludgy discards in soil) ie liquid waste, sludge, dredging spoil etc. spread to land without agricultural benefit or ecological improvement.", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D03", "Deep injection", "Deep injection (eg injection of pumpable discards into wells, salt domes or naturally occuring repositories) (Permanent underground disposal/storage)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D04", "Surface impoundment", "Surface impoundment (eg placement of liquid or sludgy discards into pits, ponds or lagoons)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D05", "Specially engineered landfill", "Specially engineered landfill (eg placement into lined discrete cells which are capped and isolated from one another and the environment)(surface rather than underground landfill)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D06", "Release into a water body except seas / oceans", "Release into a water body except seas/oceans eg disposal of dredging spoil", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D07", "Release into seas / oceans", "Release into seas/oceans including sea-bed insertion eg disposal of dredging spoil; waste from off-shore activities", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D08", "Biological treatment not specified elsewhere", "Biological treatment not specified elsewhere in this annex which results in final compounds or mixtures which are discarded by means of any of the operations numbered D1 to D12", true, true, "Zalronia StartupChecks", dc);
                        // D08.01 is the only subcode of D08. Among D codes, only D01, D08 and D10
                        // have subcodes here, with four, one and seven of them, making 12 D
                        // subcodes in all.
                        CreateUpdateWasteOperationCodes("D08.01", "Mechanical-Biological treatment", "Mechanical-Biological treatment", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D09", "Physico-chemical treatment not specified elsewhere", "Physico-chemical treatment of mainly liquid and pasty waste, containing organic and inorganic contaminants  which results in final compounds or mixtures bebng discarded by D1 to D12 (eg evaporation, drying, calcination)", true, true, "Zalronia StartupChecks", dc);
                        // D10 heads the largest D subtree, D10.01 to D10.07, all passed with the
                        // second flag false like every other dotted code.
                        CreateUpdateWasteOperationCodes("D10", "Incineration on land", "Incineration on land", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.01", "Municipal waste incineration", "Municipal waste incineration", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.02", "Sewage sludge incineration", "Sewage sludge incineration", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.03", "Hazardous waste incineration", "Hazardous waste incineration", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.04", "Clinical waste incineration", "Clinical waste incineration", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.05", "Co-incineration of organically contaminated waste water and sludge", "Co-incineration of organically contaminated waste water and sludge at power stations & other industrial incineration plants", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.06", "Incineration or carcasses and other animal by-products", "Incineration or carcasses and other animal by-products", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D10.07", "Thermal treatment of soil", "Thermal treatment of soil: direct incineration at high temperatures", true, false, "Zalronia StartupChecks", dc);
                        // D11 is the only row in this list whose first flag is false. The SEPA
                        // branch passes the same false value for D11, so the two branches agree on
                        // it.
                        CreateUpdateWasteOperationCodes("D11", "Incineration at sea", "Incineration at sea (now prohibited by EU legislation  and international conventions)", false, true, "Zalronia StartupChecks", dc);
                        // D12 to D15 have no subcodes. After D15 the list moves from the D prefix
                        // to the R prefix, which keeps the ascending string order since D sorts
                        // before R.
                        CreateUpdateWasteOperationCodes("D12", "Permanent storage", "Permanent storage (eg emplacement of containers in a mine) (underground rather than surface storage)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D13", "Blending or mixing prior to D1 to D12", "Blending or mixing prior to submission to any of the operations numbered D1 to D12", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D14", "Repackaging prior to D1 to D13", "Repackaging prior to submission to any of the operations numbered D1 to D13 ie bulking up transfer stations prior to disposal", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D15", "Temporary storage pending D1 to D14", "Temporary storage of waste pending any of the operation numbered D1 to D14 (excluding temporary storage pending collection on the site where it is produced)", true, true, "Zalronia StartupChecks", dc);
                        // R01 starts the R codes, and its six subcodes R01.01 to R01.06 follow
                        // directly. Unlike the D01 subcodes, most of them pass a description that
                        // differs from the short name; R01.01, for example, adds "of high
                        // calorific waste".
                        CreateUpdateWasteOperationCodes("R01", "Use principally as a fuel", "Use principally as a fuel or other means to generate energy", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R01.01", "Co-incineration in cement kilns", "Co-incineration of high calorific waste in cement kilns", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R01.02", "Use in blast furnaces as energy source and reduction age", "Use of high calorific waste in blast furnaces as energy source and reduction agent", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R01.03", "Co-incineration of RDF and other waste", "Co-incineration of refuse derived fuel (RDF) and other waste (wood waste, paper sludge, sewage sludge, etc)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R01.04", "Incineration of paper sludge", "Incineration of paper sludge or other high calorific waste types in the paper industry", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R01.05", "Pyrolysis (Organic waste)", "Pyrolysis (Organic waste)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R01.06", "Gasification (thermal treatment) of municpal waste", "Gasification (thermal treatment) of municpal waste (SVZ process)", true, false, "Zalronia StartupChecks", dc);
                        // R02 has no subcodes, so R03 follows immediately.
                        CreateUpdateWasteOperationCodes("R02", "Solvent reclamation / regeneration by distillation", "Solvent reclamation/regeneration by distillation (regeneration of spent solvents; reclamation from paint & varnishes; etc)", true, true, "Zalronia StartupChecks", dc);
                        // R03 is the largest subtree in either list, with 24 subcodes. The eight
                        // second-level codes are R03.01 to R03.07 and R03.10. The 16 third-level
                        // codes sit under R03.01 (7), R03.02 (2), R03.04 (4) and R03.07 (3).
                        CreateUpdateWasteOperationCodes("R03", "Recycling / reclamation of organic substances", "Recycling/reclamation of organic substances which are not used as solvents (including composting & other biological transformation processes)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output organic material)", true, false, "Zalronia StartupChecks", dc);
                        // R03.01.01 to R03.01.07 all pass the same short name as their parent
                        // R03.01, so short names are not unique. Among these eight rows, only the
                        // code and the description tell them apart.
                        CreateUpdateWasteOperationCodes("R03.01.01", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output paper)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01.02", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output plastic)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01.03", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output wood)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01.04", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output green/garden waste)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01.05", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output kitchen/canteen waste)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01.06", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output clothing/textiles)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.01.07", "Bulking / sorting - organic material", "Bulking/sorting (Transfer station/MRF; main output wood/plastic/textile furniture)", true, false, "Zalronia StartupChecks", dc);
                        // R03.02 and its two children R03.02.01 and R03.02.02 likewise all pass
                        // the short name Composting; only the children's descriptions name the
                        // method, windrow or in-vessel.
                        CreateUpdateWasteOperationCodes("R03.02", "Composting", "Composting", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.02.01", "Composting", "Windrow composting (green waste)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.02.02", "Composting", "In-vessel composting (green and kitchen waste)", true, false, "Zalronia StartupChecks", dc);
                        // R03.03 is a second-level code with no third-level children, so the next
                        // row returns to the second level with R03.04.
                        CreateUpdateWasteOperationCodes("R03.03", "Anaerobic digestion", "Anaerobic digestion (green & kitchen waste)", true, false, "Zalronia StartupChecks", dc);
                        // R03.04 and its children R03.04.01 to R03.04.04 share one short name; the
                        // descriptions name the material, such as plastic, wood, RDF production or
                        // kitchen waste.
                        CreateUpdateWasteOperationCodes("R03.04", "Mechanical reprocessing - organic material", "Mechanical reprocessing (main output organic material)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.04.01", "Mechanical reprocessing - organic material", "Mechanical reprocessing of plastic waste (eg regranulation, agglomeration)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.04.02", "Mechanical reprocessing - organic material", "Mechanical reprocessing of wood (for recycling or energy recovery)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.04.03", "Mechanical reprocessing - organic material", "Mechanical reprocessing for production of refuse derived fuel (RDF)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.04.04", "Mechanical reprocessing - organic material", "Mechanical reprocessing of kitchen/canteen waste; fats", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.05", "Mechanical - biological stabilisation", "Mechanical - biological stabilisation (e.g. dry stabilate process)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.06", "Mechanical - physical stabilisation", "Mechanical - physical stabilisation", true, false, "Zalronia StartupChecks", dc);
                        // The short name "Recycling - manufacture of new products" is passed both
                        // here under R03 and again at R05.06 under R05. The same name therefore
                        // spans two parents as well as repeating within each subtree.
                        CreateUpdateWasteOperationCodes("R03.07", "Recycling - manufacture of new products", "Recycling (I.e. manufacture of new products)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.07.01", "Recycling - manufacture of new products", "Recycling of waste paper and board (ie manufacture of new paper/board products)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.07.02", "Recycling - manufacture of new products", "Recycling of plastics (ie manufacture of new plastic products)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03.07.03", "Recycling - manufacture of new products", "Recycling of wood (ie manufacture of fibreboard, etc)", true, false, "Zalronia StartupChecks", dc);
                        // R03.10 is the last R03 row and has no children. It is listed after
                        // R03.07.03, which keeps ascending string order. Its short name is
                        // identical to the one passed for R05.08. R04.06 passes one that differs
                        // only by a full stop after "etc".
                        CreateUpdateWasteOperationCodes("R03.10", "Repair / refurbishment / cleaning etc for re-use", "Repair/refurbishment/cleaning etc for re-use (e.g. clothing, furniture, wood)", true, false, "Zalronia StartupChecks", dc);
                        // The R04 subtree holds 15 subcodes: second-level R04.01 to R04.06, with
                        // third-level rows under R04.01 (2), R04.02 (3), R04.03 (2) and R04.05
                        // (2).
                        CreateUpdateWasteOperationCodes("R04", "Recycling / reclamation - metals", "Recycling/reclamation of metals & metal compounds", true, true, "Zalronia StartupChecks", dc);
                        // As in R03, the third-level rows beneath this one reuse its short name,
                        // so R04.01, R04.01.01 and R04.01.02 are told apart only by code and
                        // description.
                        CreateUpdateWasteOperationCodes("R04.01", "Bulking / Sorting - metals or metal compounds", "Bulking/Sorting (Transfer station/MRF; main output metals or metal compounds)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.01.01", "Bulking / Sorting - metals or metal compounds", "Bulking/sorting (Transfer station/MRF; main output packaging waste ie cans )", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.01.02", "Bulking / Sorting - metals or metal compounds", "Bulking/sorting (Transfer station/MRF; main output other metals etc )", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.02", "Mechanical reprocessing - metal and metal compounds", "Mechanical reprocessing (main output metal and metal compounds)", true, false, "Zalronia StartupChecks", dc);
                        // R04.02.01 to R04.02.03 share the short name of R04.02; their
                        // descriptions differ by the kind of item reprocessed.
                        CreateUpdateWasteOperationCodes("R04.02.01", "Mechanical reprocessing - metal and metal compounds", "Mechanical reprocessing of WEEE: large and small household appliances, IT equipment, etc", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.02.02", "Mechanical reprocessing - metal and metal compounds", "Mechanical reprocessing/treatment facilities for ELV (dismantlers, shredders, etc)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.02.03", "Mechanical reprocessing - metal and metal compounds", "Mechanical reprocessing of ferrous and non-ferrous metals", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.03", "Chemical - physical treatment to recover metallic materials", "Chemical - physical treatment to recover metallic materials", true, false, "Zalronia StartupChecks", dc);
                        // R04.03.01 and R04.03.02 again share their parent's short name, and their
                        // descriptions carry the detail, here battery metal recovery and
                        // photo-chemical silver recovery.
                        CreateUpdateWasteOperationCodes("R04.03.01", "Chemical - physical treatment to recover metallic materials", "Vacuum distillation to recover Ni, Cd, Fe from NiCad batteries & separation of mercury from button cells for battery recycling", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.03.02", "Chemical - physical treatment to recover metallic materials", "Treatment of photo-chemicals eg electrolytic recovery of silver from fixer solutions etc", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.04", "Thermal treatment to regenerate metal waste", "Thermal treatment to regenerate metal waste e.g. oil contaminated metals; cables, containers.", true, false, "Zalronia StartupChecks", dc);
                        // R04.05 has two children, R04.05.01 and R04.05.02. R04.04 before it and
                        // R04.06 after it have none.
                        CreateUpdateWasteOperationCodes("R04.05", "Recycling recovered metals", "Recycling recovered metals", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.05.01", "Recycling recovered metals", "Recycling scrap metal in sintering plants, steel production and non-ferrous metal production sites", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.05.02", "Recycling recovered metals", "Recycling recovered metals in battery, photo-chemical, etc production", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04.06", "Repair / refurbishment / cleaning etc. for re-use", "Repair/refurbishment/cleaning etc. for re-use (e.g. mechanical components, complete products)", true, false, "Zalronia StartupChecks", dc);
                        // The R05 subtree holds 25 subcodes, the most under any R parent besides
                        // R03. The eight second-level codes run from R05.01 to R05.08, and 17
                        // third-level codes sit under R05.01, R05.03, R05.05, R05.06 and R05.07.
                        CreateUpdateWasteOperationCodes("R05", "Recycling / reclamation - other inorganic materials", "Recycling/reclamation of other inorganic materials", true, true, "Zalronia StartupChecks", dc);
                        // The escaped \" sequences put literal double-quote characters inside the
                        // description string. R05.01 and R05.03 are the only rows in either list
                        // whose descriptions contain them.
                        CreateUpdateWasteOperationCodes("R05.01", "Bulking / Sorting - non-metallic inorganic materials", "Bulking/Sorting (Transfer station/MRF; main output \"non-metallic inorganic materials\")", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.01.01", "Bulking / Sorting - non-metallic inorganic materials", "Bulking/sorting (Transfer station/MRF; main output glass)", true, false, "Zalronia StartupChecks", dc);
                        // R05.02 has no children, so the next row moves on to R05.03 and its five
                        // subcodes.
                        CreateUpdateWasteOperationCodes("R05.02", "Biological soil treatment", "Biological soil treatment (I.e. degradation of organic contaminants in soil, C&D waste, asphalt, etc.)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.03", "Mechanical reprocessing - non-metallic inorganic materials", "Mechanical reprocessing (main output \"non-metallic inorganic materials\")", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.03.01", "Mechanical reprocessing - non-metallic inorganic materials", "Mechanical reprocessing of mineral C & D waste & waste from roadworks", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.03.02", "Mechanical reprocessing - non-metallic inorganic materials", "Mechanical reprocessing of mixed C & D waste", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.03.03", "Mechanical reprocessing - non-metallic inorganic materials", "Mechanical reprocessing plant for asphalt mixing", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.03.04", "Mechanical reprocessing - non-metallic inorganic materials", "Mechanical reprocessing of WEEE cathode ray tubes, discharge lamps, etc", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.03.05", "Mechanical reprocessing - non-metallic inorganic materials", "Mechanical reprocessing of industrial mineral wastes (eg slag, ashes, sands, dusts)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.04", "Chemical - Physical treatment non-metallic inorganic materials", "Chemical - Physical treatment I.e. soil washing (main output non-metallic inorganic materials)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.05", "Thermal treatment - non-metallic inorganic materials", "Thermal treatment (main output non-metallic inorganic materials)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.05.01", "Thermal treatment - non-metallic inorganic materials", "Thermal treatment of non-metallic mineral wastes eg regeneration of casting moulds", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.05.02", "Thermal treatment - non-metallic inorganic materials", "Thermal soil treatment at medium temperatures eg degasification, gasification, etc", true, false, "Zalronia StartupChecks", dc);
                        // R05.06 and its two children share the short name already passed for
                        // R03.07, so that name appears six times across the list.
                        CreateUpdateWasteOperationCodes("R05.06", "Recycling - manufacture of new products", "Recycling (I.e. manufacture of new products)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.06.01", "Recycling - manufacture of new products", "Recycling of glass (ie manufacture of new glass products)", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.06.02", "Recycling - manufacture of new products", "Manufacture of building materials", true, false, "Zalronia StartupChecks", dc);
                        // R05.07 and R03.01 each have seven children, the most under any single
                        // second-level code. Here they run from R05.07.01 to R05.07.07 and all
                        // repeat this short name.
                        CreateUpdateWasteOperationCodes("R05.07", "Use (re-use) of non-metallic inorganic waste as raw material", "Use (re-use) of non-metallic inorganic waste as raw material", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.01", "Use (re-use) of non-metallic inorganic waste as raw material", "Use of iron-oxide containing waste as raw material in cement kiln", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.02", "Use (re-use) of non-metallic inorganic waste as raw material", "Use of lime-containing waste as raw material and absorbent for emission reduction in cement kiln", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.03", "Use (re-use) of non-metallic inorganic waste as raw material", "Use of lime-containing waste as absorbent for emission reduction in power stns & other industrial incineration plants", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.04", "Use (re-use) of non-metallic inorganic waste as raw material", "Use in construction of roads and motorways", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.05", "Use (re-use) of non-metallic inorganic waste as raw material", "Use in construction of roads on landfills (and temporary roads/site access roads", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.06", "Use (re-use) of non-metallic inorganic waste as raw material", "Use for backfilling quarries, clay pits, etc", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05.07.07", "Use (re-use) of non-metallic inorganic waste as raw material", "Use as a mine-sealant", true, false, "Zalronia StartupChecks", dc);
                        // R05.08 is the last R05 row and has no children. Its short name matches
                        // the one passed for R03.10 exactly.
                        CreateUpdateWasteOperationCodes("R05.08", "Repair / refurbishment / cleaning etc for re-use", "Repair/refurbishment/cleaning etc for re-use (e.g products, components)", true, false, "Zalronia StartupChecks", dc);
                        // R06 to R09 have no subcodes in either branch, so these four rows are
                        // passed one after another at the top level.
                        CreateUpdateWasteOperationCodes("R06", "Regeneration of acids or bases", "Regeneration of acids and bases e.g re-concentration of sulphuric acid", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R07", "Recovery of components used for pollution abatement", "Recovery of components used for pollution abatement e.g regeneration of activated carbon", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R08", "Recovery of components from catalysts", "Recovery of components form catalysts (regeneration of catalysts and reclamation of catalyst components)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R09", "Oil re-refining or other reuses of oil", "Oil re-refining or other reuses of oil (regeneration and reclamation of waste oils e.g. distillation of base oils for lubricants; production, burning fuels)", true, true, "Zalronia StartupChecks", dc);
                        // R10 has two subcodes, R10.01 and R10.02, which pass their own short
                        // names rather than repeating R10's.
                        CreateUpdateWasteOperationCodes("R10", "Land treatment resulting in benefit", "Land treatment resulting in benefit to agriculture or ecological improvement", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R10.01", "Use of waste for construction", "Use of waste for construction in the recultivation of landfills or contaminated sites; construction of noise barriers etc.", true, false, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R10.02", "Use of organic or inorganic wastes spread to land", "Use of organic or inorganic wastes spread to land as a fertiliser or soil improver", true, false, "Zalronia StartupChecks", dc);
                        // R11 to R13 close the list with no subcodes.
                        CreateUpdateWasteOperationCodes("R11", "Use of wastes obtained from any operation R1 to R10", "Use of wastes obtained from any of the operations numbered R1 to R10 (I.e use of residual wastes obtained from R1 to R10 ops)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R12", "Exchange of wastes for R1 to R11", "Exchange of waste for submission to any of the operations numbered R1 to R11 (bulking/sorting/transfer stations/MRF's for recovery operations other than those covered under R3 to R5)", true, true, "Zalronia StartupChecks", dc);
                        // This is the last of the 112 rows: 28 top-level codes and 84 subcodes, 12
                        // under D and 72 under R. The R subcodes break down as 6 under R01, 24
                        // under R03, 15 under R04, 25 under R05 and 2 under R10.
                        CreateUpdateWasteOperationCodes("R13", "Storage of wastes pending any of the operations R1 to R12", "Temporary storage of wastes pending any of the operations numbered R1 to R12 (excluding temporary storage, pending collection, on the site where it is produced)", true, true, "Zalronia StartupChecks", dc);

                        // C# requires a non-empty case section to end here. The break leaves the
                        // switch without sending any SEPA row.
                        break;
                    }

                // SEPA branch, 28 calls, one for each top-level code D01–D15 and R01–R13. Each
                // uses the same arguments as the matching EA row. No dotted subcode is passed on
                // this path.
                case EARegionalType.SEPA:
                    {
                        // Because every row in this branch is top-level, the second flag is true
                        // on all 28 calls, in line with the split kept in the EA list.
                        CreateUpdateWasteOperationCodes("D01", "Deposit into or onto land", "Deposit into or onto land (eg landfill) (surface rather than underground landfills)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D02", "Land treatment", "Land treatment (eg biodegradation of liquid or sludgy discards in soil) ie liquid waste, sludge, dredging spoil etc. spread to land without agricultural benefit or ecological improvement.", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D03", "Deep injection", "Deep injection (eg injection of pumpable discards into wells, salt domes or naturally occuring repositories) (Permanent underground disposal/storage)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D04", "Surface impoundment", "Surface impoundment (eg placement of liquid or sludgy discards into pits, ponds or lagoons)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D05", "Specially engineered landfill", "Specially engineered landfill (eg placement into lined discrete cells which are capped and isolated from one another and the environment)(surface rather than underground landfill)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D06", "Release into a water body except seas / oceans", "Release into a water body except seas/oceans eg disposal of dredging spoil", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D07", "Release into seas / oceans", "Release into seas/oceans including sea-bed insertion eg disposal of dredging spoil; waste from off-shore activities", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D08", "Biological treatment not specified elsewhere", "Biological treatment not specified elsewhere in this annex which results in final compounds or mixtures which are discarded by means of any of the operations numbered D1 to D12", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D09", "Physico-chemical treatment not specified elsewhere", "Physico-chemical treatment of mainly liquid and pasty waste, containing organic and inorganic contaminants  which results in final compounds or mixtures bebng discarded by D1 to D12 (eg evaporation, drying, calcination)", true, true, "Zalronia StartupChecks", dc);
                        // D10 is passed here without its seven EA subcodes, so the list goes
                        // straight on to D11.
                        CreateUpdateWasteOperationCodes("D10", "Incineration on land", "Incineration on land", true, true, "Zalronia StartupChecks", dc);
                        // As in the EA list, D11 is the only row in this branch whose first flag
                        // is false.
                        CreateUpdateWasteOperationCodes("D11", "Incineration at sea", "Incineration at sea (now prohibited by EU legislation  and international conventions)", false, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D12", "Permanent storage", "Permanent storage (eg emplacement of containers in a mine) (underground rather than surface storage)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D13", "Blending or mixing prior to D1 to D12", "Blending or mixing prior to submission to any of the operations numbered D1 to D12", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D14", "Repackaging prior to D1 to D13", "Repackaging prior to submission to any of the operations numbered D1 to D13 ie bulking up transfer stations prior to disposal", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("D15", "Temporary storage pending D1 to D14", "Temporary storage of waste pending any of the operation numbered D1 to D14 (excluding temporary storage pending collection on the site where it is produced)", true, true, "Zalronia StartupChecks", dc);
                        // The R block starts here with no subcode rows between R01 and R02. The EA
                        // branch, by contrast, sends R01.01 to R01.06 at this point.
                        CreateUpdateWasteOperationCodes("R01", "Use principally as a fuel", "Use principally as a fuel or other means to generate energy", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R02", "Solvent reclamation / regeneration by distillation", "Solvent reclamation/regeneration by distillation (regeneration of spent solvents; reclamation from paint & varnishes; etc)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R03", "Recycling / reclamation of organic substances", "Recycling/reclamation of organic substances which are not used as solvents (including composting & other biological transformation processes)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R04", "Recycling / reclamation - metals", "Recycling/reclamation of metals & metal compounds", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R05", "Recycling / reclamation - other inorganic materials", "Recycling/reclamation of other inorganic materials", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R06", "Regeneration of acids or bases", "Regeneration of acids and bases e.g re-concentration of sulphuric acid", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R07", "Recovery of components used for pollution abatement", "Recovery of components used for pollution abatement e.g regeneration of activated carbon", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R08", "Recovery of components from catalysts", "Recovery of components form catalysts (regeneration of catalysts and reclamation of catalyst components)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R09", "Oil re-refining or other reuses of oil", "Oil re-refining or other reuses of oil (regeneration and reclamation of waste oils e.g. distillation of base oils for lubricants; production, burning fuels)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R10", "Land treatment resulting in benefit", "Land treatment resulting in benefit to agriculture or ecological improvement", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R11", "Use of wastes obtained from any operation R1 to R10", "Use of wastes obtained from any of the operations numbered R1 to R10 (I.e use of residual wastes obtained from R1 to R10 ops)", true, true, "Zalronia StartupChecks", dc);
                        CreateUpdateWasteOperationCodes("R12", "Exchange of wastes for R1 to R11", "Exchange of waste for submission to any of the operations numbered R1 to R11 (bulking/sorting/transfer stations/MRF's for recovery operations other than those covered under R3 to R5)", true, true, "Zalronia StartupChecks", dc);
                        // Last of the 28 rows. If a code is added to the top level of the EA list,
                        // it also has to be added here for both branches to keep sending the same
                        // top-level set.
                        CreateUpdateWasteOperationCodes("R13", "Storage of wastes pending any of the operations R1 to R12", "Temporary storage of wastes pending any of the operations numbered R1 to R12 (excluding temporary storage, pending collection, on the site where it is produced)", true, true, "Zalronia StartupChecks", dc);
                        
                        // Ends the SEPA branch, so the NIEA label below is reached only when
                        // regionalType is NIEA.
                        break;
                    }

                // This empty section falls into the default section, which C# allows. So NIEA,
                // like any unlisted value, leads to no call and no exception, and dc is left alone
                // by this method.
                case EARegionalType.NIEA: //nothing defined for NI
                // Any other value, including an integer cast to EARegionalType that names no
                // member, lands here and returns silently without sending any row.
                default:
                    break;
            }
        }
    }
}
