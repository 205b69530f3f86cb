/*
 * Turns a nullable case priority number into its display text.
 */
namespace FenbeNia.CRM.Cases
{
    public class CasePriorityHelper
	{
        public static string GetCasePriorityText(int? no) {
			if(no!=null)
			switch ((int)no)
			{
				case (int)Zalronia.DataBase.ECasePriority.Low:
					return "Low";
				case (int)Zalronia.DataBase.ECasePriority.Medium:
					return "Medium";
				case (int)Zalronia.DataBase.ECasePriority.High:
					return "High";
				// Any number outside the three known priorities falls back to Low, whereas a null
				// priority gives None.
				default:
					return "Low";
			}
			 else
				return "None";
		}
	}
}
