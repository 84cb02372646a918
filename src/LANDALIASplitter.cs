/*
 * A WinForms splitter that stores a preferred split position and applies it when the current
 * position differs, so the same value is not applied twice.
 */
using System.Windows.Forms;
namespace BelneVel.WindowLayout
{
    public class LANDALIASplitter : Splitter
    {
        int _preferedPosition = -1;
        /// <summary>
        /// Holds the last value that was applied successfully; -1 makes the next
        /// SetPreferedPosition call apply the preferred value again.
        /// </summary>
        int _oldPreferedPosition = -1;
        public int PreferedPosition
        {
            get
            {
                return _preferedPosition;
            }
            set
            {
                if (_preferedPosition != value)
                {
                    _preferedPosition = value;
                    // While SplitPosition is -1, the new value is only stored.
                    if (SplitPosition != -1)
                    {
                        if (SplitPosition != _preferedPosition)
                            SetPreferedPosition();
                    }
                }
            }
        }
        internal void SetPreferedPosition()
        {
            if ((_preferedPosition == -1) || (_oldPreferedPosition == _preferedPosition))
                return;
            _oldPreferedPosition = _preferedPosition;
            SplitPosition = _preferedPosition;
            // If the splitter did not take the value exactly, this is reset so a later call
            // retries.
            if (SplitPosition == _preferedPosition)
                MinSize = 25; // splitter position change with minsize property to very small values shows wierd beavour (may be a library bug)
            else
                _oldPreferedPosition = -1;
        }
    }
}
