namespace FenbeNia.Finance.Payment
{
    /// <summary>
    /// Members have no explicit values, so inserting or reordering one changes the stored numbers.
    /// </summary>
    public enum CreditCardTypeType
    {
        Visa, // check card type 0
        VisaDebit, // check card type 1
        MasterCard, // check card type 2
        MasterCardDebit, // check card type 3
        Amex, // check card type 4
        Maestro, //check card type 5
    }
}
