/*
 * Defines the data handed around when the current display changes and before and after a display
 * operation, plus two exceptions for a display that cannot be shown or selected. Each type pairs
 * an IPlugInDisplay with its DispPlacement. Both are set once in the constructor and are readonly
 * afterwards.
 */
using System;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.WindowLayout
{
	///////////////////////////////////////////////////////////////////
	/// <summary>
	/// "СіБнРЛ КИПЉСи FrameРЬ ЙйВюОњДйАэ" <br/>
	/// </summary>
	public class CurrentDisplayChangedEventArgs : EventArgs
	{
		public readonly IPlugInDisplay NewCurrentDisplay ;
		public readonly DispPlacement Placement ;
		public CurrentDisplayChangedEventArgs
			(IPlugInDisplay newCurrentDisplay
			, DispPlacement placement)
		{
			// Stored as given; the constructor does no null check, so readers should not assume a
			// display is present.
			NewCurrentDisplay = newCurrentDisplay ;
			Placement         = placement ;
		}
	}


	///////////////////////////////////////////////////////////////////
	/// <summary>
	/// "FrameРЬ ОјОюСіДТ АЭРЛ Кѕ ДйРН, 110X ProgramList ЕюРЛ КИПЉСиДй"<br/>
	/// </summary>
	public class BeforeDisplayOperationEventArgs : EventArgs
	{
		public readonly IPlugInDisplay Display ;
		public readonly DispPlacement Placement ;
		/// <summary>
		/// The only writable field in these types; it starts false, and a handler can set it.
		/// </summary>
		public bool Cancel ;
		public BeforeDisplayOperationEventArgs
			(IPlugInDisplay display, DispPlacement placement)
		{
			Display   = display ;
			Placement = placement ;
		}
	}


	///////////////////////////////////////////////////////////////////
	/// <summary>
	/// Кѕ ДйРН, 110X ProgramList ЕюРЛ КИПЉСиДй"<br/>
	/// </summary>
	public class AfterDisplayOperationEventArgs : EventArgs
	{
		public readonly IPlugInDisplay Display ;
		public readonly DispPlacement Placement ;

		/// <summary>
		/// Same pair as the before-operation arguments but with no Cancel field.
		/// </summary>
		public AfterDisplayOperationEventArgs
			(IPlugInDisplay display, DispPlacement placement)
		{
			Display   = display ;
			Placement = placement ;
		}
	}


	/// <summary>
	/// Neither exception passes a message to ApplicationException, so Message keeps the base
	/// default text; Display and Placement carry the context.
	/// </summary>
	public class ShowImpossibleException: ApplicationException
	{
		public readonly IPlugInDisplay Display ;
		public readonly DispPlacement Placement ;
		public ShowImpossibleException
			(IPlugInDisplay display, DispPlacement placement)
		{
			Display   = display ;
			Placement = placement ;
		}
	}


	public class SelectImpossibleException: ApplicationException
	{
		public readonly IPlugInDisplay Display ;
		public readonly DispPlacement Placement ;
		public SelectImpossibleException
			(IPlugInDisplay display, DispPlacement placement)
		{
			Display   = display ;
			Placement = placement ;
		}
	}
}
