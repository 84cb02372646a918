// Host contract types: identifies a command handed to a plug-in.
namespace BelneVel.KRCModel.Commands
{
	/// <summary>
	/// A command handed to a plug-in or its display.
	/// </summary>
	public class CommandIdentifyer
	{
	}
}
