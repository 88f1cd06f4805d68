using System;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// The data a graphical logic component keeps: the layout as XML (Formula), its inputs,
    /// outputs and timers, how the layout is sorted, and the password that guards editing.
    /// </summary>
    [Serializable]
    public class SELDATROData
    {
        /// <summary>
        /// Asks the owner for the folder and the base file name of backup copies of the layout.
        /// </summary>
        public delegate void GetProjectInfoDelegate(ref string sProjectPath, ref string sBaseFileName);

        private string _formula = string.Empty;
        private InOutInfoList _inputs = new InOutInfoList();
        private InOutInfoList _outputs = new InOutInfoList();
        private TimerElementDescriptionList _timer = new TimerElementDescriptionList();
        private bool _sorted = true;
        private bool _sortAutomatic = true;
        private string _pwd = string.Empty;
        /// <summary>
        /// Made once per data object and kept with it, so a password encrypted with it can be
        /// decrypted after the data was stored and loaded again.
        /// </summary>
        private string _key = Guid.NewGuid().ToString("N");

        [field: NonSerialized]
        public event GetProjectInfoDelegate OnGetProjectInfo;

        /// <summary>
        /// The layout as the XML text of a SELDATROLayout.
        /// </summary>
        public string Formula
        {
            get { return _formula; }
            set { _formula = value; }
        }

        public InOutInfoList Inputs
        {
            get { return _inputs; }
        }

        public InOutInfoList Outputs
        {
            get { return _outputs; }
        }

        public TimerElementDescriptionList Timer
        {
            get { return _timer; }
        }

        /// <summary>
        /// True while the layout runs sorted, in the event-driven engine; false in the cyclic one.
        /// </summary>
        public bool Sorted
        {
            get { return _sorted; }
            set { _sorted = value; }
        }

        /// <summary>
        /// Whether the editor sorts the elements when a changed layout is accepted.
        /// </summary>
        public bool SortAutomatic
        {
            get { return _sortAutomatic; }
            set { _sortAutomatic = value; }
        }

        /// <summary>
        /// The password asked for before the layout is edited; empty means none.
        /// </summary>
        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; }
        }

        /// <summary>
        /// The key the owner encrypts the password with when it stores it.
        /// </summary>
        public string GetKey()
        {
            return _key;
        }

        /// <summary>
        /// Leaves both values as they are when no owner has subscribed.
        /// </summary>
        public void GetProjectInfo(ref string sProjectPath, ref string sBaseFileName)
        {
            if (OnGetProjectInfo != null)
            {
                OnGetProjectInfo(ref sProjectPath, ref sBaseFileName);
            }
        }
    }
}
