namespace BelneVel.WindowLayout
{
	/// <summary>
	/// The trace switches of the layouter.
	/// </summary>
	internal class TraceSwitches
	{
		internal static readonly System.Diagnostics.TraceSwitch General = new System.Diagnostics.TraceSwitch("General", "BelneVel.WindowLayout");
	}
}
