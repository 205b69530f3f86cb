/*
 * Loads a fixed list of waste return areas for one regional type. For each row it calls
 * CreateUpdateWasteReturnArea once and passes the caller's data context dc along unchanged.
 * ImportDefaultWasteReturnAreas switches on the regional type and runs only the matching branch,
 * top to bottom: 464 calls for England, 50 for Scotland, 16 for Northern Ireland and none for
 * Wales. Each call has the same eight-argument shape, and the sixth argument always equals the
 * case being handled. The rows share no state other than dc, so their order within a branch is the
 * only sequence the method sets.
 */
using System.Data.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
	public partial class WasteReturnsHelper
	{
		/// <summary>
		/// Returns nothing and keeps no state of its own. dc is never read or changed here; it is
		/// only forwarded to every call, so the caller keeps ownership of it. The calls run one
		/// after another, so an exception from any call ends the method at once. Calls earlier in
		/// the branch have then already run, and none of the later ones do. For example, a throw on
		/// the Bedford row leaves Adur through Bath and North East Somerset already handled and
		/// Bedfordshire onward untouched.
		/// </summary>
		public static void ImportDefaultWasteReturnAreas(EARegionalType regionalType, ZalroniaDataContext dc)
		{
			// Each case ends in break, and C# does not allow fall-through between cases, so
			// reordering the cases changes nothing. There is no default case. A regionalType value
			// that matches none of the labels makes no calls and returns normally. The caller sees
			// the same result as for Wales.
			switch (regionalType)
			{
				// In every England row the first and fifth arguments are the same string, the name
				// of the area. The second and third arguments form a short code and an uppercase
				// label, "EN" and "ENGLAND" on most rows. The sixth argument is always
				// EARegionalType.England. Trace for regionalType England: the first call receives
				// "Adur", "EN", "ENGLAND", "Other UK", "Adur", England, the fixed seventh string,
				// and dc. Then the next 463 calls run in the order written.
				case EARegionalType.England:
					// Every call passes "Zalronia StartupChecks" as the seventh argument and
					// "Other UK" as the fourth, except in the Northern Ireland branch.
					CreateUpdateWasteReturnArea("Adur", "EN", "ENGLAND", "Other UK", "Adur", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The rows from Adur down to Yorks & Humber are sorted by area name. Keeping a
					// new name in its alphabetical place makes it easier to see that it is not
					// already present. The sort is by hand, not by code, so nothing in the method
					// depends on it.
					CreateUpdateWasteReturnArea("Allerdale", "EN", "ENGLAND", "Other UK", "Allerdale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Amber Valley", "EN", "ENGLAND", "Other UK", "Amber Valley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Arun", "EN", "ENGLAND", "Other UK", "Arun", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ashfield", "EN", "ENGLAND", "Other UK", "Ashfield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ashford", "EN", "ENGLAND", "Other UK", "Ashford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Aylesbury Vale", "EN", "ENGLAND", "Other UK", "Aylesbury Vale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Babergh", "EN", "ENGLAND", "Other UK", "Babergh", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Barking and Dagenham", "EN", "ENGLAND", "Other UK", "Barking and Dagenham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Barnet", "EN", "ENGLAND", "Other UK", "Barnet", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Barnsley", "EN", "ENGLAND", "Other UK", "Barnsley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Barrow-in-Furness", "EN", "ENGLAND", "Other UK", "Barrow-in-Furness", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Basildon", "EN", "ENGLAND", "Other UK", "Basildon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Basingstoke and Deane", "EN", "ENGLAND", "Other UK", "Basingstoke and Deane", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bassetlaw", "EN", "ENGLAND", "Other UK", "Bassetlaw", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bath and North East Somerset", "EN", "ENGLAND", "Other UK", "Bath and North East Somerset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bedford", "EN", "ENGLAND", "Other UK", "Bedford", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Bedfordshire and Bedford, just above, are two separate strings and so two
					// separate calls. No argument links one area to another, so an area and the
					// areas inside it are only related through their names.
					CreateUpdateWasteReturnArea("Bedfordshire", "EN", "ENGLAND", "Other UK", "Bedfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Berwick-upon-Tweed", "EN", "ENGLAND", "Other UK", "Berwick-upon-Tweed", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bexley", "EN", "ENGLAND", "Other UK", "Bexley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Birmingham", "EN", "ENGLAND", "Other UK", "Birmingham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Blaby", "EN", "ENGLAND", "Other UK", "Blaby", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Blackburn with Darwen", "EN", "ENGLAND", "Other UK", "Blackburn with Darwen", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Blackpool", "EN", "ENGLAND", "Other UK", "Blackpool", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Blaenau Gwent", "WD", "WALES", "Other UK", "Blaenau Gwent", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bolsover", "EN", "ENGLAND", "Other UK", "Bolsover", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bolton", "EN", "ENGLAND", "Other UK", "Bolton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Boston", "EN", "ENGLAND", "Other UK", "Boston", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bournemouth", "EN", "ENGLAND", "Other UK", "Bournemouth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bracknell Forest", "EN", "ENGLAND", "Other UK", "Bracknell Forest", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bradford", "EN", "ENGLAND", "Other UK", "Bradford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Braintree", "EN", "ENGLAND", "Other UK", "Braintree", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Breckland", "EN", "ENGLAND", "Other UK", "Breckland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Brent", "EN", "ENGLAND", "Other UK", "Brent", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Brentwood", "EN", "ENGLAND", "Other UK", "Brentwood", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Rows that pass "WA" and "WALES" sit in the same alphabetical run as the "EN"
					// rows, not in a block of their own. Their sixth argument is still
					// EARegionalType.England, so they are loaded only when England is requested.
					CreateUpdateWasteReturnArea("Bridgend", "WA", "WALES", "Other UK", "Bridgend", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Brighton and Hove", "EN", "ENGLAND", "Other UK", "Brighton and Hove", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The comma is part of the string literal, so "Bristol, City of" is a single
					// argument and the call still has eight arguments. The same holds for the
					// other names in this list that contain commas.
					CreateUpdateWasteReturnArea("Bristol, City of", "EN", "ENGLAND", "Other UK", "Bristol, City of", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Broadland", "EN", "ENGLAND", "Other UK", "Broadland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bromley", "EN", "ENGLAND", "Other UK", "Bromley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bromsgrove", "EN", "ENGLAND", "Other UK", "Bromsgrove", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Broxbourne", "EN", "ENGLAND", "Other UK", "Broxbourne", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Broxtowe", "EN", "ENGLAND", "Other UK", "Broxtowe", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Buckinghamshire", "EN", "ENGLAND", "Other UK", "Buckinghamshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Burnley", "EN", "ENGLAND", "Other UK", "Burnley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Bury", "EN", "ENGLAND", "Other UK", "Bury", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Caerphilly", "WA", "WALES", "Other UK", "Caerphilly", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Calderdale", "EN", "ENGLAND", "Other UK", "Calderdale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cambridge", "EN", "ENGLAND", "Other UK", "Cambridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cambridgeshire", "EN", "ENGLAND", "Other UK", "Cambridgeshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Camden", "EN", "ENGLAND", "Other UK", "Camden", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cannock Chase", "EN", "ENGLAND", "Other UK", "Cannock Chase", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Canterbury", "EN", "ENGLAND", "Other UK", "Canterbury", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Carlisle", "EN", "ENGLAND", "Other UK", "Carlisle", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Carmarthenshire", "WA", "WALES", "Other UK", "Carmarthenshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Castle Point", "EN", "ENGLAND", "Other UK", "Castle Point", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Central London sits beside boroughs such as Camden and the City of London,
					// further down. Each is passed as its own row with the same code and label, so
					// the calls give no way to tell a wide area from a smaller one within it.
					CreateUpdateWasteReturnArea("Central London", "EN", "ENGLAND", "Other UK", "Central London", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ceredigion", "WA", "WALES", "Other UK", "Ceredigion", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Charnwood", "EN", "ENGLAND", "Other UK", "Charnwood", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Chelmsford", "EN", "ENGLAND", "Other UK", "Chelmsford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cheltenham", "EN", "ENGLAND", "Other UK", "Cheltenham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cherwell", "EN", "ENGLAND", "Other UK", "Cherwell", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cheshire", "EN", "ENGLAND", "Other UK", "Cheshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Chesterfield", "EN", "ENGLAND", "Other UK", "Chesterfield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Chichester", "EN", "ENGLAND", "Other UK", "Chichester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Chiltern", "EN", "ENGLAND", "Other UK", "Chiltern", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Chorley", "EN", "ENGLAND", "Other UK", "Chorley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Christchurch", "EN", "ENGLAND", "Other UK", "Christchurch", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("City of London", "EN", "ENGLAND", "Other UK", "City of London", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Colchester", "EN", "ENGLAND", "Other UK", "Colchester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Conwy", "WA", "WALES", "Other UK", "Conwy", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Copeland", "EN", "ENGLAND", "Other UK", "Copeland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Corby", "EN", "ENGLAND", "Other UK", "Corby", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cornwall", "EN", "ENGLAND", "Other UK", "Cornwall", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cotswold", "EN", "ENGLAND", "Other UK", "Cotswold", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Coventry", "EN", "ENGLAND", "Other UK", "Coventry", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Craven", "EN", "ENGLAND", "Other UK", "Craven", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Crawley", "EN", "ENGLAND", "Other UK", "Crawley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Croydon", "EN", "ENGLAND", "Other UK", "Croydon", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Cumbria and the districts that lie within it, such as Carlisle and
					// Allerdale, each get their own call. All of them pass "EN" and "ENGLAND", so
					// the second and third arguments do not separate county rows from district
					// rows.
					CreateUpdateWasteReturnArea("Cumbria", "EN", "ENGLAND", "Other UK", "Cumbria", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dacorum", "EN", "ENGLAND", "Other UK", "Dacorum", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Darlington", "EN", "ENGLAND", "Other UK", "Darlington", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dartford", "EN", "ENGLAND", "Other UK", "Dartford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Daventry", "EN", "ENGLAND", "Other UK", "Daventry", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Denbighshire", "WA", "WALES", "Other UK", "Denbighshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Derby", "EN", "ENGLAND", "Other UK", "Derby", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Derbyshire", "EN", "ENGLAND", "Other UK", "Derbyshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Derbyshire Dales", "EN", "ENGLAND", "Other UK", "Derbyshire Dales", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Devon", "EN", "ENGLAND", "Other UK", "Devon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Doncaster", "EN", "ENGLAND", "Other UK", "Doncaster", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dorset", "EN", "ENGLAND", "Other UK", "Dorset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dover", "EN", "ENGLAND", "Other UK", "Dover", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dudley", "EN", "ENGLAND", "Other UK", "Dudley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ealing", "EN", "ENGLAND", "Other UK", "Ealing", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Easington", "EN", "ENGLAND", "Other UK", "Easington", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Cambridgeshire", "EN", "ENGLAND", "Other UK", "East Cambridgeshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Devon", "EN", "ENGLAND", "Other UK", "East Devon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Dorset", "EN", "ENGLAND", "Other UK", "East Dorset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Hampshire", "EN", "ENGLAND", "Other UK", "East Hampshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Hertfordshire", "EN", "ENGLAND", "Other UK", "East Hertfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Lindsey", "EN", "ENGLAND", "Other UK", "East Lindsey", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Region-wide names such as East Midlands, East of England, North East, North
					// West, South East, South West and West Midlands appear in the same run as
					// district names. Nothing in the call marks them as regions.
					CreateUpdateWasteReturnArea("East Midlands", "EN", "ENGLAND", "Other UK", "East Midlands", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Northamptonshire", "EN", "ENGLAND", "Other UK", "East Northamptonshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East of England", "EN", "ENGLAND", "Other UK", "East of England", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Riding of Yorkshire", "EN", "ENGLAND", "Other UK", "East Riding of Yorkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Staffordshire", "EN", "ENGLAND", "Other UK", "East Staffordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Sussex", "EN", "ENGLAND", "Other UK", "East Sussex", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Eastbourne", "EN", "ENGLAND", "Other UK", "Eastbourne", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Eastleigh", "EN", "ENGLAND", "Other UK", "Eastleigh", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Eden", "EN", "ENGLAND", "Other UK", "Eden", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Elmbridge", "EN", "ENGLAND", "Other UK", "Elmbridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Enfield", "EN", "ENGLAND", "Other UK", "Enfield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Epping Forest", "EN", "ENGLAND", "Other UK", "Epping Forest", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Epsom and Ewell", "EN", "ENGLAND", "Other UK", "Epsom and Ewell", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Erewash", "EN", "ENGLAND", "Other UK", "Erewash", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Essex", "EN", "ENGLAND", "Other UK", "Essex", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Exeter", "EN", "ENGLAND", "Other UK", "Exeter", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Fareham", "EN", "ENGLAND", "Other UK", "Fareham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Fenland", "EN", "ENGLAND", "Other UK", "Fenland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Flintshire", "WA", "WALES", "Other UK", "Flintshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Forest Heath", "EN", "ENGLAND", "Other UK", "Forest Heath", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Forest of Dean", "EN", "ENGLAND", "Other UK", "Forest of Dean", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Fylde", "EN", "ENGLAND", "Other UK", "Fylde", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gateshead", "EN", "ENGLAND", "Other UK", "Gateshead", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gedling", "EN", "ENGLAND", "Other UK", "Gedling", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gloucester", "EN", "ENGLAND", "Other UK", "Gloucester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gloucestershire", "EN", "ENGLAND", "Other UK", "Gloucestershire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gosport", "EN", "ENGLAND", "Other UK", "Gosport", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gravesham", "EN", "ENGLAND", "Other UK", "Gravesham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Great Yarmouth", "EN", "ENGLAND", "Other UK", "Great Yarmouth", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Greater London, Central London, South London, London and City of London are
					// five different strings. Each one leads to its own call with identical
					// second, third and fourth arguments.
					CreateUpdateWasteReturnArea("Greater London", "EN", "ENGLAND", "Other UK", "Greater London", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Greenwich", "EN", "ENGLAND", "Other UK", "Greenwich", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Guildford", "EN", "ENGLAND", "Other UK", "Guildford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Gwynedd", "WA", "WALES", "Other UK", "Gwynedd", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hackney", "EN", "ENGLAND", "Other UK", "Hackney", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Halton", "EN", "ENGLAND", "Other UK", "Halton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hambleton", "EN", "ENGLAND", "Other UK", "Hambleton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hammersmith and Fulham", "EN", "ENGLAND", "Other UK", "Hammersmith and Fulham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hampshire", "EN", "ENGLAND", "Other UK", "Hampshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Harborough", "EN", "ENGLAND", "Other UK", "Harborough", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Haringey", "EN", "ENGLAND", "Other UK", "Haringey", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Harlow", "EN", "ENGLAND", "Other UK", "Harlow", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Harrogate", "EN", "ENGLAND", "Other UK", "Harrogate", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Harrow", "EN", "ENGLAND", "Other UK", "Harrow", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hart", "EN", "ENGLAND", "Other UK", "Hart", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hartlepool", "EN", "ENGLAND", "Other UK", "Hartlepool", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hastings", "EN", "ENGLAND", "Other UK", "Hastings", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Havant", "EN", "ENGLAND", "Other UK", "Havant", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Havering", "EN", "ENGLAND", "Other UK", "Havering", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Another name with an embedded comma. The text after the comma is part of the
					// first and fifth arguments, not a separate value.
					CreateUpdateWasteReturnArea("Herefordshire, The County of", "EN", "ENGLAND", "Other UK", "Herefordshire, The County of", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hertfordshire", "EN", "ENGLAND", "Other UK", "Hertfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hertsmere", "EN", "ENGLAND", "Other UK", "Hertsmere", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("High Peak", "EN", "ENGLAND", "Other UK", "High Peak", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hillingdon", "EN", "ENGLAND", "Other UK", "Hillingdon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hinckley and Bosworth", "EN", "ENGLAND", "Other UK", "Hinckley and Bosworth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Horsham", "EN", "ENGLAND", "Other UK", "Horsham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hounslow", "EN", "ENGLAND", "Other UK", "Hounslow", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Huntingdonshire", "EN", "ENGLAND", "Other UK", "Huntingdonshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Hyndburn", "EN", "ENGLAND", "Other UK", "Hyndburn", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ipswich", "EN", "ENGLAND", "Other UK", "Ipswich", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Isle of Anglesey", "WA", "WALES", "Other UK", "Isle of Anglesey", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Isle of Wight", "EN", "ENGLAND", "Other UK", "Isle of Wight", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Isles of Scilly", "EN", "ENGLAND", "Other UK", "Isles of Scilly", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Islington", "EN", "ENGLAND", "Other UK", "Islington", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Kensington and Chelsea", "EN", "ENGLAND", "Other UK", "Kensington and Chelsea", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Kent", "EN", "ENGLAND", "Other UK", "Kent", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Kettering", "EN", "ENGLAND", "Other UK", "Kettering", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The character between "King" and "s" is a backtick, not an apostrophe. Any
					// code that looks this row up by name has to use the same character, or a text
					// comparison will not match.
					CreateUpdateWasteReturnArea("King`s Lynn and West Norfolk", "EN", "ENGLAND", "Other UK", "King`s Lynn and West Norfolk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Kingston upon Hull, City of", "EN", "ENGLAND", "Other UK", "Kingston upon Hull, City of", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Kingston upon Thames", "EN", "ENGLAND", "Other UK", "Kingston upon Thames", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Kirklees", "EN", "ENGLAND", "Other UK", "Kirklees", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Knowsley", "EN", "ENGLAND", "Other UK", "Knowsley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lambeth", "EN", "ENGLAND", "Other UK", "Lambeth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lancashire", "EN", "ENGLAND", "Other UK", "Lancashire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lancaster", "EN", "ENGLAND", "Other UK", "Lancaster", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Leeds", "EN", "ENGLAND", "Other UK", "Leeds", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Leicester", "EN", "ENGLAND", "Other UK", "Leicester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Leicestershire", "EN", "ENGLAND", "Other UK", "Leicestershire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lewes", "EN", "ENGLAND", "Other UK", "Lewes", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lewisham", "EN", "ENGLAND", "Other UK", "Lewisham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lichfield", "EN", "ENGLAND", "Other UK", "Lichfield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lincoln", "EN", "ENGLAND", "Other UK", "Lincoln", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lincolnshire", "EN", "ENGLAND", "Other UK", "Lincolnshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Liverpool", "EN", "ENGLAND", "Other UK", "Liverpool", EARegionalType.England, "Zalronia StartupChecks", dc);
					// London appears here on its own, apart from Greater London and Central London
					// above. It is a third distinct name in the same run.
					CreateUpdateWasteReturnArea("London", "EN", "ENGLAND", "Other UK", "London", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Luton", "EN", "ENGLAND", "Other UK", "Luton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Maidstone", "EN", "ENGLAND", "Other UK", "Maidstone", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Maldon", "EN", "ENGLAND", "Other UK", "Maldon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Malvern Hills", "EN", "ENGLAND", "Other UK", "Malvern Hills", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Manchester", "EN", "ENGLAND", "Other UK", "Manchester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Mansfield", "EN", "ENGLAND", "Other UK", "Mansfield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Medway", "EN", "ENGLAND", "Other UK", "Medway", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Melton", "EN", "ENGLAND", "Other UK", "Melton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Mendip", "EN", "ENGLAND", "Other UK", "Mendip", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Merseyside", "EN", "ENGLAND", "Other UK", "Merseyside", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Merthyr Tydfil", "WA", "WALES", "Other UK", "Merthyr Tydfil", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Merton", "EN", "ENGLAND", "Other UK", "Merton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Mid Devon", "EN", "ENGLAND", "Other UK", "Mid Devon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Mid Suffolk", "EN", "ENGLAND", "Other UK", "Mid Suffolk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Mid Sussex", "EN", "ENGLAND", "Other UK", "Mid Sussex", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Middlesbrough", "EN", "ENGLAND", "Other UK", "Middlesbrough", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Milton Keynes", "EN", "ENGLAND", "Other UK", "Milton Keynes", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Mole Valley", "EN", "ENGLAND", "Other UK", "Mole Valley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Monmouthshire", "WA", "WALES", "Other UK", "Monmouthshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Neath Port Talbot", "WA", "WALES", "Other UK", "Neath Port Talbot", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("New Forest", "EN", "ENGLAND", "Other UK", "New Forest", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newark and Sherwood", "EN", "ENGLAND", "Other UK", "Newark and Sherwood", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newcastle upon Tyne", "EN", "ENGLAND", "Other UK", "Newcastle upon Tyne", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newcastle-under-Lyme", "EN", "ENGLAND", "Other UK", "Newcastle-under-Lyme", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newham", "EN", "ENGLAND", "Other UK", "Newham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newport", "WA", "WALES", "Other UK", "Newport", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Norfolk", "EN", "ENGLAND", "Other UK", "Norfolk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Devon", "EN", "ENGLAND", "Other UK", "North Devon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Dorset", "EN", "ENGLAND", "Other UK", "North Dorset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North East", "EN", "ENGLAND", "Other UK", "North East", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North East Derbyshire", "EN", "ENGLAND", "Other UK", "North East Derbyshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North East Lincolnshire", "EN", "ENGLAND", "Other UK", "North East Lincolnshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Hertfordshire", "EN", "ENGLAND", "Other UK", "North Hertfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Kesteven", "EN", "ENGLAND", "Other UK", "North Kesteven", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Lincolnshire", "EN", "ENGLAND", "Other UK", "North Lincolnshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Norfolk", "EN", "ENGLAND", "Other UK", "North Norfolk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Somerset", "EN", "ENGLAND", "Other UK", "North Somerset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Tyneside", "EN", "ENGLAND", "Other UK", "North Tyneside", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Warwickshire", "EN", "ENGLAND", "Other UK", "North Warwickshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North West", "EN", "ENGLAND", "Other UK", "North West", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North West Leicestershire", "EN", "ENGLAND", "Other UK", "North West Leicestershire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Yorkshire", "EN", "ENGLAND", "Other UK", "North Yorkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northampton", "EN", "ENGLAND", "Other UK", "Northampton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northamptonshire", "EN", "ENGLAND", "Other UK", "Northamptonshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Northern Ireland is passed here with the code "NI" and the label "NORTHERN
					// IRELAND". The sixth argument is England, so this row is loaded only for
					// England. The Scotland branch passes the same first five values with
					// EARegionalType.Scotland.
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Other UK", "Northern Ireland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northumberland", "EN", "ENGLAND", "Other UK", "Northumberland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Norwich", "EN", "ENGLAND", "Other UK", "Norwich", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Nottingham", "EN", "ENGLAND", "Other UK", "Nottingham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Nottinghamshire", "EN", "ENGLAND", "Other UK", "Nottinghamshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Nuneaton and Bedworth", "EN", "ENGLAND", "Other UK", "Nuneaton and Bedworth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Oadby and Wigston", "EN", "ENGLAND", "Other UK", "Oadby and Wigston", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Oldham", "EN", "ENGLAND", "Other UK", "Oldham", EARegionalType.England, "Zalronia StartupChecks", dc);
					// First of two "Outside UK" calls in the England branch. This one pairs the
					// code "EU" with the label "Europe (outwith UK)". The second, near the end of
					// the first alphabetical run, differs only in its second and third arguments.
					CreateUpdateWasteReturnArea("Outside UK", "EU", "Europe (outwith UK)", "Other UK", "Outside UK", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Oxford", "EN", "ENGLAND", "Other UK", "Oxford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Oxfordshire", "EN", "ENGLAND", "Other UK", "Oxfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Pembrokeshire", "WA", "WALES", "Other UK", "Pembrokeshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Pendle", "EN", "ENGLAND", "Other UK", "Pendle", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Peterborough", "EN", "ENGLAND", "Other UK", "Peterborough", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Plymouth", "EN", "ENGLAND", "Other UK", "Plymouth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Poole", "EN", "ENGLAND", "Other UK", "Poole", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Portsmouth", "EN", "ENGLAND", "Other UK", "Portsmouth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Powys", "WA", "WALES", "Other UK", "Powys", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Preston", "EN", "ENGLAND", "Other UK", "Preston", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Purbeck", "EN", "ENGLAND", "Other UK", "Purbeck", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Reading", "EN", "ENGLAND", "Other UK", "Reading", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Redbridge", "EN", "ENGLAND", "Other UK", "Redbridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Redcar and Cleveland", "EN", "ENGLAND", "Other UK", "Redcar and Cleveland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Redditch", "EN", "ENGLAND", "Other UK", "Redditch", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Reigate and Banstead", "EN", "ENGLAND", "Other UK", "Reigate and Banstead", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The commas here are inside one string literal, so "Rhondda, Cynon, Taff"
					// goes through as a single name. It is passed unchanged as both the first and
					// the fifth argument.
					CreateUpdateWasteReturnArea("Rhondda, Cynon, Taff", "WA", "WALES", "Other UK", "Rhondda, Cynon, Taff", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ribble Valley", "EN", "ENGLAND", "Other UK", "Ribble Valley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Richmond upon Thames", "EN", "ENGLAND", "Other UK", "Richmond upon Thames", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Richmondshire", "EN", "ENGLAND", "Other UK", "Richmondshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rochdale", "EN", "ENGLAND", "Other UK", "Rochdale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rochford", "EN", "ENGLAND", "Other UK", "Rochford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rossendale", "EN", "ENGLAND", "Other UK", "Rossendale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rother", "EN", "ENGLAND", "Other UK", "Rother", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rotherham", "EN", "ENGLAND", "Other UK", "Rotherham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rugby", "EN", "ENGLAND", "Other UK", "Rugby", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Runnymede", "EN", "ENGLAND", "Other UK", "Runnymede", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rushcliffe", "EN", "ENGLAND", "Other UK", "Rushcliffe", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rushmoor", "EN", "ENGLAND", "Other UK", "Rushmoor", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Rutland", "EN", "ENGLAND", "Other UK", "Rutland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ryedale", "EN", "ENGLAND", "Other UK", "Ryedale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Salford", "EN", "ENGLAND", "Other UK", "Salford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sandwell", "EN", "ENGLAND", "Other UK", "Sandwell", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scarborough", "EN", "ENGLAND", "Other UK", "Scarborough", EARegionalType.England, "Zalronia StartupChecks", dc);
					// A whole-country row, "Scotland" with code "SC", placed in alphabetical order
					// among district names. The sixth argument keeps it within the England set.
					CreateUpdateWasteReturnArea("Scotland", "SC", "SCOTLAND", "Other UK", "Scotland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sedgemoor", "EN", "ENGLAND", "Other UK", "Sedgemoor", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sefton", "EN", "ENGLAND", "Other UK", "Sefton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Selby", "EN", "ENGLAND", "Other UK", "Selby", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sevenoaks", "EN", "ENGLAND", "Other UK", "Sevenoaks", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sheffield", "EN", "ENGLAND", "Other UK", "Sheffield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Shepway", "EN", "ENGLAND", "Other UK", "Shepway", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Shropshire", "EN", "ENGLAND", "Other UK", "Shropshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Slough", "EN", "ENGLAND", "Other UK", "Slough", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Solihull", "EN", "ENGLAND", "Other UK", "Solihull", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Somerset", "EN", "ENGLAND", "Other UK", "Somerset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Cambridgeshire", "EN", "ENGLAND", "Other UK", "South Cambridgeshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Derbyshire", "EN", "ENGLAND", "Other UK", "South Derbyshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					// South East is a region-level name. Its code and label, "EN" and "ENGLAND",
					// are the same as those of the districts listed around it.
					CreateUpdateWasteReturnArea("South East", "EN", "ENGLAND", "Other UK", "South East", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Gloucestershire", "EN", "ENGLAND", "Other UK", "South Gloucestershire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Hams", "EN", "ENGLAND", "Other UK", "South Hams", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Holland", "EN", "ENGLAND", "Other UK", "South Holland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Kesteven", "EN", "ENGLAND", "Other UK", "South Kesteven", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Lakeland", "EN", "ENGLAND", "Other UK", "South Lakeland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South London", "EN", "ENGLAND", "Other UK", "South London", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Norfolk", "EN", "ENGLAND", "Other UK", "South Norfolk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Northamptonshire", "EN", "ENGLAND", "Other UK", "South Northamptonshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Oxfordshire", "EN", "ENGLAND", "Other UK", "South Oxfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Ribble", "EN", "ENGLAND", "Other UK", "South Ribble", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Somerset", "EN", "ENGLAND", "Other UK", "South Somerset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Staffordshire", "EN", "ENGLAND", "Other UK", "South Staffordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Tyneside", "EN", "ENGLAND", "Other UK", "South Tyneside", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South West", "EN", "ENGLAND", "Other UK", "South West", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Yorkshire", "EN", "ENGLAND", "Other UK", "South Yorkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Southampton", "EN", "ENGLAND", "Other UK", "Southampton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Southend-on-Sea", "EN", "ENGLAND", "Other UK", "Southend-on-Sea", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Southwark", "EN", "ENGLAND", "Other UK", "Southwark", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Spelthorne", "EN", "ENGLAND", "Other UK", "Spelthorne", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("St Albans", "EN", "ENGLAND", "Other UK", "St Albans", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("St Edmundsbury", "EN", "ENGLAND", "Other UK", "St Edmundsbury", EARegionalType.England, "Zalronia StartupChecks", dc);
					// "St. Helens" has a full stop, while "St Albans" and "St Edmundsbury" just
					// above do not. Each string is passed exactly as written, so lookups by name
					// must match the spelling of each row.
					CreateUpdateWasteReturnArea("St. Helens", "EN", "ENGLAND", "Other UK", "St. Helens", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stafford", "EN", "ENGLAND", "Other UK", "Stafford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Staffordshire", "EN", "ENGLAND", "Other UK", "Staffordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Staffordshire Moorlands", "EN", "ENGLAND", "Other UK", "Staffordshire Moorlands", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stevenage", "EN", "ENGLAND", "Other UK", "Stevenage", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stockport", "EN", "ENGLAND", "Other UK", "Stockport", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stockton-on-Tees", "EN", "ENGLAND", "Other UK", "Stockton-on-Tees", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stoke-on-Trent", "EN", "ENGLAND", "Other UK", "Stoke-on-Trent", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stratford-on-Avon", "EN", "ENGLAND", "Other UK", "Stratford-on-Avon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stroud", "EN", "ENGLAND", "Other UK", "Stroud", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Suffolk", "EN", "ENGLAND", "Other UK", "Suffolk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Suffolk Coastal", "EN", "ENGLAND", "Other UK", "Suffolk Coastal", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sunderland", "EN", "ENGLAND", "Other UK", "Sunderland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Surrey", "EN", "ENGLAND", "Other UK", "Surrey", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Surrey Heath", "EN", "ENGLAND", "Other UK", "Surrey Heath", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Sutton", "EN", "ENGLAND", "Other UK", "Sutton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Swale", "EN", "ENGLAND", "Other UK", "Swale", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Swansea", "WA", "WALES", "Other UK", "Swansea", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Swindon", "EN", "ENGLAND", "Other UK", "Swindon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tameside", "EN", "ENGLAND", "Other UK", "Tameside", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tamworth", "EN", "ENGLAND", "Other UK", "Tamworth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tandridge", "EN", "ENGLAND", "Other UK", "Tandridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Taunton Deane", "EN", "ENGLAND", "Other UK", "Taunton Deane", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Teignbridge", "EN", "ENGLAND", "Other UK", "Teignbridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Telford and Wrekin", "EN", "ENGLAND", "Other UK", "Telford and Wrekin", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tendring", "EN", "ENGLAND", "Other UK", "Tendring", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Test Valley", "EN", "ENGLAND", "Other UK", "Test Valley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tewkesbury", "EN", "ENGLAND", "Other UK", "Tewkesbury", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Thanet", "EN", "ENGLAND", "Other UK", "Thanet", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Three Rivers", "EN", "ENGLAND", "Other UK", "Three Rivers", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Thurrock", "EN", "ENGLAND", "Other UK", "Thurrock", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tonbridge and Malling", "EN", "ENGLAND", "Other UK", "Tonbridge and Malling", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Torbay", "EN", "ENGLAND", "Other UK", "Torbay", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Torfaen", "WA", "WALES", "Other UK", "Torfaen", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Torridge", "EN", "ENGLAND", "Other UK", "Torridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tower Hamlets", "EN", "ENGLAND", "Other UK", "Tower Hamlets", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Trafford", "EN", "ENGLAND", "Other UK", "Trafford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Tunbridge Wells", "EN", "ENGLAND", "Other UK", "Tunbridge Wells", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Uttlesford", "EN", "ENGLAND", "Other UK", "Uttlesford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Vale of Glamorgan", "WA", "WALES", "Other UK", "Vale of Glamorgan", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Vale of White Horse", "EN", "ENGLAND", "Other UK", "Vale of White Horse", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wakefield", "EN", "ENGLAND", "Other UK", "Wakefield", EARegionalType.England, "Zalronia StartupChecks", dc);
					// A whole-country row for Wales, listed alphabetically among the districts. It
					// uses the same "WA" and "WALES" pair as the Welsh rows spread through this
					// run.
					CreateUpdateWasteReturnArea("Wales", "WA", "WALES", "Other UK", "Wales", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Walsall", "EN", "ENGLAND", "Other UK", "Walsall", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Waltham Forest", "EN", "ENGLAND", "Other UK", "Waltham Forest", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wandsworth", "EN", "ENGLAND", "Other UK", "Wandsworth", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Warrington", "EN", "ENGLAND", "Other UK", "Warrington", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Warwick", "EN", "ENGLAND", "Other UK", "Warwick", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Warwickshire", "EN", "ENGLAND", "Other UK", "Warwickshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Watford", "EN", "ENGLAND", "Other UK", "Watford", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Waveney", "EN", "ENGLAND", "Other UK", "Waveney", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Waverley", "EN", "ENGLAND", "Other UK", "Waverley", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wealden", "EN", "ENGLAND", "Other UK", "Wealden", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wellingborough", "EN", "ENGLAND", "Other UK", "Wellingborough", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Welwyn Hatfield", "EN", "ENGLAND", "Other UK", "Welwyn Hatfield", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Berkshire", "EN", "ENGLAND", "Other UK", "West Berkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Devon", "EN", "ENGLAND", "Other UK", "West Devon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Dorset", "EN", "ENGLAND", "Other UK", "West Dorset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Lancashire", "EN", "ENGLAND", "Other UK", "West Lancashire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Lindsey", "EN", "ENGLAND", "Other UK", "West Lindsey", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Midlands", "EN", "ENGLAND", "Other UK", "West Midlands", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Oxfordshire", "EN", "ENGLAND", "Other UK", "West Oxfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Somerset", "EN", "ENGLAND", "Other UK", "West Somerset", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Sussex", "EN", "ENGLAND", "Other UK", "West Sussex", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Westminster", "EN", "ENGLAND", "Other UK", "Westminster", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Weymouth and Portland", "EN", "ENGLAND", "Other UK", "Weymouth and Portland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wigan", "EN", "ENGLAND", "Other UK", "Wigan", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wiltshire", "EN", "ENGLAND", "Other UK", "Wiltshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Winchester", "EN", "ENGLAND", "Other UK", "Winchester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Windsor and Maidenhead", "EN", "ENGLAND", "Other UK", "Windsor and Maidenhead", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wirral", "EN", "ENGLAND", "Other UK", "Wirral", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Woking", "EN", "ENGLAND", "Other UK", "Woking", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wokingham", "EN", "ENGLAND", "Other UK", "Wokingham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wolverhampton", "EN", "ENGLAND", "Other UK", "Wolverhampton", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Worcester", "EN", "ENGLAND", "Other UK", "Worcester", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Worcestershire", "EN", "ENGLAND", "Other UK", "Worcestershire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Worthing", "EN", "ENGLAND", "Other UK", "Worthing", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wrexham", "WA", "WALES", "Other UK", "Wrexham", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wychavon", "EN", "ENGLAND", "Other UK", "Wychavon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wycombe", "EN", "ENGLAND", "Other UK", "Wycombe", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wyre", "EN", "ENGLAND", "Other UK", "Wyre", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Wyre Forest", "EN", "ENGLAND", "Other UK", "Wyre Forest", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("York", "EN", "ENGLAND", "Other UK", "York", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The ampersand is ordinary text inside the string, so the first and fifth
					// arguments are passed as written. The first alphabetical run ends here.
					CreateUpdateWasteReturnArea("Yorks & Humber", "EN", "ENGLAND", "Other UK", "Yorks & Humber", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Second "Outside UK" call in the England branch. Its first, fourth, fifth,
					// sixth and seventh arguments match those of the Europe row above. Only the
					// code "OEU" and the label "Outwith Europe" differ, so those two values are
					// all that separate the two calls.
					CreateUpdateWasteReturnArea("Outside UK", "OEU", "Outwith Europe", "Other UK", "Outside UK", EARegionalType.England, "Zalronia StartupChecks", dc);
					// A second alphabetical run starts here, from Aberdeen City to Western Isles.
					// It is not merged into the first run. Every row in it passes "EN" and
					// "ENGLAND", with the name repeated as the first and fifth arguments. Anyone
					// searching for a name must check both runs; Antrim, for example, comes after
					// Yorks & Humber in source order.
					CreateUpdateWasteReturnArea("Aberdeen City", "EN", "ENGLAND", "Other UK", "Aberdeen City", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Aberdeenshire", "EN", "ENGLAND", "Other UK", "Aberdeenshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Angus", "EN", "ENGLAND", "Other UK", "Angus", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Antrim", "EN", "ENGLAND", "Other UK", "Antrim", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ards", "EN", "ENGLAND", "Other UK", "Ards", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The two Argyll rows differ only in their name strings, one ending "UA
					// Islands" and the other "LEC Mainland". Each is a separate call.
					CreateUpdateWasteReturnArea("Argyll and Bute UA Islands", "EN", "ENGLAND", "Other UK", "Argyll and Bute UA Islands", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Argyll and Islands LEC Mainland", "EN", "ENGLAND", "Other UK", "Argyll and Islands LEC Mainland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Armagh", "EN", "ENGLAND", "Other UK", "Armagh", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ayrshire and Arran", "EN", "ENGLAND", "Other UK", "Ayrshire and Arran", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Badenoch and Strathspey", "EN", "ENGLAND", "Other UK", "Badenoch and Strathspey", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ballymena", "EN", "ENGLAND", "Other UK", "Ballymena", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ballymoney", "EN", "ENGLAND", "Other UK", "Ballymoney", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Banbridge", "EN", "ENGLAND", "Other UK", "Banbridge", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Belfast", "EN", "ENGLAND", "Other UK", "Belfast", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Caithness and Sutherland", "EN", "ENGLAND", "Other UK", "Caithness and Sutherland", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Cardiff sits in the second run with "EN" and "ENGLAND", which are the values
					// every row from Aberdeen City onward passes.
					CreateUpdateWasteReturnArea("Cardiff", "EN", "ENGLAND", "Other UK", "Cardiff", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Carrickfergus", "EN", "ENGLAND", "Other UK", "Carrickfergus", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Castlereagh", "EN", "ENGLAND", "Other UK", "Castlereagh", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Central Bedfordshire and Cheshire East, just below, are different strings
					// from Bedfordshire and Cheshire in the first run. Each produces its own call.
					CreateUpdateWasteReturnArea("Central Bedfordshire", "EN", "ENGLAND", "Other UK", "Central Bedfordshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cheshire East", "EN", "ENGLAND", "Other UK", "Cheshire East", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Clackmannanshire", "EN", "ENGLAND", "Other UK", "Clackmannanshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Coleraine", "EN", "ENGLAND", "Other UK", "Coleraine", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Cookstown", "EN", "ENGLAND", "Other UK", "Cookstown", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Craigavon", "EN", "ENGLAND", "Other UK", "Craigavon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Derry", "EN", "ENGLAND", "Other UK", "Derry", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Down", "EN", "ENGLAND", "Other UK", "Down", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dumfries and Galloway", "EN", "ENGLAND", "Other UK", "Dumfries and Galloway", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dundee City", "EN", "ENGLAND", "Other UK", "Dundee City", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Dungannon", "EN", "ENGLAND", "Other UK", "Dungannon", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Ayrshire", "EN", "ENGLAND", "Other UK", "East Ayrshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Dunbartonshire", "EN", "ENGLAND", "Other UK", "East Dunbartonshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Lothian", "EN", "ENGLAND", "Other UK", "East Lothian", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("East Renfrewshire", "EN", "ENGLAND", "Other UK", "East Renfrewshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Edinburgh, City of", "EN", "ENGLAND", "Other UK", "Edinburgh, City of", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The parentheses are part of the name, and this row is separate from the
					// "Western Isles " row at the end of this run.
					CreateUpdateWasteReturnArea("Eilean Siar (Western Isles)", "EN", "ENGLAND", "Other UK", "Eilean Siar (Western Isles)", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Falkirk", "EN", "ENGLAND", "Other UK", "Falkirk", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Fermanagh", "EN", "ENGLAND", "Other UK", "Fermanagh", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Fife", "EN", "ENGLAND", "Other UK", "Fife", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Glasgow City", "EN", "ENGLAND", "Other UK", "Glasgow City", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Helensburgh and Lomond", "EN", "ENGLAND", "Other UK", "Helensburgh and Lomond", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Highland", "EN", "ENGLAND", "Other UK", "Highland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Inverclyde", "EN", "ENGLAND", "Other UK", "Inverclyde", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Inverness and Nairn", "EN", "ENGLAND", "Other UK", "Inverness and Nairn", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Larne", "EN", "ENGLAND", "Other UK", "Larne", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Limavady", "EN", "ENGLAND", "Other UK", "Limavady", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lisburn", "EN", "ENGLAND", "Other UK", "Lisburn", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Lochaber", "EN", "ENGLAND", "Other UK", "Lochaber", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Magherafelt", "EN", "ENGLAND", "Other UK", "Magherafelt", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Midlothian", "EN", "ENGLAND", "Other UK", "Midlothian", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Moray", "EN", "ENGLAND", "Other UK", "Moray", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Moyle", "EN", "ENGLAND", "Other UK", "Moyle", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newry and Mourne", "EN", "ENGLAND", "Other UK", "Newry and Mourne", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Newtownabbey", "EN", "ENGLAND", "Other UK", "Newtownabbey", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The word "Mainland" is part of the name string itself. This is the only
					// North Ayrshire row in the England branch.
					CreateUpdateWasteReturnArea("North Ayrshire Mainland", "EN", "ENGLAND", "Other UK", "North Ayrshire Mainland", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Down", "EN", "ENGLAND", "Other UK", "North Down", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("North Lanarkshire", "EN", "ENGLAND", "Other UK", "North Lanarkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Omagh", "EN", "ENGLAND", "Other UK", "Omagh", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Orkney Islands", "EN", "ENGLAND", "Other UK", "Orkney Islands", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Perth and Kinross", "EN", "ENGLAND", "Other UK", "Perth and Kinross", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Renfrewshire", "EN", "ENGLAND", "Other UK", "Renfrewshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Ross and Cromarty", "EN", "ENGLAND", "Other UK", "Ross and Cromarty", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scottish Borders", "EN", "ENGLAND", "Other UK", "Scottish Borders", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Shetland Islands", "EN", "ENGLAND", "Other UK", "Shetland Islands", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Skye and Lochalsh", "EN", "ENGLAND", "Other UK", "Skye and Lochalsh", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Ayrshire", "EN", "ENGLAND", "Other UK", "South Ayrshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("South Lanarkshire", "EN", "ENGLAND", "Other UK", "South Lanarkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Stirling", "EN", "ENGLAND", "Other UK", "Stirling", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Strabane", "EN", "ENGLAND", "Other UK", "Strabane", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Dunbartonshire", "EN", "ENGLAND", "Other UK", "West Dunbartonshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Lothian", "EN", "ENGLAND", "Other UK", "West Lothian", EARegionalType.England, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("West Yorkshire", "EN", "ENGLAND", "Other UK", "West Yorkshire", EARegionalType.England, "Zalronia StartupChecks", dc);
					// The name ends with a space, and that space is part of both the first and the
					// fifth argument. A comparison against "Western Isles" without the trailing
					// space would not match this row.
					CreateUpdateWasteReturnArea("Western Isles ", "EN", "ENGLAND", "Other UK", "Western Isles ", EARegionalType.England, "Zalronia StartupChecks", dc);
					// Ends the England branch after 464 calls. None of the Scotland, Northern
					// Ireland or Wales rows below run for England.
					break;

				// The Scotland branch uses a different argument pattern. Most rows pass "Scotland"
				// as both the first and fifth argument, so the short code in the second argument
				// and the uppercase label in the third are what separate them. Trace for
				// regionalType Scotland: the first call receives "Scotland", "AC", "ABERDEEN",
				// "Other UK", "Scotland", Scotland, the fixed seventh string, and dc. Then the
				// other 49 calls follow in order.
				case EARegionalType.Scotland:
					// Rows are listed roughly in alphabetical order of their third argument. Rows
					// for places outside Scotland are mixed in at the positions of their labels,
					// not grouped at the end.
					CreateUpdateWasteReturnArea("Scotland", "AC", "ABERDEEN", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "AS", "ABERDEENSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "AN", "ANGUS", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "AB", "ARGYLL AND BUTE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "SB", "BORDERS", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Codes that start with "WSA" come with labels that name several areas
					// together. Each such row is still a single call. Areas named in these labels,
					// such as ANGUS and PERTH AND KINROSS, also have rows of their own, so the
					// combined and single-area rows live side by side.
					CreateUpdateWasteReturnArea("Scotland", "WSA5", "CITY OF DUNDEE, ANGUS AND PERTH & KINROSS", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// The label lists several areas joined by commas and an ampersand inside one
					// string. It goes through as one third argument, not as several.
					CreateUpdateWasteReturnArea("Scotland", "WSA8", "CITY OF EDINBURGH, EAST AND WEST LOTHIAN, MIDLOTHIAN & SCOTTISH BORDERS", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "CL", "CLACKMANNAN", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "DG", "DUMFRIES AND GALLOWAY", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "DC", "DUNDEE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "EA", "EAST AYRSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "ED", "EAST DUNBARTONSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "EL", "EAST LOTHIAN", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "ER", "EAST RENFREWSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "CE", "EDINBURGH", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// First of the rows in this branch whose first and fifth arguments are not
					// "Scotland". Its sixth argument is still EARegionalType.Scotland, so it
					// belongs to the Scotland set even though its name is "Outside UK".
					CreateUpdateWasteReturnArea("Outside UK", "EU", "Europe (outwith UK)", "Other UK", "Outside UK", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Passes empty strings as both name arguments while still giving the code "EN"
					// and the label "ENGLAND". The Northern Ireland branch contains a call that is
					// identical to this one except for the sixth argument.
					CreateUpdateWasteReturnArea("", "EN", "ENGLAND", "Other UK", "", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "FA", "FALKIRK", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "FI", "FIFE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "CG", "GLASGOW", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "HL", "HIGHLAND", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// "HIG" is a three-letter code whose label joins several areas, like the "WSA"
					// rows, but without that prefix. It is still one call.
					CreateUpdateWasteReturnArea("Scotland", "HIG", "HIGHLANDS, ISLANDS & GRAMPIAN", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "IN", "INVERCLYDE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// The longest label in this branch. It lists many areas, some of which have
					// their own rows here, such as INVERCLYDE and RENFREWSHIRE.
					CreateUpdateWasteReturnArea("Scotland", "WSA10", "INVERCLYDE, RENFREWSHIRE & EAST RENFREWSHIRE, GLASGOW, NORTH & SOUTH LANARKSHIRE AND EAST & WEST DUNBARTONSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "ML", "MIDLOTHIAN", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "MO", "MORAY", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Groups three areas, MORAY, ABERDEEN and ABERDEENSHIRE, under one code. Each
					// of the three also has a single-area row of its own with its own two-letter
					// code.
					CreateUpdateWasteReturnArea("Scotland", "WSA4", "MORAY, CITY OF ABERDEEN AND ABERDEENSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// "N/A" is a literal three-character string used as both code and label, not a
					// null. The first and fifth arguments stay "Scotland".
					CreateUpdateWasteReturnArea("Scotland", "N/A", "N/A", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "NA", "NORTH AYRSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "NL", "NORTH LANARKSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// A combined-area label covering the three Ayrshire areas and Dumfries and
					// Galloway. Each of those also has its own row with a two-letter code.
					CreateUpdateWasteReturnArea("Scotland", "WSA9", "NORTH, EAST & SOUTH AYRSHIRE, DUMFRIES AND GALLOWAY", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// The same first five values as the Northern Ireland row in the England
					// branch. Here the sixth argument is EARegionalType.Scotland, so this row is
					// part of the Scotland set.
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Other UK", "Northern Ireland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Passes empty strings as both name arguments, like the England row above,
					// with code "OF" and label "Offshore".
					CreateUpdateWasteReturnArea("", "OF", "Offshore", "Other UK", "", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "OR", "ORKNEY", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// The label joins ORKNEY and SHETLAND, which also each have their own rows
					// with the codes "OR" and "SH".
					CreateUpdateWasteReturnArea("Scotland", "WSA1", "ORKNEY AND SHETLAND", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Second "Outside UK" row in this branch. It matches the Europe row except for
					// the code "OEU" and the label "Outwith Europe".
					CreateUpdateWasteReturnArea("Outside UK", "OEU", "Outwith Europe", "Other UK", "Outside UK", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "PK", "PERTH AND KINROSS", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "RE", "RENFREWSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// A whole-country Scotland row with code "SC". The England and Northern
					// Ireland branches contain the same first five values under their own regional
					// types.
					CreateUpdateWasteReturnArea("Scotland", "SC", "SCOTLAND", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "SH", "SHETLAND", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "SA", "SOUTH AYRSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "SE", "SOUTH EAST SCOTLAND", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "SL", "SOUTH LANARKSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "SW", "SOUTH WEST SCOTLAND", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "ST", "STIRLING", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Another "WSA" combined row. STIRLING, CLACKMANNAN and FALKIRK are also
					// listed on their own, with the codes "ST", "CL" and "FA".
					CreateUpdateWasteReturnArea("Scotland", "WSA6", "STIRLING, CLACKMANNANSHIRE AND FALKIRK", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// A Wales row inside the Scotland set, with "Wales" as both name arguments and
					// the code and label "WA" and "WALES".
					CreateUpdateWasteReturnArea("Wales", "WA", "WALES", "Other UK", "Wales", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "WD", "WEST DUNBARTONSHIRE", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Scotland", "WL", "WEST LOTHIAN", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					// Last of the 50 Scotland calls. The break that follows stops the England and
					// Northern Ireland lists from running as well.
					CreateUpdateWasteReturnArea("Scotland", "WI", "WESTERN ISLES", "Other UK", "Scotland", EARegionalType.Scotland, "Zalronia StartupChecks", dc);
					break;

				// In the Northern Ireland branch, the first three arguments stay "Northern
				// Ireland", "NI" and "NORTHERN IRELAND" for the eleven council rows. The fourth
				// argument, which holds "Other UK" in every England and Scotland call, varies here
				// and is the only value that tells these rows apart. Trace for regionalType
				// NorthernIreland: the first call passes the council name "Antrim and Newtownabbey
				// Borough Council" as its fourth argument, and fifteen more calls follow.
				case EARegionalType.NorthernIreland:
					// The council rows are in alphabetical order of the fourth argument. The fifth
					// argument repeats "Northern Ireland" on every one of them.
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Antrim and Newtownabbey Borough Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Ards and North Down Borough Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Armagh City, Banbridge & Craigavon Borough Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Belfast City Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Causeway Coast and Glens Borough Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Derry City and Strabane District Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Fermanagh and Omagh District Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Lisburn and Castlereagh City Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Mid and East Antrim Borough Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Mid Ulster District Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					// Last of the eleven council rows. The rows after it change the first and
					// fifth arguments to other names.
					CreateUpdateWasteReturnArea("Northern Ireland", "NI", "NORTHERN IRELAND", "Newry, Mourne and Down District Council", "Northern Ireland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					// The "Outside UK" rows here pass "Other World" or "Republic of Ireland" as
					// the fourth argument, not "Other UK". This is where they differ from the
					// matching rows in the other branches.
					CreateUpdateWasteReturnArea("Outside UK", "EU", "Europe (outwith UK)", "Other World", "Outside UK", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					// Shares its first, third and fifth arguments with the row above. It differs
					// in the code "NI" and the fourth argument "Republic of Ireland", so those two
					// values are what set it apart.
					CreateUpdateWasteReturnArea("Outside UK", "NI", "Europe (outwith UK)", "Republic of Ireland", "Outside UK", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					// Pairs "OEU" and "Outwith Europe" with "Other World". The Scotland branch has
					// the same code and label, but with "Other UK" as the fourth argument.
					CreateUpdateWasteReturnArea("Outside UK", "OEU", "Outwith Europe", "Other World", "Outside UK", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					// Identical to the empty-name England row in the Scotland branch except for
					// the sixth argument. Both name arguments are empty strings, and the fourth
					// returns to "Other UK".
					CreateUpdateWasteReturnArea("", "EN", "ENGLAND", "Other UK", "", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					// Matches the whole-country Scotland row in the Scotland branch except for the
					// sixth argument, EARegionalType.NorthernIreland. It is the last of the 16
					// calls in this branch.
					CreateUpdateWasteReturnArea("Scotland", "SC", "SCOTLAND", "Other UK", "Scotland", EARegionalType.NorthernIreland, "Zalronia StartupChecks", dc);
					break;

				// Wales makes no calls, so dc is never passed on and the method returns at once.
				// Anyone adding Welsh rows would put them here, ahead of the break; the "WA" rows
				// that exist so far belong to the England and Scotland sets.
				case EARegionalType.Wales:
					break;
			}
		}
	}
}
