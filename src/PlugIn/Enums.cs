// Host contract types: the plug-in host hands displays in with these values.
using System;

namespace BelneVel.PlugIn
{
	/// <summary>
	/// The panel a display is placed in; None lets the layouter pick one by the plug-in's role.
	/// </summary>
	public enum DispPlacement
	{
		None,
		Left,
		Right,
		Bottom
	}

	/// <summary>
	/// The display mode of a display and of its panel. Unknown hides the panel; NeverVisible is
	/// the normal mode.
	/// </summary>
	public enum DispMode
	{
		Unknown = 0,
		NeverVisible,
		FullWidth,
		Extended,
		FullSize,
		FullHeight,
		Minimized,
		AutoHide
	}

	/// <summary>
	/// The style of a display. Page is the plain style (None); a panel's style is only replaced
	/// by a display whose style value is at least as high.
	/// </summary>
	[Flags]
	public enum DisplayStyleFlags
	{
		None = 0,
		Page = None,
		Window = 0x01,
		WizardPage = 0x02,
		ModalDialog = 0x04,
		FullModalWindow = 0x08,
		Full = 0x10,
		IgnoreCommandBar = 0x20
	}

	/// <summary>
	/// The command bar items a display enables; AllTypes masks the type bits.
	/// </summary>
	[Flags]
	public enum CmdBarMode
	{
		None = 0,
		AllTypes = 0xFF,
		DisplayNone = 0x100
	}

	/// <summary>
	/// The role of a plug-in.
	/// </summary>
	public enum PlugInRole
	{
		Editor,
		Designer,
		GoToApplication,
		Debugger,
		Tool
	}
}
