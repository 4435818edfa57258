namespace ET
{
	/// <summary>
	/// The spreadsheet host's own objects, as the event arguments and AddIn name them. Nothing here
	/// calls a member of them, so they are declared by name only.
	/// </summary>
	public interface _IKsoDispObj
	{
	}

	public interface Application
	{
	}

	public interface Workbook
	{
	}

	public interface Window
	{
	}

	public interface Range
	{
	}
}
