using System;

namespace CoreWarningManager
{
    /// <summary>
    /// The core's view of the program's warning system: the core asks it for a form's warning
    /// level and tooltip and tells it when to rebuild and redraw. The program's own manager
    /// (WinSkattWarningManager) derives from it, holds the checks and sets instance when it is
    /// first used; until then Instance is null.
    /// </summary>
    public abstract class WarningManager
    {
        /// <summary>
        /// The level of a form or field. The core tests the Swedish names, the program's manager
        /// returns the English ones; each pair is one value: Ok = NoWarnings, Kontroll = Warning,
        /// Alvarlig = Error.
        /// </summary>
        public enum FormWarningType
        {
            Ok = 0,
            NoWarnings = Ok,
            Kontroll = 1,
            Warning = Kontroll,
            Alvarlig = 2,
            Error = Alvarlig
        }

        protected static WarningManager instance = null;

        public static WarningManager Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Rebuilds every warning from the document.
        /// </summary>
        public abstract void ReInitialize();

        /// <summary>
        /// Marks the fields of the active form.
        /// </summary>
        public abstract void UpdateCurrentForm();

        /// <summary>
        /// Marks the fields of one page of a form.
        /// </summary>
        public abstract void UpdateCurrentForm(long formNo, long multNo, long pageNo);

        /// <summary>
        /// Sets the warning colour of every form tab.
        /// </summary>
        public abstract void UpdateTabItemToWorksheets();

        /// <summary>
        /// The warning text of a form's tab; "" when it has none.
        /// </summary>
        public abstract string GetWarningTooltip(long formNo, long multNo);

        public abstract FormWarningType GetWarningType(long formNo, long multNo);
    }
}
