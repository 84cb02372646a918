using System.Windows.Forms;
using BelneVel.PlugIn;
using BelneVel.WindowLayout ;

namespace BelneVel.WindowLayout.State
{
	//			+-----+			|
	//			|   3 |__________		|
	//		+------------------+ |	| 2039 мПТїДТ 
	//    Left	|	    2		|_|	| Main Editor  Panel УЕИИИИЛо..
	//		+------------------+ |	| КИРЬДТ КЮКа.
	//		+-----+			|
	//     Right	|   1 |__________		|
	//		+-----+			|
    //	Left	Bottom   	
	internal class BottomFullSize_R : BottomFullSize
	{
		/// <summary>
		/// One shared instance per process, mirroring the left-side variant with right and left
		/// swapped.
		/// </summary>
		private static BottomFullSize_R theInstance ;
		private BottomFullSize_R()
		{}

		internal static BottomFullSize_R Instance
		{
			get
			{
				// Lazy creation without locking; assumes access only from the UI thread.
				if( theInstance == null )
				{
					theInstance = new BottomFullSize_R() ;
				}

				return(theInstance) ;
			}
		}

		internal override void ShowPanel
			(WindowLayouter wh, SubPanel panel)
		{
			// A shown left or right panel is resolved by that side's full-width state; other
			// placements keep the current state.
			switch( panel.Placement )
			{
				case DispPlacement.Left:
					RaiseChangeState
						(wh, LeftFullWidth_R.Instance.PanelModeChanged(wh, panel)) ;
					break ;

				case DispPlacement.Right:
					RaiseChangeState
						(wh, RightFullWidth.Instance.PanelModeChanged(wh, panel)) ;
					break ;

				case DispPlacement.Bottom:
					RaiseChangeState
						(wh, PanelModeChanged(wh, panel)) ;
					break ;
			}
		}

		/// <summary>
		/// Hiding the bottom leaves the right panel full size; hiding the right returns to the
		/// plain bottom-full-size state.
		/// </summary>
		internal override void HidePanel(WindowLayouter wh, SubPanel panel)
		{
			switch( panel.Placement )
			{
				case DispPlacement.Bottom:
					RaiseChangeState
						(wh, RightFullSize.Instance) ;
					break ;

				case DispPlacement.Right:
					RaiseChangeState
						(wh, BottomFullSize.Instance) ;
					break ;
			}
		}

		////////////////////////////////////////////////////////////////
		// РЬ ЛѓХТПЁМ­ДТ " _ " ЧќХТ ЦаГЮРЛ ПРИЅТЪПЁИИ ЧЯИщ ЕЩ АЭ АААэ,
		// РЬДТ РЏРЯЧЯАд BottomFullSize_L State
		// StateРЧ ШЄРК Mode ИИРЇОеРЛ МБХУЧвЖЇ ДыРР ЙЋНУРћРИЗЮ
		// ЙоОЦЕЕ ЙЋЙцЧЯРЬ ДРВИЛѓХТПЁМ­ДТ ЙЋНУЕЩАЭРг
		////////////////////////////////////////////////////////////////
		protected override DisplayState PanelModeChangedBottom(WindowLayouter wh)
		{
			// NeverVisible lets the right full-width state decide from the right panel; Extended and
			// FullWidth map to fixed states; FullSize and other values stay here.
			switch( wh.BottomPanel.CurrentMode )
			{
				case DispMode.NeverVisible:
					return RightFullWidth.Instance.PanelModeChanged(wh, wh.RightPanel) ;

				case DispMode.Extended:
					return RightFullWidth.Instance ;

				case DispMode.FullWidth:
					return RightBottomVertical.Instance ;

				case DispMode.FullSize:
				default:
					return this ;
			}
		}
	}
}
