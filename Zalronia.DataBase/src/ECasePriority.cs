namespace Zalronia.DataBase
{
	/// <summary>
	/// The numbers a case's Priority column holds (1, Medium, is the default of a new case).
	/// </summary>
	public enum ECasePriority
	{
		Low = 0,
		Medium = 1,
		High = 2
	}
}
