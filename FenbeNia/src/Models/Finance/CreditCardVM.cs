/*
 * Holds a list of card type key and value pairs, the chosen type, and an action and controller
 * name.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia.Models.Finance
{
    public class CreditCardVM
    {
        public CreditCardVM()
        {

        }
        public List<KeyValuePair<string, string>> CreditCardTypes { get; set; }
        public string SelectedCardType { get; set; }
        public string Action { get; set; }
        public string Controller { get; set; }


    }
}
