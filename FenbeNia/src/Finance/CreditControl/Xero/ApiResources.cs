/*
 * Two interfaces convert typed objects to and from JSON or XML text.
 */
namespace FenbeNia.Finance.CreditControl.Xero
{
	public interface IJsonObjectMapper
	{
		T From<T>(string result);
		string To<T>(T request);
	}

	public interface IXmlObjectMapper
	{
		T From<T>(string result);
		string To<T>(T request);
	}
}
