// Host contract types: what the host's loader knows of a plug-in.
using BelneVel.PlugIn;

namespace BelneVel.Loader
{
	/// <summary>
	/// A loaded plug-in: its name, role, display and the placement it asks for.
	/// </summary>
	public class PlugInData
	{
		public string Name ;
		public PlugInRole Role ;
		public bool PrimaryRole ;
		public IPlugInDisplay PlugInDisplay ;
		public DispPlacement DisplayPlacement ;
	}
}
