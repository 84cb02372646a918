using System.Windows.Forms;
using BelneVel.PlugIn;
using BelneVel.WindowLayout ;

namespace BelneVel.WindowLayout.State
{
	//			+-----+			|
	//			|   3 |__________		|
	//		+------------------+ |	|
	//    СѓХИ	|	    2		| |	| Left Panel
	//		+------------------+ |	|
	//		+-----+			|
	//     Right	|   1 |__________		|
	//		+-----+			|
    //	Left	Bottom   	
	internal class BottomFullSize_L : BottomFullSize
	{
		/// <summary>
		/// One shared instance per process; the state holds no per-layouter data, so the layouter
		/// is passed into every call.
		/// </summary>
		private static BottomFullSize_L theInstance ;
		private BottomFullSize_L()
		{}

		internal static BottomFullSize_L Instance
		{
			get
			{
				// Lazy creation without locking; assumes access only from the UI thread.
				if( theInstance == null )
				{
					theInstance = new BottomFullSize_L() ;
				}

				return(theInstance) ;
			}
		}

		internal override void ShowPanel
			(WindowLayouter wh, SubPanel panel)
		{
			// Showing a right or left panel hands the decision to the full-width state for that
			// side; placements not listed leave the state unchanged.
			switch( panel.Placement )
			{
				case DispPlacement.Right:
					RaiseChangeState
						(wh, RightFullWidth_L.Instance.PanelModeChanged(wh, panel)) ;
					break ;

				case DispPlacement.Left:
					RaiseChangeState
						(wh, LeftFullWidth.Instance.PanelModeChanged(wh, panel)) ;
					break ;

				case DispPlacement.Bottom:
					RaiseChangeState
						(wh, PanelModeChanged(wh, panel)) ;
					break ;
			}
		}

		/// <summary>
		/// Hiding a bottom panel leaves the left one full size; hiding the left returns to the
		/// plain bottom-full-size state. Other placements change nothing.
		/// </summary>
		internal override void HidePanel(WindowLayouter wh, SubPanel panel)
		{
			switch( panel.Placement )
			{
				case DispPlacement.Bottom:
					RaiseChangeState
						(wh, LeftFullSize.Instance) ;
					break ;

				case DispPlacement.Left:
					RaiseChangeState
						(wh, BottomFullSize.Instance) ;
					break ;
			}
		}

		////////////////////////////////////////////////////////////////
		// РЬ ЛѓХТПЁМ­ДТ " _ " ЧќХТ ЦаГЮРЛ ПоТЪПЁИИ ЧЯИщ ЕЩ АЭ АААэ,
		// РЬДТ РЏРЯЧЯАд BottomFullSize_R State
		// StateРЧ ШЄРК Mode ИИРЇОеРЛ МБХУЧвЖЇ ДыРР ЙЋНУРћРИЗЮ
		// ЙоОЦЕЕ ЙЋЙцЧЯРЬ ДРВИЛѓХТПЁМ­ДТ ЙЋНУЕЩАЭРг
		////////////////////////////////////////////////////////////////
		protected override DisplayState PanelModeChangedBottom(WindowLayouter wh)
		{
			// NeverVisible defers to the left full-width state's own rules for the left panel, while
			// Extended and FullWidth pick a fixed state. FullSize and other modes keep this state.
			switch( wh.BottomPanel.CurrentMode )
			{
				case DispMode.NeverVisible:
					return LeftFullWidth.Instance.PanelModeChanged(wh, wh.LeftPanel) ;

				case DispMode.Extended:
					return LeftFullWidth.Instance ;

				case DispMode.FullWidth:
					return LeftBottomVertical.Instance ;

				case DispMode.FullSize:
				default:
					return this ;
			}
		}
	}
}
