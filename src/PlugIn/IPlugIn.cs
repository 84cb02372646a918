// Host contract types: a plug-in as the host loads it.
namespace BelneVel.PlugIn
{
	/// <summary>
	/// A plug-in: its name, and the commands it takes.
	/// </summary>
	public interface IPlugIn
	{
		string Name { get; }
		void InvokeCommand(BelneVel.KRCModel.Commands.CommandIdentifyer command);
	}
}
