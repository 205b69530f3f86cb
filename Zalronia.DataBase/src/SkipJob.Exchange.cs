namespace Zalronia.DataBase
{
	using System;

	public partial class SkipJob
	{
		// On a product exchange the job's own product is the container brought to site and the
		// order's product the one it replaces, as the tickets show it ("B from A").
		public Product GetExchProduct()
		{
			return this.SkipOrder != null ? this.SkipOrder.Product : null;
		}
		
		public string GetExchDisplay(bool useCodes)
		{
			Product exchangeProduct = this.GetExchProduct();
			string newProduct = this.Product != null ? (useCodes ? this.Product.Code : this.Product.Description) : "";
			string oldProduct = exchangeProduct != null ? (useCodes ? exchangeProduct.Code : exchangeProduct.Description) : "";
			return String.Format("{0} from {1}", newProduct, oldProduct);
		}
	}
}
