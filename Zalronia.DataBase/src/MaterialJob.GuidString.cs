namespace Zalronia.DataBase
{
	using System;

	public partial class MaterialJob
	{
		// The job's identifier as text, as Driver.GuidString gives the driver's: a job that has
		// none yet is given one, saved through dc at once.
		public string GuidString(ZalroniaDataContext dc)
		{
			if (String.IsNullOrEmpty(this.Guid))
			{
				this.Guid = System.Guid.NewGuid().ToString();
				dc.SubmitChanges();
			}
			return this.Guid;
		}
	}
}
